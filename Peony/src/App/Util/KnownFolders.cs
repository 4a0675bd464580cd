using System;
using System.IO;

namespace App.Util
{
	public class KnownFolders
	{
		// Documents and Downloads under the user's profile; Mono's MyDocuments is the home folder itself.
		public static string GetPath(KnownFolder folder)
		{
			string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
			string path;
			switch (folder)
			{
				case KnownFolder.Documents:
					path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
					if (path == "" || path == home)
					{
						path = Path.Combine(home, "Documents");
					}
					break;
				default:
					path = Path.Combine(home, folder.ToString());
					break;
			}
			Directory.CreateDirectory(path);
			return path;
		}
	}
}
