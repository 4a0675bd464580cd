/*
 * Reads and writes ';'-separated attribute strings in two forms that differ only in the separator
 * between key and value, so Get, GetFloat, Set, GetKeyValue and SetKeyValue all go through the
 * shared _find and _set. ToCCol and ToAttr convert between such strings and an ordered CCol.
 * ToStringArray and StringArrayToCCol convert between a CCol's values and an array. The remaining
 * helpers parse lengths with units and flatten text onto one line.
 */
using System;

namespace Generic.Util {
	/// <summary>
	/// Attribute strings: "key:value;" (report styles, read with Get/Set) and "Key=Value;" (viewer
	/// object attributes, read with GetKeyValue/SetKeyValue). Keys match exactly after trimming, so
	/// "color" does not find "line-color".
	/// </summary>
	public class CAttr {
		private const string SEP_ITEM = ";";
		private const string SEP_VALUE = ":";
		private const string SEP_KEYVALUE = "=";

		static public string Get(string attr, string key, string defaultValue) {
			string val;
			if (!_find(attr, key, SEP_ITEM, SEP_VALUE, out val)) return defaultValue;
			return val;
		}

		static public double GetFloat(string attr, string key, double defaultValue) {
			string val;
			if (!_find(attr, key, SEP_ITEM, SEP_VALUE, out val)) return defaultValue;
			return CConv.StringToDouble(val, defaultValue);
		}

		static public string Set(string attr, string key, string value) {
			return _set(attr, key, value, SEP_ITEM, SEP_VALUE);
		}

		static public string GetKeyValue(string attrib, string key) {
			string val;
			// Unlike Get, a missing key here gives "" and there is no caller-supplied default.
			if (!_find(attrib, key, SEP_ITEM, SEP_KEYVALUE, out val)) return "";
			return val;
		}

		static public string SetKeyValue(string attrib, string key, string value) {
			return _set(attrib, key, value, SEP_ITEM, SEP_KEYVALUE);
		}

		static public CCol ToCCol(string attr, string sepItem, string sepValue) {
			CCol col = new CCol();
			if (string.IsNullOrEmpty(attr)) return col;
			string[] items = attr.Split(new string[] { sepItem }, StringSplitOptions.None);
			foreach (string item in items) {
				// Only the first separator splits the item, so "a:b:c" gives key "a" and value
				// "b:c"; items with no separator are skipped.
				int n = item.IndexOf(sepValue);
				if (n < 0) continue;
				// A repeated key replaces the earlier value but keeps the position where it was
				// first set.
				col[item.Substring(0, n).Trim()] = item.Substring(n + sepValue.Length).Trim();
			}
			return col;
		}

		static public string ToAttr(CCol col) {
			string s = "";
			int n = col.Count;
			for (int i = 0; i < n; i++) {
				// Always writes the ':' form with a trailing ';', e.g. color=red, width=2 gives
				// "color:red;width:2;"; an empty CCol gives "".
				s += col.Key(i) + SEP_VALUE + col[i] + SEP_ITEM;
			}
			return s;
		}

		static public string[] ToStringArray(CCol col) {
			int n = col.Count;
			string[] a = new string[n];
			for (int i = 0; i < n; i++) {
				// Keys are dropped; a null value becomes "" through the concatenation.
				a[i] = "" + col[i];
			}
			return a;
		}

		static public CCol StringArrayToCCol(string[] items) {
			CCol col = new CCol();
			foreach (string item in items) {
				col.Push(item);
			}
			return col;
		}

		static public CCol JsonArrayParse(string data) {
			return CJsoner.Parse(data);
		}

		// Length in device units at dpi dots per inch: "2in", "5cm", "40mm", "36pt"; a bare
		// number is in inches.
		static public double ToUnit(object value, double dpi) {
			string s = ("" + value).Trim();
			double factor = dpi;
			if (s.EndsWith("in")) { s = s.Substring(0, s.Length - 2); }
			else if (s.EndsWith("cm")) { s = s.Substring(0, s.Length - 2); factor = dpi / 2.54; }
			else if (s.EndsWith("mm")) { s = s.Substring(0, s.Length - 2); factor = dpi / 25.4; }
			else if (s.EndsWith("pt")) { s = s.Substring(0, s.Length - 2); factor = dpi / 72.0; }
			// Example at 96 dpi: "5cm" gives 5 * 96 / 2.54 ≈ 189, and a bare "2" gives 2 * 96 =
			// 192.
			return CConv.StringToDouble(s, 0.0) * factor;
		}

		// Puts the text on one line: line breaks and tabs become spaces, ends are trimmed.
		static public string RemoveWhiteSpaces(string data) {
			// "\r\n" is replaced first so a Windows line break becomes one space, not two.
			data = data.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ").Replace("\t", " ");
			return data.Trim();
		}

		static private bool _find(string attr, string key, string sepItem, string sepValue, out string val) {
			val = "";
			if (string.IsNullOrEmpty(attr)) return false;
			// Empty items, such as the one after a trailing ';', have no value separator and are
			// skipped below.
			string[] items = attr.Split(new string[] { sepItem }, StringSplitOptions.None);
			foreach (string item in items) {
				int n = item.IndexOf(sepValue);
				if (n < 0) continue;
				// The first matching item wins; later items with the same key are never read.
				if (item.Substring(0, n).Trim() != key) continue;
				val = item.Substring(n + sepValue.Length).Trim();
				return true;
			}
			return false;
		}

		static private string _set(string attr, string key, string value, string sepItem, string sepValue) {
			string entry = key + sepValue + value;
			if (string.IsNullOrEmpty(attr)) return entry + sepItem;
			string[] items = attr.Split(new string[] { sepItem }, StringSplitOptions.None);
			for (int i = 0; i < items.Length; i++) {
				int n = items[i].IndexOf(sepValue);
				if (n < 0) continue;
				if (items[i].Substring(0, n).Trim() != key) continue;
				// Only the first match is replaced, in place; rejoining keeps the other items and
				// any trailing separator, so "a:1;b:2;" with b=3 gives "a:1;b:3;".
				items[i] = entry;
				return string.Join(sepItem, items);
			}
			// Appending keeps the input's style: "a:1;" gives "a:1;b:2;" but "a:1" gives
			// "a:1;b:2", and an empty input gives "b:2;".
			if (attr.EndsWith(sepItem)) return attr + entry + sepItem;
			return attr + sepItem + entry;
		}
	}
}
