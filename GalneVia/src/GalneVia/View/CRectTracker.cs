/*
 * Lets the user select, move and resize rectangles on a UserControl. It draws a frame with resize
 * handles, and while a drag is in progress it draws dashed reversible frames. A press goes through
 * Track, which hit-tests the point, copies the committed rectangle m_rect into the preview
 * m_rectLast and captures the mouse. Each move reruns TrackHandle with the stored handle to update
 * the preview and redraw. The release in ReleaseTrack commits the preview, erases the frames and
 * raises a select, move or resize event. Hit-testing and drawing share the hx/hy handle arrays and
 * the hx1..hy2 edges; the rectangle and rubber-band lists are indexed in parallel.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace GalneVia.View
{
	internal class CRectTracker
	{
		/// <summary>
		/// Drawn at the control's origin by Repaint and ClearTrackerDisplay to paint over old
		/// tracker drawing; while null those calls draw no background.
		/// </summary>
		private Bitmap m_bitmapBackground;

		#region "Members"
		/// <summary>
		/// Handle indices: 0 to 3 are corners, 4 to 7 edge midpoints and 8 the body; they index
		/// m_cursor, m_handleInfo, hx/hy and the bits of a handle mask.
		/// </summary>
		private const int hitNothing = -1;
		private const int hitTopLeft = 0;
		private const int hitTopRight = 1;
		private const int hitBottomRight = 2;
		private const int hitBottomLeft = 3;
		private const int hitTop = 4;
		private const int hitRight = 5;
		private const int hitBottom = 6;
		private const int hitLeft = 7;
		private const int hitMiddle = 8;
		public enum Align
		{
			left = 1,
			center = 2,
			right = 3,
			top = 4,
			middle = 5,
			bottom = 6
		}
		/// <summary>
		/// HitTestHandles reports no resize handle at all when m_handleMask equals this value
		/// exactly, so only the body or nothing can be hit.
		/// </summary>
		public const int HANDLEMASK_4CORNERS = 271;
		/// <summary>
		/// Says which edges a handle drags: X1 the left, Y1 the top, X2 the right and Y2 the
		/// bottom. The body entry has none set because a move is handled separately.
		/// </summary>
		private struct HandleInfo
		{
			public bool AdjustX1;
			public bool AdjustY1;
			public bool AdjustX2;
			public bool AdjustY2;
		}
		private HandleInfo[] m_handleInfo;
		/// <summary>
		/// Preview rectangle during a drag: it starts as a copy of m_rect and is copied back only
		/// on release.
		/// </summary>
		private Rectangle m_rectLast;
		/// <summary>
		/// Committed single-selection rectangle. A body drag offsets the preview from it, so it
		/// must stay unchanged until release.
		/// </summary>
		private Rectangle m_rect;
		/// <summary>
		/// m_pointInit is the press point and m_pointLast the latest tracked point. Their
		/// difference is the group move offset, and together they span the selection band.
		/// </summary>
		private Point m_pointLast;
		private Point m_pointInit;
		private Pen m_penHandle;
		private Pen m_penRubberBand;
		private Brush m_brushHandle;
		private Brush m_brushHandleHighlight;

		private int m_nStyle;

		private bool m_bTrack;
		/// <summary>
		/// Handle grabbed at press, or hitNothing (-1) when dragging a selection band; every move
		/// and the release read it.
		/// </summary>
		private int m_trackedHandle = -1;

		private bool m_bTrackerOn;
		private bool m_bEnabled;
		private bool m_bAutoTrack;
		private bool m_bKeepAspect;

		/// <summary>
		/// Handles are 4 by 4 and sit just outside the rectangle. Hit tests treat both bounds as
		/// inclusive, so each handle catches a 5 by 5 area.
		/// </summary>
		private const int HANDLE_W = 4;
		private const int HANDLE_H = 4;
		int m_minTrackerWidth;
		int m_minTrackerHeight;
		private const int TRACKER_MIN_W = 10;
		private const int TRACKER_MIN_H = 10;
		/// <summary>
		/// Top-left corner of each of the 8 handles, rewritten by UpdateTrackerCoords for whichever
		/// rectangle was last drawn or hit-tested.
		/// </summary>
		int[] hx;
		int[] hy;

		// related to hit testing
		private int hx1;
		private int hy1;
		private int hx2;
		private int hy2;
		private Color CLR_HANDLE_REGULAR = System.Drawing.Color.Black;
		private Color CLR_HANDLE_HIGHLIGHT = System.Drawing.Color.LightGray;

		int m_handleMask;
		/// <summary>
		/// Cursor per handle index: diagonal arrows for corners, straight arrows for edges and a
		/// four-way arrow for the body.
		/// </summary>
		Cursor[] m_cursor;
		ArrayList m_arrRectList;
		ArrayList m_arrTagList;
		ArrayList m_arrRubberBandList;
		object m_tag;
		private UserControl m_control;
		/// <summary>
		/// Frame used for a single rectangle and for the selection band; each rectangle of a
		/// multi-selection uses its own entry in m_arrRubberBandList.
		/// </summary>
		private CRubberBand m_rubberBand;
		#endregion

		#region "Constructors"
		/// <summary>
		/// The argument must be a UserControl or the cast throws InvalidCastException; the tracker
		/// subscribes to its mouse events and draws on it.
		/// </summary>
		public CRectTracker(object control)
		{
			m_control = (UserControl) control;
			m_rubberBand = new CRubberBand(m_control);
			Construct();
		}

		private void Construct()
		{
			double depth = 1.0;

			m_penHandle = new Pen(Color.Black, (float)depth);
			m_penHandle.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			m_penRubberBand = new Pen(Color.Black, (float)depth);
			m_penRubberBand.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
			m_brushHandle = new SolidBrush(CLR_HANDLE_REGULAR);
			m_brushHandleHighlight = new SolidBrush(CLR_HANDLE_HIGHLIGHT);

			// All nine bits are set, so every handle and the body start enabled. Enabled and
			// TrackerOn both start false, so nothing is drawn and the mouse handlers do nothing
			// until they are set.
			m_handleMask = MakeHandleMask(1,1,1,1,1,1,1,1,1);
			m_minTrackerWidth = TRACKER_MIN_W;
			m_minTrackerHeight = TRACKER_MIN_H;
			m_rect = new Rectangle(0,0,0,0);
			m_pointLast = new Point(0,0);
			m_pointInit = new Point(0,0);
			hx = new int[8];
			hy = new int[8];
			// Ten entries for the nine hit codes; index 9 gets the same cursor and adjust flags as
			// the body.
			m_cursor = new Cursor[10];
			m_cursor[hitTopLeft] = Cursors.SizeNWSE;
			m_cursor[hitTopRight] = Cursors.SizeNESW;
			m_cursor[hitBottomRight] = m_cursor[hitTopLeft];
			m_cursor[hitBottomLeft] = m_cursor[hitTopRight];
			m_cursor[hitTop] = Cursors.SizeNS;
			m_cursor[hitRight] = Cursors.SizeWE;
			m_cursor[hitBottom] = m_cursor[hitTop];
			m_cursor[hitLeft] = m_cursor[hitRight];
			m_cursor[hitMiddle] = Cursors.SizeAll;
			m_cursor[9] = Cursors.SizeAll;

			m_handleInfo = new HandleInfo[10];
			m_handleInfo[hitTopLeft].AdjustX1 = true;
			m_handleInfo[hitTopLeft].AdjustY1 = true;
			m_handleInfo[hitTopLeft].AdjustX2 = false;
			m_handleInfo[hitTopLeft].AdjustY2 = false;

			m_handleInfo[hitTopRight].AdjustX1 = false;
			m_handleInfo[hitTopRight].AdjustY1 = true;
			m_handleInfo[hitTopRight].AdjustX2 = true;
			m_handleInfo[hitTopRight].AdjustY2 = false;

			m_handleInfo[hitBottomRight].AdjustX1 = false;
			m_handleInfo[hitBottomRight].AdjustY1 = false;
			m_handleInfo[hitBottomRight].AdjustX2 = true;
			m_handleInfo[hitBottomRight].AdjustY2 = true;

			m_handleInfo[hitBottomLeft].AdjustX1 = true;
			m_handleInfo[hitBottomLeft].AdjustY1 = false;
			m_handleInfo[hitBottomLeft].AdjustX2 = false;
			m_handleInfo[hitBottomLeft].AdjustY2 = true;

			m_handleInfo[hitTop].AdjustX1 = false;
			m_handleInfo[hitTop].AdjustY1 = true;
			m_handleInfo[hitTop].AdjustX2 = false;
			m_handleInfo[hitTop].AdjustY2 = false;

			m_handleInfo[hitRight].AdjustX1 = false;
			m_handleInfo[hitRight].AdjustY1 = false;
			m_handleInfo[hitRight].AdjustX2 = true;
			m_handleInfo[hitRight].AdjustY2 = false;

			m_handleInfo[hitBottom].AdjustX1 = false;
			m_handleInfo[hitBottom].AdjustY1 = false;
			m_handleInfo[hitBottom].AdjustX2 = false;
			m_handleInfo[hitBottom].AdjustY2 = true;

			m_handleInfo[hitLeft].AdjustX1 = true;
			m_handleInfo[hitLeft].AdjustY1 = false;
			m_handleInfo[hitLeft].AdjustX2 = false;
			m_handleInfo[hitLeft].AdjustY2 = false;

			m_handleInfo[hitMiddle].AdjustX1 = false;
			m_handleInfo[hitMiddle].AdjustY1 = false;
			m_handleInfo[hitMiddle].AdjustX2 = false;
			m_handleInfo[hitMiddle].AdjustY2 = false;

			m_handleInfo[9].AdjustX1 = false;
			m_handleInfo[9].AdjustY1 = false;
			m_handleInfo[9].AdjustX2 = false;
			m_handleInfo[9].AdjustY2 = false;

			m_arrRectList = new ArrayList();
			m_arrTagList = new ArrayList();
			m_arrRubberBandList = new ArrayList();

			// These handlers act only when m_bAutoTrack is set; otherwise the owner must call
			// Track, TrackMouseMove and ReleaseTrack itself.
			m_control.MouseDown += new MouseEventHandler(Control_MouseDown);
			m_control.MouseUp += new MouseEventHandler(Control_MouseUp);
			m_control.MouseMove += new MouseEventHandler(Control_MouseMove);

			m_bTrackerOn = false;
		}
		#endregion

		#region "Properties"
		public int Style
		{
			get
			{
				return m_nStyle;
			}
			set
			{
				m_nStyle = value;
			}
		}

		public int MinTrackerWidth
		{
			get
			{
				return m_minTrackerWidth;
			}
			set
			{
				m_minTrackerWidth = value;
			}
		}

		public int MinTrackerHeight
		{
			get
			{
				return m_minTrackerHeight;
			}
			set
			{
				m_minTrackerHeight = value;
			}
		}

		/// <summary>
		/// Turning the tracker off also empties the rectangle, tag and rubber-band lists.
		/// </summary>
		public bool TrackerOn
		{
			get
			{
				return m_bTrackerOn;
			}
			set
			{
				m_bTrackerOn = value;
				if (!m_bTrackerOn)
				{
					ClearSelectList();
				}
			}
		}

		/// <summary>
		/// Setting replaces the selection with one rectangle and one rubber band but leaves the tag
		/// list as it is.
		/// </summary>
		public Rectangle TrackerRect
		{
			get
			{
				return m_rect;
			}
			set
			{
				SetTrackerRect(value);
			}
		}

		public int HandleMask
		{
			get
			{
				return this.m_handleMask;
			}
			set
			{
				this.m_handleMask = value;
			}
		}

		/// <summary>
		/// Setting rebuilds the rubber-band list with one fresh frame per rectangle, so the two
		/// lists stay index-aligned.
		/// </summary>
		public ArrayList RectList
		{
			set
			{
				m_arrRectList = value;
				SyncRubberBandList(m_arrRectList);
			}
			get
			{
				return m_arrRectList;
			}
		}

		private void SyncRubberBandList(ArrayList rectList)
		{
			m_arrRubberBandList.Clear();
			for (int i = 0; i < rectList.Count; i++)
			{
				m_arrRubberBandList.Add(new CRubberBand(m_control));
			}
		}

		public ArrayList RubberBandList
		{
			set
			{
				m_arrRubberBandList = value;
			}
			get
			{
				return m_arrRubberBandList;
			}
		}

		public ArrayList TagList
		{
			set
			{
				m_arrTagList = value;
			}
			get
			{
				return m_arrTagList;
			}
		}

		public bool KeepAspect
		{
			set { m_bKeepAspect = value; }
			get { return m_bKeepAspect; }
		}

		public object Tag
		{
			set
			{
				m_tag = value;
			}
			get
			{
				return m_tag;
			}
		}

		public int SelectCount
		{
			get
			{
				return m_arrRectList.Count;
			}
		}

		/// <summary>
		/// Disabling also turns the tracker off and clears the selection; while disabled, Draw and
		/// the mouse handlers return at once.
		/// </summary>
		public bool Enabled
		{
			set
			{
				m_bEnabled = value;
				if (!m_bEnabled)
				{
					this.TrackerOn = false;
				}
			}
			get
			{
				return m_bEnabled;
			}
		}

		public event RubberBandSelect rubberBandSelect;
		public event RubberBandResize rubberBandResize;
		public event RubberBandMove rubberBandMove;

		#endregion

		#region "Methods"
		/// <summary>
		/// Clears all lists and makes rect the single selection with its tag; handle coordinates
		/// are computed later, on draw or hit test.
		/// </summary>
		public void SetTracker(Rectangle rect, object tag)
		{
			ClearSelectList();
			m_rect = rect;
			m_tag = tag;
			this.AddSelect(rect, tag);
		}

		private void SetTrackerRect(Rectangle rect)
		{
			m_rect = CloneRect(rect);
			UpdateTrackerCoords(m_rect);
			m_arrRectList.Clear();
			m_arrRectList.Add(m_rect);
			m_arrRubberBandList.Clear();
			m_arrRubberBandList.Add(new CRubberBand(m_control));
		}

		public void AddSelect(Rectangle rect, object tag)
		{
			m_arrRectList.Add(rect);
			m_arrTagList.Add(tag);
			m_arrRubberBandList.Add(new CRubberBand(m_control));
		}

		public Rectangle GetRubberBandRect()
		{
			return GetNormalizedRect(m_pointInit, m_pointLast);
		}

		/// <summary>
		/// Loops over the rectangle count but indexes the rubber-band list, so both lists must have
		/// the same length.
		/// </summary>
		private void ClearSelectListRubberBand()
		{
			for (int i = 0; i < m_arrRectList.Count; i++)
			{
				((CRubberBand)m_arrRubberBandList[i]).ClearRubberBand();
			}
		}

		/// <summary>
		/// Drops the tracking state and the selection without releasing mouse capture or erasing
		/// frames already on screen.
		/// </summary>
		public void Reset()
		{
			m_bTrack = false;
			m_bTrackerOn = false;
			ClearSelectList();
		}

		public void ClearSelectList()
		{
			m_arrRectList.Clear();
			m_arrTagList.Clear();
			m_arrRubberBandList.Clear();
		}

		/// <summary>
		/// Sets bit i for each argument exactly equal to 1; any other value leaves that bit clear.
		/// For (1,1,1,1,0,0,0,0,0) the mask is 1+2+4+8 = 15, the four corners only.
		/// </summary>
		public int MakeHandleMask(int h0, int h1, int h2, int h3, int h4, int h5, int h6, int h7, int h8)
		{
			int[] h = new int[9];
			h[0] = h0;
			h[1] = h1;
			h[2] = h2;
			h[3] = h3;
			h[4] = h4;
			h[5] = h5;
			h[6] = h6;
			h[7] = h7;
			h[8] = h8;
			int dwMask = 1;
			int mask = 0;
			for (int i = 0; i <= 8; i++)
			{
				if (h[i] == 1)
				{
					mask |= dwMask << i;
				}
			}
			return mask;
		}

		public void SetBackgroundBitmap(Bitmap bitmap)
		{
			m_bitmapBackground = bitmap;
		}

		/// <summary>
		/// Example for rect (10,20,100,50): the edges are 10..110 and 20..70. The top-left handle
		/// lands at (6,16), the top handle at ((10+110)/2-2, 16) = (58,16) and the bottom-right at
		/// (110,70); the minus 2 centres a 4-wide handle on the midpoint.
		/// </summary>
		private void UpdateTrackerCoords( Rectangle rect )
		{
			hx1 = rect.X;
			hy1 = rect.Y;
			hx2 = hx1 + rect.Width;
			hy2 = hy1 + rect.Height;

			// Top-Left Handle
			hx[ 0 ] = hx1 - HANDLE_W;	// topleft x
			hy[ 0 ] = hy1 - HANDLE_H;	// topleft y

			// Top-Right Handle
			hx[ 1 ] = hx2;				// topright x
			hy[ 1 ] = hy1 - HANDLE_H;	// toptight y

			// Bottom-Right Handle
			hx[ 2 ] = hx2;				// bottomright x
			hy[ 2 ] = hy2;				// bottomright y

			// Bottom-Left Handle
			hx[ 3 ] = hx1 - HANDLE_W;	// bottomleft x
			hy[ 3 ] = hy2;				// bottomleft y

			// Top Handle
			hx[ 4 ] = (hx1 + hx2)/2 - 2;
			hy[ 4 ] = hy1 - HANDLE_H;

			// Right Handle
			hx[ 5 ] = hx2;
			hy[ 5 ] = (hy1 + hy2)/2 - 2;

			// Bottom Handle
			hx[ 6 ] = (hx1 + hx2)/2 - 2;
			hy[ 6 ] = hy2;

			// Left Handle
			hx[ 7 ] = hx1 - HANDLE_W;
			hy[ 7 ] = (hy1 + hy2)/2 - 2;
		}

		/// <summary>
		/// The frame appears only when TrackerOn is set, and the band only during a drag.
		/// </summary>
		public void Draw(Graphics g)
		{
			if (!m_bEnabled)
			{
				return;
			}

			if (m_bTrackerOn)
			{
				if (IsMultiSelection())
				{
					// A multi-selection shows only the corner handles. The last rectangle, which
					// AlignRectList uses as its reference, gets the highlight brush.
					int handleMask = MakeHandleMask(1,1,1,1,0,0,0,0,0);
					int n = m_arrRectList.Count;
					for (int i = 0; i < n; i++)
					{
						Rectangle tempRect = (Rectangle)m_arrRectList[i];
						DrawTracker(g, tempRect, handleMask, (i == n - 1));
					}
				}
				else
				{
					DrawTracker(g, m_rect, m_handleMask, false);
				}
			}
			if (m_bTrack)
			{
				DrawRubberBand(g);
			}
		}

		private void DrawTracker(Graphics g, Rectangle rect, int handleMask, bool bHightlight)
		{
			/* draw handles */
			UpdateTrackerCoords(rect);
			g.DrawLine(m_penHandle, this.hx1, this.hy1, this.hx2, this.hy1);
			g.DrawLine(m_penHandle, this.hx2, this.hy1, this.hx2, this.hy2);
			g.DrawLine(m_penHandle, this.hx1, this.hy2, this.hx2, this.hy2);
			g.DrawLine(m_penHandle, this.hx1, this.hy2, this.hx1, this.hy1);
			Brush brushHandle = null;
			if (bHightlight)
			{
				brushHandle = m_brushHandleHighlight;
			}
			else
			{
				brushHandle = m_brushHandle;
			}
			// Bits 0 to 7 pick which handles to paint; bit 8, the body, has no handle of its own.
			for (int i = 0; i <= hitLeft; i++)
			{
				if ((handleMask & (1 << i)) != 0)
				{
					g.FillRectangle(brushHandle, hx[i], hy[i], HANDLE_W, HANDLE_H);
					g.DrawRectangle(m_penHandle, hx[i], hy[i], HANDLE_W, HANDLE_H);
				}
			}
			
		}

		private void DrawRubberBand(Graphics g)
		{
			// With no handle grabbed, the band runs from the press point to the latest point.
			if (this.m_trackedHandle == hitNothing)
			{	
				Rectangle rect = GetRubberBandRect();
				m_rubberBand.DrawReversibleRubberBand(rect);
				return;
			}
			if (IsMultiSelection())
			{
				// Each rectangle is offset by the total drag distance and drawn on its own frame;
				// the list values stay unchanged until release.
				int dx = m_pointLast.X - m_pointInit.X;
				int dy = m_pointLast.Y - m_pointInit.Y;
				Rectangle rect;
				for (int i = 0; i < m_arrRectList.Count; i++)
				{
					rect = (Rectangle)m_arrRectList[i];
					Rectangle rect2 = new Rectangle(rect.X + dx, rect.Y + dy, rect.Width, rect.Height);
					((CRubberBand)m_arrRubberBandList[i]).DrawReversibleRubberBand(rect2);
				}
			}
			else
			{
				Rectangle rect = new Rectangle(m_rectLast.X, m_rectLast.Y, m_rectLast.Width, m_rectLast.Height);
				m_rubberBand.DrawReversibleRubberBand(rect);
			}
		}

		protected void Control_MouseDown(object sender, MouseEventArgs e)
		{
			if (!m_bEnabled)
			{
				return;
			}
			// A press starts a drag only with the tracker on. Moves and releases are forwarded
			// whenever auto tracking is on, because those methods check m_bTrack themselves.
			if (m_bAutoTrack && m_bTrackerOn)
			{
				this.Track(e.X, e.Y);
			}
		}
		protected void Control_MouseUp(object sender, MouseEventArgs e)
		{
			if (!m_bEnabled)
			{
				return;
			}
			if (m_bAutoTrack)
			{
				ReleaseTrack(e.X, e.Y);
			}
		}
		protected void Control_MouseMove(object sender, MouseEventArgs e)
		{
			if (!m_bEnabled)
			{
				return;
			}
			if (m_bAutoTrack)
			{
				TrackMouseMove(e.X, e.Y);
			}
		}

		/// <summary>
		/// Shows the cursor for the handle under the pointer. It shows the arrow over nothing, or
		/// over a handle the mask disables.
		/// </summary>
		private void SetCursor(int x, int y)
		{
			if (!m_bTrackerOn)
			{
				return;
			}
			int nHandle = HitTestHandles(x, y);
			if (nHandle == hitNothing)
			{
				m_control.Cursor = Cursors.Arrow;
				return;
			}
			if (HandleExists(nHandle))
			{
				m_control.Cursor = m_cursor[nHandle];
			}
			else
			{
				m_control.Cursor = Cursors.Arrow;
			}
		}

		/// <summary>
		/// Returns false without starting a drag when the point is on a disabled handle. A press
		/// outside the rectangle (hitNothing) starts a selection band. Otherwise returns whether
		/// the first update already moved the preview away from m_rect.
		/// </summary>
		public bool Track(int x, int y)
		{
			int nHandle = HitTestHandles(x, y);
			if (nHandle != hitNothing && !HandleExists(nHandle))
			{
				return false;
			}
			return TrackHandle(nHandle, x, y);
		}

		public int HitTestHandles(int x, int y)
		{
			// With several rectangles there are no resize handles: any point inside one of them
			// means a group move, and anything else starts a band.
			if (IsMultiSelection())
			{
				if (this.HitTestRectList(x, y, m_arrRectList) >= 0)
				{
					return hitMiddle;
				}
				else
				{
					return hitNothing;
				}
			}
			// Recomputed because drawing may have left the shared handle arrays holding another
			// rectangle.
			UpdateTrackerCoords(m_rect);

			int hArea;
			int left;
			int right;
			int top;
			int bottom;

			// is the point within a handle?
			for (int i = hitLeft; i >= hitTopLeft; i-- )
			{
				// Scanning from 7 down to 0 checks edge handles before corners, so where they
				// overlap on small rectangles the edge wins.
				hArea = i;
				left = hx[hArea];
				right = left + HANDLE_W;
				top = hy[hArea];
				bottom = top + HANDLE_H;

				// Beyond the exact HANDLEMASK_4CORNERS case, the mask is not checked here; callers
				// use HandleExists.
				if (x >= left && x <= right && y >= top && y <= bottom &&
					m_handleMask != HANDLEMASK_4CORNERS)
					return hArea;					/* handle hit */
			}
			if (x >= hx1 && x <= hx2 && y >= hy1 && y <= hy2)
			{
				return hitMiddle;
			}

			return hitNothing;							/* no handle hit */
		}
		
		/// <summary>
		/// Called for the press and for every move. StartTrack acts only on the first call, so
		/// later calls just update the preview and redraw.
		/// </summary>
		private bool TrackHandle(int nHandle, int x, int y)
		{

			StartTrack(nHandle, x, y);
			UpdateRubberBandSize(nHandle, x, y);
			Update();

			return (!EqualRect(m_rectLast, m_rect));
		}

		private void StartTrack(int nHandle, int x, int y)
		{
			if (!m_bTrack)
			{
				m_bTrack = true;
				// Capture keeps moves and the release coming to the control while the pointer is
				// outside it.
				m_control.Capture = true;

				m_rectLast = CloneRect(m_rect);
				m_pointInit.X = x;
				m_pointInit.Y = y;
				m_pointLast.X = x;
				m_pointLast.Y = y;
				m_trackedHandle = nHandle;
			}
		}

		/// <summary>
		/// Before a drag this only updates the cursor; during one it reapplies the grabbed handle
		/// at the new point.
		/// </summary>
		public void TrackMouseMove(int x, int y)
		{
			if (!m_bTrack)
			{
				SetCursor(x, y);
				return;
			}
			TrackHandle(m_trackedHandle, x, y);
		}

		/// <summary>
		/// The release coordinates are not used; results come from the last point recorded by a
		/// move.
		/// </summary>
		public void ReleaseTrack(int x, int y)
		{
			if (m_bTrack)
			{
				int nHandle = m_trackedHandle;
				m_bTrack = false;
				m_control.Capture = false;
				// Aspect locking lasts for one drag and must be set again before the next.
				m_bKeepAspect = false;
				// A group move is written into every rectangle now. A single handle drag commits
				// the preview through SetTrackerRect, which resets the lists to one rectangle.
				if (IsMultiSelection() && nHandle == hitMiddle)
				{
					TranslateRectList(m_pointLast.X - m_pointInit.X, m_pointLast.Y - m_pointInit.Y, m_arrRectList);
				}
				else if (m_trackedHandle != hitNothing)
				{
					this.SetTrackerRect(m_rectLast);
				}

				m_trackedHandle = hitNothing;
				ClearTrackerDisplay();

				if (nHandle != hitNothing)
				{
					if (nHandle == hitMiddle)
					{
						if (!IsMultiSelection())
						{
							FireEventRubberBandMove(m_rect);
						}
						else
						{
							// A group move reports the offset packed into X and Y with a 1 by 1
							// size. A press at (5,5) with the last point at (25,15) gives
							// (20,10,1,1).
							FireEventRubberBandMove(new Rectangle(this.m_pointLast.X - this.m_pointInit.X, this.m_pointLast.Y - this.m_pointInit.Y, 1, 1));
						}
					}
					else
					{
						FireEventRubberBandResize(nHandle, m_rect);
					}
				}
				else
				{
					// A band selection reports the normalized rectangle from the press point to
					// the last point.
					FireEventRubberBandSelect(GetRubberBandRect());
				}
			}
		}

		/// <summary>
		/// The anchoring edges come from the current preview, so each move builds on the last. A
		/// left or top drag is ignored when it would leave less than the minimum size, while right
		/// and bottom clamp to it. Example with preview (10,20,100,50) and minimum 10: the left
		/// handle at x=105 would leave 5, so nothing changes; the right handle at x=15 gives width
		/// 10.
		/// </summary>
		private void UpdateRubberBandSize(int nHandle, int x, int y)
		{
			int left = m_rectLast.X;
			int top = m_rectLast.Y;
			int right = m_rectLast.X + m_rectLast.Width;
			int bottom = m_rectLast.Y + m_rectLast.Height;

			if (m_trackedHandle == hitNothing)
			{
				m_pointLast.X = x;
				m_pointLast.Y = y;
				return;
			}
			if (this.IsMultiSelection() && m_trackedHandle == hitMiddle)
			{
				m_pointLast.X = x;
				m_pointLast.Y = y;
				return;
			}

			if (m_trackedHandle == hitMiddle)
			{
				// A single body drag offsets m_rect by the total movement since the press, not the
				// step since the last move, so moves don't accumulate.
				m_rectLast.X = m_rect.X + (x - m_pointInit.X);
				m_rectLast.Y = m_rect.Y + (y - m_pointInit.Y);
				return;
			}

			if (m_bKeepAspect)
			{
				AdjustAspectRect(nHandle, x, y);
			}
			else
			{
				if (m_handleInfo[nHandle].AdjustX1 && (right - x) >= m_minTrackerWidth)
				{
					m_rectLast.X = x;
					m_rectLast.Width = right - x;
				}
				if (m_handleInfo[nHandle].AdjustY1 && (bottom - y) >= m_minTrackerHeight)
				{
					m_rectLast.Y = y;
					m_rectLast.Height = bottom - y;
				}
				if (m_handleInfo[nHandle].AdjustX2)
				{
					m_rectLast.Width = this.GetValidVal(x - left, m_minTrackerWidth);
				}
				if (m_handleInfo[nHandle].AdjustY2)
				{
					m_rectLast.Height = this.GetValidVal(y - top, m_minTrackerHeight);
				}
			}
		}

		/// <summary>
		/// Branches are tried in the order left, top, right, bottom, and only the first that
		/// qualifies runs. The other dimension is scaled from m_rect's proportions at press: m_rect
		/// 100 by 50 with a new width of 80 gives height 0.8 * 50 = 40. The top stays fixed unless
		/// the handle drags the top, in which case the bottom stays.
		/// </summary>
		private void AdjustAspectRect(int nHandle, int x, int y)
		{
			int left = m_rectLast.X;
			int top = m_rectLast.Y;
			int right = m_rectLast.X + m_rectLast.Width;
			int bottom = m_rectLast.Y + m_rectLast.Height;
			if (m_handleInfo[nHandle].AdjustX1 && (right - x) >= m_minTrackerWidth && ((y - top) >= m_minTrackerWidth))
			{
				m_rectLast.X = x;
				m_rectLast.Width = right - x;
				m_rectLast.Height = RoundToInteger((m_rectLast.Width / (float)m_rect.Width) * m_rect.Height);
				if (this.m_handleInfo[nHandle].AdjustY2)
				{
					m_rectLast.Y = top;
				}
				else if (this.m_handleInfo[nHandle].AdjustY1)
				{
					m_rectLast.Y = bottom - m_rectLast.Height;
				}
			}
			else if (m_handleInfo[nHandle].AdjustY1 && (bottom - y) >= m_minTrackerHeight)
			{
				m_rectLast.Y = y;
				m_rectLast.Height = bottom - y;
				m_rectLast.Width = RoundToInteger((m_rectLast.Height / (float)m_rect.Height) * m_rect.Width);
				if (this.m_handleInfo[nHandle].AdjustX2)
				{
					m_rectLast.X = left;
				}
				else if (this.m_handleInfo[nHandle].AdjustX1)
				{
					m_rectLast.X = right - m_rectLast.Width;
				}
			}
			else if (m_handleInfo[nHandle].AdjustX2 && (x - left) >= m_minTrackerWidth && ((y - top) >= m_minTrackerWidth))
			{
				m_rectLast.Width = this.GetValidVal(x - left, m_minTrackerWidth);
				m_rectLast.Height = RoundToInteger((m_rectLast.Width / (float)m_rect.Width) * m_rect.Height);
				m_rectLast.X = left;
				if (this.m_handleInfo[nHandle].AdjustY2)
				{
					m_rectLast.Y = top;
				}
				else if (this.m_handleInfo[nHandle].AdjustY1)
				{
					m_rectLast.Y = bottom - this.m_rectLast.Height;
				}
			}
			else if (m_handleInfo[nHandle].AdjustY2 && (x - left) >= m_minTrackerWidth && ((y - top) >= m_minTrackerWidth))
			{
				m_rectLast.Height = this.GetValidVal(y - top, m_minTrackerHeight);
				m_rectLast.Width = RoundToInteger((m_rectLast.Height / (float)m_rect.Height) * m_rect.Width);
				m_rectLast.Y = top;
				if (this.m_handleInfo[nHandle].AdjustX2)
				{
					m_rectLast.X = left;
				}
				else if (this.m_handleInfo[nHandle].AdjustX1)
				{
					m_rectLast.X = right - this.m_rectLast.Width;
				}
			}
		}

		/// <summary>
		/// Raises v to vmin when below it: (5,10) gives 10 and (30,10) gives 30.
		/// </summary>
		private int GetValidVal(int v, int vmin)
		{
			if (v < vmin)
			{
				v = vmin;
			}
			return v;
		}

		/// <summary>
		/// Tests bit number handle of the mask. hitMiddle is bit 8, so clearing that bit makes
		/// Track refuse presses on the body.
		/// </summary>
		private bool HandleExists(int handle)
		{
			return ((m_handleMask & (1 << handle)) != 0);
		}

		/// <summary>
		/// Two or more rectangles; a single rectangle or an empty list counts as single selection
		/// using m_rect.
		/// </summary>
		public bool IsMultiSelection()
		{
			return m_arrRectList.Count > 1;
		}

		/// <summary>
		/// Draws straight onto the control outside a Paint event without erasing first; Repaint
		/// covers the area with the background bitmap before drawing.
		/// </summary>
		public void Update()
		{
			using (Graphics g = m_control.CreateGraphics())
				Draw(g);
		}

		public void Repaint()
		{
			using (Graphics g = m_control.CreateGraphics())
			{
				DrawBackgroundBitmap(g);
				Draw(g);
			}
		}

		/// <summary>
		/// Erases every reversible frame by drawing it again, then repaints the background bitmap
		/// over the tracker drawing.
		/// </summary>
		public void ClearTrackerDisplay()
		{
			m_rubberBand.ClearRubberBand();
			ClearSelectListRubberBand();
			using (Graphics g = m_control.CreateGraphics())
				DrawBackgroundBitmap(g);
		}

		private void DrawBackgroundBitmap(Graphics g)
		{
			if (m_bitmapBackground != null)
			{
				g.DrawImage(m_bitmapBackground, 0, 0);
			}
		}

		/// <summary>
		/// Moves every rectangle except the last so that it lines up with the last one.
		/// </summary>
		public void AlignRectList(Align align)
		{
			AlignRectList(m_arrRectList, align);
		}

		public void FireEventRubberBandSelect(Rectangle rect)
		{
			if (rubberBandSelect != null)
			{
				rubberBandSelect(rect);
			}
		}

		public void FireEventRubberBandResize(int handle, Rectangle rect)
		{
			if (rubberBandResize != null)
			{
				rubberBandResize(handle, rect);
			}
		}

		public void FireEventRubberBandMove(Rectangle rect)
		{
			if (rubberBandMove != null)
			{
				rubberBandMove(rect);
			}
		}

		private Rectangle CloneRect(Rectangle rc)
		{
			return (new Rectangle(rc.X, rc.Y, rc.Width, rc.Height));
		}

		private bool EqualRect(Rectangle rc1, Rectangle rc2)
		{
			if (rc1.X == rc2.X && rc1.Y == rc2.Y &&
				rc1.Width == rc2.Width && rc1.Height == rc2.Height)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Orders two corners into a rectangle with non-negative size: (50,40) and (10,60) give
		/// (10,40,40,20).
		/// </summary>
		private Rectangle GetNormalizedRect(Point p1, Point p2)
		{
			int left = p1.X;
			int right = p2.X;
			int top = p1.Y;
			int bottom = p2.Y;

			if (p2.X < left)
				left = p2.X;
			if (p1.X > right)
				right = p1.X;
			if (p2.Y < top)
				top = p2.Y;	
			if (p1.Y > bottom)
				bottom = p1.Y;

			Rectangle rect = new Rectangle(left, top, (right - left), (bottom - top));
			return rect;
		}

		private int HitTestRectList(int x, int y, ArrayList arrRectList)	
		{
			Rectangle rect;
			for (int i = 0; i < arrRectList.Count; i++)
			{
				rect = (Rectangle)arrRectList[i];
				if (this.PointInRect(x, y, rect))
				{
					return i;
				}
			}
			
			return -1;
		}

		/// <summary>
		/// Rectangle is a struct, so each modified copy must be written back into the list.
		/// </summary>
		private void TranslateRectList(int dx, int dy, ArrayList arrRectList)
		{
			Rectangle rect;
			for (int i = 0; i < arrRectList.Count; i++)
			{
				rect = (Rectangle)arrRectList[i];
				rect.X += dx;
				rect.Y += dy;
				arrRectList[i] = rect;
			}
		}

		/// <summary>
		/// Unlike Rectangle.Contains, this test counts the right and bottom edges as inside.
		/// </summary>
		private bool PointInRect(int x, int y, Rectangle rect)
		{
			int left = rect.X;
			int top = rect.Y;
			int right = left + rect.Width;
			int bottom = top + rect.Height;

			return ((x >= left && x <= right && y >= top && y <= bottom));
		}

		/// <summary>
		/// Fewer than two rectangles leave the list unchanged. Centre example: with reference left
		/// 10, reference right 110 and a rectangle width of 40, X becomes (120 - 40) / 2 = 40;
		/// integer division drops odd remainders.
		/// </summary>
		private void AlignRectList(ArrayList arrRectList, Align align)
		{
			int n = arrRectList.Count;
			if (n < 2)
				return;
			Rectangle rectRef = (Rectangle)arrRectList[n - 1];
			int leftRef = rectRef.X;
			int topRef = rectRef.Y;
			int rightRef = leftRef + rectRef.Width;
			int bottomRef = topRef + rectRef.Height;
			for (int i = 0; i < n - 1; i++)
			{
				rectRef = (Rectangle)arrRectList[i];
				switch (align)
				{
					case Align.left:
						rectRef.X = leftRef;
						break;
					case Align.center:
						rectRef.X = (leftRef + rightRef - rectRef.Width) / 2;
						break;
					case Align.right:
						rectRef.X = rightRef - rectRef.Width;
						break;
					case Align.top:
						rectRef.Y = topRef;
						break;
					case Align.middle:
						rectRef.Y = (topRef + bottomRef - rectRef.Height) / 2; ;
						break;
					case Align.bottom:
						rectRef.Y = bottomRef - rectRef.Height;
						break;
				}
				arrRectList[i] = rectRef;
			}
		}

		/// <summary>
		/// Convert.ToInt32 rounds to the nearest integer, with halves going to the even neighbour,
		/// so 2.5 becomes 2 and 3.5 becomes 4.
		/// </summary>
		private int RoundToInteger(double val)
		{
			return  System.Convert.ToInt32(val);
		}

		#endregion
	}
}
