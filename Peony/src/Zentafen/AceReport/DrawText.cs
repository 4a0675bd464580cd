/*
 * Lays out and draws plain text on a PdfSharp XGraphics from CSS-like attribute strings.
 * calcBoxText wraps a string with TextBreak to the box width minus padding and returns an
 * AceObject holding the lines, the inner width and the padding. drawBoxText repeats that
 * measurement, draws an optional border, then draws each line through DrawString. Every line
 * advances by font height times line-spacing. Font height comes from measuring a fixed sample
 * string, so it depends only on the font attributes. drawText draws an array that is already split
 * into lines and does no wrapping.
 */
using PdfSharp.Pdf;
using PdfSharp.Drawing;
using Generic.Util;

namespace Zentafen.AceReport
{
	public class DrawText
	{
		static public AceObject drawBoxText( XGraphics graphics, FontManager fontManager, double x, double y, double width, string text, string attr ) {
			// The same attribute string serves as both the font attributes and the box attributes.
			string fnt = attr;
			return _drawBoxText( graphics, fontManager, x, y, width, text, fnt, attr );
		}

		static public AceObject calcBoxText( XGraphics graphics, FontManager fontManager, string text, double width, string attr ) {
			string fnt = attr;
			return _calcBoxText( graphics, fontManager, text, width, fnt, attr );
		}
		
		static public void drawText( XGraphics graphics, FontManager fontManager, double x, double y, string[] text, string attr ) {
			// This is 0 unless a nonzero vertical-shift attribute is given.
			double yshift = _getTextYShift( graphics, fontManager, attr );
			double fontHeight = _getFontHeight( graphics, fontManager, attr );
			int n = text.Length;
			
			double linespacing = _lineSpacing( attr );
			double xp = x;
			double yp = y + yshift;
			string s;
			for (int i=0;i<n;i++) {
				s = text[i];

				DrawString.drawString( graphics, fontManager, xp, yp, s, attr );
				// For example, a font height of 12 with line-spacing 1.5 moves each following line
				// down by 18.
				yp+=fontHeight*linespacing;
			}
		}

		#region "private members"

		static private AceObject _drawBoxText( XGraphics graphics, FontManager fontManager, double x, double y, double width, string text, string fontAttr, string attr ) {
			AceObject obj = _calcBoxText( graphics, fontManager, text, width, fontAttr, attr );
			
			obj.x = x;
			obj.y = y;
			// _calcBoxText stores the parsed padding in obj.obj, so it is read back here rather
			// than parsed again.
			AceObject objpad = (AceObject)obj.obj;
			double widthtext = obj.calcWidth;
			CCollection atext = obj.atext;
			
			double fontHeight = _getFontHeight( graphics, fontManager, fontAttr );

			string textAlign = CAttr.Get( attr, "text-align", "left" );
			string border = CAttr.Get( attr, "border", "" );
			// Any border value other than empty or "0" draws the rectangle, using the full box
			// size including padding.
			bool isborder =  (! ((border=="")||(border=="0")));

			if (isborder)
				Draw.drawRect( graphics, obj.x, obj.y, obj.width, obj.height, attr );

			double lineSpacing = _lineSpacing( attr );

			// Each line is drawn with the box's border, padding and fill cleared, because those
			// belong to the rectangle drawn once above and not to each line of text.
			fontAttr = CAttr.Set( fontAttr, "border", "0" );
			fontAttr = CAttr.Set( fontAttr, "padding-left", "0" );
			fontAttr = CAttr.Set( fontAttr, "padding-right", "0" );
			fontAttr = CAttr.Set( fontAttr, "padding-top", "0" );
			fontAttr = CAttr.Set( fontAttr, "padding-bottom", "0" );
			fontAttr = CAttr.Set( fontAttr, "fill-color", "" );
			
			int n = atext.Count;
			AceObject o;

			// The start x depends on text-align: left adds the left padding, right gives the right
			// edge minus the right padding, and center gives the box midpoint.
			double xp = _getX( textAlign, x, width, objpad );
			// The first line starts below the top padding; DrawString itself moves the line down
			// to its baseline.
			double yp = y + objpad.t;
			
			for (int i=0;i<n;i++) {
				o = (AceObject)atext.Item(i);
				
				DrawString.drawString( graphics, fontManager, xp, yp, o.text, fontAttr );
				yp+=lineSpacing*fontHeight;
			}

			return obj;
		}

		static private double _lineSpacing( string attr ) {
			double linespacing = CAttr.GetFloat( attr, "line-spacing", 1.0 );
			return linespacing;
		}

		private static AceObject _calcBoxText( XGraphics graphics, FontManager fontManager, string text, double width, string fontAttr, string attr ) {
			AceObject padding = UtilAttr.getPadding( attr );

			// For example, a width of 200 with padding-left 10 and padding-right 5 wraps the text
			// at 185.
			double textWidth = width - padding.l - padding.r;
			AceObject calc = _calcText( graphics, fontManager, text, textWidth, fontAttr );
			double lineSpacing = _lineSpacing( attr );
			
			// calc.height is the line count times the font height, so line-spacing is applied
			// here. For example, 3 lines at height 12, line-spacing 1.5 and top and bottom padding
			// of 4 give 1.5*36+8 = 62.
			double height = lineSpacing * calc.height + padding.t + padding.b;
			AceObject box = new AceObject( 0.0, 0.0, width, height );
			box.atext = calc.atext;
			// calcWidth keeps the inner wrap width, while width stays the outer box width used for
			// the border.
			box.calcWidth = textWidth;
			box.obj = padding;
			
			return box;
		}
		
		private static double _getX( string textAlign, double x, double width, AceObject m ) {
			double xp = x;
			// Any text-align value other than left, center or right leaves x unchanged, with no
			// padding added.
			switch (textAlign) {
				case "left":
					xp = x + m.l;
				break;
				case "center":
					xp = x + width/2;
				break;
				case "right":
					xp = x + width - m.r;
				break;
			}

			return xp;
		}
		private static double _getTextYShift( XGraphics graphics, FontManager fontManager, string attr ) {
			double vertShift = CAttr.GetFloat( attr, "vertical-shift", 0.0 );
			// An explicit nonzero vertical-shift wins. The value 0 cannot be told apart from a
			// missing value, so it falls through to the coefficient.
			if (vertShift!=0.0)
				return vertShift;
			
			double vertShiftCoef = 0.0; // DrawString already moves each line down to its baseline

			double fontHeight = _getFontHeight( graphics, fontManager, attr );
			double vert2 = vertShiftCoef * fontHeight;

			return vert2;
		}

		static public double getFontHeight( XGraphics graphics, FontManager fontManager, string attr ) {
			return _getFontHeight( graphics, fontManager, attr );
		}

		private static double _getFontHeight( XGraphics graphics, FontManager fontManager, string attr ) {
			// Only the attributes affect the result, not this text, so every line of a block
			// shares one height.
			string text = "Hello World!";
			AceObject calc = DrawString.calcString( graphics, fontManager, text, attr );
			double height = calc.height;

			return height;
		}

		/// <summary>
		/// Each array element becomes exactly one line, measured but never wrapped, and keyed by
		/// its index as "0", "1" and so on.
		/// </summary>
		private static CCollection breakTextArray( XGraphics graphics, FontManager fontManager, string[] text, string attr, double width ) {
			string[] atext = text;
			
			CCollection objBreak = new CCollection();
			
			int n = atext.Length;
			{
				string s1;
				AceObject calc;
				AceObject obj;
				for (int i=0; i<n; i++) {
					s1 = atext[i];
					calc = DrawString.calcString( graphics, fontManager, s1, attr );
					obj = new AceObject();
					obj.text = s1;
					obj.width = calc.width;
					objBreak.Add( string.Concat(i), obj );
				}
			}
			
			return objBreak;
		}

		static public AceObject calcText( XGraphics graphics, FontManager fontManager, string[] text, double width, string attr ) {
			return _calcText( graphics, fontManager, text, width, attr );
		}
		
		static public AceObject calcText( XGraphics graphics, FontManager fontManager, string text, double width, string attr ) {
			return _calcText( graphics, fontManager, text, width, attr );
		}
		
		private static AceObject _calcText( XGraphics graphics, FontManager fontManager, string[] text, double width, string attr ) {
			CCollection objBreak = breakTextArray( graphics, fontManager, text, attr, width );
			
			return _calcText_( graphics, fontManager, objBreak, width, attr );
		}
		
		private static AceObject _calcText( XGraphics graphics, FontManager fontManager, string text, double width, string attr ) {
			// A single string is wrapped at spaces by TextBreak.
			CCollection objBreak = TextBreak.calc( graphics, fontManager, text, attr, width );
			return _calcText_( graphics, fontManager, objBreak, width, attr );	
		}

		private static AceObject _calcText_( XGraphics graphics, FontManager fontManager, CCollection atext, double width, string attr ) {
			
			double fontHeight = _getFontHeight( graphics, fontManager, attr );
			
			int n = atext.Count;
			// Empty text gives no lines and a height of 0. Line spacing is not included here.
			double height = (double)n * fontHeight;

			AceObject obj = new AceObject( 0.0, 0.0, width, height );
			obj.fontHeight = fontHeight;
			obj.atext = atext;
			
			return obj;
		}

		#endregion
	}
}
