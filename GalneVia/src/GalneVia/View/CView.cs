/*
 * Holds integer constants shared by the view code and an event relay. CMessage re-raises drag-drop
 * and mouse notifications through its two events, and each Fire method raises its event only when
 * a handler is attached, so firing with no subscribers does nothing.
 */
using System.Windows.Forms;

namespace GalneVia.View
{
	internal class VC
	{
		public const int TOOLBAR_HEIGHT = 22;
		public const int SCROLLBAR_WIDTH = 16;
		public const int RULER_WIDTH = 16;
		public const int AMBIENTMARGIN_HORZ = 40;
		public const int AMBIENTMARGIN_VERT = 40;
		public     const int MOUSE_MOVE = 1;
		public     const int MOUSE_DOWN = 2;
		public     const int MOUSE_UP = 3;
		public     const int MOUSE_WHEEL = 4;
		public     const int MOUSE_CLICK = 5;
		public     const int MOUSE_DOUBLECLICK = 6;
		public     const int HIT_HANDLE_SIZE = 5;
		public const int SCREEN_RESOLUTION = 96;
		public VC()
		{
		}
	}

	internal class CMessage
	{
		public delegate void DragDropMouseUpEvent(bool insidePage, double xp, double yp, double xc, double yc);
		/// <summary>
		/// Inside CMessage this nested delegate hides System.Windows.Forms.MouseEventHandler, so
		/// that name means this three-argument signature here.
		/// </summary>
		public delegate void MouseEventHandler(object sender, int mouseEventType, MouseEventArgs e);
		public event DragDropMouseUpEvent DragDropMouseUp;
		public event MouseEventHandler MouseEvent;

		public CMessage()
		{
			
		}
		public void FireDragDropMouseUp(bool insidePage, double xp, double yp, double xc, double yc)
		{
			if (this.DragDropMouseUp != null)
			{
				DragDropMouseUp(insidePage, xp, yp, xc, yc);
			}
		}
		public void FireMouseEvent(object sender, int mouseEventType, MouseEventArgs e)
		{
			if (MouseEvent != null)
			{
				MouseEvent(sender, mouseEventType, e);
			}
		}
	}
}
