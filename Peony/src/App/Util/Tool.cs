/*
 * Starts programs on a path. explorer.exe either opens a folder or file, or with /select
 * highlights a file in its folder. Each path is wrapped in double quotes so that a path with
 * spaces stays one argument.
 */
using System.Diagnostics;

namespace App.Util
{
	public class Tool
	{
		// Hands paths to the shell programs, as CommandProcess's "open" does.
		public static void OpenFolder(string path)
		{
			_Start("explorer.exe", "\"" + path + "\"");
		}

		public static void OpenInFolder(string path)
		{
			_Start("explorer.exe", "/select, \"" + path + "\"");
		}

		public static void OpenFile(string path)
		{
			_Start("explorer.exe", "\"" + path + "\"");
		}

		public static void OpenInExcel(string path)
		{
			_Start("excel.exe", "\"" + path + "\"");
		}

		static void _Start(string program, string args)
		{
			Process.Start(program, args);
		}
	}
}
