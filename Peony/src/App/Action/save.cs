/*
 * Checks whether an unlicensed user may still save, and saves one form record to the current
 * filler's data table.
 */
using System;
using App.Storage;
using App.Message;
using App.Util;
using Generic.Util;
using Generic.Util.Text;

namespace App.Action
{
	//-------------------------------------------------------------------------
	public class Save
	{
	
		/// <summary>
		/// Licensed users always pass. Otherwise the host's count must be below 10: "9" passes and
		/// "10" fails, and a failed count request also fails, because num stays at 10.
		/// </summary>
		public static bool countCheck()
		{
			bool cred = (bool)Mem.Get("cred");
			if (cred) { return true; }
			
			int count = 10;
			
			string cmdName = "count";
			CCollection args = new CCollection();
			CCollection result = localnative.post(cmdName, args);
			CCollection temp = Utility.ParseResult(result);
			
			int num = count;
			
			if ((bool)temp.Item("ok"))
			{
				String value = Utility.GetResultValue(temp, "value");
				num = CString.ToInt(value);
			}

			bool ok = (num < count);
			return ok;
		}
		
		//----------------------------------------------------------------------
		public static bool save(CArray record)
		{
			string fillerId = string.Concat(Mem.Get("FillerId"));
			string wbookId = Workbook.getWorkbookId();
			
			CArray records = new CArray();
			
			// The single record is wrapped as a one-row table for datatable_save.
			records.Push(record);
						
			// save csv to db
			CCollection result = App.Storage.db.datatable_save(wbookId, fillerId, records);
			bool ok = (bool)result.Item("ok");

			return ok;
		}
	}
}
