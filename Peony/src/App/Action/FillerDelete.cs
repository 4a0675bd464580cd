/*
 * Deletes a filler from the in-memory Fillerbook first, and then from the current workbook's
 * stored fillerbook.
 */
using System;
using Generic.Util;
using App.Storage;
using App.Util;
using App.Message;

namespace App.Action
{
	//-------------------------------------------------------------------
	public class FillerDelete
	{
		public static void deleteFiller(string fillerId)
		{
			Fillerbook.removeFiller(fillerId);
			
			string workbookId = Workbook.getWorkbookId();

			App.Storage.db.fillerbook_remove(workbookId, fillerId);
		}
	}
}
