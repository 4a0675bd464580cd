/*
 * Measures strings with one shared off-screen Graphics set to the document unit, so sizes come
 * back in the same units as object positions. The Graphics is created on first use with
 * CCA.NATIVE_UNIT unless SetNewGraphics has already set one, and each call to SetNewGraphics
 * replaces it. The class lock covers both creation and every measurement.
 */
using System;
using System.Drawing;
using GalneVia.Doc;

namespace GalneVia.Draw
{
    internal class CStringCalc
    {
        private static Graphics m_graphics;

        // measuring graphics whose unit is the document unit (1/unit inch)
        public static void SetNewGraphics(double unit)
        {
            lock (typeof(CStringCalc))
            {
                // The 1x1 bitmap only provides a Graphics to measure with; nothing is drawn on it.
                m_graphics = Graphics.FromImage(new Bitmap(1, 1));
                m_graphics.PageUnit = GraphicsUnit.Inch;
                // A unit of 100 gives a page scale of 0.01, so one world unit is 1/100 inch.
                m_graphics.PageScale = (float)(1 / unit);
            }
        }

        // width and height of s in document units
        public static double CalcStringSize(string s, Font font, out double height)
        {
            if (m_graphics == null)
                SetNewGraphics(CCA.NATIVE_UNIT);

            lock (typeof(CStringCalc))
            {
                SizeF size = m_graphics.MeasureString(s, font);
                height = size.Height;
                return size.Width;
            }
        }
    }
}
