/*
 * Prints a range of document pages through a PrintDocument, or renders one page onto a caller's
 * Graphics, such as a preview. PrintPages records the zero-based range and calls Print. For each
 * page, the QueryPageSettings handler sets its orientation, then the PrintPage handler renders it
 * and advances m_currentPageIndex, the counter both handlers share. Before CDraw.RenderPrintPage
 * draws a page, the Graphics is scaled and translated from the page attributes.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using Generic.Util;
using SelvaNex.AceView;
using GalneVia.Doc;
using GalneVia.Util;

namespace GalneVia.Draw
{   
    class CPrint
    {        
        private Document m_document;
        private CDoc m_clsDoc;
        private CDraw m_clsDraw;
        private int m_fromPageIndex;
        private int m_toPageIndex;
        private int m_currentPageIndex = 0;                
        
        public CPrint(Document document, CDoc clsDoc, 
            CDraw clsDraw)
        {
            m_document = document;            
            m_clsDoc = clsDoc;
            m_clsDraw = clsDraw;            
        }
           
        public bool PrintPages(int fromPageIndex, int toPageIndex)
        {            
            m_fromPageIndex = fromPageIndex;
            m_toPageIndex = toPageIndex;
            // The handlers read the current index, so it must start at the first page before Print
            // is called.
            m_currentPageIndex = m_fromPageIndex;            
            
            try
            {
                PrintDocument pd = new PrintDocument();
                pd.PrintPage += new PrintPageEventHandler(this.pd_PrintPage);
                pd.QueryPageSettings += new QueryPageSettingsEventHandler(this.pd_QueryPageSettings);
                pd.DefaultPageSettings.Landscape = m_document.Orientation == CCDoc.LANDSCAPE; // Mono sizes the whole print from these
                pd.PrinterSettings.Copies = 1;
                // PrinterSettings counts pages from 1, while the indexes here count from 0.
                pd.PrinterSettings.FromPage = m_fromPageIndex + 1;
                pd.PrinterSettings.ToPage = m_toPageIndex + 1;

                pd.Print();
                return true;
            }
            catch (Exception exc)
            {
                string exMsg = exc.Message;
                return false;
            }
        }

        // the page's settings are taken before its print-page event, so its orientation is set here
        private void pd_QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
        {
            e.PageSettings.Landscape = DocUtil.GetAttribInt(m_clsDoc.GetPage(m_currentPageIndex).PageAttrib, DocUtil.Orientation, m_document.Orientation) == CCDoc.LANDSCAPE;
        }

        private void pd_PrintPage(object sender, PrintPageEventArgs e)
        {            
            PrintPage(e.Graphics, m_currentPageIndex, false, 0, 0);
            m_currentPageIndex++;
            // Stops after the page whose index equals m_toPageIndex. Example: a range from 2 to 4
            // prints 2, 3 and 4; after page 4 the index is 5 and HasMorePages is false. A range
            // whose start is greater than its end still prints the first page once.
            e.HasMorePages = m_currentPageIndex <= m_toPageIndex;
        }

        //e.g. on Preview
        public void PrintPage(object g, int pageIndex, bool bCustomTransform, double offsetx, double offsety)
        {
            Graphics objG = (Graphics)g;

            // When bCustomTransform is true, the caller has already set up the Graphics, and the
            // offsets are not applied.
            if (!bCustomTransform)
                TransformGraphics(objG, pageIndex, offsetx, offsety);

            m_clsDraw.RenderPrintPage(objG, pageIndex);            
        }

        /// <summary>
        /// Converts page units to printer Graphics units; for example, a Unit of 1000 gives 0.1.
        /// </summary>
        private double GetLogicToPrinterScaleFactor()
        {
            return 100 / m_document.Unit;
        }

        private void TransformGraphics(Graphics g, int pageIndex, double offsetx, double offsety)
        {
            string attrib = m_clsDoc.GetPage(pageIndex).PageAttrib;

            int orient = DocUtil.GetAttribInt(attrib, DocUtil.Orientation, m_document.Orientation);
            double sf = GetLogicToPrinterScaleFactor();            
            double sx = DocUtil.GetAttribDouble(attrib, DocUtil.ScaleX, m_document.ScaleX)*sf;
            double sy = DocUtil.GetAttribDouble(attrib, DocUtil.ScaleY, m_document.ScaleY)*sf;			
            // The scale is applied first. TranslateTransform then prepends by default, so the
            // shift below is in page units and is scaled along with the drawing.
            g.ScaleTransform((float)sx, (float)sy);

            double dx = DocUtil.GetAttribDouble(attrib, DocUtil.TranslationX, m_document.TranslationX);
            double dy = DocUtil.GetAttribDouble(attrib, DocUtil.TranslationY, m_document.TranslationY);
            double left = DocUtil.GetAttribDouble(attrib, DocUtil.MarginLeft, m_document.MarginLeft);
            double top = DocUtil.GetAttribDouble(attrib, DocUtil.MarginTop, m_document.MarginTop);            
            
            // Moves the origin by the translation plus the left/top margins, less the caller's
            // offsets. Example: TranslationX 0, MarginLeft 50 and offset 0 shift x by 50 page
            // units.
            g.TranslateTransform((float)(dx + left - offsetx), (float)(dy + top - offsety));
        }
    }
}
