/*
 * Keeps an in-memory list of fillers, each a collection with "id" and "name" and stored under its
 * id as key. setup replaces the whole list from markup content, while addFiller and removeFiller
 * edit it one entry at a time. Id lookups scan by position, and name checks ignore case. Before
 * setup or addFiller the list is null, so the queries report it as empty or not found.
 */
using System;
using Generic.Util;
using api.util;

namespace App.Storage {
	public class Fillerbook {
		private static CCollection _fillers = null; // items = CCollection (_id, _name)

		public static void setup(string content) {
			string subtags = "id,name";
			CCollection coll = XMLUtil.Parse(content, subtags, "filler", subtags);
			_fillers = new CCollection();

			// items = CCollection (_id, _name)
			int n = coll.Count;
			for (int i=0; i<n; i++) {
				CCollection rec = (CCollection)coll.Item(i);
				string id = "" + rec.Item("id");  // as key
				_fillers.Add(id, rec);
			}
		}

        public static bool isEmpty() {
			if (_fillers == null) return true;
			return _fillers.Count == 0;
		}

		/// <summary>
		/// Compares in lower case, so "Invoice" matches "invoice".
		/// </summary>
		public static bool isFillerNameUsed(string name) {
			if (_fillers == null) return false;

			name = name.ToLower();

			CCollection rec;
			int n = _fillers.Count;
			for (int i=0; i<n; i++) {
				rec = (CCollection)_fillers.Item(i);
				string m = (string)rec.Item("name");
				m = m.ToLower();
				if (m == name) {
					return true;
				}
			}
			return false;
		}

		public static CCollection getFillers() {
			return _fillers;
		}

		public static CCollection getFiller(string id) {
			int index = _getFillerIndex(id);
			if (index < 0) return null;
			return (CCollection)_fillers.Item(index);
		}

		public static bool fillerExists(string id) {
			int index = _getFillerIndex(id);
			return (index >= 0);
		}

		public static void addFiller(string id, string name) {
			if (_fillers == null) {
				_fillers = new CCollection();
			}
			CCollection rec = new CCollection();
			rec.Add("id", id);
			rec.Add("name", name);
			_fillers.Add(id, rec);
		}

		public static bool removeFiller(string id) {
			int index = _getFillerIndex(id);
			if (index < 0) {
				return false;
			}
			_fillers.Remove(index);
			return true;
		}

		/// <summary>
		/// Linear scan that returns the position of the id; it returns -1 when there is no list,
		/// the id is empty, or nothing matches. getFiller, fillerExists and removeFiller all rely
		/// on it.
		/// </summary>
		private static int _getFillerIndex(string id) {
			if (_fillers == null) return -1;
			if (id == "") return -1; // invalid id

			CCollection rec;
			int n = _fillers.Count;
			for (int i=0; i<n; i++) {
				rec = (CCollection)_fillers.Item(i);
				if ((string)rec.Item("id") == id) {
					return i;
				}
			}
			return -1;
		}
	}
}
