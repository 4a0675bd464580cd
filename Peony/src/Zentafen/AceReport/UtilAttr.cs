/*
 * Reads padding, brush and pen settings from attribute strings. Colour names are matched exactly
 * against a fixed list of PdfSharp brushes and colours. Any unknown name, including a different
 * case such as "Red", falls back to black. getBrush reads fill-color while getTextBrush reads
 * color.
 */
using PdfSharp.Pdf;
using PdfSharp.Drawing;
using Generic.Util;

namespace Zentafen.AceReport
{
	public class UtilAttr
	{
		/// <summary>
		/// Each missing padding side defaults to 0. The sides are returned in the l, r, t and b
		/// fields of an AceObject.
		/// </summary>
		static public AceObject getPadding( string attr ) {
			double padLeft = CAttr.GetFloat( attr, "padding-left", 0.0 );
			double padRight = CAttr.GetFloat( attr, "padding-right", 0.0 );
			double padTop = CAttr.GetFloat( attr, "padding-top", 0.0 );
			double padBottom = CAttr.GetFloat( attr, "padding-bottom", 0.0 );

			AceObject res = new AceObject();
			res.l = padLeft;
			res.r = padRight;
			res.t = padTop;
			res.b = padBottom;

			return res;
		}

		#region "original usage"
							
		static public XBrush getBrush( string attr ) {
			string fillColor = CAttr.Get( attr, "fill-color", "black" );
			return _getBrush( fillColor );
		}
		
		static public XBrush getTextBrush( string attr ) {
			string fillColor = CAttr.Get( attr, "color", "black" );
			return _getBrush( fillColor );
		}
		
		static public XPen getPen( string attr ) {
			// With no line-width attribute, the pen is made with width 0.0.
			double lineWidth = CAttr.GetFloat( attr, "line-width", 0.0 );
			string lineColor = CAttr.Get( attr, "line-color", "black" );
			
			XColor color = _getColor( lineColor );
			XPen pen = new XPen( color, lineWidth );
			return pen;
		}
		
		#endregion

		static private XBrush _getBrush( string color ) {
			switch (color) {
				case "black":
				return XBrushes.Black;
				case "gray":
				return XBrushes.Gray;
				case "red":
				return XBrushes.Red;
				case "green":
				return XBrushes.Green;
				case "blue":
				return XBrushes.Blue;
				case "yellow":
				return XBrushes.Yellow;
				case "purple":
				return XBrushes.Purple;
				case "orange":
				return XBrushes.Orange;
				case "pink":
				return XBrushes.Pink;
				case "lightgray":
				return XBrushes.LightGray;
				// There is no direct light red entry, so "lightred" uses Tomato in both lookups.
				case "lightred":
				return XBrushes.Tomato;
				case "lightgreen":
				return XBrushes.LightGreen;
				case "lightblue":
				return XBrushes.LightBlue;
				default:
				return XBrushes.Black;
			}
		}

		/// <summary>
		/// This uses the same names as _getBrush, so a pen colour and a brush colour given by the
		/// same name match.
		/// </summary>
		static private XColor _getColor( string color  ) {
			switch (color) {
				case "black":
				return XColors.Black;
				case "gray":
				return XColors.Gray;
				case "red":
				return XColors.Red;
				case "green":
				return XColors.Green;
				case "blue":
				return XColors.Blue;
				case "yellow":
				return XColors.Yellow;
				case "purple":
				return XColors.Purple;
				case "orange":
				return XColors.Orange;
				case "pink":
				return XColors.Pink;
				case "lightgray":
				return XColors.LightGray;
				case "lightred":
				return XColors.Tomato;
				case "lightgreen":
				return XColors.LightGreen;
				case "lightblue":
				return XColors.LightBlue;
				default:
				return XColors.Black;
			}
		}

	}
}
