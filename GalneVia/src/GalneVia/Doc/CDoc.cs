/*
 * Keeps a document's pages next to an AceView Document, plus a single buffer page that holds a
 * working copy of the page at the Document's PageIndex. LoadPage copies the stored page into the
 * buffer. StorePage writes the buffer back, or appends it as a new page. SetPageIndex clamps the
 * index, moves to it and reloads. Saving and loading go through CDocIO and drawing helpers come
 * from CDraw, and both are handed this instance. UpdateObject refreshes an object's derived
 * properties by type, taking pen and fill defaults from the Document's current settings. Buffer
 * edits reach the page list only through StorePage, so it must run before a page switch that
 * should keep them.
 */
using System;
using System.Windows.Forms;

using Generic.Util;

using SelvaNex.AceView;
using GalneVia.OM;
using GalneVia.Draw;
using GalneVia.Message;

namespace GalneVia.Doc
{
	/// <summary>
	/// Summary description for CDoc.
	/// </summary>
	internal class CDoc {
		/// <summary>
		/// The host Document owns the current page index and the pen, fill and font settings that
		/// UpdateObject reads.
		/// </summary>
		private SelvaNex.AceView.Document m_document = null;
		private CDraw m_clsDraw = null;
		private CMessage m_clsMessage = null;
		private CDocIO m_clsIO = null;
		private CPages m_pages = null;
		/// <summary>
		/// A working page: LoadPage and StorePage move objects between it and the page list as
		/// Clone() results, not as the same list.
		/// </summary>
		private CPage m_bufferPage = null;

		/// <summary>
		/// Leaves every field null; only the Document constructor creates the pages, the buffer and
		/// the helpers.
		/// </summary>
		public CDoc() {
		}


		public CDoc(
			SelvaNex.AceView.Document document
			) {

			m_document = document;

			m_pages = new CPages();
			m_bufferPage = new CPage();
			// The pages and the buffer exist before the helpers that receive this instance are
			// built.
			m_clsDraw = new CDraw(document, this);
			m_clsMessage = new CMessage();
			m_clsIO = new CDocIO(document, this);
		}

		// the copy is the new document's own CDoc, holding this one's pages, page index and buffer page
		public CDoc Clone(SelvaNex.AceView.Document document) {
			// The target Document supplies the CDoc to fill; the cast requires GetDoc to return
			// one. The copy keeps that CDoc's own CDraw, CDocIO and CMessage.
			CDoc copy = (CDoc)document.GetDoc();
			copy.m_pages = m_pages.Clone();
			// Set on the Document directly, not through SetPageIndex, so there is no clamping and
			// no reload; the buffer is rebuilt from this one's on the next line.
			document.SetPageIndex(m_document.PageIndex);
			copy.m_bufferPage = new CPage(m_bufferPage.PageAttrib, m_bufferPage.omObjectList.Clone());
			return copy;
		}

		/// <summary>
		/// Copies each setting one property at a time. The pen, fill, text and font values copied
		/// here are the defaults that UpdateObject later reads from the target.
		/// </summary>
		public void CloneDocumentProperties(
			SelvaNex.AceView.Document document2
			) {
			// pixel mode first: it resets the unit, margins and orientation
			document2.PixelMode = m_document.PixelMode;
			document2.Unit = m_document.Unit;
			document2.Tag = m_document.Tag;
			document2.Orientation = m_document.Orientation;
			document2.PageHeight = m_document.PageHeight;
			document2.PageWidth = m_document.PageWidth;
			document2.MarginLeft = m_document.MarginLeft;
			document2.MarginRight = m_document.MarginRight;
			document2.MarginTop = m_document.MarginTop;
			document2.MarginBottom = m_document.MarginBottom;
			document2.PenColor = m_document.PenColor;
			document2.PenWidth = m_document.PenWidth;
			document2.PenStyle = m_document.PenStyle;
			document2.PenOn = m_document.PenOn;
			document2.FillColor = m_document.FillColor;
			document2.FillStyle = m_document.FillStyle;
			document2.FillOn = m_document.FillOn;
			document2.TextColor = m_document.TextColor;
			document2.LineSpace = m_document.LineSpace;
			document2.FontName = m_document.FontName;
			document2.FontSize = m_document.FontSize;
			document2.FontBold = m_document.FontBold;
			document2.FontItalic = m_document.FontItalic;
			document2.FontStrikeout = m_document.FontStrikeout;
			document2.FontUnderline = m_document.FontUnderline;
			return;
		}

		public CDraw clsDraw {
			get { return m_clsDraw; }
		}

		public CMessage clsMessage {
			get { return m_clsMessage; }
		}

		public CPage BufferPage {
			get { return m_bufferPage; }
		}

		public CPages Pages {
			get { return m_pages; }
		}

		/// <summary>
		/// All script and document IO members pass CDocIO's bool result through unchanged.
		/// </summary>
		public bool SaveScript(
			string file
			) {

			return m_clsIO.SaveScript(file);
		}

		public bool LoadScript(
			string file
			) {

			return m_clsIO.LoadScript(file);
		}

		// public member for document IO.
		public bool SaveDocument(
			string file
			) {

			return m_clsIO.SaveDocument(file);
		}

		// public member for document IO.
		public bool LoadDocument(
			string file
			) {

			return m_clsIO.LoadDocument(file);
		}

		// public member for document IO.

		public string ExportDocument() {
			string strDoc;

			// CDocIO's return value is dropped; the caller gets whatever the out string holds.
			m_clsIO.ExportDocument(out strDoc);

			return strDoc;
		}

		// public member for document IO.
		public bool ImportDocument(
			string doc
			) {

			return m_clsIO.ImportDocument(doc);
		}

		// public member for document IO.
		public void SetPageIndex(int newV) {
			// newV must be 0-based index
			if (newV > m_pages.GetPageCount()) {
				// The upper clamp is the page count, not count minus one. For example, with 3
				// pages, 7 becomes 3. LoadPage then finds no page and the buffer stays empty, and
				// a later StorePage appends it as a fourth page.
				newV = m_pages.GetPageCount();
			}
			if (newV < 0) {
				newV = 0;
			}

			// The index must be set first because LoadPage reads it back from the Document.
			m_document.SetPageIndex(newV);
			// The buffer is discarded without StorePage, so unstored edits to the previous page
			// are lost here.
			ClearBufferPage();
			LoadPage();
		}

		// sync from CDocument to BufferPage.
		public void LoadPage() {
			int index = m_document.PageIndex;
			CPage page = GetPage(index);
			// Out of range leaves the buffer as it was; coming from SetPageIndex, it is already
			// empty.
			if (page == null) {
				return;
			}

			m_bufferPage.Clear();

			m_bufferPage.omObjectList = page.omObjectList.Clone();

			// attribs
			m_bufferPage.PageAttrib = page.PageAttrib;
		}

		// public member
		// sync from BufferPage to m_document
		public void StorePage() {
			int index = m_document.PageIndex;

			CPage page;
			// In range: the stored page is replaced by a new CPage built from the buffer's
			// attributes and a clone of its objects.
			if (index >= 0 && index < m_pages.GetPageCount()) {
				page = new CPage(
					m_bufferPage.PageAttrib, 
					m_bufferPage.omObjectList.Clone());
				m_pages.SetPage(index, page);
			}
			else {
				// index out of range: add a new page
				CPage newPage = new CPage(
					m_bufferPage.PageAttrib, 
					m_bufferPage.omObjectList.Clone());

				// Any other index, negative included, appends at the end under a name DocUtil
				// makes unique within the page list. The new page lands at PageIndex only when
				// that index equalled the old count.
				string newName = DocUtil.OMGetUniqueName(
					m_pages.omPageList);
				m_pages.AddPage(newName, newPage);
			}
		}

		public void Clear() {
			// PageIndex on the Document is left unchanged, so it may now point past the last page.
			m_pages.Clear();
			ClearBufferPage();

			// reset scale
			m_clsDraw.clsDrawText.Clear();
			m_clsDraw.clsDrawTable.Clear();
		}

		public CPage GetPage(int pageIndex) {
			return m_pages.GetPage(pageIndex);
		}

		public void ClearBufferPage() {
			m_bufferPage.Clear();
		}

		public void GetEffectivePageSize(
			out double width,
			out double height
			) {

			// Reads the buffer's attributes, so the size is that of the page last loaded.
			m_clsDraw.clsDrawPageProp.GetEffectivePageSize(
				m_bufferPage.PageAttrib, out width, out height);
			return;
		}

		// for consistency, designated in doc
		// sync from professional objects to basic objects
		internal void UpdateObject(
			CObject obj,
			bool bUpdateAttrib
			) {

			// Attributes are refreshed first so the per-type updates below see them.
			if (bUpdateAttrib) {
				obj.UpdateAttrib();
			}
			switch (obj.Type) {
				case CObject.LINE:
				case CObject.HORZLINE:
				case CObject.VERTLINE:

					// Plain lines take only the Document's current pen color, width and style.
					CDrawProperty.UpdateObjPropertyPen(
						obj, 
						m_document.PenColor, 
						m_document.PenWidth, 
						m_document.PenStyle);
					break;
				case CObject.ARC:
					CDrawProperty.GetObjPropertyDouble(
						obj, 
						CC.StartAngle, CC.STARTANGLE);
					CDrawProperty.GetObjPropertyDouble(
						obj, 
						CC.SweepAngle, CC.SWEEPANGLE);
					CDrawProperty.UpdateObjPropertyPen(
						obj, 
						m_document.PenColor, 
						m_document.PenWidth, 
						m_document.PenStyle);
					break;
				case CObject.RECTANGLE:
				case CObject.ELLIPSE:
				case CObject.PIE:
					CDrawProperty.GetObjPropertyDouble(
						obj, 
						CC.StartAngle, 
						CC.STARTANGLE);
					CDrawProperty.GetObjPropertyDouble(
						obj, 
						CC.SweepAngle, 
						CC.SWEEPANGLE);

					CDrawProperty.GetObjPropertyBoolean(
						obj, 
						CC.FillOn, 
						m_document.FillOn);
					CDrawProperty.GetObjPropertyBoolean(
						obj, 
						CC.PenOn, 
						m_document.PenOn);

					// Closed shapes take both the fill color and the pen from the Document.
					CDrawProperty.UpdateObjPropertyBrush(
						obj, 
						m_document.FillColor);
					CDrawProperty.UpdateObjPropertyPen(
						obj, 
						m_document.PenColor, 
						m_document.PenWidth, 
						m_document.PenStyle);
					break;
				case CObject.LINES:
					m_clsDraw.clsCad.UpdateObjectPointArray(obj);
					CDrawProperty.UpdateObjPropertyPen(
						obj, 
						m_document.PenColor, 
						m_document.PenWidth, 
						m_document.PenStyle);
					break;
				case CObject.POLYGON:
					m_clsDraw.clsCad.UpdateObjPropertyPolygonPointArray(obj);
					CDrawProperty.UpdateObjPropertyPen(
						obj, 
						m_document.PenColor, 
						m_document.PenWidth, 
						m_document.PenStyle);
					CDrawProperty.UpdateObjPropertyBrush(
						obj, 
						m_document.FillColor);
					break;
				case CObject.POLYLINE:
					m_clsDraw.clsCad.UpdateObjPropertyPolygonPointArray(obj);
					CDrawProperty.UpdateObjPropertyPen(
						obj, 
						m_document.PenColor, 
						m_document.PenWidth, 
						m_document.PenStyle);
					break;
				case CObject.ARROW:
					m_clsDraw.clsCad.clsArrow.UpdateObjPropertyArrowPointArrays(obj);
					CDrawProperty.UpdateObjPropertyPen(
						obj, 
						m_document.PenColor, 
						m_document.PenWidth, 
						m_document.PenStyle);
					CDrawProperty.UpdateObjPropertyBrush(
						obj, 
						m_document.FillColor);
					break;
				case CObject.GRID:
					CDrawProperty.UpdateObjPropertyPen(
						obj, 
						m_document.PenColor, 
						m_document.PenWidth, 
						m_document.PenStyle);
					CDrawProperty.GetObjPropertyInt(
						obj, 
						CC.HorzCells, 
						CC.HORZCELLS);
					CDrawProperty.GetObjPropertyInt(
						obj, 
						CC.VertCells, 
						CC.VERTCELLS);
					// Grid objects are always forced to BACKLAYER (-1), replacing any layer they
					// carried.
					obj.SetProperty(
						CC.Layer, 
						CCDoc.BACKLAYER);
					break;
				case CObject.POLYOBJECT:
					// Poly objects update only their sub-objects; no pen or brush is applied to
					// the parent here.
					m_clsDraw.clsCad.UpdateSubObjectsForPolyObject(obj);
					break;
				case CObject.STRING:
					// Strings, text, table rows, tables and images go to their CDraw helper,
					// properties first, then the object itself.
					m_clsDraw.clsDrawString.UpdateObjectProperties(obj);
					m_clsDraw.clsDrawString.UpdateObject(obj);
					break;
				case CObject.TEXT:
					m_clsDraw.clsDrawText.UpdateObjectProperties(obj);
					m_clsDraw.clsDrawText.UpdateObject(obj);
					break;
				case CObject.TABLEROW:
					m_clsDraw.clsDrawTableRow.UpdateObjectProperties(obj);
					m_clsDraw.clsDrawTableRow.UpdateObject(obj);
					break;
				case CObject.TABLE:
					m_clsDraw.clsDrawTable.UpdateObjectProperties(obj);
					m_clsDraw.clsDrawTable.UpdateObject(obj);
					break;
				// native bitmap support
				case CObject.IMAGE:
					m_clsDraw.clsImage.UpdateObjectProperties(obj);
					m_clsDraw.clsImage.UpdateObject(obj);
					break;
				// Other types change only through the optional UpdateAttrib call.
				default:
					break;
			}
		}
	}
}
