using System;
using System.Security;
using System.Security.Cryptography;
using System.Windows.Forms;

using Generic.Util;

using SelvaNex.AceView;

using GalneVia.Doc;

namespace GalneVia.Util
{
	//////////////////////////////////////////////////////////
	// CCD 
	// AceView Constants Document Specific
	// Purpose:
	//		Frequently used string constants in av library.
	// Constants Naming convention:
	//		PascalCase for const name.
	//		All UPPERCASE for const value
	///////////////////////////////////////////////////////
	internal class CCD {
		public const string DOCNAME					= "doc";

		//--------------------------
        // general string constants
		// file format section deliminator.
		public const string CTRL_OP = ".";
		public const string PROP_SEP = "=";
		public const string MTHD_SEP_LEFT = "(";
		public const string MTHD_SEP_RIGHT = ")";
		public const string CSHARP_LINE_SEP = ";";

		// We need to keep track of the difference between a carriage return that makes up part of the
		// string or that is the mandatory string termination character
		// The termination char can be converted prior to sending the string to Javascript.
		// This will allow the carriage return to live up to its promise
		//
		// Normal characters
		public const char chTAB = '\t';
		public const char chCR = '\r';
		public const char chLF = '\n';
		public const char chDQ = '\"';

		// Special differentiated token substitution characters
		public const char chACK = '\u0006';
		public const char chNAK = '\u0015';
		public const char chSYN = '\u0016';

		private static string ACK = "\u0006"; //ACKnowledge char, Differentiated carriage return
		private static string NAK = "\u0015"; //NegAcKnowledge char, Double quote
		private static string SYN = "\u0016"; //SYNchronous idle char, Tab

		public static string DQ = "\"";
		public static string NUL = "";
		public static string newline = "\r\n";

		public const string CRLF = "\r\n";
		public const string TAB_SPACES = "    ";
		public const string TAB = "\t";
		public const string CR = "\r";
		public const string LF = "\n";

		public static string ReplaceWithTokens(string s)
		{	if (s.IndexOf('\r') != -1)
				s = CStringUtil.ReplaceString(s, CR, NUL);
			if (s.IndexOf('\n') != -1)
				s = s.Replace('\n', ACK[0]);
			if (s.IndexOf('\"') != -1)
				s = s.Replace('\"', NAK[0]);
			if (s.IndexOf('\t') != -1)
				s = s.Replace('\t', SYN[0]);

			return s;
		}

		public static string ReplaceTokens(string s)
		{	if (s.IndexOf(ACK[0]) != -1)
				s = s.Replace(ACK[0], '\n');
			if (s.IndexOf(NAK[0]) != -1)
				s = s.Replace(NAK[0], '\"');
			if (s.IndexOf(SYN[0]) != -1)
				s = s.Replace(SYN[0], '\t');

			return s;
		}
	}
}
