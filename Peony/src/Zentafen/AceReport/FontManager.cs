/*
 * Builds PdfSharp XFont objects from CSS-like attribute strings and caches them by their settings.
 * getFont turns the font-family, font-style, font-weight, text-decoration and font-size attributes
 * (defaults Arial, normal, normal, none and 12) into a key. It returns the cached font for that
 * key or creates one with Unicode encoding. The constructor installs the font resolver before any
 * font can be made.
 */
using PdfSharp.Pdf;
using PdfSharp.Drawing;
using Generic.Util;

namespace Zentafen.AceReport
{
	public class FontManager
	{
	
		private CCollection m_fonts;
	
		public FontManager() { 
			// The resolver has to be in place before the first XFont is created, so it is set up
			// here when the manager is built.
			FontResolver.setup();
			m_fonts = new CCollection();	
		}

		public void clear() {
			m_fonts.Clear();
			// After clear, m_fonts is null, so this instance cannot serve getFont again.
			m_fonts = null;
		}
		
		
		public XFont getFont( string attr ) {
			// variables
			string outFontName;
			string outFontStyle;
			string outFontSize;
			string outFontWeight;
			string outFontDecoration;
			
			// Parse & Finalize
			string outfont = _getFont( attr, out outFontName, out outFontStyle, out outFontSize, out outFontWeight, out outFontDecoration );
			
			// For example, a bold 12 pt Arial gives the key "Arial_normal_bold_none_12".
			if (m_fonts.Exists( outfont )) {
				return (XFont)m_fonts.Item( outfont );
			}
			else {
				XPdfFontOptions options = new XPdfFontOptions( 
						PdfFontEncoding.Unicode );
				
				double fontsize = CString.ToFloat( outFontSize );
				XFontStyle fontstyle = _getFontStyle( outFontStyle, outFontWeight, outFontDecoration );
				XFont font = new XFont( outFontName, fontsize, fontstyle, options ); 

				m_fonts.Add( outfont, font );
				
				return font;
			}
		}
		
		private XFontStyle _getFontStyle( string fontStyle, string fontWeight, string fontDecoration ) {
			// Only line-through and underline are recognised. The decoration is OR-ed onto the
			// bold and italic styles below.
			XFontStyle decoration = (fontDecoration=="line-through") ? XFontStyle.Strikeout : (fontDecoration=="underline") ? XFontStyle.Underline : XFontStyle.Regular;
			// Values other than "italic" and "bold", such as "oblique" or "700", count as normal.
			if ((fontStyle=="italic")&&(fontWeight=="bold"))
				return XFontStyle.BoldItalic | decoration;
			else
			if (fontWeight=="bold")
				return XFontStyle.Bold | decoration;
			else
			if (fontStyle=="italic")
				return XFontStyle.Italic | decoration;
			else
			if (fontDecoration=="line-through")
				return XFontStyle.Strikeout;
			else
			if (fontDecoration=="underline")
				return XFontStyle.Underline;
			else
				return XFontStyle.Regular;
		}


		private string _getFont( string attr, out string outFontName, out string outFontStyle, out string outFontSize, out string outFontWeight, out string outFontDecoration ) {
			// extract
			string fontSize = CAttr.Get( attr, "font-size", "12" );
			string fontStyle = CAttr.Get( attr, "font-style", "normal" );
			string fontWeight = CAttr.Get( attr, "font-weight", "normal" );
			string fontDecoration = CAttr.Get( attr, "text-decoration", "none" );
			string fontName = CAttr.Get( attr, "font-family", "Arial" );
					
			// calc and set
			string res = fontName + "_" + fontStyle + "_" + fontWeight + "_" + fontDecoration + "_" + fontSize;
			outFontName = fontName;
			outFontStyle = fontStyle;
			outFontSize = fontSize;
			outFontWeight = fontWeight;
			outFontDecoration = fontDecoration;

			return res;
		}
	}
}
