/*
 * Asks the native host for startup settings, stores the license flag and the ini text in Mem, and
 * announces the license state through event_licenseSetup.
 */
using System;
using App.Storage;
using App.Message;
using App.Util;
using Generic.Util;

namespace App.Action
{
	public class Init
	{
		public static void init()
		{
			string cmdName = "init";

			CCollection args = new CCollection();
			args.Add("param", "");
			args.Add("data", "");
			CCollection result = localnative.post(cmdName, args);
			
			CCollection temp = Utility.ParseResult(result);

			// init license
			String value = Utility.GetResultValue(temp, "cred");
			bool cred = CString.ToBool(value);
			// Other actions read "cred" back as a bool, so this must run before them.
			Mem.Set("cred", cred);
			
			value = Utility.GetResultValue(temp, "ini");
			Mem.Set("ini", value);
			
			CMessage message = (CMessage)Mem.Get("message");
			
			message.FireMessage("event_licenseSetup", cred);
		}
	}
}
