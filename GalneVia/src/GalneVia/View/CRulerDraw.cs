/*
 * Renders ruler strips for a document page into bitmaps. The two bitmap builders create a white
 * strip 16 pixels thick, take the ruler length from the page width or height, and pass it to
 * DrawRuler. DrawRuler picks inch or centimetre spacing and a pixel scale, then hands off to a
 * horizontal or vertical loop that draws short ticks, longer half-inch ticks and whole-unit number
 * labels. A light grey band is then filled along one edge. Pen, font, brush and string format are
 * static, created on the first DrawRuler call and reused by every later call.
 */
using System.Drawing;

using SelvaNex.AceView;

namespace GalneVia.View
{
	//=============================================================	
	internal class CRulerDraw
	{
		/// <summary>
		/// Ticks per unit, indexed by INCH or CM: eighths of an inch, or fifths of a centimetre (2
		/// mm steps).
		/// </summary>
		static int[] TICK_MARKS = {8, 5} ;
		static Brush		m_brush ;
		static Pen  		m_pen = null ;
		static Font 		m_font = null;	
		static StringFormat m_stringFormat ;
		const int INCH = 0; 
		const int CM = 1;
		const int SMALL_TICK_HEIGHT = 1 ;
		const int MEDIUM_TICK_HEIGHT = 3 ;
		const int PEN_WIDTH = 1 ;
		const int BORDER_WIDTH = 4 ;
		const int LETTER_OFFSET = 1 ;
		const double INCH_TO_CM = 2.54 ;
		/// <summary>
		/// Set by each DrawRuler call and read by the draw loops, so it reflects only the most
		/// recent call.
		/// </summary>
		static bool m_bInchUnitRuler ;

		//================================================================
		internal static Bitmap GetHorzRulerBitmap(Document document, int w, bool inchUnitRuler)
		{
			double docWidth, docHeight ;
			// The strip is BORDER_WIDTH*4 = 16 pixels tall; a null document leaves it blank.
			Bitmap bmp = Generic.Util.CBitmap.CreateBlankBitmap(w, BORDER_WIDTH*4, Color.White) ;

			//--------------------------------
			//-- for ruler starting at cell only
			if (document == null) return bmp ;
			//--------------------------------

			document.GetPageSize(out docWidth, out docHeight) ;
			// DrawRuler treats this quotient as inches and converts it to centimetres itself when
			// needed.
			double length = docWidth / document.Unit ;

			using (Graphics g = Graphics.FromImage(bmp))
			{
				DrawRuler(g, document, w, length, inchUnitRuler, true) ;
				// Drawn after the ruler, the grey band covers the bottom 4 pixels (y 12 to 16).
				FillBorder(g, 0, BORDER_WIDTH*3, w, BORDER_WIDTH) ;
			}
			return bmp ;
		}

		//================================================================
		internal static Bitmap GetVertRulerBitmap(Document document, int h, bool inchUnitRuler)
		{
			double docWidth, docHeight ;
			Bitmap bmp = Generic.Util.CBitmap.CreateBlankBitmap(BORDER_WIDTH*4, h, Color.White) ;

			//--------------------------------
			//-- for ruler starting at cell only
			if (document == null) return bmp ;
			//--------------------------------

			document.GetPageSize(out docWidth, out docHeight) ;
			double length = docHeight / document.Unit ;

			using (Graphics g = Graphics.FromImage(bmp))
			{
				DrawRuler(g, document, h, length, inchUnitRuler, false) ;
				// Here the grey band covers the right-hand 4 pixels (x 12 to 16).
				FillBorder(g, BORDER_WIDTH*3, 0, BORDER_WIDTH, h) ;
			}
			return bmp ;
		}

		//================================================================
		// lenInPixel    - length in pixel (width or height, depends on bHorz flag)
		// length        - length to draw
		// inchUnitRuler - units of length (INCH or CM)
		// bHorz         - TRUE if horizontal ruler
		//
		internal static void DrawRuler(Graphics g, Document document, int lenInPixel, double length, bool inchUnitRuler, bool bHorz)
		{
			// This lazy setup must come before any drawing, because m_brush and m_stringFormat are
			// only created by GetFont.
			GetPen() ;
			GetFont() ;
			m_bInchUnitRuler = inchUnitRuler ;

			int tickmarks ;
			if (inchUnitRuler)
				tickmarks = TICK_MARKS[INCH] ;
			else
			{
				// The length becomes centimetres so that one unit is one labelled step; e.g. 8.5
				// in becomes 21.59 cm, which over 800 pixels is about 37 pixels per cm, with a
				// tick every 0.2 cm, roughly 7.4 pixels.
				length *= INCH_TO_CM ;
				tickmarks = TICK_MARKS[CM] ;
			}

			//-- amount of pixels per unit
			double pppu = lenInPixel / length ;

			//-- tick mark interval in units
			double tickmarkInterval = 1 / (double)tickmarks ;

			if (bHorz)
				DrawHorzRuler(g, tickmarks, tickmarkInterval, length, pppu) ;
			else
				DrawVertRuler(g, tickmarks, tickmarkInterval, length, pppu) ;
		}

		//================================================================
		static int ToPixels(double len, double pixelsPerUnit)
		{
			// Converts a position in units to a whole-pixel offset from the start of the ruler.
			return Generic.Util.CString.RoundToInteger(len * pixelsPerUnit) ;
		}

		//================================================================
		//== drawns horizontal ruler
		//================================================================
		static void DrawHorzRuler(Graphics g, int tickmarks, double tickmarkInterval, double length, double pixelsPerUnit)
		{
			Pen  pen = m_pen ;
			m_stringFormat.LineAlignment = StringAlignment.Near;

			double	len = 0.0 ;
			// Half-unit step: 8/2 = 4 for inches, 5/2 = 2 for centimetres.
			int tickCase = tickmarks / 2 ;
			// Short ticks run from y 6 to 7, below the label row at y 1.
			int topY = BORDER_WIDTH + LETTER_OFFSET + PEN_WIDTH ;
			int bottomY = topY + SMALL_TICK_HEIGHT ;
			int x ;

			//-- for case where tick indicator overlaps a cell text field
			//-- increment via tick indicator case instead of tick mark case
			int loc = 0 ;
			int tickApplied = 0 ;
			int tickCaseApplied = 0 ;

			// Inch trace: loc 0 gets a plain tick, not a 0 label. At loc 4 the long half-inch tick
			// is drawn and tickCaseApplied becomes 4. At loc 8 label 1 replaces the tick and both
			// counters become 8. The next half-inch tick falls at loc 12.
			while (len <= length)
			{
				x = ToPixels(len, pixelsPerUnit) ;
				if (loc - tickApplied == tickmarks)
				{
					tickApplied += tickmarks ;
					tickCaseApplied += tickCase ;
					int unit = tickApplied/tickmarks ;
					//-- need to do a 1 pixel text offset
					//-- an e.g. goes from 1" to 2", the 1" gets overwritten
					g.DrawString(unit.ToString(), m_font, m_brush, x+1, LETTER_OFFSET, m_stringFormat);
				}
				else if (loc - tickCaseApplied == tickCase)
				{
					// In centimetre mode this branch draws the same short tick and leaves
					// tickCaseApplied unchanged, so only the labels stand out.
					if (m_bInchUnitRuler)
					{
						tickCaseApplied += tickCase ;
						// The long tick spans y 4 to 9.
						g.DrawLine(pen, x, topY-2, x, bottomY+2) ;
					}
					else
						g.DrawLine(pen, x, topY, x, bottomY) ;
				}
				else
					g.DrawLine(pen, x, topY, x, bottomY) ;

				len += tickmarkInterval ;
				loc++ ;
			}
		}

		//================================================================
		static void DrawVertRuler(Graphics g, int tickmarks, double tickmarkInterval, double length, double pixelsPerUnit)
		{
			Pen  pen = m_pen ;
			
			double	len = 0.0 ;
			int tickCase = tickmarks / 2 ;
			int topX = BORDER_WIDTH + LETTER_OFFSET + PEN_WIDTH ;
			int bottomX = topX + SMALL_TICK_HEIGHT ;
			int y ;

			//-- for case where tick indicator overlaps a cell text field
			//-- increment via tick indicator case instead of tick mark case
			int loc = 0 ;
			int tickApplied = 0 ;
			int tickCaseApplied = 0 ;

			while (len <= length)
			{
				y = ToPixels(len, pixelsPerUnit) ;
				if (loc - tickApplied == tickmarks)
				{
					tickApplied += tickmarks ;
					tickCaseApplied += tickCase ;
					int unit = tickApplied/tickmarks ;
					// Labels sit at x 1, one pixel past each whole-unit position.
					DrawRotateText(g, unit.ToString(), LETTER_OFFSET, y+1) ;
				}
				else if (loc - tickCaseApplied == tickCase)
				{
					if (m_bInchUnitRuler)
					{
						tickCaseApplied += tickCase ;
						g.DrawLine(pen, topX-2, y, bottomX+2, y) ;
					}
					else
						g.DrawLine(pen, topX, y, bottomX, y) ;
				}
				else
					g.DrawLine(pen, topX, y, bottomX, y) ;
				len += tickmarkInterval ;
				loc++ ;
			}
		}

		//================================================================
		static void DrawRotateText(Graphics g, string strText, int x, int y) 
		{
			m_stringFormat.LineAlignment = StringAlignment.Near;
			// Rotating by -90 degrees about the translated origin makes the text read bottom to
			// top. The transform is undone in reverse order so that later drawing on g uses
			// unrotated coordinates.
			g.TranslateTransform(x, y);
			g.RotateTransform(-90);
			g.DrawString(strText, m_font, m_brush, 0, 0, m_stringFormat);
			g.RotateTransform(90);
			g.TranslateTransform(-x, -y);
		}

		//================================================================
		static void FillBorder(Graphics g, int x, int y, int w, int h)
		{
			using (SolidBrush brush = new SolidBrush(Color.LightGray))
				g.FillRectangle(brush, x, y, w, h) ;
		}

		//================================================================
		static void GetPen()
		{
			// Created once and reused by all later calls; nothing here disposes it.
			if (m_pen != null) return ;

			m_pen = new Pen(Color.Black, PEN_WIDTH) ;
			m_pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid ;
		}

		//================================================================
		//== Initializes m_stringFormat, m_font, and m_brush data members
		//== using an Arial font.
		//================================================================
		static void GetFont()
		{
			if (m_font != null) return ;

			// The size is (1*2)+5 = 7 points.
			Font font = new Font("Arial", (PEN_WIDTH*2)+5, FontStyle.Regular);
			SolidBrush brush = new SolidBrush(Color.Black) ;

			m_stringFormat = new System.Drawing.StringFormat();
			// Labels are centred horizontally on x+1; each caller sets the line alignment.
			m_stringFormat.Alignment = StringAlignment.Center ;

			m_brush = brush;
			m_font = font;
		}
	}
}
