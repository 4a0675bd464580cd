/*
 * Draws a dashed frame by inverting screen pixels, so drawing the same frame again restores the
 * screen. Each instance remembers its last frame in screen coordinates and erases it before
 * drawing a new one; Rectangle.Empty means nothing is showing.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GalneVia.View
{
	internal class CRubberBand
	{
		private Rectangle m_rcRubberBand = Rectangle.Empty;
		private UserControl m_control;
		public CRubberBand(object control)
		{
			m_control = (UserControl)control;
		}

		public void Dispose()
		{
			m_control = null;
		}

		/// <summary>
		/// Adds 1 so the frame covers the right and bottom pixels: (0,0,10,10) on a control at
		/// screen (100,200) becomes (100,200,11,11).
		/// </summary>
		private Rectangle ToScreenRectangle(Rectangle rect)
		{
			int left = rect.Left;
			int top = rect.Top;
			int right = rect.Right;
			int bottom = rect.Bottom;
			Point ptTopLeft = m_control.PointToScreen(new Point(left, top));
			Point ptBottomRight = m_control.PointToScreen(new Point(right, bottom));
			int width = (ptBottomRight.X - ptTopLeft.X) + 1;
			int height = (ptBottomRight.Y - ptTopLeft.Y) + 1;
			return new Rectangle(ptTopLeft.X, ptTopLeft.Y, width, height);
		}

		public void ClearRubberBand()
		{
			if (m_rcRubberBand != Rectangle.Empty)
			{
				ControlPaint.DrawReversibleFrame(m_rcRubberBand, SystemColors.Control, FrameStyle.Dashed);
			}
			m_rcRubberBand = Rectangle.Empty;
		}

		public void DrawReversibleRubberBand(Rectangle rect)
		{
			ClearRubberBand();
			Rectangle rectScreen = ToScreenRectangle(rect);
			ControlPaint.DrawReversibleFrame(rectScreen, SystemColors.Control, FrameStyle.Dashed);
			m_rcRubberBand = rectScreen;
		}
	}
}
