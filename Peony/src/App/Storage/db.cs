/*
 * Wraps each storage request as markup tags, one per argument, and sends it through
 * Service.cmdCall under a command name, returning the response collection.
 */
using Generic.Util;
using Generic.Util.Text;

namespace App.Storage {
	public class db {
		/// <summary>
		/// The workbookId and sheetId tags come first, followed by a csv tag that holds the records
		/// serialized as CSV.
		/// </summary>
		public static CCollection datatable_save(string workbookId, string sheetId, CArray records) {
			string p = CString.XmlMakeTag("workbookId", workbookId);
			p = p + CString.XmlMakeTag("sheetId", sheetId);

			string csv = CCsv.Stringify(records);
			csv = csv + "\r\n"; // CRLF as the ending marker
			p = p + CString.XmlMakeTag("csv", csv);

			return Service.cmdCall("saveDataFiller", p);
		}

		public static CCollection fillerbook_getFillerbook(string workbookId) {
			string p = CString.XmlMakeTag("workbookId", workbookId);
			return Service.cmdCall("getFillerbook", p);
		}

		public static CCollection fillerbook_remove(string workbookId, string fillerId) {
			string p = CString.XmlMakeTag("workbookId", workbookId);
			p = p + CString.XmlMakeTag("fillerId", fillerId);
			return Service.cmdCall("removeFiller", p);
		}

		public static CCollection fillerbook_update(string workbookId, string fillerId, string content) {
			string p = CString.XmlMakeTag("workbookId", workbookId);
			p = p + CString.XmlMakeTag("fillerId", fillerId);
			p = p + CString.XmlMakeTag("content", content);
			return Service.cmdCall("updateFiller", p);
		}

		/// <summary>
		/// Adds a filler by name; unlike update and remove, it sends no filler id.
		/// </summary>
		public static CCollection fillerbook_add(string workbookId, string fillerName, string content) {
			string p = CString.XmlMakeTag("workbookId", workbookId);
			p = p + CString.XmlMakeTag("name", fillerName);
			p = p + CString.XmlMakeTag("content", content);
			return Service.cmdCall("addFiller", p);
		}
	}
}
