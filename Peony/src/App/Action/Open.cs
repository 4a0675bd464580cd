/*
 * Opens fillers from the workbook's fillerbook. loadFillers reads the stored fillerbook into
 * Fillerbook. openFiller and openDefaultFiller then pick a filler, record its name, id and mode in
 * Mem for other actions, fetch its design and PDF path from the native host when the filler has no
 * design, and fire event_openDoc. A filler opened for viewing through openFiller is remembered
 * under the Recent0 ini key, which openDefaultFiller reads back.
 */
using System;
using App.Storage;
using App.Message;
using App.Util;
using Generic.Util;

namespace App.Action
{
	//-------------------------------------------------------------------------
	public class Open
	{
		private static void _setOpenFiller(CCollection filler, bool edit, bool bDefault)
		{
			string name = string.Concat(filler.Item("name"));
			string id = string.Concat(filler.Item("id"));
			
			Mem.Set("FillerName", name);
			Mem.Set("FillerId", id);
			Mem.Set("DesignMode", edit);
			
			// Only non-edit openings through openFiller update Recent0; edit mode and default
			// openings leave it unchanged.
			if (!edit && !bDefault)
			{
				string sdata = CString.XmlMakeTag("key", "Recent0")
							+ CString.XmlMakeTag("value", id);
				CCollection args = new CCollection();
				args.Add("data", sdata);
				localnative.post("setIni", args);
			}
		}

		private static void _openFiller(CCollection filler, bool edit, bool bDefault)
		{
			string name = string.Concat(filler.Item("name"));
			string id = string.Concat(filler.Item("id"));
			
			_setOpenFiller(filler, edit, bDefault);
			
			if (!filler.Exists("design"))
			{
				//--- get pdfpath
				string xml = CString.XmlMakeTag("fillerId", id);
				CCollection args = new CCollection();
				args.Add("data", xml);
				CCollection result = localnative.post("getPdfPath", args);
				string pdf = Utility.GetResultValue(result, "data");
				
				//--- get design
				args = new CCollection();
				args.Add("data", xml);
				result = localnative.post("getDesign", args);
				string design = Utility.GetResultValue(result, "data");
				filler.Add("design", design);
				filler.Add("pdfPath", pdf);
			}
			
			CMessage message = (CMessage)Mem.Get("message");
			message.FireMessage("event_openDoc", filler);
		}

		//--- load Fillers
		private static CCollection _loadFillers()
		{
			CCollection result;
			
			string wbookId = Workbook.getWorkbookId();
			
			result = App.Storage.db.fillerbook_getFillerbook(wbookId);
			
			bool ok = (bool)result.Item("ok");
			// A failed read returns null and does not call Fillerbook.setup.
			if (!ok) { return null; }
			string value = (string)result.Item("data");
			
			string content = CString.XmlGet(value, "content");
			
			Fillerbook.setup(content);
			
			CCollection fillers = Fillerbook.getFillers();
			
			return fillers;
		}

		//---
		private static void _openDefaultFiller(string fillerId)
		{
			_loadFillers();
	
			if (!App.Storage.Fillerbook.isEmpty())
			{
				CCollection filler = null;
				if (fillerId != "")
				{
					filler = App.Storage.Fillerbook.getFiller(fillerId);
				}
				// When no id was remembered, or getFiller gives null for it, the first filler at
				// index 0 is opened.
				if (filler == null)
				{
					int index = 0;
	
					CCollection fillers = App.Storage.Fillerbook.getFillers();
					filler = (CCollection)fillers.Item(index);
				}
				
				if (filler != null)
				{
					// The filler opens in view mode and is flagged as the default, so Recent0 is
					// not rewritten.
					_openFiller(filler, false, true);
				}
			}
		}
		
		public static CCollection loadFillers()
		{
			return _loadFillers();
		}


		/// <summary>
		/// The filler is looked up in Fillerbook, so loadFillers must have run first.
		/// </summary>
		public static void openFiller(string fillerId, bool edit)
		{
			//--- display design doc
			CCollection filler = App.Storage.Fillerbook.getFiller(fillerId);
			_openFiller(filler, edit, false);
		}
		
		public static void openDefaultFiller()
		{
			string key = CString.XmlMakeTag("key", "Recent0");
			string cmdName = "getIni";
			
			CCollection args = new CCollection();
			args.Add("param", "");
			args.Add("data", key);
			CCollection result = localnative.post(cmdName, args);

			CCollection temp = Utility.ParseResult(result);
			
			string fillerId = "";
			// A failed ini read or an empty value leaves the id empty, which selects the first
			// filler.
			if ((bool)temp.Item("ok"))
			{
				String value = Utility.GetResultValue(temp, "value");
				if (value != "") { fillerId = value; }
			}

			_openDefaultFiller(fillerId);
		}
	}
}
