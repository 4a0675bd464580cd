/*
 * A user control with automatic scrolling turned off that fills its whole area with red on every
 * paint. Its click and load handlers do nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Generic.Util;

namespace GalneVia.Form
{
	/// <summary>
	/// Toolbar
	/// </summary>
	internal class Toolbar : System.Windows.Forms.UserControl
	{
		public Toolbar()
		{
			InitializeComponent();
			
			// Set scroll
			HScroll = false;
			// All automatic scrolling is turned off so the control never shows its own scroll bars
			// or grows a scroll area.
			VScroll = false;
			AutoScroll = false;
			AutoScrollMargin = new System.Drawing.Size(0, 0);
			AutoScrollMinSize = new System.Drawing.Size(0, 0);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing ){
				if( components != null ){
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.Name = "Toolbar";
			this.Click += new System.EventHandler(this.Toolbar_Click);
			Load += new System.EventHandler(this.Toolbar_Load);
		}

		/*
		 * Event handler
		 */
		
		// Toolbar_Click
		protected void Toolbar_Click(object sender, System.EventArgs e)
		{

		}
		
		// Paint
		protected override void OnPaint(PaintEventArgs e)
		{
			// A brush is created on each paint and disposed right after the fill.
			SolidBrush bkBrush = new SolidBrush(Color.Red);
			e.Graphics.FillRectangle(bkBrush, 0, 0, this.Width, this.Height);
			bkBrush.Dispose();
		}

		/*
		 * Method
		 */
		
		// Toolbar_Load
		private void Toolbar_Load(object sender, EventArgs e)
		{
			
		}
		
		/// Required designer variable.
		private System.ComponentModel.Container components = null;
	}
}
