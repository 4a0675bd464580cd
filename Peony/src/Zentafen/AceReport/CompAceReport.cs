/*
 * Builds a PDF with PdfSharp. AceReport owns one PdfDocument and, for each page it creates or
 * imports, keeps the page and its own XGraphics under the same string key, so drawing always goes
 * to whichever page is current. Most drawing methods shift caller coordinates by the left and top
 * margins through _t, then hand the work to Draw, DrawText, DrawString, DrawRotateString,
 * DrawTable or DrawTableRow, and turn the results into Generic.Util.CObject values. A page must be
 * added or imported before anything is drawn, because m_graphics stays null until then. The
 * finished document can be saved to a file or returned as bytes or Base64.
 */
using System;
using System.Linq;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
using PdfSharp.Fonts;

using System.IO;
using System.Windows.Forms;

namespace Zentafen.AceReport
{
    /// <summary>
    /// Mutable holder for a position, a size, text and other values passed between the drawing
    /// helpers; only the four geometry values survive export.
    /// </summary>
    public class AceObject
    {
        public object obj;
        public string id;
        public string key;
        public Generic.Util.CCollection atext;
        public double fontHeight;
        public bool linebreak;
        public double calcWidth;

        private double m_x;
        private double m_y;
        private double m_width;
        private double m_height;

        private string m_name;
        private string m_attr;
        private string m_text;
        private string m_label;
        private string m_data;
        private byte[] m_buffer;

        private double m_l;
        private double m_r;
        private double m_t;
        private double m_b;


        /// <summary>
        /// Stores the geometry exactly as given; _t uses this with zero width and height to carry a
        /// translated point.
        /// </summary>
        public AceObject(double x, double y, double width, double height)
        {
            m_x = x;
            m_y = y;
            m_width = width;
            m_height = height;
        }

        public AceObject()
        {
        }

        public double x
        {
            set { m_x = value; }
            get { return m_x; }
        }

        public double y
        {
            set { m_y = value; }
            get { return m_y; }
        }

        public double width
        {
            set { m_width = value; }
            get { return m_width; }
        }

        public double height
        {
            set { m_height = value; }
            get { return m_height; }
        }

        public string name
        {
            set { m_name = value; }
            get { return m_name; }
        }

        public string text
        {
            set { m_text = value; }
            get { return m_text; }
        }

        public string label
        {
            set { m_label = value; }
            get { return m_label; }
        }

        public string data
        {
            set { m_data = value; }
            get { return m_data; }
        }

        public string attr
        {
            set { m_attr = value; }
            get { return m_attr; }
        }

        public byte[] buffer
        {
            set { m_buffer = value; }
            get { return m_buffer; }
        }

        public double l
        {
            set { m_l = value; }
            get { return m_l; }
        }

        public double r
        {
            set { m_r = value; }
            get { return m_r; }
        }

        public double t
        {
            set { m_t = value; }
            get { return m_t; }
        }

        public double b
        {
            set { m_b = value; }
            get { return m_b; }
        }

        /// <summary>
        /// Copies only x, y, width and height into a new CObject; text, buffer, id and the l, r, t,
        /// b values are dropped.
        /// </summary>
        public Generic.Util.CObject export()
        {
            Generic.Util.CObject o = new Generic.Util.CObject(m_x, m_y, m_width, m_height);
            return o;
        }

    } //AceObject


    //  ----------------------------------

    public class AceReport
    {
        /// <summary>
        /// Points per inch; callers reach it through getInch to turn inch measurements into page
        /// units.
        /// </summary>
        private const double INCH = 72.0;

        /// <summary>
        /// Pages and their XGraphics are stored under the same key, the page's index as a string
        /// ("0", "1", ...), so one key finds both.
        /// </summary>
        private Generic.Util.CCollection m_pages;
        private Generic.Util.CCollection m_graphicsStore;
        private PdfDocument m_document;
        private XGraphics m_graphics;
        private PdfPage m_page;
        private FontManager m_fontManager;

        /// <summary>
        /// Stays -1 until the first page is added; afterwards it is the index of the current page.
        /// </summary>
        private int m_pageIndex;

        private System.Drawing.SizeF m_pageSize;

        // margin
        private double m_marginTop;
        /// <summary>
        /// The margins are added to caller coordinates by _t; drawGrid subtracts each one twice
        /// from the page size, treating the right and bottom margins as equal to the left and top
        /// ones.
        /// </summary>
        private double m_marginLeft;
        
        /// <summary>
        /// Starts with an empty document and no pages; m_graphics stays null until addPage or an
        /// import creates a page.
        /// </summary>
        public AceReport()
        {
            m_document = new PdfDocument();
            m_pages = new Generic.Util.CCollection();
            m_graphicsStore = new Generic.Util.CCollection();
            m_fontManager = new FontManager();

            m_pageIndex = -1;
            m_pageSize = new System.Drawing.SizeF(612, 792); // letter 8.5x11 inch  (1 inch = 72 points)

            m_marginTop = 0;
            m_marginLeft = 0;
        }

        /// <summary>
        /// Drops the document, both collections and the current XGraphics; m_page and m_fontManager
        /// keep their values, and nothing here recreates the collections, so later add, draw or
        /// save calls need a new AceReport.
        /// </summary>
        public void clear()
        {
            m_pages = null;
            m_graphicsStore = null;
            m_document = null;
            m_graphics = null;
        }

        public int pageIndex
        {
            set
            {
                // Looks up both the page and its XGraphics by the string key, so later drawing
                // goes to that page; for example, setting 0 after three pages sends output back to
                // the first. m_pageSize is not changed here.
                int i = value;
                m_pageIndex = i;
                m_page = (PdfPage)m_pages.Item("" + i);
                m_graphics = (XGraphics)m_graphicsStore.Item("" + i);
            }
            get { return m_pageIndex; }
        }

        public double marginLeft
        {
            set { m_marginLeft = value; }
            get { return m_marginLeft; }
        }

        public double marginTop
        {
            set { m_marginTop = value; }
            get { return m_marginTop; }
        }

        public System.Drawing.SizeF pageSize
        {
            set { m_pageSize = value; }
            get { return m_pageSize; }
        }

        /// <summary>
        /// Turns margin-relative coordinates into absolute page coordinates; with marginLeft 36 and
        /// marginTop 72, the point (10, 20) becomes (46, 92).
        /// </summary>
        public AceObject _t(double x, double y)
        {
            double x2 = this.marginLeft + x;
            double y2 = this.marginTop + y;
            AceObject info = new AceObject(x2, y2, 0, 0);
            return info;
        }

        public double getInch() { return INCH; }

        /// <summary>
        /// Returns the stored default size, which changes only when it is set directly or a page is
        /// imported, so it may differ from the current page.
        /// </summary>
        public Generic.Util.CObject getPageSize()
        {
            Generic.Util.CObject size = new Generic.Util.CObject(
                0, 0, m_pageSize.Width, m_pageSize.Height
            );
            return size;
        }

        /// <summary>
        /// A value of -1 for either dimension means that dimension comes from pageSize.
        /// </summary>
        public void addPage(double pageWidth = -1, double pageHeight = -1)
        {
            _addPage(null, pageWidth, pageHeight);
        }

        private void _addPage(PdfPage importedPage = null, double pageWidth = -1, double pageHeight = -1)
        {
            // An imported page is copied from another document with its size kept; a new page gets
            // the explicit or default size below.
            bool usePage = (importedPage != null);
            PdfPage page = (usePage) ? m_document.AddPage(importedPage) : m_document.AddPage();

            int i;
            if (!usePage)
            {
                // With the default letter size, addPage(300) gives a 300 x 792 page, because only
                // the width was passed.
                double w = (pageWidth != -1) ? pageWidth : m_pageSize.Width;
                double h = (pageHeight != -1) ? pageHeight : m_pageSize.Height;
                page.Width = w;
                page.Height = h;
                page.TrimMargins.Top = 0;
                page.TrimMargins.Right = 0;
                page.TrimMargins.Bottom = 0;
                page.TrimMargins.Left = 0;
            }else{
                // After an import the default size follows the imported page, so later
                // getPageSize, drawGrid and default addPage calls use the size of the last
                // imported page.
                m_pageSize = new System.Drawing.SizeF((float)(double)page.Width, (float)(double)page.Height);
            }
            // Each page gets its own XGraphics, which becomes current; earlier pages keep theirs
            // in m_graphicsStore for use through pageIndex.
            m_graphics = XGraphics.FromPdfPage(page);
            m_page = page;
            // The new index is the count before adding, so keys run 0, 1, 2 in the order pages are
            // added, and the new page becomes current.
            i = m_pages.Count;

            m_pages.Add("" + i, page);
            m_graphicsStore.Add("" + i, m_graphics);
            m_pageIndex = i;
        }

        /// <summary>
        /// Only the top-left corner is shifted by the margins; width and height are used as given,
        /// and the bytes must be in an image format XImage can read.
        /// </summary>
        public void drawImage(double x, double y, double width, double height, byte[] buffer)
        {
            AceObject tinfo = this._t(x, y);
            MemoryStream stream = new MemoryStream(buffer);
            _drawImage(tinfo.x, tinfo.y, width, height, stream);
        }

        private void _drawImage(double x, double y, double width, double height, MemoryStream stream)
        {
            XImage image = XImage.FromStream(stream); // image to be drawn
            m_graphics.DrawImage(image, x, y, width, height);
        }

        /// <summary>
        /// Draws xcount + 1 vertical lines spaced dx apart and ycount + 1 horizontal lines spaced
        /// dy apart, starting at the margin origin. Every line spans the whole page minus both
        /// margins, whatever the counts. On a 612 x 792 page with 36-point margins, the vertical
        /// lines run from y 0 to 720 relative to the margins, which is 36 to 756 on the page.
        /// </summary>
        public void drawGrid(int xcount, int ycount, double dx, double dy, string attr = "")
        {
            double inch = this.getInch();
            double mx = this.marginLeft;
            double my = this.marginTop;
            System.Drawing.SizeF psize = this.pageSize;
            double x1 = 0;
            double x2 = (psize.Width - 2.0 * mx);
            double y1 = 0;
            double y2 = (psize.Height - 2.0 * my);

            double x = x1;
            for (int i = 0; i <= xcount; i++)
            {
                this.drawLine(x, y1, x, y2, attr);
                x += dx;
            }
            double y = y1;
            for (int i = 0; i <= ycount; i++)
            {
                this.drawLine(x1, y, x2, y, attr);
                y += dy;
            }
        }

        /// <summary>
        /// Only the corner is shifted by the margins; the size is passed unchanged.
        /// </summary>
        public void drawRect(double x1, double y1, double w, double h, string attr = "")
        {
            AceObject tinfo = this._t(x1, y1);
            Draw.drawRect(m_graphics, tinfo.x, tinfo.y, w, h, attr);
        }

        /// <summary>
        /// The centre is shifted by the margins and the radius is left as is.
        /// </summary>
        public void drawCircle(double x, double y, double r, string attr = "")
        {
            AceObject tinfo = this._t(x, y);
            Draw.drawCircle(m_graphics, tinfo.x, tinfo.y, r, attr);
        }

        public void drawLine(double x1, double y1, double x2, double y2, string attr = "")
        {
            AceObject tinfo1 = this._t(x1, y1);
            AceObject tinfo2 = this._t(x2, y2);
            Draw.drawLine(m_graphics, tinfo1.x, tinfo1.y, tinfo2.x, tinfo2.y, attr);
        }

        /// <summary>
        /// Unlike drawLine, these points are not shifted by the margins. Each path item must be a
        /// double[] holding x at index 0 and y at index 1.
        /// </summary>
        public void drawLines(Generic.Util.CArray path, string attr = "")
        {
            int max = path.Length;
            XPoint[] points = new XPoint[max];
            for (int i = 0; i < max; i++)
            {
                double[] p = (double[])path[i];
                XPoint point = new XPoint(p[0], p[1]);
                points[i] = point;
            }
            Draw.drawLines(m_graphics, points, attr);
        }

        /// <summary>
        /// The row is laid out and drawn by DrawTableRow, which gets this report so it can call
        /// back into it; x and y are passed without the margin shift.
        /// </summary>
        public Generic.Util.CObject drawTableRow(double x, double y, Generic.Util.CCol data, Generic.Util.CCol options) {
            string[] stext = Generic.Util.CAttr.ToStringArray(data);
            DrawTableRow dtr = new DrawTableRow();
            Generic.Util.CCol o = dtr.draw(this, x, y, stext, options, null);
            return _outputObject(o);
        }

        /// <summary>
        /// Runs the same row layout as drawTableRow without a position, to measure the row before
        /// drawing.
        /// </summary>
        public Generic.Util.CObject calcTableRow(Generic.Util.CCol data, Generic.Util.CCol options)
        {
            string[] stext = Generic.Util.CAttr.ToStringArray(data);
            DrawTableRow dtr = new DrawTableRow();
            Generic.Util.CCol o = dtr.calc(this, stext, options);
            return _outputObject(o);
        }

        public Generic.Util.CObject drawTable(double x, double y, Generic.Util.CCol data, Generic.Util.CCol options)
        {
            DrawTable dtr = new DrawTable();
            Generic.Util.CCol o = dtr.draw(this, x, y, data, options);
            return _outputObject(o);
        }

        public Generic.Util.CObject calcTable(Generic.Util.CCol data, Generic.Util.CCol options)
        {
            DrawTable dtr = new DrawTable();
            Generic.Util.CCol o = dtr.calc(this, data, options);
            return _outputObject(o);
        }

        /// <summary>
        /// The helper result must hold width, height, x2 and y2 as boxed doubles, since the
        /// unboxing casts accept no other numeric type; x and y of the result are always 0.
        /// </summary>
        private Generic.Util.CObject _outputObject(Generic.Util.CCol o)
        {
            Generic.Util.CObject o2 = new Generic.Util.CObject(
                0, 0, (double)o["width"], (double)o["height"]
            );
            o2.x2 = (double)o["x2"];
            o2.y2 = (double)o["y2"];
            return o2;
        }

        /// <summary>
        /// Wraps text in a box of the given width. A single line goes straight to DrawText; text
        /// with line breaks is drawn line by line, with each box starting where the one above
        /// ended.
        /// </summary>
        public Generic.Util.CObject drawBoxText(
            double x, double y, double width, 
            string text, string sattr)
        {
            string lb = "\n";

            Generic.Util.CCol attr = Generic.Util.CAttr.ToCCol(sattr, ";", ":");

            text = _toPrettyText(text);
            // The font height is the vertical step for empty lines in the multi-line path.
            double fh = DrawText.getFontHeight(m_graphics, m_fontManager, sattr);

            if (!Generic.Util.CString.Contains(text, lb))
            {
                AceObject tinfo = _t(x, y);
                AceObject info = DrawText.drawBoxText(
                    m_graphics, m_fontManager, 
                    tinfo.x, tinfo.y, width, text, sattr
                );
                return info.export();
            }
            else
            {
                string[] stext = Generic.Util.CString.Split(text, lb);
                int max = stext.Length;
                double ny = y;
                double totalHeight = 0;

                // The original paddings are kept so that only the first line gets the top padding
                // and only the last line gets the bottom padding; a missing value counts as "0".
                object ptop = (attr.Exists("padding-top")) ? attr["padding-top"] : "0";
                object pbottom = (attr.Exists("padding-bottom")) ? attr["padding-bottom"] : "0";

                int n = max - 1;

                // ------------------------
                for (int i = 0; i < max; i++)
                {
                    string data = stext[i];

                    // reset padding-top and -bottom once they are not the first or last lines
                    attr["padding-top"] = (i == 0) ? ptop : 0;
                    attr["padding-bottom"] = (i == n) ? pbottom : 0;

                    // An empty line draws nothing and adds one font height, with no padding. For
                    // "A\n\nB", A is drawn with the top padding, the blank line adds fh, and B is
                    // drawn with the bottom padding.
                    if (data != "")
                    {
                        AceObject tinfo = this._t(x, ny);
                        string sattr2 = Generic.Util.CAttr.ToAttr(attr);
                        AceObject info = DrawText.drawBoxText(
                            m_graphics, m_fontManager, 
                            tinfo.x, tinfo.y, width, data, sattr2
                        );
                        // The next line starts below the height returned for this box, so lines
                        // stack without gaps or overlap.
                        ny += info.height;
                        totalHeight += info.height;
                    }
                    else
                    {
                        ny += fh;
                        totalHeight += fh;
                    }
                }
                // ------------------------

                Generic.Util.CObject o = new Generic.Util.CObject();
                // Unlike the single-line path, this result uses the caller's y without the margin
                // shift, and its x and width are not set here.
                o.y = y;
                o.y2 = y + totalHeight;
                o.height = totalHeight;

                attr["padding-top"] = ptop;
                attr["padding-bottom"] = pbottom;

                return o;
            }
        }

        /// <summary>
        /// Turns CRLF into LF first and then any lone CR into LF. The order matters: replacing CR
        /// first would turn "\r\n" into "\n\n" and add a blank line.
        /// </summary>
        private string _toPrettyText(string text)
        {
            // dealing with OS new line marks
            string lb = "\n";
            string cr = "\r";
            string crlb = "\r\n";
            if (Generic.Util.CString.Contains(text, crlb))
            {
                text = Generic.Util.CString.Replace(text, crlb, lb);
            }
            if (Generic.Util.CString.Contains(text, cr))
            {
                text = Generic.Util.CString.Replace(text, cr, lb);
            }
            return text;
        }

        /// <summary>
        /// Shifts the start point by the margins, then draws the lines with DrawText.
        /// </summary>
        private void _drawText(double x, double y, string[] text, string attr)
        {
            AceObject tinfo = this._t(x, y);
            DrawText.drawText(m_graphics, m_fontManager,
                tinfo.x, tinfo.y, text, attr);
        }

        public void drawText(double x, double y, Generic.Util.CCol text, string attr)
        {
            string[] stext = Generic.Util.CAttr.ToStringArray(text);
            _drawText(x, y, stext, attr);
        }

        /// <summary>
        /// Splits only on "\n"; unlike drawBoxText there is no normalization, so text with "\r\n"
        /// keeps a "\r" at the end of each line.
        /// </summary>
        public void drawText(double x, double y, string text, string attr)
        {
            string[] stext = { text };
            if (Generic.Util.CString.Contains(text, "\n")) stext = Generic.Util.CString.Split(text, "\n");
            _drawText(x, y, stext, attr);
        }

        /// <summary>
        /// Measures without drawing and without the margin shift or line-break normalization used
        /// by drawBoxText.
        /// </summary>
        public Generic.Util.CObject calcBoxText(string text, double width, string attr)
        {
            AceObject info = DrawText.calcBoxText(m_graphics, m_fontManager,
                text, width, attr);
            return info.export();
        }

        public Generic.Util.CObject calcText(Generic.Util.CCol text, double width, string attr)
        {
            string[] stext = Generic.Util.CAttr.ToStringArray(text);
            AceObject info = DrawText.calcText(m_graphics, m_fontManager,
                stext, width, attr);
            return info.export();
        }

        public Generic.Util.CObject calcText(string text, double width, string attr)
        {
            AceObject info = DrawText.calcText(m_graphics, m_fontManager,
                text, width, attr);
            return info.export();
        }

        // --------------------------------
        public Generic.Util.CObject drawRotateString(double x, double y, string label, string attr = "")
        {
            // Unlike drawString, the rotated helper also receives the document.
            AceObject tinfo = this._t(x, y);
            AceObject info = DrawRotateString.drawString(m_document, m_graphics, m_fontManager,
                tinfo.x, tinfo.y, label, attr);
            return info.export();
        }

        public Generic.Util.CObject drawString(double x, double y, string label, string attr = "")
        {
            AceObject tinfo = this._t(x, y);
            AceObject info = DrawString.drawString(m_graphics, m_fontManager,
                tinfo.x, tinfo.y, label, attr);
            return info.export();
        }

        // --------

        private AceObject _calcString(string label, string attr)
        {
            return DrawString.calcString(m_graphics, m_fontManager, label, attr);
        }

        /// <summary>
        /// Measures the label with the same attributes used by drawString and keeps only the width.
        /// </summary>
        public double calcStringWidth(string label, string attr)
        {
            AceObject info = this._calcString(label, attr);
            return info.width;
        }

        public Generic.Util.CObject calcString(string label, string attr)
        {
            AceObject info = this._calcString(label, attr);
            return info.export();
        }


        // -------------------------------------------

        public Generic.Util.CCol getTableOptions(object def, object rows, string border = "0")
        {
            // def and rows must be strings or null; any other type throws at these casts. def is
            // parsed as a JSON object and rows as a JSON array, and border defaults to "0".
            string sdef = (string) def;
            string srows = (string) rows;
            Generic.Util.CCol co = new Generic.Util.CCol();
            co["border"] = border;
            co["def"] = Generic.Util.CJsoner.Parse(sdef);
            co["rows"] = Generic.Util.CAttr.JsonArrayParse(srows);
            return co;
        }

        public Generic.Util.CCol getCol()
        {
            Generic.Util.CCol col = new Generic.Util.CCol();
            return col;
        }

        /// <summary>
        /// Splits on the separator and turns the parts into a CCol; "a,b,c" gives three entries.
        /// </summary>
        public Generic.Util.CCol toCol(string s, string sep = ",")
        {
            string[] sparts = Generic.Util.CString.Split(s, sep);
            return Generic.Util.CAttr.StringArrayToCCol(sparts);
        }

        public string fromBase64(string data)
        {
            return Generic.Util.CBuffer.Base64StringToUTF8String(data);
        }

        /// <summary>
        /// Decodes Base64 image data and reports its pixel size, which is not in points, with the
        /// image itself in obj.
        /// </summary>
        public Generic.Util.CObject getImage(string data)
        {
            System.IO.MemoryStream stream = Generic.Util.CBuffer.Base64StringToStream(data);
            System.Drawing.Image image = System.Drawing.Image.FromStream(stream);

            Generic.Util.CObject o = new Generic.Util.CObject();
            o.width = image.Width;
            o.height = image.Height;
            o.obj = image;
            return o;
        }

        // -------------------

        public void import(byte[] buffer)
        {
            // Import mode is needed so the pages can be added to m_document; each imported page is
            // appended in order and becomes current, so the last one stays current.
            MemoryStream stream = new MemoryStream(buffer);
            PdfDocument document = PdfReader.Open(stream, PdfDocumentOpenMode.Import);
            _import(document);
        }

        public void importBase64(string data)
        {
            MemoryStream stream = Generic.Util.CBuffer.Base64StringToStream(data);
            PdfDocument document = PdfReader.Open(stream, PdfDocumentOpenMode.Import);
            _import(document);
        }

        public void import(string filename)
        {
            PdfDocument document = PdfReader.Open(filename, PdfDocumentOpenMode.Import);
            _import(document);
        }

        /// <summary>
        /// Pages go through _addPage one at a time, so each is stored with its own key and
        /// XGraphics, and m_pageSize ends up matching the last page.
        /// </summary>
        private void _import(PdfDocument inputDocument)
        {
            int page_count = inputDocument.PageCount;
            for (int i = 0; i < page_count; i++)
            {
                PdfPage page = inputDocument.Pages[i];
                _addPage(page);
            } //for

        }

        /// <summary>
        /// Writes the whole document to the given path.
        /// </summary>
        public void save(string filename)
        {
            m_document.Save(filename);
        }

        private byte[] _output()
        {
            MemoryStream stream = new MemoryStream();
            // Passing false leaves the stream open, so ToArray can still read the saved bytes.
            m_document.Save(stream, false);
            byte[] buffer = stream.ToArray();
            return buffer;
        }

        public byte[] output()
        {
            return _output();
        }

        /// <summary>
        /// Returns the same bytes as output, encoded as Base64.
        /// </summary>
        public string outputBase64()
        {
            byte[] buffer = _output();
            return Generic.Util.CBuffer.BytesToBase64String(buffer);
        }

    }
}
