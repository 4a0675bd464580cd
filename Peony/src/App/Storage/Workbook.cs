/*
 * Returns _workbookId, or "1" while _workbookId is still empty.
 */
using Generic.Util;

namespace App.Storage {
	public class Workbook {
		public static string getWorkbookId() {
			return _workbookId != "" ? _workbookId : _DEFAULT_WORKBOOK_ID;
		}

		private static string _workbookId = "";
		private static string _DEFAULT_WORKBOOK_ID= "1";
	}
}
