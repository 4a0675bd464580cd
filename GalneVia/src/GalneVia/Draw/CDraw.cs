/*
 * Turns a document page into pixels or printer output. The constructor builds one of each drawing
 * helper over the shared Document, wiring the table helpers to the text helper and handing itself
 * to CPrint. Screen rendering takes the buffered page's attribute string, sizes a white bitmap for
 * the zoom, sets the Graphics scale and translation, then draws. Printing draws a numbered page on
 * a Graphics supplied by the caller. Both paths run the same sequence: a begin event, multi-page
 * text and table slices, the page's own objects one by one through a type switch, then an end
 * event.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using SelvaNex.AceView;
using Generic.Util;
using GalneVia;
using GalneVia.Doc;
using GalneVia.OM;
using GalneVia.Util;

namespace GalneVia.Draw
{
    /// <summary>
    /// Owns the drawing helpers for one document and routes each page object to the helper that
    /// draws its type.
    /// </summary>
    internal class CDraw
    {
        Document m_document;
        CDoc m_clsDoc;

        CDrawPageProp m_clsDrawPageProp;
        CDrawPage m_clsDrawPage;
        CDrawPrimitive m_clsDrawPrimitive;
        CCad m_clsCad;
        CPrint m_clsPrint;
        
        CDrawString m_clsDrawString;
        CDrawText m_clsDrawText;
        CDrawTableRow m_clsDrawTableRow;
        CDrawTable m_clsDrawTable;
        CImage m_clsImage;

        /// <summary>
        /// Helpers are built in dependency order: CDrawPage needs the page-property helper,
        /// CDrawTableRow needs the text helper, and CDrawTable needs the row helper, so each must
        /// exist before the one that takes it.
        /// </summary>
        public CDraw(Document document, CDoc clsDoc)
        {
            m_document = document;
            m_clsDoc = clsDoc;
            m_clsDrawPageProp = new CDrawPageProp(m_document);
            m_clsDrawPage = new CDrawPage(m_document, m_clsDrawPageProp);
            m_clsDrawPrimitive = new CDrawPrimitive(m_document);
            m_clsCad = new CCad(m_document);
            m_clsPrint = new CPrint(m_document, m_clsDoc, this);
            m_clsDrawString = new CDrawString(m_document);
            m_clsDrawText = new CDrawText(m_document);
            m_clsDrawTableRow = new CDrawTableRow(m_document, m_clsDrawText);
            m_clsDrawTable = new CDrawTable(m_document, m_clsDrawTableRow);
            m_clsImage = new CImage(m_document);
        }

        /// <summary>
        /// The properties hand out the same helper instances used for rendering, so state such as
        /// the multi-page text slices held by clsDrawText is shared with callers.
        /// </summary>
        public CDrawPageProp clsDrawPageProp { get { return m_clsDrawPageProp; } }
        public CCad clsCad { get { return m_clsCad; } }
        public CPrint clsPrint { get { return m_clsPrint; } }
        public CDrawString clsDrawString { get { return m_clsDrawString; } }
        public CDrawText clsDrawText { get { return m_clsDrawText; } }
        public CDrawTableRow clsDrawTableRow { get { return m_clsDrawTableRow; } }
        public CDrawTable clsDrawTable { get { return m_clsDrawTable; } }
        public CDoc clsDoc { get { return m_clsDoc; } }
        public CImage clsImage { get { return m_clsImage; } }


        /// <summary>
        /// Renders the buffered page at the caller's zoom.
        /// </summary>
        public Bitmap GetPreviewBitmap(double zoom)
        {
            String pageAttrib = m_clsDoc.BufferPage.PageAttrib;
            return GetPageBitmap(pageAttrib, zoom);
        }


        /// <summary>
        /// Renders the buffered page scaled to fit a target width w; CDrawPageProp.CalcZoom derives
        /// the zoom from w and the page attributes.
        /// </summary>
        public Bitmap GetPageBitmap(int w)
        {
            String pageAttrib = m_clsDoc.BufferPage.PageAttrib;
            double zoom = m_clsDrawPageProp.CalcZoom(w, pageAttrib);
            return GetPageBitmap(pageAttrib, zoom);
        }


       /// <summary>
       /// Builds a white canvas sized for the zoom, transforms a Graphics over it for screen
       /// output, draws the page and returns the bitmap, which the caller then owns.
       /// </summary>
       private Bitmap GetPageBitmap(String pageAttrib, double zoom)
        {
            Bitmap bmp;

            bmp = CreateBlankCanvas(pageAttrib, zoom);
            // If the canvas could not be created, the caller still gets a plain 100x100 white
            // bitmap instead of null.
            if (bmp == null)
                return CBitmap.CreateBlankBitmap(100, 100, Color.White);

            Graphics g = Graphics.FromImage(bmp);
            TransformGraphics(g, pageAttrib, zoom, CCA.DEVICE_SCREEN);
            RenderBitmapPage(g);
            g.Dispose();
            return bmp;
        }


        /// <summary>
        /// Creates a w by h bitmap filled with one color, or returns null if any step throws, for
        /// example when Bitmap rejects a zero or negative size.
        /// </summary>
        private Bitmap CreateBlankImage(int w, int h, Color clr)
        {
            try
            {
                Bitmap bmp;
                Graphics g;
                SolidBrush brush;

                bmp = new Bitmap(w, h);
                g = Graphics.FromImage(bmp);
                brush = new SolidBrush(clr);
                g.FillRectangle(brush, 0, 0, bmp.Width, bmp.Height);
                brush.Dispose();
                g.Dispose();

                return bmp;
            }
            catch
            {
                return null; // no need for handling failure
            }
        }


        /// <summary>
        /// Canvas size depends on orientation and zoom only; the page attribute string overrides
        /// the document's default orientation.
        /// </summary>
        private Bitmap CreateBlankCanvas(String pageAttrib, double zoom)
        {
            int orientation = DocUtil.GetAttribInt(pageAttrib, "Orientation", m_document.Orientation);

            Size sz = m_clsDrawPageProp.GetViewSize(orientation, zoom);
            int w = sz.Width, h = sz.Height;

            return CreateBlankImage(w, h, Color.White);
        }


        /// <summary>
        /// Maps page units to device units: a combined scale first, then a translation by the page
        /// offset plus the left and top margins. Each value comes from the page attribute string,
        /// falling back to the document's value.
        /// </summary>
        protected void TransformGraphics(Graphics g, String pageAttrib, double zoom, int device)
        {
            if ((m_document.PixelMode && zoom == CDrawPageProp.NO_SCALE_ZOOM))
                return; // no need to transform for onscreen pixel display

            double scaleToDevice = 1;
            // Only screen output gets a logic-to-screen factor; for the printer it stays 1, so
            // only the page's own ScaleX and ScaleY apply.
            if ((device == CCA.DEVICE_SCREEN))
            {
                scaleToDevice = m_clsDrawPageProp.GetLogicToScreenScaleFactor(pageAttrib, zoom);
            }

            double scaleX = DocUtil.GetAttribDouble(pageAttrib, "ScaleX", m_document.ScaleX);
            double scaleY = DocUtil.GetAttribDouble(pageAttrib, "ScaleY", m_document.ScaleY);
            // The scale is set before the translation, and with the default prepend order the
            // translation is applied in page units and then scaled. For example, marginLeft 10 at
            // a combined scale of 2 moves x 0 to device x 20.
            g.ScaleTransform((float)(scaleX * scaleToDevice), (float)(scaleY * scaleToDevice));

            double translationX = DocUtil.GetAttribDouble(pageAttrib, "TranslationX", m_document.TranslationX);
            double translationY = DocUtil.GetAttribDouble(pageAttrib, "TranslationY", m_document.TranslationY);
            double marginLeft = DocUtil.GetAttribDouble(pageAttrib, "MarginLeft", m_document.MarginLeft);
            double marginTop = DocUtil.GetAttribDouble(pageAttrib, "MarginTop", m_document.MarginTop);
            g.TranslateTransform((float)(translationX + marginLeft), (float)(translationY + marginTop));
        }


        /// <summary>
        /// Draws the buffered page onto a screen Graphics that has already been transformed. The
        /// page index comes from the document's current PageIndex, not from a parameter.
        /// </summary>
        private void RenderBitmapPage(Graphics g)
        {
            CObjectMaster omObjectList = m_clsDoc.BufferPage.omObjectList;
            int pageIndex = m_document.PageIndex;
            // The begin and end events bracket everything drawn for the page; the false argument
            // marks screen rather than printer output.
            m_clsDoc.clsMessage.FireDrawPageBegin(g, pageIndex, false);
            // Text and table slices carried over from earlier pages are drawn before the page's
            // own objects, so those objects paint on top of them.
            m_clsDrawText.DrawMultiPageObject(g, pageIndex);
            m_clsDrawTable.DrawMultiPageObject(g, pageIndex, CCA.DEVICE_SCREEN);
            RenderPageObjects(g, omObjectList, CCA.DEVICE_SCREEN);
            m_clsDoc.clsMessage.FireDrawPageEnd(g, pageIndex, false);

            // for trial license only
            if (CCA.IsTrialVersion())
                Notice(g, m_document);
        }


        /// <summary>
        /// Draws the fixed notice string centered on the effective page area, rotated by -45 in red
        /// 12-point Arial, using the document's own DrawString.
        /// </summary>
        private void Notice(Graphics g, Document document)
        {
            document.DrawString(g, document.EffectivePageWidth/2, document.EffectivePageHeight/2, 
                "AceView Trial. You must purchase the product license to remove this message.", 
                "FontSize=12;FontBold=0;FontName=Arial;TextColor=RGB(255,0,0);Rotation=-45;Align=1");
        }


        /// <summary>
        /// The printer counterpart of RenderBitmapPage: it takes the page by explicit index from
        /// CDoc.GetPage and passes true for printing to the events and DEVICE_PRINTER to the
        /// helpers. It applies no transform itself.
        /// </summary>
        public void RenderPrintPage(Graphics g, int pageIndex)
        {
            CObjectMaster omObjectList = m_clsDoc.GetPage(pageIndex).omObjectList;
            m_clsDoc.clsMessage.FireDrawPageBegin(g, pageIndex, true);
            m_clsDrawText.DrawMultiPageObject(g, pageIndex);
            m_clsDrawTable.DrawMultiPageObject(g, pageIndex, CCA.DEVICE_PRINTER);
            RenderPageObjects(g, omObjectList, CCA.DEVICE_PRINTER);
            m_clsDoc.clsMessage.FireDrawPageEnd(g, pageIndex, true);

            // for trial version only
            if (CCA.IsTrialVersion())
                Notice(g, m_document);
        }

        /// <summary>
        /// Walks the object list in index order, so later objects overdraw earlier ones.
        /// </summary>
        protected void RenderPageObjects(Graphics g, CObjectMaster omObjectList, int device)
        {
            string key;
            CObject obj;

            int cnt = omObjectList.Count();
            bool printing = (device == CCA.DEVICE_PRINTER);
            for (int i = 0; i < cnt; i++)
            {
                key = omObjectList.GetObjectName(i);
                // Each list entry is stored by name; the drawable CObject is fetched from that
                // entry's secData/keyObject keyword.
                obj = (CObject)omObjectList.GetObjectKeywordValue(key, "secData", "keyObject");
                int obj_type = obj.Type;
                // The begin-object event receives the object's position in the list; a true return
                // means the handler has drawn it and default rendering is skipped.
                if (m_clsDoc.clsMessage.FireDrawObjectBegin(g, i, obj, printing))
                    continue; // if the user handles it, then go to the next object

                RenderObject(g, obj, device);
            }
        }


        /// <summary>
        /// Dispatches on the object's type to the matching helper. Types not listed in the switch
        /// are silently not drawn.
        /// </summary>
        public void RenderObject(Graphics g, CObject obj, int device)
        {
            switch (obj.Type)
            {
                case CObject.STRING:
                    m_clsDrawString.DrawString(g, obj, device);
                    break;
                case CObject.TEXT:
                    m_clsDrawText.DrawText(g, obj, device);
                    break;
                case CObject.TABLEROW:
                    m_clsDrawTableRow.DrawTableRow(g, obj, device);
                    break;
                case CObject.TABLE:
                    m_clsDrawTable.DrawTable(g, obj, device);
                    break;
                case CObject.IMAGE:
                    m_clsImage.DrawImage(g, obj, device);
                    break;
                case CObject.ARC:
                    m_clsDrawPrimitive.DrawArc(g, obj, device);
                    break;
                case CObject.PIE:
                    m_clsDrawPrimitive.DrawPie(g, obj, device);
                    break;
                // LINE, HORZLINE and VERTLINE all go through the same DrawLine, as do POLYGON and
                // POLYLINE through DrawPolygon below.
                case CObject.LINE:
                    m_clsDrawPrimitive.DrawLine(g, obj, device);
                    break;
                case CObject.HORZLINE:
                    m_clsDrawPrimitive.DrawLine(g, obj, device);
                    break;
                case CObject.VERTLINE:
                    m_clsDrawPrimitive.DrawLine(g, obj, device);
                    break;
                case CObject.ELLIPSE:
                    m_clsDrawPrimitive.DrawEllipse(g, obj, device);
                    break;
                case CObject.RECTANGLE:
                    m_clsDrawPrimitive.DrawRect(g, obj, device);
                    break;
                case CObject.POLYGON:
                    m_clsCad.DrawPolygon(g, obj, device);
                    break;
                case CObject.POLYLINE:
                    m_clsCad.DrawPolygon(g, obj, device);
                    break;
                case CObject.LINES:
                    m_clsCad.DrawLines(g, obj, device);
                    break;
                case CObject.ARROW:
                    m_clsCad.clsArrow.DrawArrow(g, obj, device);
                    break;
                case CObject.POLYOBJECT:
                    m_clsCad.DrawPolyObject(g, obj, device);
                    break;
                case CObject.GRID:
                    m_clsDrawPage.DrawGrid(g, obj, device);
                    break;
                default:
                    break;
            }
        }
    }
}
