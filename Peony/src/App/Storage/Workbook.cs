using Generic.Util;

namespace App.Storage {
	public class Workbook {
		public static string getWorkbookId() {
			string a = _workbookId;
			string b = a != "" ? a : _DEFAULT_WORKBOOK_ID;
			return b;
		}

		private static string _workbookId = "";
		private static string _DEFAULT_WORKBOOK_ID= "1";
	}
}
