/*
 * Lays out and draws a table whose rows are drawn by DrawTableRow on an AceReport surface. _calc
 * first measures each data row against a row definition taken from options "rows", which may name
 * an entry in options "def". draw then places the rows top to bottom, each starting at the
 * previous row's bottom edge. When the table is bordered, it closes the table with a single bottom
 * line.
 */
using System.Windows.Forms;
using Generic.Util;

namespace Zentafen.AceReport
{
	public class DrawTable
	{	
		public DrawTable() {
		}
		
		/// <summary>
		/// Returns the measured table image, with x2 and y2 added from the last row; empty data
		/// leaves those two keys unset.
		/// </summary>
		public CCol draw( AceReport control, double x, double y, CCol data, CCol options ) {
			CCol itable = _calc( control, data, options );
			
			CCol def = (CCol)options.Get( "def" );

			CCol rows = (CCol)itable["rows"];
			
			int n = data.Count;

			string border = string.Concat( options["border"] );
			CCol def2 = new CCol();
			def2["border"] = border;
			// Rows are told not to draw their own bottom line, so each following row's top line
			// serves as the separator and the table draws one closing line after the loop.
			def2["border-bottom"] = 0;
			
			double xp = x;
			double yp = y;

			CCol lastRow = null;
			for (int i=0;i<n;i++) {
				CCol irow = _getRow( rows, i );
				string[] srow = CAttr.ToStringArray( (CCol)data[i] );

				DrawTableRow d = new DrawTableRow();
				lastRow = d.draw( control, xp, yp, srow, def2, irow );
				// The next row starts where this one ended, so rows stack without gaps.
				yp = (double)lastRow["y2"];
			}
			
			//
			// last line
			//

			if (CString.ToBool(border)) {
				if (lastRow!=null) {
					double xmax = (double)lastRow["x2"];
					double ytmp = (double)lastRow["y2"];
					// The closing line runs from the table's left edge to the last row's right
					// edge.
					control.drawLine( x, ytmp, xmax, ytmp, "" );
				}
			}
			
			if (lastRow!=null) {
				itable["x2"] = lastRow["x2"];
				itable["y2"] = lastRow["y2"];
			}

			return itable;
		}
		
		public CCol calc( AceReport control, CCol data, CCol options ) {
			return _calc( control, data, options );
		}
		
		// image of definitions for defaults
		private object _getAttr( CCol def, object style ) {
			// A string style is a key looked up in def, and any other object is itself the
			// definition. Null, or a string with no def, gives null.
			if (style==null)
				return null;

			bool isGen = (style.GetType()==typeof(string));

			if (isGen) {
				if (def==null)
					return null;

				string key = (string)style;
				return def[key];
			}
			else
				return style;
		}

		// image of definition rows
		private CCol _getRow( CCol items, int index ) {
			// An index past the last definition reuses the last one. With two definitions, row 5
			// uses index 1, so one definition can style every remaining row.
			int imax = items.Count-1;
			int index1 = (index>imax) ? imax : index;

			CCol drow = (CCol)items[index1];
			return drow;
		}
		
		private CCol _calc( AceReport control, CCol data, CCol options ) {
			CCol rows = (CCol)options.Get( "rows" );
			CCol def = (CCol)options.Get( "def" );

			CCol irows = new CCol();
			double yall = 0.0;
			double xall = 0.0;

			int n = data.Count;

			for (int i=0;i<n;i++) {
				
				CCol irow = _getRow( rows, i ); // image of definition row
				string[] srow = CAttr.ToStringArray( (CCol)data[i] );
				CCol iopt = new CCol();
				
				iopt["cells"] = _getAttr( def, irow );
				iopt["def"] = def;
				
				DrawTableRow d = new DrawTableRow();
				CCol ir = d.calc( control, srow, iopt );
				
				// The table width is taken from the first row whose width is non-zero; row heights
				// are summed for the total height.
				if (xall==0.0)
					xall = (double)ir["width"];

				yall+=(double)ir["height"];

				irows.Push(ir);
			}
			
			CCol o = new CCol();
			o.Add( "rows", irows );
			o.Add( "width", xall );
			o.Add( "height", yall );

			return o;
		}
	}
}
