/*
 * Draws a point array for one object, taking pen, fill and their on/off switches from the object's
 * properties, with the document's values as fallback. A POLYLINE is only stroked as an open line;
 * any other type is filled first and then outlined, so the outline stays on top. Null arrays and
 * arrays with fewer than two points draw nothing.
 */
using System;
using System.Drawing;
using SelvaNex.AceView;
using GalneVia.Doc;

namespace GalneVia.Draw
{
    internal class CCadUtil
    {
        public static void DrawPolygonPointArray(Graphics g, Document document, CObject obj, PointF[] points)
        {
            if (points == null || points.Length < 2)
                return;

            bool penOn = CDrawProperty.GetObjPropertyBoolean(obj, DocUtil.PenOn, document.PenOn);
            Pen pen = CDrawProperty.GetObjPropertyPen(obj, document.PenColor, document.PenWidth, document.PenStyle);

            if (obj.Type == CObject.POLYLINE)
            {
                if (penOn)
                    g.DrawLines(pen, points);
                return;
            }

            if (CDrawProperty.GetObjPropertyBoolean(obj, DocUtil.FillOn, document.FillOn))
                g.FillPolygon(CDrawProperty.GetObjPropertyBrush(obj, document.FillColor), points);

            if (penOn)
                g.DrawPolygon(pen, points);
        }
    }
}
