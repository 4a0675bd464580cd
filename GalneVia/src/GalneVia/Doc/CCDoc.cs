/*
 * Named integer and string codes for page orientation, arc and sector style, table separators,
 * text alignment, pen styles, page borders and the two special layers. The separator values are
 * the same as the defaults held in CObjectProp. CDoc.UpdateObject uses BACKLAYER.
 */
using System;
using System.Windows.Forms;

using Generic.Util;

using GalneVia.OM;
using GalneVia.Draw;

namespace GalneVia.Doc
{
	///////////////////////////////////////////////////////
	// CCDoc
	// Class Name Constants
	//
	//
	//
	///////////////////////////////////////////////////////
	internal class CCDoc {
		public const int PORTRAIT = 0;
		public const int LANDSCAPE = 1;

		// circular arc & sector style
		public const int ARC_OPEN = 0;
		public const int ARC_CHORD = 1;
		public const int ARC_PIE = 2;

		// Object Table separators
		public const string TABLESEP_COL = "|";
		public const string TABLESEP_ROW = ";";

		// text alignment
		public const int ALIGN_LEFT = 0;
		public const int ALIGN_CENTER = 1;
		public const int ALIGN_RIGHT = 2;
		public const int ALIGN_JUSTIFY = 3;

		// pen styles
		public const double PENWIDTH = 0d;
		public const int PENSTYLE = 0;
		public const int PENSTYLE_SOLID = 1;
		public const int PENSTYLE_DASH = 2;
		public const int PENSTYLE_DASHDOT = 3;
		public const int PENSTYLE_DASHDOTDOT = 4;
		public const int PENSTYLE_DOT = 5;
		public const int PENSTYLE_CUSTOM = 6;

		// border 
		public const int PAGEBORDER_NONE = 0;
		public const int PAGEBORDER_BOX = 1;
		public const int PAGEBORDER_TOPANDBOTTOM = 2;
		public const int PAGEBORDER_TOP = 3;
		public const int PAGEBORDER_BOTTOM = 4;

		// special layers
		public const int BACKLAYER = -1;
		/// <summary>
		/// FORELAYER is 0, one above BACKLAYER's -1. CDoc.UpdateObject puts every grid object on
		/// BACKLAYER.
		/// </summary>
		public const int FORELAYER = 0;

	}
}
