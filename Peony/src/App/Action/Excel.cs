/*
 * Downloads the current filler's data as CSV through the service, but only after checking that a
 * CSV file exists at the filler's PDF path with its extension changed.
 */
using System;
using App.Storage;
using Generic.Util;
using App.Util;


namespace App.Action
{
	public class Excel
	{
		//----------------------------------------------------------------------
		static bool _fileExists(string fillerId)
		{
			string data =
				CString.XmlMakeTag("fillerId", fillerId);
				
			CCollection args = new CCollection();
			args.Add("data", data);
			CCollection result = localnative.post("getPdfPath", args);
			
			string pdfPath = Utility.GetResultValue(result, "data");
			
			// Replaces the extension after the last dot, so for example "forms/abc.pdf" becomes
			// "forms/abc.csv".
			string path = CString.RevGetPartBefore(pdfPath, ".") + ".csv";

			// check exists
			args = new CCollection();
			args.Add("path", path);
			result = localnative.post("exists", args);
			
			string sok = Utility.GetResultValue(result, "ok");
			
			bool ok = CString.ToBool(sok);
				
			return ok;
		}
		
		public static bool open()
		{
			// FillerName and FillerId are the values that Open stores in Mem when a filler is
			// opened.
			string fillerName = string.Concat(Mem.Get("FillerName"));
			string fillerId = string.Concat(Mem.Get("FillerId"));
			string workbookId = Workbook.getWorkbookId();
			
			bool exists = _fileExists(fillerId);
			
			// When the CSV is absent, the method returns false without calling the service.
			if (!exists) { return false; }
			
			string sdata =
				  CString.XmlMakeTag("workbookId", workbookId)
				+ CString.XmlMakeTag("sheetId", fillerId)
				;
			sdata +=
				  CString.XmlMakeTag("name", fillerName)
				;
				
			string cmdName = "downloadCsv";
			CCollection result = Service.cmdCall(cmdName, sdata);
			bool ok = (bool)result.Item("ok");
			return ok;
		}
	}
}
