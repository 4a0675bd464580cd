/*
 * Draws page-level decorations: a border around the printable area and a ruled grid object. Both
 * read the pen from the object's properties, with the Document's pen settings as defaults. The
 * border also sizes itself from the page attribute string through the shared CDrawPageProp
 * instance given to the constructor.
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
    internal class CDrawPage
    {
        Document m_document;
        CDrawPageProp m_clsDrawPageProp;

        public CDrawPage(Document document, CDrawPageProp clsDrawPageProp)
        {
            m_document = document;
            m_clsDrawPageProp = clsDrawPageProp;
        }

        /// <summary>
        /// Draws all or part of a box the size of the printable area, with its top-left corner at
        /// the origin. The choice of sides comes from the object's PageBorder property, which
        /// defaults to a full box.
        /// </summary>
        public void DrawPageBorder(Graphics g, CObject obj, int device)
        {
            String pageAttrib = m_document.GetPageAttrib();

            // Adjust the page margin
            float marginLeft = (float)DocUtil.GetAttribDouble(pageAttrib, "MarginLeft", m_document.MarginLeft);
            float marginRight = (float)DocUtil.GetAttribDouble(pageAttrib, "MarginRight", m_document.MarginRight);
            float marginTop = (float)DocUtil.GetAttribDouble(pageAttrib, "MarginTop", m_document.MarginTop);
            float marginBottom = (float)DocUtil.GetAttribDouble(pageAttrib, "MarginBottom", m_document.MarginBottom);
            double pageWidth, pageHeight;
            m_clsDrawPageProp.GetPageSize(pageAttrib, out pageWidth, out pageHeight);
            // Printable size is page size minus both margins; for example a width of 8.5 with left
            // and right margins of 1 gives w = 6.5.
            float w = (float)pageWidth - marginLeft - marginRight;
            float h = (float)pageHeight - marginTop - marginBottom;

            //assume that the coordinates do not have the page margin yet
            int pageBorder = CDrawProperty.GetObjPropertyInt(obj, "PageBorder", CCDoc.PAGEBORDER_BOX);
            Pen pen = CDrawProperty.GetObjPropertyPen(obj, m_document.PenColor, m_document.PenWidth, m_document.PenStyle);

            // A PageBorder value other than the four handled cases draws nothing.
            switch (pageBorder)
            {
                case CCDoc.PAGEBORDER_BOX: //rectangle
                    g.DrawLine(pen, 0, 0, w, 0);
                    g.DrawLine(pen, 0, h, w, h);
                    g.DrawLine(pen, 0, 0, 0, h);
                    g.DrawLine(pen, w, 0, w, h);
                    break;
                case CCDoc.PAGEBORDER_TOPANDBOTTOM://2 horizontal lines
                    g.DrawLine(pen, 0, 0, w, 0);
                    g.DrawLine(pen, 0, h, w, h);
                    break;
                case CCDoc.PAGEBORDER_TOP://top horizontal line
                    g.DrawLine(pen, 0, 0, w, 0);
                    break;
                case CCDoc.PAGEBORDER_BOTTOM://bottom horizontal line
                    g.DrawLine(pen, 0, h, w, h);
                    break;
            }
        }

        /// <summary>
        /// Draws a grid of horzCells by vertCells equal cells inside the object's rectangle, with
        /// counts taken from the object's properties or the CC defaults.
        /// </summary>
        public void DrawGrid(Graphics g, CObject obj, int device)
        {
            float x = (float)obj.X;
            float y = (float)obj.Y;
            float w = (float)obj.W;
            float h = (float)obj.H;
            int horzCells = CDrawProperty.GetObjPropertyInt(obj, "HorzCells", CC.HORZCELLS);
            int vertCells = CDrawProperty.GetObjPropertyInt(obj, "VertCells", CC.VERTCELLS);

            // Cell size is the rectangle divided evenly; for example w 100 with 4 horizontal cells
            // gives a cellWidth of 25.
            float cellWidth = w / horzCells;
            float cellHeight = h / vertCells;
            float xx, yy;

            Pen pen = CDrawProperty.GetObjPropertyPen(obj, m_document.PenColor, m_document.PenWidth, m_document.PenStyle);
            // The loops run through the count inclusively, so both outer edges are drawn: 4 cells
            // give 5 vertical lines at x, x+25, x+50, x+75 and x+100.
            for (int i = 0; i <= horzCells; i++)
            {
                xx = x + i * cellWidth;
                g.DrawLine(pen, xx, y, xx, y + h);
            }
            for (int i = 0; i <= vertCells; i++)
            {
                yy = y + i * cellHeight;
                g.DrawLine(pen, x, yy, x + w, yy);
            }
        }
    }
}
