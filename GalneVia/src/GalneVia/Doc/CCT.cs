/*
 * String constants for an RGB tag, the folder and URL separators, the extension dot, the .emf and
 * .wmf extensions and a resource folder name.
 */
using Generic.Util;

namespace GalneVia.Doc
{
	internal class CCT {
		public const string RGB = "RGB";	

		public const string SEP_Folder = "\\";
		public const string SEP_UrlFolder = "//";
		public const string SEP_FileExt = ".";

		public const string Dot = ".";

		public const string EXT_emf = ".emf";
		public const string EXT_wmf = ".wmf";

		public const string RES_files = "files";

	}
}
