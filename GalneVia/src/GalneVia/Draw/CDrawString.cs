/*
 * Draws a text object from its cached Font at (X,Y), aligned and turned by its Align and Rotation
 * properties. UpdateObjectProperties builds that Font and the text color, and UpdateObject sets W
 * and H to the measured text size. UpdateObject and DrawString both do nothing until a Font has
 * been stored, so UpdateObjectProperties has to run first.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using SelvaNex.AceView;
using GalneVia.Doc;

namespace GalneVia.Draw
{
    internal class CDrawString
    {
        private Document m_document;

        public CDrawString(Document document)
        {
            m_document = document;
        }

        public void DrawString(Graphics g, CObject obj, int device)
        {
            Font font = (Font)obj.GetMemProperty(DocUtil.Font);
            if (font == null)
                return;

            Brush brush = new SolidBrush(CDrawProperty.GetObjPropertyColor(obj, DocUtil.TextColor, m_document.TextColor));
            int align = CDrawProperty.GetObjPropertyInt(obj, DocUtil.Align, m_document.OP.Align);
            double rotation = CDrawProperty.GetObjPropertyDouble(obj, DocUtil.Rotation, m_document.OP.Rotation);

            StringFormat format = new StringFormat();
            // Left alignment is the StringFormat default; center and right put the middle or the
            // end of the text at X instead of its start.
            if (align == CCDoc.ALIGN_CENTER)
                format.Alignment = StringAlignment.Center;
            else if (align == CCDoc.ALIGN_RIGHT)
                format.Alignment = StringAlignment.Far;

            // The state is saved and restored so the translation and rotation affect only this
            // string; the text turns about (X,Y).
            GraphicsState gs = g.Save();
            g.TranslateTransform((float)obj.X, (float)obj.Y);
            g.RotateTransform((float)rotation);
            g.DrawString(obj.Data, font, brush, 0, 0, format);
            g.Restore(gs);
        }

        public void UpdateObjectProperties(CObject obj)
        {
            CFontManager.UpdateObjectFont(obj, m_document);
            CDrawProperty.UpdateObjPropertyColor(obj, DocUtil.TextColor, m_document.TextColor);
        }

        public void UpdateObject(CObject obj)
        {
            Font font = (Font)obj.GetMemProperty(DocUtil.Font);
            if (font == null)
                return;

            double height;
            // The size comes from CStringCalc, in document units, the same units as X and Y.
            obj.W = CStringCalc.CalcStringSize(obj.Data, font, out height);
            obj.H = height;
        }
    }
}
