/*
 * Hosts a document preview in a Windows Forms control and models a document's pages and drawable
 * objects. AceViewer stacks a toolbar above a container with scroll bars that holds one canvas.
 * The document renders a bitmap at the current zoom, the canvas is sized to that bitmap, and the
 * layout is redone before the canvas wrapper repaints. Selection, clipboard, undo and alignment
 * calls pass straight to that wrapper, and mouse and drag-drop events from the shared message
 * object are re-raised from the control. CPage keeps its objects by name in an ordered list, and
 * CObject parses its attribute string into keyword properties.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Generic.Util;
using GalneVia;
using GalneVia.Doc;
using GalneVia.Form;
using GalneVia.View;
using GalneVia.OM;
using GalneVia.Util;


namespace SelvaNex.AceView
{
	/// <summary>
	/// Owns the child controls and the canvas wrapper. A Document must be given through SetDocument
	/// before Preview, UpdateRepaint or Repaint do anything, since each returns early while it is
	/// null.
	/// </summary>
	public class AceViewer:UserControl
	{
		public enum MouseEvents
		{
			Move = 1, 
			Down = 2, 
			Up = 3, 
			Wheel = 4, 
			Click = 5, 
			DoubleClick = 6
		}

		/// <summary>
		/// Default zoom given to m_zoom at construction; GetPreviewBitmap and the coordinate
		/// translation pass m_zoom to the document.
		/// </summary>
		private const double ZOOM = 100.0;

		private Canvas m_canvas;
		private CanvasContainer m_canvasContainer;
		private Toolbar m_toolbar;
		private CAppView m_clsApp;
		private CMessage m_clsMessage;
		private CCanvas m_clsCanvas;
		private Bitmap m_canvasBitmap;
		private Document m_document;

		private double m_zoom;
		private bool m_toolbarVisible;
		private bool m_objectEdit;
		/// <summary>
		/// Pixels per inch reported to the document as ScreenUnit. It starts from
		/// CCA.SCREEN_RESOLUTION and is replaced by the measured bitmap resolution when that is
		/// positive, so a bitmap reporting 96 gives 96.
		/// </summary>
		private int m_screenResolution;

		public delegate void DragDropMouseUpEvent(bool insidePage, double xp, double yp, double xc, double yc);

		public event DragDropMouseUpEvent DragDropMouseUp;

		public delegate void MouseEventHandler(object sender, int mouseEventType, MouseEventArgs e);

		public event MouseEventHandler MouseEvent;

		private System.ComponentModel.Container components;

		public AceViewer()
		{
			m_zoom = ZOOM;
			m_document = null;
			m_screenResolution = CCA.SCREEN_RESOLUTION;

			InitializeComponent();
			HScroll = false;
			VScroll = false;
			AutoScroll = false;
			AutoScrollMargin = new Size(0, 0);
			AutoScrollMinSize = new Size(0, 0);

			// Probes the display resolution with a throwaway bitmap, which is disposed right after
			// it is read.
			Bitmap bmp = new Bitmap(100, 100);
			if (bmp.HorizontalResolution > 0) m_screenResolution = CString.RoundToInteger(bmp.HorizontalResolution); // libgdiplus gives 0
			bmp.Dispose();

			m_clsApp = new CAppView();
			m_clsMessage = m_clsApp.GetMessageClass();

			// Toolbar
			m_toolbar = new Toolbar();
			// The toolbar starts 22 pixels high across the full width. m_toolbarVisible is still
			// false here, so the toolbar stays hidden until ToolbarVisible is set and ResizeView
			// runs.
			int x = 0, y = 0, width = Width, height = 22;
			m_toolbar.Location = new Point(x, y);
			m_toolbar.Size = new Size(width, height);
			m_toolbar.Visible = m_toolbarVisible;
			Controls.Add(m_toolbar);

			// Canvas Container
			m_canvasContainer = new CanvasContainer();
			m_canvasContainer.MessageClass = m_clsMessage;
			m_canvasContainer.Parent = this;

			// The container is placed under the toolbar band for now; ResizeView recomputes its
			// top from the toolbar visibility on each resize or view update.
			x = 0;
			y = height + 1;
			width = Width;
			height = Height - height;

			m_canvasContainer.Location = new Point(x, y);
			m_canvasContainer.Size = new Size(width, height);
			m_canvasContainer.Left = x;
			m_canvasContainer.Top = y;
			m_canvasContainer.Width = width;
			m_canvasContainer.Height = height;
			Controls.Add(m_canvasContainer);

			// Canvas
			m_canvas = new Canvas();
			// The canvas sits inside the container at the ambient margins, with a placeholder 100
			// by 80 size that UpdateView replaces with the preview bitmap size.
			x = AmbientMarginHorz;
			y = AmbientMarginVert;
			width = 100;
			height = 80;
			m_canvas.Location = new Point(x, y);
			m_canvas.Size = new Size(width, height);
			m_canvas.BackColor = m_canvasContainer.BackColor;
			m_canvasContainer.Controls.Add(m_canvas);
			m_canvasContainer.SetCanvas(m_canvas);

			// The canvas wrapper and the container share one message object; subscribing here lets
			// drag-drop and mouse events from the canvas reach this control's own events.
			m_clsCanvas = new CCanvas(m_canvas, this, m_clsMessage);
			m_clsMessage.DragDropMouseUp += new CMessage.DragDropMouseUpEvent(Canvas_DragDropMouseUp);
			m_clsMessage.MouseEvent += new CMessage.MouseEventHandler(Canvas_MouseEvent);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.Name = "AceViewer";

			this.Resize += new EventHandler(AceViewer_Resize);
			this.Load += new EventHandler(AceViewer_Load);
		}

		/// <summary>
		/// Only fills the control with dark gray; the document image is drawn by the canvas child,
		/// not here.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Background
			SolidBrush brush = new SolidBrush(Color.DarkGray);
			e.Graphics.FillRectangle(brush, 0, 0, Width, Height);
			brush.Dispose();
		}
	    
		#region Properties

		/// <summary>
		/// The setter only stores the flag; the toolbar shows or hides on the next ResizeView.
		/// </summary>
		internal bool ToolbarVisible
		{
			get
			{
				return m_toolbarVisible;
			}
			set
			{
				m_toolbarVisible = value;
			}
		}

		public int AmbientMarginHorz
		{
			get
			{
				return m_canvasContainer.AmbientMarginHorz;
			}
			set
			{
				m_canvasContainer.AmbientMarginHorz = value;
			}
		}

		public int AmbientMarginVert
		{
			get
			{
				return m_canvasContainer.AmbientMarginVert;
			}
			set
			{
				m_canvasContainer.AmbientMarginVert = value;
			}
		}

		public bool MouseScroll
		{
			get
			{
				return m_canvasContainer.MouseScroll;
			}
			set
			{
				m_canvasContainer.MouseScroll = value;
			}
		}

		/// <summary>
		/// The setter only stores the value. The visible bitmap keeps its old scale until Preview
		/// or UpdateRepaint, whereas PageToClient and ClientToPage use the new value at once.
		/// </summary>
		public double Zoom
		{
			get
			{
				return m_zoom;
			}
			set
			{
				m_zoom = value;
			}
		}

		public Color AmbientColor
		{
			get
			{
				return m_canvasContainer.AmbientColor;
			}
			set
			{
				m_canvasContainer.AmbientColor = value;
			}
		}

		public bool HorzRulerVisible
		{
			get
			{
				return m_canvasContainer.HorzRulerVisible;
			}
			set
			{
				m_canvasContainer.HorzRulerVisible = value;
			}
		}

		public bool VertRulerVisible
		{
			get
			{
				return m_canvasContainer.VertRulerVisible;
			}
			set
			{
				m_canvasContainer.VertRulerVisible = value;
			}
		}
	    
		public bool InchUnitRuler
		{
			get
			{
				return m_canvasContainer.InchUnitRuler;
			}
			set
			{
				m_canvasContainer.InchUnitRuler = value;
			}
		}

		/// <summary>
		/// Turning editing on enables the tracker and turns mouse scrolling off, and turning it off
		/// does the reverse. Setting MouseScroll afterwards overrides the scrolling half of this.
		/// </summary>
		public bool ObjectEdit
		{
			get
			{
				return m_objectEdit;
			}
			set
			{
				m_objectEdit = value;
				m_clsCanvas.EnableTracker(m_objectEdit);
				m_canvasContainer.MouseScroll = !m_objectEdit;
			}
		}
		
		public int MinTrackerWidth
		{
			get
			{
				return m_clsCanvas.MinTrackerWidth;
			}
			set
			{
				m_clsCanvas.MinTrackerWidth = value;
			}
		}
		
		public int MinTrackerHeight
		{
			get
			{
				return m_clsCanvas.MinTrackerHeight;
			}
			set
			{
				m_clsCanvas.MinTrackerHeight = value;
			}
		}

		/// <summary>
		/// Exposes container parts by exact, case-sensitive key; any other key gives null.
		/// </summary>
		public object GetObject(string key)
		{
			switch (key)
			{
				case "HScrollBar":
					return m_canvasContainer.HScrollBar;
				case "VScrollBar":
					return m_canvasContainer.VScrollBar;
				case "ScrollBarCorner":
					return m_canvasContainer.ScrollBarCorner;
				case "PreviewPage":
					return m_canvasContainer.PreviewPage;
				default:
					return null;
			}
		}
		#endregion

		#region Preview

		public void Preview()
		{
			UpdateView(true);
		}
		
		/// <summary>
		/// Renders the document bitmap at m_zoom and optionally resets the canvas before handing it
		/// the new bitmap. It then sizes the canvas to the bitmap, lays out the children and
		/// repaints. Preview passes true and UpdateRepaint passes false, so only Preview resets the
		/// tracker.
		/// </summary>
		private void UpdateView(bool bResetTracker)
		{
			if (m_document == null)
				return;

			m_canvasBitmap = GetPreviewBitmap();

			if (bResetTracker)
				m_canvas.Reset();
	    		
			m_canvas.SetBitmap(m_canvasBitmap);

			// A null bitmap leaves the canvas at its previous size.
			if (m_canvasBitmap != null)
			{
				m_canvas.Width = m_canvasBitmap.Width;
				m_canvas.Height = m_canvasBitmap.Height;
			}
				
			ResizeView();
			m_clsCanvas.Repaint();
		}

		/// <summary>
		/// Lays out the toolbar at the top and gives the container the rest of the height. With the
		/// toolbar shown on a 400 pixel high control, the container starts at 22 and is 378 high;
		/// otherwise it starts at 0 and is 400 high.
		/// </summary>
		private void ResizeView()
		{
			int x = 0, y = 0, width = Width, height = Height;
	    	
			m_toolbar.Visible = m_toolbarVisible;
	    	
			if (m_toolbarVisible)
				y = 22;
			else
				y = 0;
			
			m_toolbar.Left = 0;
			m_toolbar.Top = 0;
			m_toolbar.Width = width;
	    	
			m_canvasContainer.Left = 0;
			m_canvasContainer.Top = y;
			m_canvasContainer.Width = width;
			m_canvasContainer.Height = height - y;
			
			// This runs on every resize as well, including while no document has been set.
			m_canvasContainer.Reset(m_document);
		}
	    
		public void UpdateRepaint()
		{
			UpdateView(false);
		}
		
		/// <summary>
		/// Redraws the existing bitmap without rendering it again, so zoom or document changes are
		/// not shown by this call.
		/// </summary>
		public void Repaint()
		{
			if (m_document == null)
				return;
			
			m_clsCanvas.Repaint();
		}

		#endregion

		#region Document

		/// <summary>
		/// The canvas wrapper gets the document even when it is null; the screen resolution is only
		/// pushed into a non-null document.
		/// </summary>
		public void SetDocument(Document document)
		{
			m_document = document;
			m_clsCanvas.SetDocument(m_document);
			if (m_document != null) m_document.ScreenUnit = m_screenResolution;
		}
	    
		public Document GetDocument()
		{
			return m_document;
		}
		
		public Bitmap GetPreviewBitmap()
		{
			if (m_document == null)
				return null;
			
			return m_document.GetPreviewBitmap(m_zoom);
		}

		#endregion

		#region Drag & Drop, Object Functions

		public void StartDragDrop(Cursor cursor)
		{
			m_clsCanvas.StartDragDrop(cursor);
		}

		public void SelectObject(string name)
		{
			m_clsCanvas.SelectObject(name);
		}
		
		public void SelectAll()
		{
			m_clsCanvas.SelectAll();
		}
		
		public string[] GetSelectedObjects()
		{
			return m_clsCanvas.GetSelectedObjects();
		}
		
		public void RemoveSelectedObjects()
		{
			m_clsCanvas.RemoveSelectedObjects();
		}
		
		public void Undo()
		{
			m_clsCanvas.Undo();
		}
		
		public void CopySelectedObjects()
		{
			m_clsCanvas.CopySelectedObjects();
		}
		
		public void Paste(double offset)
		{
			m_clsCanvas.Paste(offset);
		}

		public void SendToBack(string name)
		{
			m_document.SendToBack(name);
		}
		
		public void BringToFront(string name)
		{
			m_document.BringToFront(name);
		}

		public bool AlignLeft()
		{
			return m_clsCanvas.AlignLeft();
		}
		
		public bool AlignCenter()
		{
			return m_clsCanvas.AlignCenter();
		}
		
		public bool AlignRight()
		{
			return m_clsCanvas.AlignRight();
		}
		
		public bool AlignTop()
		{
			return m_clsCanvas.AlignTop();
		}
		
		public bool AlignMiddle()
		{
			return m_clsCanvas.AlignMiddle();
		}
		
		public bool AlignBottom()
		{
			return m_clsCanvas.AlignBottom();
		}
		#endregion

		#region Coordinate Translation

		/// <summary>
		/// Both outputs stay 0 when no document is set; otherwise the document converts using the
		/// current m_zoom.
		/// </summary>
		public void PageToClient(double xp, double yp, out double xc, out double yc)
		{
			xc = yc = 0;
			if (m_document != null) m_document.PageToClient(m_zoom, xp, yp, out xc, out yc);
		}

		/// <summary>
		/// Inverse of PageToClient, with the same zero result when no document is set.
		/// </summary>
		public void ClientToPage(double xc, double yc, out double xp, out double yp)
		{
			xp = yp = 0;
			if (m_document != null) m_document.ClientToPage(m_zoom, xc, yc, out xp, out yp);
		}
		#endregion

		public int GetObjectIndexFromPoint(int x, int y)
		{
			return m_clsCanvas.GetObjectIndexFromClientPos(x, y);
		}

		public double CalcZoom(int pageScreenWidth, int orientation)
		{
			return m_document.CalcZoom(pageScreenWidth, orientation);
		}

		public Size GetPageScreenSize()
		{
			return m_document.GetPageScreenSize();
		}

		/// <summary>
		/// Raises nothing when no handler is attached.
		/// </summary>
		void FireDragDropMouseUp(bool insidePage, double xp, double yp, double xc, double yc)
		{
			if (DragDropMouseUp != null)
				DragDropMouseUp(insidePage, xp, yp, xc, yc);
		}

		/// <summary>
		/// Relays the canvas's drag-drop release unchanged, so callers subscribe on this control
		/// rather than on the message object.
		/// </summary>
		void Canvas_DragDropMouseUp(bool insidePage, double xp, double yp, double xc, double yc)
		{
			FireDragDropMouseUp(insidePage, xp, yp, xc, yc);
		}

		void FireMouseEvent(object sender, int mouseEventType, MouseEventArgs e)
		{
			if (MouseEvent != null)
				MouseEvent(sender, mouseEventType, e);
		}

		/// <summary>
		/// Relays every canvas mouse event with its sender and type number unchanged.
		/// </summary>
		void Canvas_MouseEvent(object sender, int mouseEventType, MouseEventArgs e)
		{
			FireMouseEvent(sender, mouseEventType, e);
		}

		void AceViewer_Load(object sender, System.EventArgs e)
		{
		}
	    
		/// <summary>
		/// Keeps the layout in step with the control size; the preview bitmap itself is not
		/// rendered again here.
		/// </summary>
		void AceViewer_Resize(object sender, System.EventArgs e)
		{
			ResizeView();
		}
		
	}

	/// <summary>
	/// Holds one drawable object's name, numeric type, position, size and text fields, plus a
	/// keyword store built from its attribute string.
	/// </summary>
	public class CObject
	{
		public enum Types
		{
			Line = 1,
			Rectangle = 2,
			Ellipse = 4,
			Arc = 5,
			Pie = 6,
			Polygon = 7,
			Polyline = 8,
			Lines = 9,
			Arrow = 10,
			PolyObject = 11,
			Grid = 13,
			Image = 15,
			HorzLine = 16,
			VertLine = 17,
			String = 20,
			Text = 21,
			TableRow = 25,
			Table = 26,
			File = 51,
			Meta = 52,
			Script = 53,
			Custom = 100
		}

		/// <summary>
		/// Each constant carries the same number as the Types member of the same name, for code
		/// that compares plain ints against Type.
		/// </summary>
		internal const int LINE = 1;
		internal const int RECTANGLE = 2;
		internal const int ELLIPSE = 4;
		internal const int ARC = 5;
		internal const int PIE = 6;
		internal const int POLYGON = 7;
		internal const int POLYLINE = 8;
		internal const int LINES = 9;
		internal const int ARROW = 10;
		internal const int POLYOBJECT = 11;
		internal const int GRID = 13;
		internal const int IMAGE = 15;
		internal const int HORZLINE = 16;
		internal const int VERTLINE = 17;
		internal const int STRING = 20;
		internal const int TEXT = 21;
		internal const int TABLEROW = 25;
		internal const int TABLE = 26;
		internal const int FILE = 51;
		internal const int META = 52;
		internal const int SCRIPT = 53;
		internal const int CUSTOM = 100;

		/// <summary>
		/// Keyword store with one entry, namObject. Its secProp section holds the properties parsed
		/// from Attrib, and its secRender section holds values set through the Mem property
		/// methods.
		/// </summary>
		private CObjectMaster m_om;

		public string Name;
		public int Type;
		public double X;
		public double Y;
		public double W;
		public double H;
		public string Data;
		public string Format;
		public string Attrib;

		/// <summary>
		/// Leaves m_om unassigned; Clone and ShallowClone assign it themselves after using this
		/// constructor.
		/// </summary>
		public CObject()
		{
		}

		public CObject(string name, int type, double x, double y, double w, double h,
			string data, string format, string attrib)
		{
			Name = name;
			Type = type;
			X = x;
			Y = y;
			W = w;
			H = h;
			Data = data;
			Format = format;
			Attrib = attrib;
			// NewAttribOM must come first because UpdateAttrib writes into m_om.
			NewAttribOM();
			UpdateAttrib();
		}

		void NewAttribOM()
		{
			m_om = new CObjectMaster();
			m_om.AddObject("namObject", "");
		}

		/// <summary>
		/// Copies the fields and clones the keyword store, so properties set with SetProperty or
		/// SetMemProperty carry over to the copy.
		/// </summary>
		internal CObject Clone()
		{
			CObject obj = new CObject();
			obj.Name = this.Name;
			obj.Type = this.Type;
			obj.X = this.X;
			obj.Y = this.Y;
			obj.W = this.W;
			obj.H = this.H;
			obj.Data = this.Data;
			obj.Format = this.Format;
			obj.Attrib = this.Attrib;

			obj.m_om = m_om.Clone();

			return obj;
		}

		/// <summary>
		/// Copies the fields but gives the copy an empty keyword store. Neither the parsed
		/// attributes nor the render values carry over, and GetProperty finds nothing until
		/// UpdateAttrib reparses Attrib.
		/// </summary>
		public CObject ShallowClone()
		{
			CObject obj = new CObject();
			obj.Name = this.Name;
			obj.Type = this.Type;
			obj.X = this.X;
			obj.Y = this.Y;
			obj.W = this.W;
			obj.H = this.H;
			obj.Data = this.Data;
			obj.Format = this.Format;
			obj.Attrib = this.Attrib;
			obj.NewAttribOM();

			return obj;
		}

		/// <summary>
		/// Bottom edge: Y 10 with H 5 gives 15.
		/// </summary>
		public double Y2
		{
			get
			{
				return Y + H;
			}
		}

		/// <summary>
		/// Replaces the secProp section by parsing Attrib with ';' between entries and '=' between
		/// key and value, so 'Name=Box;Excluded=true' yields the keywords Name and Excluded.
		/// Assigning the Attrib field alone does not change the properties until this runs, and
		/// secRender values are left untouched.
		/// </summary>
		internal void UpdateAttrib()
		{
			m_om.RemoveSection("namObject", "secProp");
			DocUtil.OMAddKeywords(m_om, "namObject", "secProp", Attrib, ";", "=");
		}

		public bool PropertyExists(string key)
		{
			return m_om.IsKeywordPresent("namObject", "secProp", key);
		}
		
		public object GetProperty(string key)
		{
			return m_om.GetKeywordValue("namObject", "secProp", key);
		}

		/// <summary>
		/// Checks presence first, so a missing key returns defaultValue instead of the store's own
		/// missing-key result.
		/// </summary>
		public object GetProperty(string key, object defaultValue)
		{
			if (!PropertyExists(key)) return defaultValue;
			return m_om.GetKeywordValue("namObject", "secProp", key);
		}

		public void SetProperty(string key, object val)
		{
			m_om.SetKeywordValue("namObject", "secProp", key, val);
		}

		public bool MemPropertyExists(string key)
		{
			return m_om.IsKeywordPresent("namObject", "secRender", key);
		}

		public object GetMemProperty(string key)
		{
			return m_om.GetKeywordValue("namObject", "secRender", key);
		}

		public void SetMemProperty(string key, object val)
		{
			m_om.SetKeywordValue("namObject", "secRender", key, val);
		}

		internal CObjectMaster omAttrib
		{
			get { return m_om; }
			set { m_om = value; }
		}
	}

	/// <summary>
	/// Keeps a page's attribute string, a keyword store of page properties parsed from it, and an
	/// ordered list of objects. Each list entry is named after its object and holds the CObject
	/// under secData/keyObject.
	/// </summary>
	public class CPage
	{
		CObjectMaster m_om;
		internal CObjectMaster omPageAttrib
		{
			get { return m_om; }
			set { m_om = value; }
		}

		/// <summary>
		/// The attribute string is shared, while both keyword stores go through their own Clone.
		/// </summary>
		internal CPage Clone()
		{
			CPage page = new CPage();
			page.m_attrib = m_attrib;
			page.m_om = this.m_om.Clone();
			page.m_omObjectList = this.m_omObjectList.Clone();

			return page;
		}

		CObjectMaster m_omObjectList;
		internal CObjectMaster omObjectList
		{
			get { return m_omObjectList; }
			set { m_omObjectList = value; }
		}

		string m_attrib;
		public string PageAttrib
		{
			get {return m_attrib;}
			set {m_attrib = value;}
		}

		/// <summary>
		/// With bMerge, the keywords from attrib are set over the existing properties, keeping keys
		/// it does not mention. Without it, the property section is emptied and rebuilt from attrib
		/// alone. Either way PageAttrib then holds only the latest string.
		/// </summary>
		public void SetAttrib(string attrib, bool bMerge)
		{
			m_attrib = attrib;
			if (bMerge)
				DocUtil.OMSetKeywords(m_om, "namObject", "secProp", attrib, ";", "=");
			else
			{
				m_om.RemoveSection("namObject","secProp");
				DocUtil.OMAddKeywords(m_om, "namObject", "secProp", attrib, ";","=");
			}
		}

		public object GetProperty(string key)
		{
			return m_om.GetKeywordValue("namObject", "secProp", key);
		}

		public void SetProperty(string key, object val)
		{
			m_om.SetKeywordValue("namObject", "secProp", key, val);
		}

		internal CPage()
		{
			m_attrib = "";

			m_om = new CObjectMaster();
			m_om.AddObject("namObject", "");
			m_omObjectList = new CObjectMaster();
		}

		/// <summary>
		/// Keeps the given object list instance, so changes made through this page and through the
		/// caller's reference affect the same list.
		/// </summary>
		internal CPage(string attrib, CObjectMaster objectList)
		{
			m_om = new CObjectMaster();
			m_om.AddObject("namObject", "");
			m_attrib = attrib;
			m_omObjectList = objectList;
			SetAttrib(attrib, false);
		}

		/// <summary>
		/// Tokens are replaced in data, format and attrib, but not in the name.
		/// </summary>
		internal CObject NewObject(string name, int type, double x, double y, double w, double h,
			string data, string format, string attrib)
		{
			data = CCD.ReplaceTokens(data);
			format = CCD.ReplaceTokens(format);
			attrib = CCD.ReplaceTokens(attrib);
			return new CObject(name, type, x, y, w, h, data, format, attrib);
		}

		/// <summary>
		/// Registers the name with the numeric type as text, then stores the CObject itself under
		/// secData/keyObject, which is where GetObject reads it.
		/// </summary>
		public CObject AddObject(CObject obj)
		{
			string name = obj.Name;
			string type = obj.Type.ToString();
			m_omObjectList.AddObject(name, type);
			m_omObjectList.AddKeyword(name, "secData", "keyObject", obj);
			return obj;
		}

		/// <summary>
		/// An empty name is taken from the Name entry of attrib, or else is a unique name from the
		/// object list; that lookup reads attrib before token replacement.
		/// </summary>
		internal CObject AddObject(string name, int type, double x, double y, double w, double h,
			string data, string format, string attrib)
		{
			if (name == "") name = DocUtil.GetAttribString(attrib, "Name", DocUtil.OMGetUniqueName(m_omObjectList));
			// An existing name returns the stored object and ignores every other argument.
			if (m_omObjectList.IsObjectPresent(name))
				return GetObject(name);

			CObject obj = NewObject(name, type, x, y, w, h, data, format, attrib);
			// An object whose Excluded property is true is built and returned but never added, so
			// GetObjectCount does not change.
			if (CString.ToBoolean(obj.GetProperty("Excluded", false)))
				return obj;
			return AddObject(obj);
		}

		/// <summary>
		/// Empties the object list and the attribute string; properties already parsed into m_om
		/// stay.
		/// </summary>
		public void Clear()
		{
			if (m_omObjectList != null)
				m_omObjectList.RemoveAllObjects();
			m_attrib = "";
		}

		/// <summary>
		/// Returns null when no object is stored under that name.
		/// </summary>
		public CObject GetObject(string name)
		{
			if (!m_omObjectList.IsKeywordPresent(name, "secData", "keyObject"))
				return null;
			return (CObject)m_omObjectList.GetKeywordValue(name, "secData", "keyObject");
		}

		public int GetObjectCount()
		{
			return m_omObjectList.Count();
		}

		public int GetObjectIndex(string name)
		{
			return m_omObjectList.GetObjectIndex(name);
		}
	    
		public bool ObjectExists(string name)
		{
			return m_omObjectList.IsObjectPresent(name);
		}
	    
		public string GetObjectName(int index)
		{
			return m_omObjectList.GetObjectName(index);
		}

		public void SetObjectName(string name, string newName)
		{
			m_omObjectList.SetObjectName(name, newName);
		}

		public void RemoveObject(string name)
		{
			m_omObjectList.RemoveObject(name);
		}

		/// <summary>
		/// The entry is taken out before it is inserted, so index counts positions in the list
		/// without the moved object: with A, B, C, moving A to index 2 refers to the list B, C.
		/// </summary>
		public void SendToIndex(string name, int index)
		{
			if (!m_omObjectList.IsObjectPresent(name))
				return;
			
			COMObject omObj = m_omObjectList.GetObject(name);
			m_omObjectList.RemoveObject(name);
			m_omObjectList.InsertObject(name, omObj, index);
		}

		/// <summary>
		/// Missing names are ignored; otherwise the entry is removed and inserted again at index 0,
		/// the start of the list.
		/// </summary>
		public void SendToBack(string name)
		{
			if (!m_omObjectList.IsObjectPresent(name))
				return;
			
			COMObject omObj = m_omObjectList.GetObject(name);
			m_omObjectList.RemoveObject(name);
			m_omObjectList.InsertObject(name, omObj, 0);
		}
	    
		/// <summary>
		/// Missing names are ignored; otherwise the entry is removed and added again through
		/// AddObject instead of by index.
		/// </summary>
		public void BringToFront(string name)
		{
			if (!m_omObjectList.IsObjectPresent(name))
				return;
			
			COMObject omObj = m_omObjectList.GetObject(name);
			m_omObjectList.RemoveObject(name);
			m_omObjectList.AddObject(omObj, name);
		}
	}
}
