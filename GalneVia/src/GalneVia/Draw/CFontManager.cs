/*
 * Builds the Font for one object from its font properties, falling back to the document's values,
 * and caches it as the Font in-memory property that text drawing and measuring read. Bold, italic,
 * underline and strikeout are each switched on separately and combined into one style.
 */
using System;
using System.Drawing;
using SelvaNex.AceView;
using GalneVia.Doc;

namespace GalneVia.Draw
{
    internal class CFontManager
    {
        public static void UpdateObjectFont(CObject obj, Document document)
        {
            string name = CDrawProperty.GetObjPropertyString(obj, DocUtil.FontName, document.FontName);
            // Size is in points: for 12 pt with a document Unit of 100, the font below gets
            // 12*100/72 ≈ 16.67 world units.
            double size = CDrawProperty.GetObjPropertyDouble(obj, DocUtil.FontSize, document.FontSize);

            FontStyle style = FontStyle.Regular;
            if (CDrawProperty.GetObjPropertyBoolean(obj, DocUtil.FontBold, document.FontBold))
                style |= FontStyle.Bold;
            if (CDrawProperty.GetObjPropertyBoolean(obj, DocUtil.FontItalic, document.FontItalic))
                style |= FontStyle.Italic;
            if (CDrawProperty.GetObjPropertyBoolean(obj, DocUtil.FontUnderline, document.FontUnderline))
                style |= FontStyle.Underline;
            if (CDrawProperty.GetObjPropertyBoolean(obj, DocUtil.FontStrikeout, document.FontStrikeout))
                style |= FontStyle.Strikeout;

            // the font size is in points, the page is drawn in document units (1/Unit inch)
            Font font = new Font(name, (float)(size * document.Unit / 72), style, GraphicsUnit.World);
            obj.SetMemProperty(DocUtil.Font, font);
        }
    }
}
