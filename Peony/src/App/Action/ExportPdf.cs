/*
 * Sends one data record, along with the current filler's design, to the service's downloadPdfForm
 * command, and can ask the service to open the resulting file.
 */
using System;
using App.Storage;
using App.Message;
using App.Util;
using Generic.Util;
using Generic.Util.Text;

namespace App.Action
{
	public class ExportPdf
	{
		/// <summary>
		/// The payload carries the workbook id, the filler id as sheetId, the record as a one-row
		/// CSV, the filler name and the filler's stored design.
		/// </summary>
		private static string _getCmdData(CArray record)
		{
			string fillerName = string.Concat(Mem.Get("FillerName"));
			string fillerId = string.Concat(Mem.Get("FillerId"));
			string workbookId = Workbook.getWorkbookId();

			//--- get designDoc
			CCollection filler = App.Storage.Fillerbook.getFiller(fillerId);
			string designDoc = string.Concat(filler.Item("design"));
			
			CArray records = new CArray();
			records.Push(record);
			string content = CCsv.Stringify(records);
				
			string sdata =
				  CString.XmlMakeTag("workbookId", workbookId)
				+ CString.XmlMakeTag("sheetId", fillerId)
				;
			// Mem "cred" is set by Init.init and is cast to bool here, so init must have run
			// first; an unlicensed user gets the trial flag.
			bool cred = (bool)Mem.Get("cred");
			
			if (!cred)
			{
				sdata +=
					  CString.XmlMakeTag("trial", "1")
					;
			}
			sdata +=
				  CString.XmlMakeTag("csv", content)
				;
			sdata +=
				  CString.XmlMakeTag("name", fillerName)
				;
			sdata +=
				  CString.XmlMakeTag("designDoc", designDoc)
				;

			return sdata;
		}
		
		public static bool process(Generic.Util.CArray record, bool openFile)
		{
			string sdata = _getCmdData(record);
			
			if (openFile)
			{
				sdata += Generic.Util.CString.XmlMakeTag("actionOpenFile", "1");
			}
			
			if (sdata == "") { return false; }
			
			string cmdName = "downloadPdfForm";
			CCollection result = Service.cmdCall(cmdName, sdata);
			bool ok = (bool)result.Item("ok");
			return ok;
		}
	}
}
