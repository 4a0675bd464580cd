using System;
using System.Text;
using Generic.Util;

namespace Generic.Util.Text {
	/// <summary>
	/// CSV of records (CArray of CArray). Stringify quotes a field holding a quote, comma or line
	/// break and doubles its quotes; records are joined by CRLF. Parse splits records and fields
	/// outside quotes and keeps each field's text as written, quotes included: callers strip them.
	/// </summary>
	public class CCsv {
		private const string DQ = "\"";

		static public string Stringify(CArray records) {
			string[] rows = new string[records.Length];
			for (int i = 0; i < records.Length; i++) {
				CArray record = (CArray)records[i];
				string[] fields = new string[record.Length];
				for (int j = 0; j < record.Length; j++) {
					fields[j] = _encode("" + record[j]);
				}
				rows[i] = string.Join(",", fields);
			}
			return string.Join("\r\n", rows);
		}

		static private string _encode(string data) {
			if (data.Contains(DQ)) {
				return DQ + data.Replace(DQ, DQ + DQ) + DQ;
			}
			if (data.Contains(",") || data.Contains("\n") || data.Contains("\r")) {
				return DQ + data + DQ;
			}
			return data;
		}

		static public CArray Parse(string data) {
			CArray records = new CArray();
			CArray record = new CArray();
			StringBuilder field = new StringBuilder();
			bool quoted = false;
			int n = data.Length;
			for (int i = 0; i < n; i++) {
				char c = data[i];
				if (c == '"') {
					quoted = !quoted;
					field.Append(c);
				}
				else if (quoted) {
					field.Append(c);
				}
				else if (c == ',') {
					record.Push(field.ToString());
					field.Length = 0;
				}
				else if (c == '\r' || c == '\n') {
					if (c == '\r' && i + 1 < n && data[i + 1] == '\n') i++;
					record.Push(field.ToString());
					field.Length = 0;
					records.Push(record);
					record = new CArray();
				}
				else {
					field.Append(c);
				}
			}
			// A final line break ends the last record rather than starting an empty one.
			if (records.Length == 0 || field.Length > 0 || record.Length > 0) {
				record.Push(field.ToString());
				records.Push(record);
			}
			return records;
		}
	}
}
