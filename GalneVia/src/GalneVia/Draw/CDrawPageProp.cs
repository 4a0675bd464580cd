/*
 * Converts between document page units, screen pixels and a zoom percentage for one Document, and
 * between client and page coordinates. GetPageScreenSize turns the page width and height from the
 * document Unit into ScreenUnit pixels. GetViewSize scales that size by zoom/100 and swaps the
 * sides for any orientation other than portrait. GetLogicToScreenScaleFactor divides the view
 * width by the horizontal page side to get pixels per page unit, which ClientToPage and
 * PageToClient combine with the left and top margins. Per-page values come from a page attribute
 * string, with the document's own values as the fallback.
 */
using System.Drawing;

using Generic.Util;
using SelvaNex.AceView;
using GalneVia.Doc;

namespace GalneVia.Draw
{
    class CDrawPageProp    
    {
        /// <summary>
        /// Zoom is a percentage; at 100 the page is shown at its unscaled screen size.
        /// </summary>
        public const double NO_SCALE_ZOOM = 100;

        private Document m_document;

        public CDrawPageProp(Document document)
        {
            m_document = document;
        }

        /// <summary>
        /// Example: a page of 816 by 1056 screen pixels at zoom 150 gives 1224 by 1584 in portrait
        /// and 1584 by 1224 otherwise. Results are rounded to whole pixels.
        /// </summary>
        public Size GetViewSize(int orientation, double zoom)
        {
            int screenWidth, screenHeight;
            GetPageScreenSize(out screenWidth, out screenHeight);

            // A zoom of exactly 100 returns the unscaled size directly, skipping the multiply and
            // the rounding.
            if (zoom == NO_SCALE_ZOOM)
            {                
                if (orientation == CCDoc.PORTRAIT)
                    return new Size(screenWidth, screenHeight);
                else
                    return new Size(screenHeight, screenWidth);
            }

            double sizeRatio = zoom / NO_SCALE_ZOOM;
            double newWidth, newHeight;
            if (orientation == CCDoc.PORTRAIT)
            {
                newWidth = screenWidth * sizeRatio;
                newHeight = screenHeight * sizeRatio;
            }
            else
            {
                newHeight = screenWidth * sizeRatio;
                newWidth = screenHeight * sizeRatio;
            }

            int width = CString.RoundToInteger(newWidth);
            int height = CString.RoundToInteger(newHeight);

            return new Size(width, height);
        }

        /// <summary>
        /// Always reports the page in its stored order, never swapped for orientation. Example:
        /// PageWidth 850 with Unit 100 and ScreenUnit 96 gives 850/100*96 = 816 pixels.
        /// </summary>
        public void GetPageScreenSize(out int width, out int height)
        {
            double unit = m_document.Unit;
            double screenUnit = m_document.ScreenUnit;
            width = CString.RoundToInteger((m_document.PageWidth / unit) * screenUnit);
            height = CString.RoundToInteger((m_document.PageHeight / unit) * screenUnit);
        }

        /// <summary>
        /// Reads the orientation from the page attribute string, falling back to the document's,
        /// then passes it to the overload below.
        /// </summary>
        public double CalcZoom(int pageViewWidth, string pageAttrib)
        {
            int orientation = DocUtil.GetAttribInt(pageAttrib, DocUtil.Orientation,
                m_document.Orientation);

            return CalcZoom(pageViewWidth, orientation);
        }

        /// <summary>
        /// Returns the zoom at which the page's on-screen width fills pageViewWidth pixels.
        /// </summary>
        public double CalcZoom(int pageViewWidth, int orientation)
        {
            int screenWidth, screenHeight;
            GetPageScreenSize(out screenWidth, out screenHeight);            

            // Multiplying by the double constant first keeps this in floating point. For example,
            // 400 pixels over a screen width of 816 gives about 49.02, not the integer 49.
            double zoom = NO_SCALE_ZOOM * pageViewWidth / screenWidth;

            // In a non-portrait orientation the view width shows the page's height, so the zoom is
            // divided by height/width. Example: a page of 850 by 1100 gives a ratio of about
            // 1.294, turning 50 into about 38.6.
            if (orientation == CCDoc.PORTRAIT)
                return zoom;

            double docWidth = m_document.PageWidth;
            double ratio = m_document.PageHeight / docWidth;

            zoom = zoom / ratio;

            return zoom;
        }

        /// <summary>
        /// Pixels per page unit at the given zoom: the view width divided by whichever page side is
        /// horizontal in that orientation. Example: a view 1224 pixels wide over a portrait
        /// PageWidth of 850 gives about 1.44.
        /// </summary>
        public double GetLogicToScreenScaleFactor(string pageAttrib, double zoom)
        {
            int orientation = DocUtil.GetAttribInt(pageAttrib, DocUtil.Orientation,
                m_document.Orientation);

            Size viewSize = GetViewSize(orientation, zoom);
            double viewWidth = viewSize.Width;

            double docWidth;
            double scaleFactor = 1;
            if (orientation == CCDoc.PORTRAIT)
                docWidth = m_document.PageWidth;
            else
                docWidth = m_document.PageHeight;

            // A zero page side leaves the factor at 1 instead of dividing by zero.
            if (docWidth != 0)
                scaleFactor = viewWidth / docWidth;


            return scaleFactor;
        }

        //for mouse mapping...
        public void ClientToPage(double zoom, double xc, double yc, out double xp, out double yp)
        {
            // Fetches the current page attribute from the document on every call, then undoes the
            // scaling and the left/top margin shift that PageToClient applies. Example: with a
            // factor of 1.44 and a left margin of 50, client x 144 gives 144/1.44 - 50 = 50.
            string pageAttrib = m_document.GetPageAttrib();
            double sf = GetLogicToScreenScaleFactor(pageAttrib, zoom);
            double dx = DocUtil.GetAttribDouble(pageAttrib, DocUtil.MarginLeft, m_document.MarginLeft);
            double dy = DocUtil.GetAttribDouble(pageAttrib, DocUtil.MarginTop, m_document.MarginTop);
            
            xp = (xc / sf) - dx;
            yp = (yc / sf) - dy;            
        }

        //for mapping logic --> screen
        public void PageToClient(double zoom, double xp, double yp, out double xc, out double yc)
        {
            // The inverse of ClientToPage: add the margins, then scale. Page x 50 with margin 50
            // and factor 1.44 gives (50+50)*1.44 = 144.
            string pageAttrib = m_document.GetPageAttrib();
            double sf = GetLogicToScreenScaleFactor(pageAttrib, zoom);
            double dx = DocUtil.GetAttribDouble(pageAttrib, DocUtil.MarginLeft, m_document.MarginLeft);
            double dy = DocUtil.GetAttribDouble(pageAttrib, DocUtil.MarginTop, m_document.MarginTop);

            xc = (xp + dx) * sf;
            yc = (yp + dy) * sf;            
        }

        /// <summary>
        /// Width and height as laid out in the page's orientation; for anything but portrait they
        /// are swapped from the document's stored values.
        /// </summary>
        public void GetPageSize(string pageAttrib, out double width, out double height)
        {
            double docWidth = m_document.PageWidth;
            double docHeight = m_document.PageHeight;

            int orient = DocUtil.GetAttribInt(pageAttrib, DocUtil.Orientation, m_document.Orientation);
            if (orient == CCDoc.PORTRAIT)
            {
                width = docWidth;
                height = docHeight;
            }
            else
            {
                width = docHeight;
                height = docWidth;
            }
        }

        /// <summary>
        /// The page size in its orientation, minus the left/right and top/bottom margins, each
        /// margin read from the attribute string or the document. Example: a page 850 wide with 50
        /// on each side leaves 750; margins larger than the page give a negative result.
        /// </summary>
        public void GetEffectivePageSize(string pageAttrib, out double width, out double height)
        {
            double ml = DocUtil.GetAttribDouble(pageAttrib, DocUtil.MarginLeft, m_document.MarginLeft);
            double mr = DocUtil.GetAttribDouble(pageAttrib, DocUtil.MarginRight, m_document.MarginRight);
            double mt = DocUtil.GetAttribDouble(pageAttrib, DocUtil.MarginTop, m_document.MarginTop);
            double mb = DocUtil.GetAttribDouble(pageAttrib, DocUtil.MarginBottom, m_document.MarginBottom);

            double pageWidth;
            double pageHeight;
            GetPageSize(pageAttrib, out pageWidth, out pageHeight);

            width = pageWidth - ml - mr;
            height = pageHeight - mt - mb;
        }
    }
}
