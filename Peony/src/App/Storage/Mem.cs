/*
 * Process-wide key/value store created on first use; Set adds or replaces, and Get returns null
 * for a missing key. Grid and Viewer read "DesignMode" and "NewFiller" from it.
 */
using Generic.Util;

namespace App.Storage {
	public class Mem {
		private static CCollection _mem = null;

		private static CCollection _GetMem() {
			if (_mem == null) {
				_mem = new CCollection();
			}
			return _mem;
		}

		public static object Get(string key) {
			CCollection m = _GetMem();
			if (!m.Exists(key)) {
				return null;
			}
			return m.Item(key);
		}

		public static void Set(string key, object v) {
			CCollection m = _GetMem();
			if (!m.Exists(key)) {
				m.Add(key, v);
				return;
			}
			m.SetItem(key, v);
		}

		public static bool Exists(string key) {
			CCollection m = _GetMem();
			return m.Exists(key);
		}

		public static void Remove(string key) {
			CCollection m = _GetMem();
			m.Remove(key);
		}
	}
}
