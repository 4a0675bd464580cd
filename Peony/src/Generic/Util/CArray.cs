using System;
using System.Collections.Generic;

namespace Generic.Util {
	/// <summary>
	/// Ordered list of values read by position; reading past the end gives null.
	/// </summary>
	public class CArray {
		private List<object> m_items;

		public CArray() {
			m_items = new List<object>();
		}

		public int Length {
			get { return m_items.Count; }
		}

		public object this[int index] {
			get { return Get(index); }
			set {
				while (m_items.Count <= index) m_items.Add(null);
				m_items[index] = value;
			}
		}

		public object Get(int index) {
			if (index < 0 || index >= m_items.Count) return null;
			return m_items[index];
		}

		public void Push(object val) {
			m_items.Add(val);
		}

		// Plain join of the values: Stringify("\t") gives "a\tb\tc".
		public string Stringify(string sep) {
			string[] items = new string[m_items.Count];
			for (int i = 0; i < m_items.Count; i++) {
				items[i] = "" + m_items[i];
			}
			return string.Join(sep, items);
		}
	}
}
