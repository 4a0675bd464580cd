/*
 * A public facade over a CDoc. It holds the current drawing state (pen, fill, font, text colour,
 * line spacing), page setup (size, margins, orientation, unit) and a keyed property bag. Object,
 * page, file and rendering calls are forwarded to m_clsDoc, its BufferPage, its Pages collection
 * or its draw helpers. Draw methods without a Graphics add a typed object to the buffer page.
 * Those with a Graphics build the object, update it and render it at once without adding it. Draw
 * events raised by the CDoc's message object are re-raised as this class's own events.
 */
using System;
using System.Drawing;
using Generic.Util;
using GalneVia.Doc;

namespace SelvaNex.AceView
{
	public class Document
	{
		/// <summary>
		/// Scale used for the defaults below: the page is 8.5*100 = 850 by 11*100 = 1100, each
		/// margin is 0.5*100 = 50, and this is also the starting Unit.
		/// </summary>
		const double INCH = 100;

		/// <summary>
		/// Drawing-state defaults: a black pen that is on, with width 0 and style 0; a black fill
		/// that is off, with style 1; plain Arial at size 10; black text; line spacing 1.
		/// </summary>
		Color m_penColor = Color.Black;
		double m_penWidth;
		int m_penStyle;
		bool m_penOn = true;
		Color m_fillColor = Color.Black;
		int m_fillStyle = 1;
		bool m_fillOn;
		string m_fontName = "Arial";
		double m_fontSize = 10;
		bool m_fontBold;
		bool m_fontItalic;
		bool m_fontUnderline;
		bool m_fontStrikeout;
		double m_lineSpace = 1;
		Color m_textColor = Color.Black;
		double m_unit = INCH;
		double m_screenUnit = CCA.SCREEN_RESOLUTION;
		bool m_pixelMode;

		string m_tag = "";

		const double DEFAULT_PAGE_WIDTH = (8.5 * INCH);
		const double DEFAULT_PAGE_HEIGHT = (11 * INCH);
		double m_marginBottom = (0.5 * INCH);
		double m_marginLeft = (0.5 * INCH);
		double m_marginRight = (0.5 * INCH);
		double m_marginTop = (0.5 * INCH);
		int m_orientation;
		double m_pageHeight = DEFAULT_PAGE_HEIGHT;
		int m_pageIndex;
		double m_pageWidth = DEFAULT_PAGE_WIDTH;
		/// <summary>
		/// Translation and scale are reachable only internally and are reset to 0 and 1 when
		/// PixelMode is switched on.
		/// </summary>
		double m_translationX;
		double m_translationY;
		double m_scaleX = 1;
		double m_scaleY = 1;

		/// <summary>
		/// Key-to-object bag behind GetProperty, SetProperty and PropertyExists.
		/// </summary>
		CCollection m_ccProperty;

		/// <summary>
		/// Target of nearly every call in this class. Clone replaces it on the copy.
		/// </summary>
		GalneVia.Doc.CDoc m_clsDoc;
		GalneVia.Message.CMessage m_clsMessage;
		GalneVia.Doc.CObjectProp m_clsObjectProp;

		/// <summary>
		/// CDoc receives this Document as a back-reference, and it must be created before its
		/// message object can be read. Subscribing the three handlers is what lets CDoc's page and
		/// object draw notifications reach this class's events.
		/// </summary>
		public Document()
		{
			m_clsDoc = new CDoc(this);
			m_clsObjectProp = new CObjectProp();
			m_clsMessage = m_clsDoc.clsMessage;
			m_ccProperty = new CCollection();
			m_clsMessage.DrawPageBegin += new GalneVia.Message.CMessage.DrawPageBeginEvent(CDraw_DrawPageBegin);
			m_clsMessage.DrawPageEnd += new GalneVia.Message.CMessage.DrawPageEndEvent(CDraw_DrawPageEnd);
			m_clsMessage.DrawObjectBegin += new GalneVia.Message.CMessage.DrawObjectBeginEvent(CDraw_DrawObjectBegin);
		}
		internal CCollection ccProperty
		{
			get
			{
				return m_ccProperty;
			}
		}
		internal CObjectProp OP
		{
			get
			{
				return m_clsObjectProp;
			}
		}
		public object GetProperty(string key)
		{
			// Existence is not checked here, so the result for an unknown key depends on
			// CCollection.Item. Use PropertyExists when the key may be absent.
			return m_ccProperty.Item(key);
		}
		public void SetProperty(string key,object val)
		{
			// Acts as an upsert: a new key is added, and an existing key has its value
			// overwritten.
			if(!m_ccProperty.Exists(key))
			{
				m_ccProperty.Add(key,val);
				return;
			}
			m_ccProperty.SetItem(key,val);
		}
		public bool PropertyExists(string key)
		{
			return m_ccProperty.Exists(key);
		}
		public double Unit
		{
			get
			{
				return m_unit;
			}
			set
			{
				// Zero is ignored and keeps the old unit. Any other value is stored and also
				// passed to CStringCalc.SetNewGraphics.
				if(value==0)
					return;
				m_unit = value;
				GalneVia.Draw.CStringCalc.SetNewGraphics(m_unit);
			}
		}
		internal double ScreenUnit
		{
			get
			{
				return m_screenUnit;
			}
			set
			{
				m_screenUnit = value;
			}
		}
		public string Tag
		{
			get
			{
				return m_tag;
			}
			set
			{
				m_tag = value;
			}
		}
		public bool PixelMode
		{
			get
			{
				return m_pixelMode;
			}
			set
			{
				m_pixelMode = value;
				// Switching on clears margins and translation, sets scale 1 and portrait, and sets
				// Unit to the screen resolution. Unit goes through its property, so the zero guard
				// and the CStringCalc call apply. Switching off changes only the flag and restores
				// none of the earlier values.
				if(m_pixelMode)
				{
					m_marginBottom = 0;
					m_marginLeft = 0;
					m_marginRight = 0;
					m_marginTop = 0;
					m_orientation = (int)Orientations.Portrait;
					m_translationX = 0;
					m_translationY = 0;
					m_scaleX = 1;
					m_scaleY = 1;
					Unit = CCA.SCREEN_RESOLUTION;
				}
			}
		}
		public double MarginBottom
		{
			get
			{
				return m_marginBottom;
			}
			set
			{
				m_marginBottom = value;
			}
		}
		public double MarginLeft
		{
			get
			{
				return m_marginLeft;
			}
			set
			{
				m_marginLeft = value;
			}
		}
		public double MarginRight
		{
			get
			{
				return m_marginRight;
			}
			set
			{
				m_marginRight = value;
			}
		}
		public double MarginTop
		{
			get
			{
				return m_marginTop;
			}
			set
			{
				m_marginTop = value;
			}
		}
		public int Orientation
		{
			get
			{
				return m_orientation;
			}
			set
			{
				m_orientation = value;
			}
		}
		public double PageHeight
		{
			get
			{
				return m_pageHeight;
			}
			set
			{
				// Zero is ignored, but negative values are stored. PageWidth behaves the same way.
				if(value!=0)
					m_pageHeight = value;
			}
		}
		public int PageIndex
		{
			get
			{
				return m_pageIndex;
			}
			set
			{
				// The setter does not write m_pageIndex itself. It hands the request to CDoc, and
				// the stored index changes only through the internal SetPageIndex.
				m_clsDoc.SetPageIndex(value);
			}
		}
		internal void SetPageIndex(int newValue)
		{
			// Stores the index without notifying CDoc, so it is the write-back path for index
			// changes started through CDoc.
			m_pageIndex = newValue;
		}
		public double PageWidth
		{
			get
			{
				return m_pageWidth;
			}
			set
			{
				if(value!=0)
					m_pageWidth = value;
			}
		}
		public int PageCount
		{
			get
			{
				return GetPageCount();
			}
		}
		internal double TranslationX
		{
			get
			{
				return m_translationX;
			}
			set
			{
				m_translationX = value;
			}
		}
		internal double TranslationY
		{
			get
			{
				return m_translationY;
			}
			set
			{
				m_translationY = value;
			}
		}
		internal double ScaleX
		{
			get
			{
				return m_scaleX;
			}
			set
			{
				m_scaleX = value;
			}
		}
		internal double ScaleY
		{
			get
			{
				return m_scaleY;
			}
			set
			{
				m_scaleY = value;
			}
		}
		public Color PenColor
		{
			get
			{
				return m_penColor;
			}
			set
			{
				m_penColor = value;
			}
		}
		public double PenWidth
		{
			get
			{
				return m_penWidth;
			}
			set
			{
				m_penWidth = value;
			}
		}
		public int PenStyle
		{
			get
			{
				return m_penStyle;
			}
			set
			{
				m_penStyle = value;
			}
		}
		public bool PenOn
		{
			get
			{
				return m_penOn;
			}
			set
			{
				m_penOn = value;
			}
		}
		public Color FillColor
		{
			get
			{
				return m_fillColor;
			}
			set
			{
				m_fillColor = value;
			}
		}
		public int FillStyle
		{
			get
			{
				return m_fillStyle;
			}
			set
			{
				m_fillStyle = value;
			}
		}
		public bool FillOn
		{
			get
			{
				return m_fillOn;
			}
			set
			{
				m_fillOn = value;
			}
		}
		public string FontName
		{
			get
			{
				return m_fontName;
			}
			set
			{
				m_fontName = value;
			}
		}
		public double FontSize
		{
			get
			{
				return m_fontSize;
			}
			set
			{
				m_fontSize = value;
			}
		}
		public bool FontBold
		{
			get
			{
				return m_fontBold;
			}
			set
			{
				m_fontBold = value;
			}
		}
		public bool FontItalic
		{
			get
			{
				return m_fontItalic;
			}
			set
			{
				m_fontItalic = value;
			}
		}
		public bool FontUnderline
		{
			get
			{
				return m_fontUnderline;
			}
			set
			{
				m_fontUnderline = value;
			}
		}
		public bool FontStrikeout
		{
			get
			{
				return m_fontStrikeout;
			}
			set
			{
				m_fontStrikeout = value;
			}
		}
		public Color TextColor
		{
			get
			{
				return m_textColor;
			}
			set
			{
				m_textColor = value;
			}
		}
		public double LineSpace
		{
			get
			{
				return m_lineSpace;
			}
			set
			{
				m_lineSpace = value;
			}
		}
		public bool SaveScript(string file)
		{
			return m_clsDoc.SaveScript(file);
		}
		public bool LoadScript(string file)
		{
			return m_clsDoc.LoadScript(file);
		}
		public bool SaveDocument(string file)
		{
			return m_clsDoc.SaveDocument(file);
		}
		public bool LoadDocument(string file)
		{
			return m_clsDoc.LoadDocument(file);
		}
		/// <summary>
		/// The new Document builds its own CDoc in its constructor. The current CDoc then copies
		/// its document properties onto the new Document. Last, the new Document's CDoc is replaced
		/// by a clone of this one bound to the new Document. Properties are copied before the CDoc
		/// swap.
		/// </summary>
		public Document Clone()
		{
			Document doc = new Document();
			m_clsDoc.CloneDocumentProperties(doc);
			doc.m_clsDoc = m_clsDoc.Clone(doc);
			return doc;
		}
		internal object GetDoc()
		{
			return m_clsDoc;
		}
		public string ExportDocument()
		{
			return m_clsDoc.ExportDocument();
		}
		public bool ImportDocument(string doc)
		{
			return m_clsDoc.ImportDocument(doc);
		}
		// return object
		public object GetObject(int index)
		{
			// Maps the index to a name through the buffer page, then looks the object up by that
			// name.
			return GetObject(GetObjectName(index));
		}
		public void UpdateObject(CObject obj)
		{
			// A null object is ignored. Note that the update flag is true here, while the add and
			// calc paths pass false.
			if(obj!=null)
				m_clsDoc.UpdateObject(obj,true);
		}
		public CObject AddObject(CObject obj)
		{
			return m_clsDoc.BufferPage.AddObject(obj);
		}
		public CObject AddObject(string name,int type,double x,double y,double w,double h,string data,string format,string attrib)
		{
			// When the buffer page refuses the object, null comes back and no update runs.
			// Otherwise the added object is updated with flag false.
			CObject obj = m_clsDoc.BufferPage.AddObject(name,type,x,y,w,h,data,format,attrib);
			if(obj==null)
				return null;
			m_clsDoc.UpdateObject(obj,false);
			return obj;
		}
		public CObject NewObject(string name,int type,double x,double y,double w,double h,string data,string format,string attrib)
		{
			// Creates an object without adding it to the buffer page and without running
			// UpdateObject.
			return m_clsDoc.BufferPage.NewObject(name,type,x,y,w,h,data,format,attrib);
		}
		public CObject CalcObject(int type,double w,string data,string format,string attrib)
		{
			// Builds an unnamed object at the origin with the given width and height 0, then
			// updates it without adding it to any page. CalcString reads W and H from the result.
			CObject obj = m_clsDoc.BufferPage.NewObject("",type,0,0,w,0,data,format,attrib);
			if(obj==null)
				return null;
			m_clsDoc.UpdateObject(obj,false);
			return obj;
		}
		private CObject AddDrawObject(string name,int type,double x,double y,double w,double h,string data,string format,string attrib)
		{
			return AddObject(name,type,x,y,w,h,data,format,attrib);
		}
		private CObject AddGraphicsDrawObject(Graphics g,string name,int type,double x,double y,double w,double h,string data,string format,string attrib)
		{
			// Unlike AddDrawObject, the object is only created, updated and drawn onto g for the
			// screen device, and it never joins the buffer page.
			CObject obj = NewObject(name,type,x,y,w,h,data,format,attrib);
			if(obj==null)
				return null;
			m_clsDoc.UpdateObject(obj,false);
			RenderObject(g,obj);
			return obj;
		}
		public CObject DrawLine(double x1,double y1,double x2,double y2,string attrib)
		{
			// For lines and arrows the end point (x2, y2) travels in the width and height slots of
			// AddObject.
			return AddDrawObject("",(int)CObject.Types.Line,x1,y1,x2,y2,"","",attrib);
		}
		public CObject DrawLine(double x1,double y1,double x2,double y2)
		{
			return AddDrawObject("",(int)CObject.Types.Line,x1,y1,x2,y2,"","","");
		}
		public CObject DrawLine(Graphics g,double x1,double y1,double x2,double y2,string attrib)
		{
			return AddGraphicsDrawObject(g,"",(int)CObject.Types.Line,x1,y1,x2,y2,"","",attrib);
		}
		public CObject DrawArc(double x,double y,double w,double h,string attrib)
		{
			return AddDrawObject("",(int)CObject.Types.Arc,x,y,w,h,"","",attrib);
		}
		public CObject DrawArc(Graphics g,double x,double y,double w,double h,string attrib)
		{
			return AddGraphicsDrawObject(g,"",(int)CObject.Types.Arc,x,y,w,h,"","",attrib);
		}
		public CObject DrawPie(double x,double y,double w,double h,string attrib)
		{
			return AddDrawObject("",(int)CObject.Types.Pie,x,y,w,h,"","",attrib);
		}
		public CObject DrawPie(Graphics g,double x,double y,double w,double h,string attrib)
		{
			return AddGraphicsDrawObject(g,"",(int)CObject.Types.Pie,x,y,w,h,"","",attrib);
		}
		public CObject DrawRectangle(double x,double y,double w,double h,string attrib)
		{
			return AddDrawObject("",(int)CObject.Types.Rectangle,x,y,w,h,"","",attrib);
		}
		public CObject DrawRectangle(Graphics g,double x,double y,double w,double h,string attrib)
		{
			return AddGraphicsDrawObject(g,"",(int)CObject.Types.Rectangle,x,y,w,h,"","",attrib);
		}
		public CObject DrawEllipse(double x,double y,double w,double h,string attrib)
		{
			return AddDrawObject("",(int)CObject.Types.Ellipse,x,y,w,h,"","",attrib);
		}
		public CObject DrawEllipse(Graphics g,double x,double y,double w,double h,string attrib)
		{
			return AddGraphicsDrawObject(g,"",(int)CObject.Types.Ellipse,x,y,w,h,"","",attrib);
		}
		public CObject DrawArrow(double x1,double y1,double x2,double y2,string attrib)
		{
			return AddDrawObject("",(int)CObject.Types.Arrow,x1,y1,x2,y2,"","",attrib);
		}
		public CObject DrawArrow(Graphics g,double x1,double y1,double x2,double y2,string attrib)
		{
			return AddGraphicsDrawObject(g,"",(int)CObject.Types.Arrow,x1,y1,x2,y2,"","",attrib);
		}
		public CObject DrawLines(string data,string attrib)
		{
			// Position and size are all 0, so the geometry is carried only in data.
			return AddDrawObject("",(int)CObject.Types.Lines,0,0,0,0,data,"",attrib);
		}
		public CObject DrawPolygon(double x,double y,double w,double h,string data,string attrib)
		{
			return AddDrawObject("",(int)CObject.Types.Polygon,x,y,w,h,data,"",attrib);
		}
		public CObject DrawPolyline(double x,double y,double w,double h,string data,string attrib)
		{
			return AddDrawObject("",(int)CObject.Types.Polyline,x,y,w,h,data,"",attrib);
		}
		public CObject DrawPolyObject(double x,double y,double w,double h,string data,string sub_attrib,string attrib)
		{
			// sub_attrib is passed in the format slot.
			return AddDrawObject("",(int)CObject.Types.PolyObject,x,y,w,h,data,sub_attrib,attrib);
		}
		public CObject DrawGrid(double x,double y,double w,double h,string attrib)
		{
			return AddDrawObject("",(int)CObject.Types.Grid,x,y,w,h,"","",attrib);
		}
		public CObject DrawString(double x,double y,string data,string attrib)
		{
			// Strings are added with width and height 0. DrawText passes only a width, leaving
			// height 0.
			return AddDrawObject("",(int)CObject.Types.String,x,y,0,0,data,"",attrib);
		}
		public CObject DrawString(double x,double y,string data)
		{
			return DrawString(x,y,data,"");
		}
		public CObject DrawString(Graphics g,double x,double y,string data,string attrib)
		{
			return AddGraphicsDrawObject(g,"",(int)CObject.Types.String,x,y,0,0,data,"",attrib);
		}
		public CObject DrawText(double x,double y,double w,string data,string attrib)
		{
			return AddDrawObject("",(int)CObject.Types.Text,x,y,w,0,data,"",attrib);
		}
		public CObject DrawText(Graphics g,double x,double y,double w,string data,string attrib)
		{
			return AddGraphicsDrawObject(g,"",(int)CObject.Types.Text,x,y,w,0,data,"",attrib);
		}
		public CObject DrawTableRow(double x,double y,string data,string format,string attrib)
		{
			// Table rows and tables pass both data and format, and their size is 0.
			return AddDrawObject("",(int)CObject.Types.TableRow,x,y,0,0,data,format,attrib);
		}
		public CObject DrawTable(double x,double y,string data,string format,string attrib)
		{
			return AddDrawObject("",(int)CObject.Types.Table,x,y,0,0,data,format,attrib);
		}
		public CObject DrawImage(double x,double y,double w,double h,string data,string attrib)
		{
			return AddDrawObject("",(int)CObject.Types.Image,x,y,w,h,data,"",attrib);
		}
		public SizeF CalcString(string str,string attrib)
		{
			CObject obj = CalcObject((int)CObject.Types.String,0,str,"",attrib);
			// Measuring uses CalcObject with width 0 and no data format, so nothing is added to
			// the page. The result's W and H are narrowed to float.
			return new SizeF((float)obj.W,(float)obj.H);
		}
		public void SendToIndex(string name,int index)
		{
			m_clsDoc.BufferPage.SendToIndex(name,index);
		}
		internal void SendToBack(string name)
		{
			m_clsDoc.BufferPage.SendToBack(name);
		}
		internal void BringToFront(string name)
		{
			m_clsDoc.BufferPage.BringToFront(name);
		}
		public void RemoveObject(string name)
		{
			m_clsDoc.BufferPage.RemoveObject(name);
		}
		public int GetObjectCount()
		{
			return m_clsDoc.BufferPage.GetObjectCount();
		}
		public int GetObjectIndex(string name)
		{
			return m_clsDoc.BufferPage.GetObjectIndex(name);
		}
		public bool ObjectExists(string name)
		{
			return m_clsDoc.BufferPage.ObjectExists(name);
		}
		// return object
		public object GetObject(string name)
		{
			return m_clsDoc.BufferPage.GetObject(name);
		}
		public string GetObjectName(int index)
		{
			return m_clsDoc.BufferPage.GetObjectName(index);
		}
		public void SetObjectName(string name,string newName)
		{
			m_clsDoc.BufferPage.SetObjectName(name,newName);
		}
		public string GetPageAttrib()
		{
			return m_clsDoc.BufferPage.PageAttrib;
		}
		public void SetPageAttrib(string attrib)
		{
			m_clsDoc.BufferPage.PageAttrib = attrib;
		}
		public void StorePage()
		{
			m_clsDoc.StorePage();
		}
		private int GetPageCount()
		{
			return m_clsDoc.Pages.GetPageCount();
		}
		public object GetPage(int pageIndex)
		{
			return m_clsDoc.Pages.GetPage(pageIndex);
		}
		public int GetPageIndexFromName(string name)
		{
			return m_clsDoc.Pages.GetPageIndexFromName(name);
		}
		public void RemovePage(int index)
		{
			m_clsDoc.Pages.RemovePage(index);
		}
		public void Clear()
		{
			m_clsDoc.Clear();
			// The reset goes through the PageIndex setter, so CDoc handles the change to page 0.
			PageIndex = 0;
		}
		public double PageAdvance(CObject obj)
		{
			// PageCount defaults to 1 when the object does not carry it. Below 2, the object fits
			// on the current page and its Y2 is returned.
			int pageCount = CString.ToInteger(obj.GetProperty("PageCount",1));
			if(pageCount<2)
				return obj.Y2;
			// The current page is stored, then each middle page is advanced to and stored, and a
			// final advance lands on the last page, which is left unstored. For example, with
			// PageCount 3 starting on page n: store n, move to n+1 and store, move to n+2, then
			// return EndY.
			StorePage();
			for(int i=2;i<=pageCount-1;i++)
			{
				// Each ++ reads the getter and writes through the setter, so it goes to
				// CDoc.SetPageIndex.
				PageIndex++;
				StorePage();
			}
			PageIndex++;
			return (double)obj.GetProperty("EndY",0);
		}
		internal void PageToClient(double zoom,double xp,double yp,out double xc,out double yc)
		{
			// Page and client coordinate conversion, at the given zoom, is delegated to the draw
			// page properties in both directions.
			m_clsDoc.clsDraw.clsDrawPageProp.PageToClient(zoom,xp,yp,out xc,out yc);
		}
		internal void ClientToPage(double zoom,double xc,double yc,out double xp,out double yp)
		{
			m_clsDoc.clsDraw.clsDrawPageProp.ClientToPage(zoom,xc,yc,out xp,out yp);
		}
		public double CalcZoom(int pageViewWidth,int orientation)
		{
			return m_clsDoc.clsDraw.clsDrawPageProp.CalcZoom(pageViewWidth, orientation);
		}
		public Size GetPageScreenSize()
		{
			int w;
			int h;
			m_clsDoc.clsDraw.clsDrawPageProp.GetPageScreenSize(out w,out h);
			return new Size(w,h);
		}
		internal void GetPageSize(out double width,out double height)
		{
			m_clsDoc.clsDraw.clsDrawPageProp.GetPageSize(GetPageAttrib(),out width,out height);
		}
		public double EffectivePageWidth
		{
			get
			{
				double width;
				double height;
				// Each read computes both width and height and then discards one of them.
				// EffectivePageHeight works the same way.
				m_clsDoc.GetEffectivePageSize(out width,out height);
				return width;
			}
		}
		public double EffectivePageHeight
		{
			get
			{
				double width;
				double height;
				m_clsDoc.GetEffectivePageSize(out width,out height);
				return height;
			}
		}
		public void RenderObject(Graphics g,CObject obj)
		{
			// Rendering here always targets the screen device. Printing goes through PrintPage
			// instead.
			m_clsDoc.clsDraw.RenderObject(g,obj,CCA.DEVICE_SCREEN);
		}
		public void PrintPage(object g,int pageIndex,bool customTransform,double offsetX,double offsetY)
		{
			m_clsDoc.clsDraw.clsPrint.PrintPage(g,pageIndex,customTransform,offsetX,offsetY);
		}
		internal Bitmap GetPreviewBitmap(double zoom)
		{
			return m_clsDoc.clsDraw.GetPreviewBitmap(zoom);
		}
		public Bitmap GetPageBitmap(int width)
		{
			return m_clsDoc.clsDraw.GetPageBitmap(width);
		}
		/// <summary>
		/// Portrait is 0 and Landscape is 1. The Orientation property holds the plain int, and
		/// PixelMode writes Portrait as an int.
		/// </summary>
		public enum Orientations
		{
			Portrait,
			Landscape
		}
		public delegate void DrawPageBeginEvent(Graphics g,int pageIndex,bool print);
		public event DrawPageBeginEvent DrawPageBegin;
		private void FireDrawPageBegin(Graphics g,int pageIndex,bool print)
		{
			// With no subscribers, the notification is dropped.
			if(DrawPageBegin!=null)
				DrawPageBegin(g,pageIndex,print);
		}
		private void CDraw_DrawPageBegin(Graphics g,int pageIndex,bool print)
		{
			FireDrawPageBegin(g,pageIndex,print);
		}
		public delegate void DrawPageEndEvent(Graphics g,int pageIndex,bool print);
		public event DrawPageEndEvent DrawPageEnd;
		private void FireDrawPageEnd(Graphics g,int pageIndex,bool print)
		{
			if(DrawPageEnd!=null)
				DrawPageEnd(g,pageIndex,print);
		}
		private void CDraw_DrawPageEnd(Graphics g,int pageIndex,bool print)
		{
			FireDrawPageEnd(g,pageIndex,print);
		}
		public delegate void DrawObjectBeginEvent(Graphics g,int objectIndex,object obj,bool print,ref bool cancel);
		public event DrawObjectBeginEvent DrawObjectBegin;
		private void CDraw_DrawObjectBegin(Graphics g,int objectIndex,object obj,bool print,ref bool cancel)
		{
			// cancel is passed by ref, so a subscriber that sets it changes the flag seen by the
			// CDoc side that raised the event.
			if(DrawObjectBegin!=null)
				DrawObjectBegin(g,objectIndex,obj,print,ref cancel);
		}
	}
}
