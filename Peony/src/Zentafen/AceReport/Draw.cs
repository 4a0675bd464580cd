/*
 * Static helpers that draw lines, circles and rectangles on an XGraphics, styled from an attribute
 * string through UtilAttr; coordinates are used as given, so callers apply margins first.
 */
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
using PdfSharp.Fonts;

using System.Windows.Forms;

using Zentafen.AceReport;

namespace Zentafen.AceReport
{
    public class Draw
    {
        /// <summary>
        /// Joins consecutive points with one pen into a single polyline.
        /// </summary>
        public static void drawLines(XGraphics graphics, XPoint[] points, string attr = "")
        {
            XPen xpen = UtilAttr.getPen(attr);
            graphics.DrawLines(xpen, points);
        }

        public static void drawLine(XGraphics graphics, double x1, double y1, double x2, double y2, string attr = "")
        {
            XPen xpen = UtilAttr.getPen(attr);
            graphics.DrawLine(xpen, x1, y1, x2, y2);
        }

        public static void drawCircle(XGraphics graphics, double x, double y, double r, string attr = "")
        {
            XPen xpen = UtilAttr.getPen(attr);
            XBrush xbrush = UtilAttr.getBrush(attr);

            // An outline alone is drawn when there is no fill colour; a fill alone when line-color
            // is empty; both when both are set; nothing when both are empty.
            string color = Generic.Util.CAttr.Get(attr, "line-color", "black");
            string fillColor = Generic.Util.CAttr.Get(attr, "fill-color", "");
            // Converts centre and radius to a bounding square; centre (100, 100) with radius 10
            // gives a 20 x 20 box at (90, 90).
            double dw = 2 * r;
            double dx = x-r;
            double dy = y-r;

            if ((fillColor == "") && (color != ""))
            {
                graphics.DrawEllipse(xpen, dx, dy, dw, dw);

            }
            else if ((fillColor != "") && (color == ""))
            {
                graphics.DrawEllipse(xbrush, dx, dy, dw, dw);
                
            }
            else if ((fillColor != "") && (color != ""))
            {
                graphics.DrawEllipse(xpen, xbrush, dx, dy, dw, dw);
            }
        }

        public static void drawRect(XGraphics graphics, double x, double y, double w, double h, string attr = "")
        {
            XPen xpen = UtilAttr.getPen(attr);
            XBrush xbrush = UtilAttr.getBrush(attr);

            string color = Generic.Util.CAttr.Get(attr, "line-color", "black");
            string fillColor = Generic.Util.CAttr.Get(attr, "fill-color", "");

            // Uses the same choice between outline, fill or both as drawCircle, based on
            // line-color and fill-color.
            if ((fillColor == "") && (color != ""))
            {
                graphics.DrawRectangle(xpen, x, y, w, h);

            }
            else if ((fillColor != "") && (color == ""))
            {
                graphics.DrawRectangle(xbrush, x, y, w, h);
            }
            else if ((fillColor != "") && (color != ""))
            {
                graphics.DrawRectangle(xpen, xbrush, x, y, w, h);
            }
        }
    }  // Draw
}
