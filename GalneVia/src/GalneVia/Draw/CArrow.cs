/*
 * Draws a line object with optional triangular arrowheads. UpdateObjPropertyArrowPointArrays
 * builds a three-point head from the HeadWidth and HeadLength properties, turns it to the line's
 * angle, and moves its tip onto the start point, the end point or both, as ArrowType asks. It
 * stores the result as the ArrowPointArrayStart and ArrowPointArrayEnd in-memory properties.
 * DrawArrow draws the line and then whichever of those arrays exist, so heads appear only after
 * the update has run. The object's X,Y is the line's first point and W,H its second point, not a
 * size.
 */
using System.Drawing;
using SelvaNex.AceView;

namespace GalneVia.Draw
{
	/// <summary>
	/// Summary description for CArrow.
	/// </summary>
	class CArrow
	{
		private Document m_document;

		// constructor
		public CArrow(Document document)
		{
			m_document=document;
		}

		// draw an arrow
		public void DrawArrow(Graphics g, CObject obj, int device)
		{
			// W and H are read as the end point here, matching UpdateObjPropertyArrowPointArrays.
			float x1=(float)obj.X;
			float y1=(float)obj.Y;
			float x2=(float)obj.W;
			float y2=(float)obj.H;
			
			Pen pen;
			pen=CDrawProperty.GetObjPropertyPen(obj,m_document.PenColor,m_document.PenWidth,m_document.PenStyle);

			g.DrawLine(pen,x1,y1,x2,y2);
			
			// draw the start arrow
			string arrowProperty="ArrowPointArrayStart";
			if(obj.MemPropertyExists(arrowProperty))
			{
				PointF[] polypoints;
				polypoints=(PointF[])obj.GetMemProperty(arrowProperty);
				CCadUtil.DrawPolygonPointArray(g,m_document,obj,polypoints);
			}

			
			// draw the end arrow
			arrowProperty="ArrowPointArrayEnd";
			if(obj.MemPropertyExists(arrowProperty))
			{
				PointF[] polypoints;
				polypoints=(PointF[])obj.GetMemProperty(arrowProperty);
				CCadUtil.DrawPolygonPointArray(g,m_document,obj,polypoints);
			}
			
		}

		//UpdateArrowPointArray
		public void UpdateObjPropertyArrowPointArrays(CObject obj)
		{
			float x1=(float)obj.X;
			float y1=(float)obj.Y;
			float x2=(float)obj.W;
			float y2=(float)obj.H;

			// The head is a triangle with its base on the y axis and its tip at (headLength,
			// headWidth/2); for a length of 10 and a width of 6 the data string is "0,0,10,3,0,6".
			int n=3;
			double[] px=new double[n];
			double[] py=new double[n];
			double[] oper=new double[7];
			
			double headWidth=CDrawProperty.GetObjPropertyDouble(obj,"HeadWidth",
				GalneVia.Doc.CC.ARROW_HEADWIDTH);

			
			double headLength=CDrawProperty.GetObjPropertyDouble(obj,"HeadLength",
				GalneVia.Doc.CC.ARROW_HEADLENGTH);

			int arrowType=CDrawProperty.GetObjPropertyInt(obj,"ArrowType",
				GalneVia.Doc.CC.ARROWTYPE_END);

			px[0]=0;
			py[0]=0;
			
			px[1]=headLength;
			py[1]=headWidth/2;
			
			px[2]=0;
			py[2]=headWidth;

			string polygonData=GalneVia.Util.CStringUtil.DoubleArrayToString2(px,py,",");

			// The angle is in degrees with the y axis pointing down: a line to the right gives 0
			// and a line straight down gives -90.
			double angle=GalneVia.Util.CStringUtil.GetLineAngle(x1,y1,x2,y2);

			// start arrow
			if(arrowType==GalneVia.Doc.CC.ARROWTYPE_START || arrowType==GalneVia.Doc.CC.ARROWTYPE_BOTH)
			{
				// The triangle is rotated about its own tip at scale 1. The offset x1-px[1],
				// y1-py[1], plus the tip added back inside TransformPoint, places the tip exactly
				// on (x1,y1). The start head uses angle+180 so it points back out of the line's
				// first end.
				oper[0]=px[1];
				oper[1]=py[1];
				oper[2]=1;
				oper[3]=1;
				oper[4]=angle+180;
				oper[5] = x1-px[1];
				oper[6] = y1-py[1];

				PointF[] points= 
					GalneVia.Util.CStringUtil.StringToPoints(
					GalneVia.Util.CStringUtil.TransformPolygonToString(polygonData,oper[0],oper[1],oper[2],oper[3],oper[4],oper[5],oper[6],","),",");

				// The array is stored only when the transformed string gave at least one point.
				if(points!=null) obj.SetMemProperty("ArrowPointArrayStart",points);
				
			}

			// end arrow
			if(arrowType==GalneVia.Doc.CC.ARROWTYPE_END || arrowType==GalneVia.Doc.CC.ARROWTYPE_BOTH)
			{
				oper[0]=px[1];
				oper[1]=py[1];
				oper[2]=1;
				oper[3]=1;
				oper[4]=angle;
				oper[5] = x2-px[1];
				oper[6] = y2-py[1];

				PointF[] points= 
					GalneVia.Util.CStringUtil.StringToPoints(
					GalneVia.Util.CStringUtil.TransformPolygonToString(polygonData,oper[0],oper[1],oper[2],oper[3],oper[4],oper[5],oper[6],","),",");

				if(points!=null) obj.SetMemProperty("ArrowPointArrayEnd",points);
				
			}
		}
	}
}
