using System.Windows.Forms;
using Generic.Util;

namespace Zentafen.AceReport
{
	/// <summary>
	/// Measures and draws one table row of text cells on an AceReport surface. _calc turns each
	/// cell definition into an attribute string, a declared width and a measured text box. draw
	/// then fills any background, draws the text, and adds vertical, top and bottom border lines.
	/// data must hold at least as many entries as there are cell definitions.
	/// </summary>
	public class DrawTableRow
	{						
		public DrawTableRow() {
		}
		
		public CCol draw( AceReport control, double x, double y, string[] data, CCol options, CCol info = null ) {
			if (info==null) {
				// A precomputed layout, such as the one DrawTable passes, skips measuring again.
				info = _calc( control, data, options );
			}
			
			CCol ic = (CCol)info["cells"];
			int n = ic.Count;
			
			string border = string.Concat( options["border"] );
			bool isborder = CString.ToBool( border );
			
			// The row's height and width span every cell, so the border lines share the same
			// bottom and right edges.
			double yb = y + (double)info["height"];
			double xb = x + (double)info["width"];

			double xp = x;
			for (int i=0;i<n;i++) {
				CCol icell = (CCol)ic[i];
				double xc = (double)icell["width"];
				string attr = (string)icell["attr"];
				string sd = data[i];

				string s = CAttr.Get( attr, "background-color", "" );
				if (s!="") {
					string bkg = "fill-color:" + s;
					// The background fills this cell's own measured height, not the full row
					// height.
					control.drawRect( xp, y, xc, (double)icell["height"], bkg );
				}

				control.drawBoxText( xp, y, xc, sd, attr );

				if (isborder) {
					// Each cell draws its left edge; the right edge of the last cell is drawn
					// after the loop.
					control.drawLine( xp, y, xp, yb, "" );
				}
				
				xp+=xc;
			}
			
			if (isborder) {
				control.drawLine( xp, y, xp, yb, "" );
				control.drawLine( x, y, xb, y, "" );

				// A missing border-bottom means the bottom line is drawn. DrawTable passes 0 here
				// because it draws one closing line itself.
				bool bb = (!options.Exists("border-bottom")) || 
						  (CString.ToBool(string.Concat(options["border-bottom"])));
				
				if (bb)
					control.drawLine( x, yb, xb, yb, "" );
			}
			
			info["x"] = x;
			info["y"] = y;
			info["x2"] = xb;
			info["y2"] = yb;

			return info;
		}
		
		public CCol calc( AceReport control, string[] data, CCol options ) {
			return _calc( control, data, options );
		}
		
		// image of defs
		private string _getAttr( CCol def, object style ) {
			if (style==null)
				return null;

			// A string style names an entry in def that already holds an attribute string; a
			// collection style is converted into one by CAttr.ToAttr.
			bool isGen = (style.GetType()==typeof(string));

			if (isGen) {
				if (def==null)
					return null;

				string key = (string)style;
				return (string)def[key];
			}
			else
				return CAttr.ToAttr((CCol)style);
		}
		
		private CCol _calc( AceReport control, string[] data, CCol options ) {
			CCol cells = (CCol)options.Get( "cells" );
			CCol def = (CCol)options.Get( "def" );
			
			CCol icells = new CCol();
			double hall = 0.0;
			double wall = 0.0;
			double xu;
			double xdpi = control.getInch();
			
			int n = cells.Count;
			for (int i=0;i<n;i++) {
				CCol cell = (CCol)cells[i];
				string attr = _getAttr( def, cell["style"] );
				string sv = data[i];
				// The declared cell width is converted with the surface's units per inch and sets
				// both the wrapping width and the row width.
				xu = CAttr.ToUnit( cell["width"], xdpi );
				CObject m = control.calcBoxText( sv, xu, attr );
				CCol ic = new CCol();
				
				ic["x"] = m.x;
				ic["y"] = m.y;
				ic["width"] = m.width;
				ic["height"] = m.height;
				ic["attr"] = attr;
				
				wall += xu;
				// The row height is the tallest cell, so cells measuring 12, 30 and 18 give a row
				// of 30.
				if (hall<m.height)
					hall = m.height;
				
				icells.Push( ic );
			}
			
			CCol o = new CCol();
			o.Add( "cells", icells );
			o.Add( "width", wall );
			o.Add( "height", hall );
			
			return o;
		}
	}
}
