/*
 * Holds one bitmap and a rectangle tracker, and paints the bitmap at the top-left corner with the
 * tracker drawn over it. RectTracker must be assigned before Reset, SetBitmap or any paint,
 * because those methods call the tracker directly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Generic.Util;

namespace GalneVia.Form
{
	/// <summary>
	/// Canvas
	/// </summary>
	internal class Canvas : System.Windows.Forms.UserControl
	{
		public Canvas()
		{
			InitializeComponent();
			m_bitmap = null;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null ){
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.Name = "Canvas";
			Load += new System.EventHandler(Canvas_Load);
		}
		
		/*
		 * Properties
		 */
		
		// Rect Tracker
		public GalneVia.View.CRectTracker RectTracker
		{
			get => m_tracker;
			set => m_tracker = value;
		}
		public GalneVia.View.CMessage MessageClass
		{
			get => m_clsMessage;
			set => m_clsMessage = value;
		}
		public Bitmap Bitmap
		{
			get => m_bitmap;
			set => m_bitmap = value;
		}
		
		// Reset
		public void Reset()
		{
			m_tracker.Reset();
		}
		
		public void SetBitmap(Bitmap bitmap)
		{
			m_bitmap = bitmap;
			// Besides storing the bitmap, this hands it to the tracker as its background, which
			// the Bitmap property setter does not do.
			m_tracker.SetBackgroundBitmap(m_bitmap);
		}
		
		// DrawPage
		public void DrawPage(Graphics g)
		{
			// With no bitmap set, nothing is drawn under the tracker.
			if( m_bitmap != null ){
				g.DrawImage(m_bitmap, 0, 0);
			}
		}
		
		// Paint
		protected override void OnPaint(PaintEventArgs e)
		{
			// The page is drawn first so that the tracker's rectangle stays on top of the bitmap.
			DrawPage(e.Graphics);
			m_tracker.Draw(e.Graphics);
		}
		
		// Canvas_Load
		private void Canvas_Load(object sender, EventArgs e)
		{
			
		}
		
		// Data member
		private Bitmap m_bitmap;
		private GalneVia.View.CRectTracker m_tracker;
		private GalneVia.View.CMessage m_clsMessage;

		/// Required designer variable.
		private System.ComponentModel.Container components = null;
	}
}
