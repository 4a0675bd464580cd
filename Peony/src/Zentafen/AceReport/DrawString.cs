/*
 * Draws text on a PdfSharp surface as directed by an attribute string. drawString chooses a plain
 * draw or a boxed draw depending on whether text-align is present. A boxed draw measures the text,
 * uses getBoxStringInfo to turn the anchor, alignment and padding into an outer box and a text
 * origin, strokes an optional border around that box, and then draws through the same plain
 * routine. calcString exposes the measurement to other classes, such as the rotated variant.
 */
using System;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
using PdfSharp.Fonts;

using System.Windows.Forms;

namespace Zentafen.AceReport
{
    public class DrawString
    {
        /// <summary>
        /// x and y are an anchor, not a corner. With right alignment, x = 100, a text width of 40
        /// and padding of 5 on each side, dx is 100 - 45 = 55, so the outer box runs from 50 to 100
        /// and ends at the anchor.
        /// </summary>
        public static AceObject getBoxStringInfo(double x, double y, string attr, AceObject box)
        {
            double dx = x;
            double dy = y;

            string align = Generic.Util.CAttr.Get(attr, "text-align", "left");
            string valign = Generic.Util.CAttr.Get(attr, "vertical-align", "top");

            //padding
            AceObject padding = UtilAttr.getPadding(attr);

            //adjust x position
            switch (align)
            {
                case "left":
                    dx += padding.l;
                    break;
                case "center":
                    // Centring ignores padding when placing the text, and padding only widens the
                    // box. An unrecognised alignment leaves the origin at the anchor.
                    dx -= box.width / 2;
                    break;
                case "right":
                    dx -= (box.width + padding.r);
                    break;
            }

            //adjust y position
            switch (valign)
            {
                case "top":
                    dy += padding.t;
                    break;
                case "middle":
                    dy -= box.height / 2;
                    break;
                case "bottom":
                    dy -= (box.height + padding.b);
                    break;
            }

            // The outer box extends the text rectangle by the padding on every side; o.obj carries
            // the inner text origin for drawing.
            double ox = dx - padding.l;
            double oy = dy - padding.t;
            double owidth = padding.l + box.width + padding.r;
            double oheight = padding.t + box.height + padding.b;

            AceObject o = new AceObject(ox, oy, owidth, oheight);
            o.obj = new AceObject(dx, dy, 0, 0);

            return o;
        }

        public static AceObject drawString(XGraphics graphics, FontManager fontManager,
            double x, double y, string label, string attr = "")
        {
            // base on the attr, draw box string or string
            string fontAttr = attr;
            string align = Generic.Util.CAttr.Get(attr, "text-align", ""); // check if should drawBox
            // Any non-empty text-align selects the boxed path, and a missing or empty one draws
            // plain text at x, y.
            bool isbox = (align != "");

            if (isbox)
            {
                //do box string
                AceObject box = _calcString(graphics, fontManager, label, fontAttr);
                return _drawBoxString(graphics, fontManager, x, y, label, fontAttr, attr, box);
            }
            else
            {
                return _drawString(graphics, fontManager, x, y, label, attr);
            }
        }

        private static AceObject _drawBoxString(XGraphics graphics, FontManager fontManager,
            double x, double y, string label, string fontAttr, string attr, AceObject box)
        {
            string sborder = Generic.Util.CAttr.Get(attr, "border", "");
            AceObject info = getBoxStringInfo(x, y, attr, box);
            AceObject o = (AceObject) info.obj;

            // A border is stroked only when "border" is set to something other than "" or "0". It
            // follows the padded outer box, not the text.
            if ((sborder != "") && (sborder != "0"))
            {
                //stroke the border
                Draw.drawRect(graphics, info.x, info.y, info.width, info.height, attr);
            }

            _drawString(graphics, fontManager, o.x, o.y, label, fontAttr);
            return info;
        }

        private static AceObject _drawString(XGraphics graphics, FontManager fontManager,
            double x, double y, string data, string attr)
        {
            //font
            XFont xf = fontManager.getFont(attr);

            //brush
            XBrush xbrush = UtilAttr.getTextBrush(attr);

            double height = graphics.MeasureString(data, xf).Height;
            // PdfSharp places the given y on the text baseline, so adding 0.8 of the line height
            // makes y behave as the top of the text. For a height of 12 the baseline sits at y +
            // 9.6.
            double vy = y + (height * 0.8);
            double vx = x;
            graphics.DrawString(data, xf, xbrush, vx, vy);

            // Only the line height is reported, which callers can use to advance to the next line.
            AceObject info = new AceObject(0, 0, 0, height);
            return info;
        }

        public static AceObject calcString(XGraphics graphics, FontManager fontManager, string label, string attr)
        {
            return _calcString(graphics, fontManager, label, attr);
        }

        private static AceObject _calcString(XGraphics graphics, FontManager fontManager, string label, string attr)
        {
            XFont xf = fontManager.getFont(attr);
            
            // The width and height come from measuring with the same font the draw uses, so the
            // box matches the drawn text.
            XSize size = graphics.MeasureString(label, xf);
            double w = size.Width;
            double h = size.Height;

            AceObject info = new AceObject(0, 0, w, h);
            return info;
        }
    } //Draw String
}
