/*
 * Delegate types for rubber-band moves, handle resizes and selections, each carrying the affected
 * rectangle.
 */
using System.Drawing;
using System.Windows.Forms;
using SelvaNex.AceView;


namespace GalneVia.View
{
	public delegate void RubberBandMove(Rectangle rect);
	public delegate void RubberBandResize(int handle, Rectangle rect);
	public delegate void RubberBandSelect(Rectangle rect);
}
