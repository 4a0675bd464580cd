/*
 * Converts CCollection records into CSV text and XML fragments, and reads numbered XML elements
 * back. Every CSV field goes through Encode, which wraps a value in quotes when it contains a
 * quote, comma, CR or LF, and doubles any quotes inside. Rows are joined with CRLF and have no
 * trailing line break. RecordsToCsv writes the numbered keys _0, _1 and so on together with a list
 * of RecordIds. RecordsToFullCsv writes a header row followed by all keys in collection order.
 * RecordsFieldsToCsv writes a named list of fields. GetCount and GetItem read elements named
 * key_0, key_1 and so on, as ToSheets does.
 */
using System;
using System.Runtime.InteropServices;
using Generic.Util;

///////////////////////////////////////////////////////////////////////////////
namespace api.util
{
	public class CsvUtil
	{
		///////////////////////////////////////////////////////////////////////
		/// <summary>
		/// fieldsを付けずに１行のレコードをcsvデータに変換します。
		/// </summary>
		/// <param name="records">CCollection型。一行分のレコードが想定されています。</param>
		/// <returns>csvデータの文字列が戻ります。</returns>
		///////////////////////////////////////////////////////////////////////
		public static string RecordsFieldsToCsv(CCollection records, string fields) {
			// A null or empty collection returns "" rather than an empty csv element.
			if (records == null) return "";
			if (records.Count == 0) return "";
			// The column order follows the comma-separated field names.
			string[] afields = CString.Split(fields, ",");
			string row = "";
			CCollection record = (CCollection)records.Item(0);
			int rows = records.Count;
			for (int i = 0; i < rows; i++) {
				record = (CCollection)records.Item(i);
				string data = _RecordFieldsToCsv(record, afields);
				if (i > 0) {
					// CRLF goes only between rows.
					row += "\r\n";
				}
				row += data;
			}
			string rst = CString.XmlMakeTag("csv", row);
			return rst;
		}
		private static string _RecordFieldsToCsv(CCollection record, string[] afields) {
			string rec = "";
			int cols = afields.Length;
			for (int i = 0; i < cols; i++) {
				string field = afields[i];
				string data = "" + record.Item(field);
				if (i > 0) {
					rec += ",";
				}
				rec += Encode(data);
			}
			return rec;


		}
		///////////////////////////////////////////////////////////////////////
		/// <summary>
		/// fieldsを付けずに１行のレコードを項目名をカンマ区切りで出力します。
		/// </summary>
		/// <param name="record">CCollection型。一行分のレコードが想定されています。</param>
		/// <returns>csvデータの文字列が戻ります。</returns>
		///////////////////////////////////////////////////////////////////////
		public static string RecordToNames(CCollection record) {
			string rst = "";
			string key;
			int cols = record.Count;
			for (int i = 0; i < cols; i++) {
				// Names are taken in the record's own key order.
				key = record.Key(i);
				if (rst.Length > 0) {
					rst += ",";
				}
				rst += key;
			}
			return rst;
		}
		///////////////////////////////////////////////////////////////////////
		/// <summary>
		/// fieldsを付けずにrecordsをcsvデータに展開します。
		/// </summary>
		/// <param name="records">CCollection型recordsからcsvデータと最期に完全csvを連結したものを戻します。</param>
		/// <returns>csvデータの文字列が戻ります。</returns>
		///////////////////////////////////////////////////////////////////////
		public static string RecordsToFullCsv(CCollection records) {
			if (records == null) return "";
			if (records.Count == 0) return "";
			CCollection record = (CCollection)records.Item(0);
			// The header comes from the first record only, while each row is written in its own
			// record's key order. All records need the same keys in the same order for the columns
			// to line up.
			string hrec = RecordToNames(record);
			string data = "";
			int rows = records.Count;
			for (int i = 0; i < rows; i++) {
				record = (CCollection)records.Item(i);
				string row = _RecordToFullCsv(record);
				if (i > 0) {
					data += "\r\n";
				}
				data += row;
			}
			string rst = hrec + "\r\n" + data;
			return rst;
		}
		private static string _RecordToFullCsv(CCollection record) {
			string rec = "";
			int cols = record.Count;
			for (int i = 0; i < cols; i++) {
				string key = record.Key(i) + "";
				string data = "" + record.Item(key);
				if (i > 0) {
					rec += ",";
				}
				rec += Encode(data);
			}
			return rec;


		}

		///////////////////////////////////////////////////////////////////////
		// RecordsToCsv

		///////////////////////////////////////////////////////////////////////
		/// <summary>
		/// レコードをCSVに変換します。
		/// </summary>
		/// <param name="records">CCollection型recordsからcsvデータを戻します。</param>
		/// <returns>csvデータの文字列が戻ります。</returns>
		///////////////////////////////////////////////////////////////////////
		public static string RecordsToCsv(CCollection records)
		{
			if (records == null) return "";
			if (records.Count == 0) return "";

			string recIds = "";
			string data = "";
			CCollection record = (CCollection)records.Item(0);
			// The column count comes from the first record and is applied to every row.
			int cols = GetDataColCount(record);
			// If the first record has no _0 key, the result is "".
			if (cols <= 0) return "";

			int rows = records.Count;
			for (int i = 0; i < rows; i++) {
				record = (CCollection)records.Item(i);
				string row = _RecordToCsv(record, cols);
				if (i > 0) {
					data += "\r\n";
					recIds += ",";
				
				}
				data += row;
				// RecordIds are joined with commas without Encode.
				recIds += record.Item("RecordId");
			}
			string rst = CString.XmlMakeTag("recordIds", recIds) + CString.XmlMakeTag("csv", data);
			return rst;
		}
		///////////////////////////////////////////////////////////////////////
		// GetDataColCount
		///////////////////////////////////////////////////////////////////////
		private static int GetDataColCount(CCollection record) {
			int i = 0;
			string key = "_" + i;
			// Counting stops at the first gap. For example, keys _0, _1 and _3 give 2, and no _0
			// gives -1.
			while (record.Exists(key)) {
				i++;
				key = "_" + i;
			}
			int rst = (i == 0) ? -1 : i; // 余分なキーを省いた有効な値の個数
			return rst;
		}
		private static string Quote(string data) {
			string rst = "\"" + data + "\"";
			return rst;
		}
		private static string Encode(string data) {
			// The quote check runs first so inner quotes are doubled before wrapping. For example,
			// He said "hi" becomes "He said ""hi""", while a,b becomes "a,b".
			if (CString.Contains(data, "\"")) {
				data = CString.Replace(data, "\"", "\"\"");
				return Quote(data);
			}
			else if (CString.Contains(data, ",")) {
				return Quote(data);
			}
			else if (CString.Contains(data, "\n")) {
				return Quote(data);
			}
			else if (CString.Contains(data, "\r")) {
				return Quote(data);
			}
			return data;
		}
		///////////////////////////////////////////////////////////////////////
		private static string _RecordToCsv(CCollection record, int dataColCount) {
			string rec = "";
			for (int i = 0; i < dataColCount; i++) {
				string key = "_" + i;
				string data = "" + record.Item(key);
				if (i > 0) {
					rec += ",";
				}
				rec += Encode(data);
			}
			return rec;
		}

		///////////////////////////////////////////////////////////////////////
		// RecordToXml
		#region RecordToXml
		///////////////////////////////////////////////////////////////////////
		/// <summary>
		/// レコードをXMLに変換します。
		///	上記形式を元に解析された解析結果のレコードもしくは
		///	同様の処理を経たレコードのみ利用出来ます。
		/// </summary>
		/// <param name="record">元となるレコード</param>
		/// <param name="keys">,区切りのキー一覧</param>
		/// <param name="mapKeys">,区切りのキーマップ一覧。同じ順序でキーに置き換わります。</param>
		/// <returns>XMLの文字列が戻ります。エラーの場合文字列の長さは０です。</returns>
		///////////////////////////////////////////////////////////////////////
		public static string RecordToXml(CCollection record, string keys, string mapKeys) {
			if (record == null) return "";
			// keys and mapKeys are parallel lists. mapKeys must have at least as many entries as
			// keys.
			string[] akeys = CString.Split(keys, ",");
			string[] amapKeys = CString.Split(mapKeys, ",");
			string rst = _RecordToXml(record, akeys, amapKeys);
			return rst;
		}
		///////////////////////////////////////////////////////////////////////
		/// <summary>
		/// レコードをXMLに変換します。
		///	上記形式を元に解析された解析結果のレコードもしくは
		///	同様の処理を経たレコードのみ利用出来ます。
		/// </summary>
		/// <param name="records">元となるレコード配列</param>
		/// <param name="keys">,区切りのキー一覧</param>
		/// <param name="mapKeys">,区切りのキーマップ一覧。同じ順序でキーに置き換わります。</param>
		/// <param name="itemName">接頭辞(後に連番が付けられる)</param>
		/// <returns>XMLの文字列が戻ります。エラーの場合文字列の長さは０です。</returns>
		///////////////////////////////////////////////////////////////////////
		public static string RecordsToXml(CCollection records, string keys, string mapKeys, string itemName = "item") {
			if (records == null) return "";
			string[] akeys = CString.Split(keys, ",");
			string[] amapKeys = CString.Split(mapKeys, ",");
			string rst = "";
			CCollection record;
			int count = records.Count;
			for (int i = 0; i < count; i++) {
				record = (CCollection)records.Item(i);
				string data = _RecordToXml(record, akeys, amapKeys);
				// Each record is wrapped in itemName_0, itemName_1 and so on, in collection order.
				string itemTag = itemName + "_" + i;
				rst += CString.XmlMakeTag(itemTag, data);
			}
			return rst;
		}
		private static string _RecordToXml(CCollection record, string[] akeys, string[] amapKeys) {
			string rst = "";
			int len = akeys.Length;
			for (int i = 0; i < len; i++) {
				string key = akeys[i];
				// mapKey i names the element that holds the value of key i.
				string mapKey = amapKeys[i];
				string data = "" + record.Item(key);
				rst += CString.XmlMakeTag(mapKey, data);
			}
			return rst;
		}
		#endregion
		///////////////////////////////////////////////////////////////////////
		/// <summary>
		/// XmlからシートのCCollectionを生成して戻す
		/// </summary>
		/// <param name="content">Xmlの文字列</param>
		/// <returns>シートのCCollectionが配列形式で戻る</returns>
		///////////////////////////////////////////////////////////////////////
		public static CCollection ToSheets(string content) {
			// Each sheet_i element gives one entry with its name, column_types and csv, pushed in
			// index order.
			int count = GetCount(content, "sheet");
			CCollection cols = new CCollection();
			for (int i = 0; i < count; i++) {
				string sheet = GetItem(content, "sheet", i);
				string name = CString.XmlGet(sheet, "name");
				string types = CString.XmlGet(sheet, "column_types");
				string csv = CString.XmlGet(sheet, "csv");
				CCollection col = new CCollection();
				col.Add("name", name);
				col.Add("column_types", types);
				col.Add("csv", csv);
				cols.Push(col);
			}
			return cols;
		}

		///////////////////////////////////////////////////////////////////////
		public static int GetCount(string content, string key) {
			// <sheet_0> から数字を抽出する為、<を除外してから数字を抽出する
			string topex = "</" + key + "_";
			// The count is the number after the last closing tag plus 1, capped by how many
			// closing tags there are. For example, closing tags for _0, _1 and _2 give 3, while
			// only _0 and _5 give min(6, 2) = 2.
			string last = CString.RevGetPartAfter(content, topex);
			last = CString.GetPartBefore(last, ">");
			int rst = CString.ToInt(last) + 1;
			int tags = _CountTags(content, topex);
			if (rst > tags) {
				rst = tags;
			}
			return rst;
		}
		private static int _CountTags(string data, string tag) {
			// Null or empty input has no tags. Matches are counted without overlap, using ordinal
			// comparison.
			if (string.IsNullOrEmpty(data)) return 0;
			int count = 0;
			int pos = data.IndexOf(tag, StringComparison.Ordinal);
			while (pos >= 0) {
				count++;
				pos = data.IndexOf(tag, pos + tag.Length, StringComparison.Ordinal);
			}
			return count;
		}
		///////////////////////////////////////////////////////////////////////
		public static string GetItem(string content, string key, int index) {
			// Index i reads the element named key_i.
			string itemKey = key + "_" + index;
			string rst = CString.XmlGet(content, itemKey);
			return rst;
		}

	}
}
