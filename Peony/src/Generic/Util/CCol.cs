/*
 * Keeps keys in first-set order in m_keys beside a dictionary for lookup, so reading by position
 * follows that order. Replacing a value never moves its key.
 */
using System;
using System.Collections.Generic;

namespace Generic.Util {
	/// <summary>
	/// Ordered key/value collection read by key or by position; setting a key adds or replaces.
	/// </summary>
	public class CCol {
		private List<string> m_keys;
		private Dictionary<string, object> m_items;

		public CCol() {
			m_keys = new List<string>();
			m_items = new Dictionary<string, object>();
		}

		public int Count {
			get { return m_keys.Count; }
		}

		public object this[string key] {
			get { return Get(key); }
			set {
				if (!m_items.ContainsKey(key)) m_keys.Add(key);
				m_items[key] = value;
			}
		}

		public object this[int index] {
			get {
				if (index < 0 || index >= m_keys.Count) return null;
				return m_items[m_keys[index]];
			}
		}

		public object Get(string key) {
			object val;
			if (key != null && m_items.TryGetValue(key, out val)) return val;
			return null;
		}

		public void Add(string key, object val) {
			this[key] = val;
		}

		public void Push(object val) {
			int i = m_keys.Count;
			while (m_items.ContainsKey("" + i)) i++;
			Add("" + i, val);
		}

		internal string Key(int index) {
			// Unlike the index getter, an out-of-range index here throws instead of giving null.
			return m_keys[index];
		}

		public bool Exists(string key) {
			return key != null && m_items.ContainsKey(key);
		}
	}
}
