/*
 * Opens the application's data folder by asking the native host for its base path and then asking
 * it to open that folder.
 */
using System;
using App.Storage;
using Generic.Util;

namespace App.Action
{
	//-------------------------------------------------------------------------
	public class Misc
	{
		//----------------------------------------------------------------------
		public static void openDataFolder()
		{
			CCollection itemkeyvalue;
			CCollection result;
			
			// get path
			itemkeyvalue = new CCollection();
			result = localnative.post("getBasePath", itemkeyvalue);
			
			string path = App.Util.Utility.GetResultValue(result, "data");

			// open folder
			itemkeyvalue = new CCollection();
			itemkeyvalue.Add("path", path);
			
			result = localnative.post("openFolder", itemkeyvalue);
		}
	}
}
