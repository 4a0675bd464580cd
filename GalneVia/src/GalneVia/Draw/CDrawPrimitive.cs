/*
 * Draws lines, arcs, pies, ellipses and rectangles for a CObject onto a Graphics, using the
 * object's X, Y, W and H for position and size. Pens and brushes come from CDrawProperty, which
 * reads the object's own properties, falls back to the document's pen and fill settings, and
 * caches the result on the object. Closed shapes are filled before they are outlined, so the
 * outline stays on top. Each of the two steps is skipped when its FillOn or PenOn flag is false.
 */
using System;
using System.Drawing;

using SelvaNex.AceView;
using GalneVia.Doc;

namespace GalneVia.Draw
{
    class CDrawPrimitive
    {        
        private Document m_document;

        public CDrawPrimitive(Document document)
        {
            m_document = document;           
        }

        /// <summary>
        /// The end point depends on the object type. A horizontal line runs W to the right of X, a
        /// vertical line runs H down from Y, and any other type uses W and H as the absolute end
        /// point. Example: X 10, Y 20, W 110, H 20 on another type draws from (10,20) to (110,20).
        /// </summary>
        public void DrawLine(Graphics g, CObject obj, int device)
        {			                        
			float w = (float)obj.W;
			float h = (float)obj.H;
            float x1 = (float)obj.X;
            float y1 = (float)obj.Y;
			float x2 = w;
			float y2 = h;
			if (obj.Type ==CObject.HORZLINE)
			{
				y2 = y1;
				x2 = x1+w;
			}
			else if (obj.Type == CObject.VERTLINE)
			{
				x2 = x1;
				y2 = y1+h;
			}			            			                    				                   
            // The pen is cached on the object after the first call, so later changes to its pen
            // properties appear only after CDrawProperty.UpdateObjPropertyPen runs.
            Pen pen = CDrawProperty.GetObjPropertyPen(obj, m_document.PenColor, m_document.PenWidth, m_document.PenStyle);
            g.DrawLine(pen, x1, y1, x2, y2);
        }

        /// <summary>
        /// Outlines part of the ellipse bounded by X, Y, W and H. The angles are in degrees,
        /// measured clockwise from the x-axis, as Graphics.DrawArc takes them. A missing angle
        /// property is written back to the object as its default.
        /// </summary>
        public void DrawArc(Graphics g, CObject obj, int device)
        {
            float x = (float)obj.X;
            float y = (float)obj.Y;
            float w = (float)obj.W;
            float h = (float)obj.H;
            float startAngle = (float)CDrawProperty.GetObjPropertyDouble(obj, DocUtil.StartAngle, DocUtil.STARTANGLE);
            float sweepAngle = (float)CDrawProperty.GetObjPropertyDouble(obj, "SweepAngle", DocUtil.SWEEPANGLE);
            Pen pen = CDrawProperty.GetObjPropertyPen(obj, m_document.PenColor, m_document.PenWidth, m_document.PenStyle);
            g.DrawArc(pen, x, y, w, h, startAngle, sweepAngle);
        }

        /// <summary>
        /// Fills and then outlines a pie slice; when both FillOn and PenOn are false, nothing is
        /// drawn.
        /// </summary>
        public void DrawPie(Graphics g, CObject obj, int device)
        {
            float x = (float)obj.X;
            float y = (float)obj.Y;
            float w = (float)obj.W;
            float h = (float)obj.H;
            float startAngle = (float)CDrawProperty.GetObjPropertyDouble(obj, DocUtil.StartAngle, DocUtil.STARTANGLE);
            float sweepAngle = (float)CDrawProperty.GetObjPropertyDouble(obj, DocUtil.SweepAngle, DocUtil.SWEEPANGLE);
            bool fillOn = CDrawProperty.GetObjPropertyBoolean(obj, DocUtil.FillOn,

                m_document.FillOn);

            bool penOn = CDrawProperty.GetObjPropertyBoolean(obj, DocUtil.PenOn,
                m_document.PenOn);

            if (fillOn)
            {
                Brush brush = CDrawProperty.GetObjPropertyBrush(obj, m_document.FillColor);
                g.FillPie(brush, x, y, w, h, startAngle, sweepAngle);
            }

            if (penOn)
            {
                Pen pen = CDrawProperty.GetObjPropertyPen(obj, m_document.PenColor,
                    m_document.PenWidth, m_document.PenStyle);
                g.DrawPie(pen, x, y, w, h, startAngle, sweepAngle);
            }
        }

        /// <summary>
        /// Uses the same fill-then-outline order as DrawPie, over the whole ellipse inside the
        /// bounds.
        /// </summary>
        public void DrawEllipse(Graphics g, CObject obj, int device)
        {
            float x = (float)obj.X;
            float y = (float)obj.Y;
            float w = (float)obj.W;
            float h = (float)obj.H;
            bool fillOn = CDrawProperty.GetObjPropertyBoolean(obj, DocUtil.FillOn,
                m_document.FillOn);

            bool penOn = CDrawProperty.GetObjPropertyBoolean(obj, DocUtil.PenOn,
                m_document.PenOn);

            if (fillOn)
            {
                Brush brush = CDrawProperty.GetObjPropertyBrush(obj, m_document.FillColor);
                g.FillEllipse(brush, x, y, w, h);
            }

            if (penOn)
            {
                Pen pen = CDrawProperty.GetObjPropertyPen(obj, m_document.PenColor,
                    m_document.PenWidth, m_document.PenStyle);
                g.DrawEllipse(pen, x, y, w, h);
            }
        }
       
        /// <summary>
        /// Uses the same order for a rectangle. Here W and H are its width and height, unlike their
        /// end-point meaning in DrawLine's default case.
        /// </summary>
        public void DrawRect(Graphics g, CObject obj, int device)
        {
            float x = (float)obj.X;
            float y = (float)obj.Y;
            float w = (float)obj.W;
            float h = (float)obj.H;
            bool fillOn = CDrawProperty.GetObjPropertyBoolean(obj, DocUtil.FillOn,
                m_document.FillOn);            

            bool penOn = CDrawProperty.GetObjPropertyBoolean(obj, DocUtil.PenOn,
                m_document.PenOn);

            if (fillOn)
            {
                Brush brush = CDrawProperty.GetObjPropertyBrush(obj, m_document.FillColor);
                g.FillRectangle(brush, x, y, w, h);
            }

            if (penOn)
            {
                Pen pen = CDrawProperty.GetObjPropertyPen(obj, m_document.PenColor,
                    m_document.PenWidth, m_document.PenStyle);
                g.DrawRectangle(pen, x, y, w, h);
            }
        }
    }
}
