/*
 * Hosts a Canvas inside a margin of background color and shows scroll bars only on the axes where
 * the canvas is too large. Dragging the bars, turning the wheel or left-dragging the mouse all
 * move the canvas. Each of these ends in UpdateScrollPos, which clamps the bar values, turns them
 * into a canvas location, writes the values back and keeps the rulers in line with the canvas.
 * SetCanvas must be called before Reset, ResetPosition, bar changes or mouse events, since all of
 * them read m_canvas. MessageClass must also be set before MouseEvent is called, because every
 * mouse event is passed on to it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Generic.Util;
using SelvaNex.AceView;

namespace GalneVia.Form
{
	/// <summary>
	/// Canvas container
	/// </summary>
	internal class CanvasContainer : System.Windows.Forms.UserControl
	{
		// Constructor
		public CanvasContainer()
		{
			InitializeComponent();
			m_hCurrentPos = 0;
			m_vCurrentPos = 0;
			// The constructor uses the field's initial DarkGray directly, because the AmbientColor
			// setter does not run during construction.
			BackColor = m_ambientColor;
			// The rulers have a fixed thickness of 16 pixels and are pinned to the top and left
			// edges. Their length and offset are taken from the canvas in Reset.
			picHorzRuler.Height = 16;
			picHorzRuler.Top = 0;
			picVertRuler.Width = 16;
			picVertRuler.Left = 0;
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
			this.picHorzRuler = new System.Windows.Forms.PictureBox();
			this.picVertRuler = new System.Windows.Forms.PictureBox();
			this.picCorner = new System.Windows.Forms.PictureBox();
			this.hscBar = new System.Windows.Forms.HScrollBar();
			this.vscBar = new System.Windows.Forms.VScrollBar();
			this.SuspendLayout();
			// 
			// picCorner
			// 
			this.picCorner.Location = new System.Drawing.Point(136, 136);
			this.picCorner.Name = "picCorner";
			this.picCorner.Size = new System.Drawing.Size(16, 16);
			this.picCorner.TabIndex = 2;
			this.picCorner.TabStop = false;
			this.picCorner.Visible = false;
			this.picCorner.Click += new System.EventHandler(this.picCorner_Click);
			// 
			// hscBar
			// 
			this.hscBar.Location = new System.Drawing.Point(0, 128);
			this.hscBar.Name = "hscBar";
			this.hscBar.Size = new System.Drawing.Size(128, 16);
			this.hscBar.SmallChange = 5;
			this.hscBar.TabIndex = 1;
			this.hscBar.Visible = false;
			this.hscBar.ValueChanged += new System.EventHandler(this.hscBar_ValueChanged);
			this.hscBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hscBar_Scroll);
			// 
			// vscBar
			// 
			this.vscBar.Location = new System.Drawing.Point(128, 8);
			this.vscBar.Name = "vscBar";
			this.vscBar.Size = new System.Drawing.Size(16, 120);
			this.vscBar.SmallChange = 10;
			this.vscBar.TabIndex = 0;
			this.vscBar.Visible = false;
			this.vscBar.ValueChanged += new System.EventHandler(this.vscBar_ValueChanged);
			this.vscBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vscBar_Scroll);
			// 
			// picHorzRuler
			// 
			this.picHorzRuler.Location = new System.Drawing.Point(16, 40);
			this.picHorzRuler.Name = "picHorzRuler";
			this.picHorzRuler.Size = new System.Drawing.Size(8, 13);
			this.picHorzRuler.TabIndex = 3;
			this.picHorzRuler.TabStop = false;
			this.picHorzRuler.Visible = false;
			this.picHorzRuler.Paint += new System.Windows.Forms.PaintEventHandler(this.picHorzRuler_Paint);
			// 
			// picVertRuler
			// 
			this.picVertRuler.Location = new System.Drawing.Point(64, 16);
			this.picVertRuler.Name = "picVertRuler";
			this.picVertRuler.Size = new System.Drawing.Size(8, 13);
			this.picVertRuler.TabIndex = 4;
			this.picVertRuler.TabStop = false;
			this.picVertRuler.Visible = false;
			this.picVertRuler.Paint += new System.Windows.Forms.PaintEventHandler(this.picVertRuler_Paint);
			// 
			// CanvasContainer
			// 
			this.Controls.Add(this.picCorner);
			this.Controls.Add(this.hscBar);
			this.Controls.Add(this.vscBar);
			this.Controls.Add(this.picVertRuler);
			this.Controls.Add(this.picHorzRuler);
			this.Name = "CanvasContainer";
			this.Click += new System.EventHandler(this.CanvasContainer_Click);
			this.Load += new System.EventHandler(this.CanvasContainer_Load);
			this.ResumeLayout(false);
		}
		
		/*
		 * Properties
		 */
		public GalneVia.View.CMessage MessageClass
		{
			get => m_clsMessage;
			set => m_clsMessage = value;
		}

		// IO relation
		public int AmbientMarginHorz
		{
			get => m_ambientMarginHorz;
			set => m_ambientMarginHorz = value;
		}
		public int AmbientMarginVert
		{
			get => m_ambientMarginVert;
			set => m_ambientMarginVert = value;
		}
		public bool MouseScroll
		{
			get => m_mouseScroll;
			set => m_mouseScroll = value;
		}
		public Color AmbientColor
		{
			get => m_ambientColor;
			set
			{
				m_ambientColor = value;
				this.BackColor = value;
				// The corner square stays light gray whatever ambient color is chosen.
				picCorner.BackColor = Color.LightGray;
			}
		}

		/// <summary>
		/// The ruler flags only take effect on the next Reset, which is where ruler visibility and
		/// ruler bitmaps are applied.
		/// </summary>
		public bool HorzRulerVisible
		{
			get => m_bHorzRulerVisible;
			set => m_bHorzRulerVisible = value;
		}
		public bool VertRulerVisible
		{
			get => m_bVertRulerVisible;
			set => m_bVertRulerVisible = value;
		}
		public bool InchUnitRuler
		{
			get => m_bInchUnitRuler;
			set => m_bInchUnitRuler = value;
		}
		/// <summary>
		/// Outer code can use these to set the bars' Minimum, Maximum and LargeChange, which
		/// UpdateScrollPos and the wheel handling depend on.
		/// </summary>
		public HScrollBar HScrollBar => hscBar;
		public VScrollBar VScrollBar => vscBar;
		public PictureBox ScrollBarCorner => picCorner;

		public object PreviewPage => m_canvas;
		
		/*
		 * Event handlers
		 */
	
		// picCorner_Click
		protected void picCorner_Click(object sender, System.EventArgs e)
		{
		}

		// vscBar_Scroll
		protected void vscBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
		}

		// hscBar_Scroll
		private void hscBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
		}

		// hscBar_ValueChanged
		protected void hscBar_ValueChanged(object sender, System.EventArgs e)
		{
			// Since SCROLL_FACTOR is 1.0, the first branch is only taken when the bar is at
			// Maximum. In either branch the bar's value is passed on, and the vertical axis keeps
			// its stored position.
			if( hscBar.Value >= SCROLL_FACTOR*hscBar.Maximum ){
				UpdateScrollPos(hscBar.Maximum, m_vCurrentPos);
			}
			else{
				UpdateScrollPos(hscBar.Value, m_vCurrentPos);
			}
		}

		// vscBar_ValueChanged
		protected void vscBar_ValueChanged(object sender, System.EventArgs e)
		{
			// This mirrors the horizontal handler. The horizontal axis keeps its stored position.
			if( vscBar.Value >= SCROLL_FACTOR*vscBar.Maximum ){
				UpdateScrollPos(m_hCurrentPos, vscBar.Maximum);
			}
			else{
				UpdateScrollPos(m_hCurrentPos, vscBar.Value);
			}
		}

		// CanvasContainer_Click
		protected void CanvasContainer_Click(object sender, System.EventArgs e)
		{
			
		}
		
		// Paint
		protected override void OnPaint(PaintEventArgs e)
		{
		}
		
		/*
		 * Method
		 */

		// Mouse event(for the scrolling)
		public void MouseEvent(object sender, int mouseEventType, MouseEventArgs e)
		{
			HandleMouseEvent(sender, mouseEventType, e);
			// The message object receives every event after local handling, including double
			// clicks and wheel events that HandleMouseEvent ignores or uses up.
			m_clsMessage.FireMouseEvent(sender, mouseEventType, e);
		}

		private void HandleMouseEvent(object sender, int mouseEventType, MouseEventArgs e)
		{
			// Ignore double click
			if( mouseEventType == GalneVia.View.VC.MOUSE_DOUBLECLICK ){
				return;
			}

			if( e == null ){
				return;
			}
			
			// Handle for wheeling
			if( mouseEventType == GalneVia.View.VC.MOUSE_WHEEL ){
				// Each wheel event moves one LargeChange, whatever the size of Delta. For example,
				// Value 30 with LargeChange 10 becomes 20 on a wheel-up. Setting Value raises
				// ValueChanged, and that handler moves the canvas.
				int pos = vscBar.Value;
				if( e.Delta > 0 ){ // When mouse wheeling up, Delta > 0, down Delta < 0
					pos = pos + (-vscBar.LargeChange);
				}
				else{
					pos = pos + vscBar.LargeChange;
				}
				if( pos > vscBar.Maximum ){
					pos = vscBar.Maximum;
				}
				if( pos < vscBar.Minimum ){
					pos = vscBar.Minimum;
				}
				vscBar.Value = pos;
				return;
			}

			if( m_mouseScroll ){ // Do this only when mouse scroll is set to true
				int dx_max, dy_max;
				GetChildWndScrollRange(out dx_max, out dy_max);
				// When the canvas fits on both axes there is nothing to drag.
				if( dx_max<=0 && dy_max<=0 ){
					return;
				}
				// Down 시, 마우스 커서를 Scroll 하기 위한 시작 위치로 지정
				if( mouseEventType == GalneVia.View.VC.MOUSE_DOWN ){
					// The anchor is kept in screen coordinates, so later moves are measured the
					// same way no matter which child control reported them.
					Point screenPoint = Control.MousePosition;
					m_cursorPosX = screenPoint.X;
					m_cursorPosY = screenPoint.Y;
				}
				// Move 시, Drag 이면, 커서 모양 바꾸고, 배경 스크롤
				else if( mouseEventType == GalneVia.View.VC.MOUSE_MOVE && e.Button == MouseButtons.Left ){
					Point screenPoint = Control.MousePosition;
					// The first left-button move switches the cursor and also re-anchors, so the
					// first scroll step is measured from that move and not from the press.
					if( this.Cursor != Cursors.SizeAll ){ // Down 에서 바꾸기는 좀 그렇고, Move 에 조건으로 해서 이전과 같으면 안바꾼다.
						this.Cursor = Cursors.SizeAll;
						m_cursorPosX = screenPoint.X;
						m_cursorPosY = screenPoint.Y;
					}
					// Each drag step calls UpdateMouseScroll, which scrolls and re-anchors to the
					// current point.
					UpdateMouseScroll(screenPoint.X, screenPoint.Y);
				}
				// Up 시, 커서 원복
				else if( mouseEventType == GalneVia.View.VC.MOUSE_UP && this.Cursor != Cursors.Default ){
					this.Cursor = Cursors.Default;
				}
			}
		}


	
		// Resize / Reposition
		private void ResizeHorzRuler()
		{
			// The rulers match the canvas length so that the ruler bitmaps line up with the page.
			picHorzRuler.Width = m_canvas.Width;
		}
		private void ResizeVertRuler()
		{
			picVertRuler.Height = m_canvas.Height;
		}
		
		private void UpdateHorzRulerPos()
		{
			picHorzRuler.Left = m_canvas.Left;
		}
		private void UpdateVertRulerPos()
		{
			picVertRuler.Top = m_canvas.Top;
		}
		private void UpdateRulersPos()
		{
			// Rulers are only repositioned when their flag is set, so a hidden ruler keeps its old
			// position.
			if( m_bHorzRulerVisible ){
				UpdateHorzRulerPos();
			}
			if( m_bVertRulerVisible ){
				UpdateVertRulerPos();
			}
		}
		
		// Set canvas
		public void SetCanvas(Canvas canvas)
		{
			m_canvas = canvas;
		}
		
		// Reset
		public void Reset(Document document)
		{
			// The scroll bars are laid out and the canvas placed first, so the rulers below take
			// the canvas's new location.
			ResetCanvas();
			
			picHorzRuler.Visible = m_bHorzRulerVisible;
			picVertRuler.Visible = m_bVertRulerVisible;
			
			if( m_bHorzRulerVisible ){
				ResizeHorzRuler();
				UpdateHorzRulerPos();
				// The ruler bitmap is built to the canvas width and then the ruler box is
				// invalidated, so picHorzRuler_Paint draws the new image.
				m_bmpHorzRuler = GalneVia.View.CRulerDraw.GetHorzRulerBitmap(document, m_canvas.Width, m_bInchUnitRuler);
				picHorzRuler.Invalidate();
			}
			if( m_bVertRulerVisible ){
				ResizeVertRuler();	
				UpdateVertRulerPos();
				m_bmpVertRuler = GalneVia.View.CRulerDraw.GetVertRulerBitmap(document, m_canvas.Height, m_bInchUnitRuler);
				picVertRuler.Invalidate();
			}
		}

		/// <summary>
		/// Bars appear only for axes with positive overflow. When just one bar shows, it runs the
		/// full edge. When both show, each is shortened by 16 to leave the corner square. For
		/// example, a 400x300 container with margins of 40 and a 500x100 canvas gives dx_max 220
		/// and dy_max -80, so only the horizontal bar shows, 400 pixels wide.
		/// </summary>
		private void ResetCanvas()
		{
			int dx_max, dy_max;
			
			GetChildWndScrollRange(out dx_max, out dy_max);
			
			int scroll_bar_size = 16;
			
			hscBar.Visible = (dx_max>0)?true:false;
			vscBar.Visible = (dy_max>0)?true:false;
			
			int cs_x = scroll_bar_size;
			int cs_y = scroll_bar_size;
			
			if( dx_max <= 0 ){
				cs_y = 0;
			}
			if( dy_max <= 0 ){
				cs_x = 0;
			}
			
			hscBar.Left = 0;
			hscBar.Top = this.Height - scroll_bar_size;
			hscBar.Width = this.Width - (cs_x);
			
			vscBar.Left = this.Width - scroll_bar_size;
			vscBar.Top = 0;
			vscBar.Height = this.Height - (cs_y);
			
			picCorner.Visible = (dx_max>0 && dy_max>0)?true:false;
			picCorner.Left = this.Width - scroll_bar_size;
			picCorner.Top = this.Height - scroll_bar_size;
			picCorner.Width = scroll_bar_size;
			picCorner.Height = scroll_bar_size;
			
			// The current bar values are applied again so the canvas location reflects the new
			// sizes.
			UpdateScrollPos(hscBar.Value, vscBar.Value);
		}
		
		// Reset position
		public void ResetPosition()
		{
			// Everything is returned to the start, and the canvas goes back to its margin offset.
			hscBar.Value = hscBar.Minimum;
			vscBar.Value = vscBar.Minimum;
			
			m_hCurrentPos = 0;
			m_vCurrentPos = 0;
			
			m_cursorPosX = 0;
			m_cursorPosY = 0;
			
			UpdateScrollPos(0, 0);
		}

		// Update scroll position
		private void UpdateScrollPos(int hPos, int vPos)
		{
			int dx_max, dy_max;
			GetChildWndScrollRange(out dx_max, out dy_max);
			
			int destX, destY, destWidth, destHeight;
			
			int x0 = m_ambientMarginHorz;
			int y0 = m_ambientMarginVert;

			int x_min;
			int y_min;
			
			// With no overflow, the minimum location equals the margin, so the canvas stays put on
			// that axis.
			if( dx_max <= 0 ){
				x_min = x0;
			}
			else{
				x_min = x0 - dx_max;
			}
			if( dy_max <= 0 ){
				y_min = y0;
			}
			else{
				y_min = y0 - dy_max;
			}
			
			destX = hscBar.Minimum;
			destY = vscBar.Minimum;
			destWidth = hscBar.Maximum;
			destHeight = vscBar.Maximum;

			// Positions are clamped to the bars' Minimum and Maximum. The mapping below works in
			// bar units, not in pixels of overflow.
			if( hPos <= destX ){
				hPos = destX;
			}
			if( hPos >= destWidth ){
				hPos = destWidth;
			}
			
			if( vPos <= destY ){
				vPos = destY;
			}
			if( vPos >= destHeight ){
				vPos = destHeight;
			}

			int x_after_move, y_after_move;
			float y_img = vPos - destY;
			float y_whole = destHeight - destY;
			// At 80% or more of the range the position snaps to the full range, so the far edge of
			// the canvas can be reached before the bar reaches its Maximum.
			if( y_img >= .8*y_whole ){
				y_img = y_whole;
			}

			float x_img = hPos - destX;
			float x_whole = destWidth - destX;
			if( x_img >= .8*x_whole ){
				x_img = x_whole;
			}
			
			// The location is the margin minus overflow times the fraction scrolled. For example,
			// margin 40, dx_max 220 and bar 0..100 at 50 gives 40 - 110 = -70. At 85 it snaps to
			// 100 and gives -180.
			x_after_move = x0 + (int)((x_min-x0)*x_img/x_whole);
			y_after_move = y0 + (int)((y_min-y0)*y_img/y_whole);
			
			m_canvas.Location = new Point(x_after_move, y_after_move);
			
			// The clamped values are written back so that the bars and the stored positions agree
			// with where the canvas was placed.
			hscBar.Value = hPos;
			vscBar.Value = vPos;
			
			m_hCurrentPos = hPos;
			m_vCurrentPos = vPos;
			
			UpdateRulersPos();
		}
		
		// Get child window scroll range
		private void GetChildWndScrollRange(out int dx_max, out int dy_max)
		{
			int dest_width = m_canvas.Width;
			int dest_height = m_canvas.Height;
			
			int parent_width = this.Width;
			int parent_height = this.Height;
			
			// Overflow is the canvas size minus the container size less three margins. For
			// example, width 500 in a 400-pixel container with margin 40 gives 500 - 280 = 220. At
			// full scroll the canvas's far edge then sits two margins from the container's edge.
			dx_max = dest_width - (parent_width - (3*m_ambientMarginHorz));
			dy_max = dest_height - (parent_height - (3*m_ambientMarginVert));
		}

		// Update mouse scroll
		private void UpdateMouseScroll(int x, int y)
		{
			// The sign makes the content follow the cursor. Moving right gives a negative h, which
			// lowers the bar position. The pixel difference is added directly to the bar units.
			int h = m_cursorPosX - x;
			int v = m_cursorPosY - y;
			
			int scroll_spacingX = 5;
			int scroll_spacingY = 5;
			
			// The fixed 5 is overwritten by the screen working width divided by 128. For example,
			// 1920 gives 15.
			scroll_spacingX = SystemInformation.WorkingArea.Width / 128;
			scroll_spacingY = scroll_spacingX;
			
			// This passes for any delta except when h and v both equal the spacing exactly. Each
			// pass re-anchors, so the next step is measured from this point.
			if( h < scroll_spacingX || h > scroll_spacingX || v < scroll_spacingY || v > scroll_spacingY ){
				m_cursorPosX = x;
				m_cursorPosY = y;
				
				UpdateScrollPos(m_hCurrentPos+h, m_vCurrentPos+v);
			}
		}

		// CanvasContainer_Load
		private void CanvasContainer_Load(object sender, EventArgs e)
		{
			
		}
		
		// Paint event for ruler
		private void picHorzRuler_Paint(object sender, PaintEventArgs e)
		{
			// Nothing is drawn until Reset has built a bitmap, and nothing is drawn while the
			// ruler is flagged hidden.
			if( m_bmpHorzRuler != null && m_bHorzRulerVisible ){
				e.Graphics.DrawImage(m_bmpHorzRuler, 0, 0);
			}
		}
		private void picVertRuler_Paint(object sender, PaintEventArgs e)
		{
			if( m_bmpVertRuler != null && m_bVertRulerVisible ){
				e.Graphics.DrawImage(m_bmpVertRuler, 0, 0);
			}
		}

		// Layout variable
		private Bitmap m_bmpHorzRuler, m_bmpVertRuler;
		private bool m_bHorzRulerVisible, m_bVertRulerVisible;
		/// <summary>
		/// Rulers default to inch units, and this flag is passed to the ruler drawing in Reset.
		/// </summary>
		private bool m_bInchUnitRuler = true;
		
		// Scroll
		private int m_hCurrentPos;
		private int m_vCurrentPos;
		private int m_cursorPosX;
		private int m_cursorPosY;
		/// <summary>
		/// This is the fraction of Maximum at which the ValueChanged handlers pass Maximum in place
		/// of the bar value.
		/// </summary>
		private const double SCROLL_FACTOR = 1.0;
		private System.Windows.Forms.PictureBox picHorzRuler;
		private System.Windows.Forms.PictureBox picVertRuler;
		private System.Windows.Forms.PictureBox picCorner;
		private System.Windows.Forms.VScrollBar vscBar;
		private System.Windows.Forms.HScrollBar hscBar;

		// IO relation
		private bool m_mouseScroll = true; // Should natural scroll with mouse or not
		/// <summary>
		/// The margins are the gap around the canvas when it is not scrolled. They are counted
		/// three times when deciding overflow.
		/// </summary>
		private int m_ambientMarginHorz = 40;
		private int m_ambientMarginVert = 40;
		private Color m_ambientColor = Color.DarkGray;

		private GalneVia.View.CMessage m_clsMessage;

		private Canvas m_canvas;
		
		/// Required designer variable.
		private System.ComponentModel.Container components = null;
	}
}
