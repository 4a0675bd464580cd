/*
 * Sends a serial number and password to the native host's cred command and returns its ok flag;
 * Mem "cred" is not changed here.
 */
using System;
using App.Storage;
using Generic.Util;

namespace App.Action
{
	//-------------------------------------------------------------------------
	public class License
	{
		//----------------------------------------------------------------------
		public static bool process(string serialNumber, string password)
		{
			// get cred data
			string data =
				  CString.XmlMakeTag("serialNumber", serialNumber)
				+ CString.XmlMakeTag("password", password) ;

			CCollection args = new CCollection();
			args.Add("data", data);
			CCollection result = localnative.post("cred", args);

			// The raw reply is parsed before ok is read from it.
			CCollection temp = App.Util.Utility.ParseResult(result);

			bool ok = (bool)temp.Item("ok");

			return ok;
		}
	}
}
