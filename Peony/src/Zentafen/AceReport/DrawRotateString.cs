/*
 * Draws a label rotated about its anchor point. It first renders the label unrotated into a PDF
 * form XObject sized to the measured text, then draws that form onto the page under a temporary
 * rotation. Only "rotate" is read here; the rest of attr goes on to DrawString for font, colour
 * and alignment.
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
    public class DrawRotateString
    {
        public static AceObject drawString(PdfDocument document, XGraphics graphics, FontManager fontManager,
            double x, double y, string label, string attr = "")
        {
            string srotate = Generic.Util.CAttr.Get(attr, "rotate", "0"); // the only attr for draw rotate string
            // The angle is in degrees, as RotateAtTransform expects, and defaults to 0 when
            // absent.
            double drotate = Generic.Util.CString.ToDouble(srotate);
            AceObject box = DrawString.calcString(graphics, fontManager, label, attr);
            XForm form = new XForm(document, box.width, box.height);
            XGraphics mgraphics = XGraphics.FromForm(form);
            // The label is drawn at the form's own origin, so the form is placed on the page by
            // its top-left corner.
            int mx = 0; // use local x, y
            int my = 0;
            DrawString.drawString(mgraphics, fontManager, mx, my, label, attr);
            mgraphics.Dispose();

            XGraphics xgraphics = graphics;
            // Saving and restoring the graphics state keeps the rotation from affecting anything
            // drawn later.
            XGraphicsState state = xgraphics.Save();
            xgraphics.RotateAtTransform(drotate, new XPoint(x, y));
            xgraphics.DrawImage(form, x, y);
            xgraphics.Restore(state);

            XFont xf = fontManager.getFont(attr);
            double dh = graphics.MeasureString(label, xf).Height;
            // Only the height of the unrotated text is returned; position and width are zero.
            AceObject info = new AceObject(0, 0, 0, dh);
            return info;
        }

    } //DrawRotateString
}
