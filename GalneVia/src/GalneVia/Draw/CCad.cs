/*
 * Draws polyline, polygon and poly objects and caches their computed points as in-memory
 * properties on each object. Polyline points are read straight from obj.Data. Polygon points come
 * from GetPolygonDoubleArray, which, depending on TransformType, fits the Data shape into the
 * object's rectangle, returns it as parsed, or scales, rotates and moves it using the RefX1/RefY1,
 * ObjX1/ObjY1, ObjectScale and Rotation properties. A poly object holds several shapes split on
 * "|": UpdateSubObjectsForPolyObject turns them into sub objects under secSubObject of its
 * omAttrib, and DrawPolyObject draws each one through DrawPolygon. The Get methods compute points
 * on first use; the Update methods recompute and overwrite them.
 */
using System;
using System.Drawing;

using SelvaNex.AceView;

namespace GalneVia.Draw
{
	/// <summary>
	/// Summary description for CCad.
	/// </summary>
	class CCad
	{
		private Document m_document;
		/// <summary>
		/// Exposed through clsArrow, so arrow drawing shares this class's Document.
		/// </summary>
		private CArrow m_clsArrow;

		// constructor
		public CCad(Document document)
		{
			m_document=document;
			m_clsArrow=new CArrow(m_document);
		}

		public CArrow clsArrow
		{
			get{return m_clsArrow;}
		}

		public void DrawLines(Graphics g, CObject obj, int device)
		{
			// Uses the cached PointArray, or parses Data on first use; nothing is drawn when no
			// points result.
			PointF[] polypoints=GetObjectPointArray(obj);
			if(polypoints==null) return;
			
			Pen pen=CDrawProperty.GetObjPropertyPen(obj,m_document.PenColor,m_document.PenWidth,m_document.PenStyle);

			g.DrawLines(pen, polypoints);
		}

		public void DrawPolygon(Graphics g, CObject obj, int device)
		{
			// Null or short arrays are left to DrawPolygonPointArray, which draws nothing for
			// fewer than two points.
			PointF[] polypoints=GetObjPropertyPolygonPointArray(obj);
			CCadUtil.DrawPolygonPointArray(g,m_document,obj,polypoints);
		}

		public void DrawPolyObject(Graphics g, CObject obj, int device)
		{
			OM.CObjectMaster om=obj.omAttrib;
			
			// The sub objects counted here are the ones UpdateSubObjectsForPolyObject added under
			// this keyword and section.
			int subObjCount=om.GetKeywordCount("namObject","secSubObject");
			CObject subObj;

			for(int i=0;i<subObjCount;++i)
			{
				subObj=(CObject)om.GetKeywordValue("namObject","secSubObject",i);
				DrawPolygon(g,subObj,device);
			}
		}

		/// <summary>
		/// Data holds one point list per sub object, separated by "|". Format holds per-sub-object
		/// attributes in the same order, each merged over the object's own attributes.
		/// </summary>
		public void UpdateSubObjectsForPolyObject(CObject obj)
		{
			string attrib=obj.Attrib;
			string data=obj.Data;
			string format=obj.Format;

			double x=obj.X;
			double y=obj.Y;
			double w=obj.W;
			double h=obj.H;

			string[] datas=GalneVia.Util.CStringUtil.StringToStringArray(data,"|");
			if(datas.Length==0) return;

			string[] subformats=GalneVia.Util.CStringUtil.StringToStringArray(format,"|");
			if(subformats.Length==0) return;

			string mergedattribs=attrib;

			// In target-rect mode, which is also the default when TransformType is missing, the
			// object is switched to rotation mode with explicit scale and reference values. The
			// combined box of all sub shapes is then fitted to the object's rectangle as a whole,
			// instead of each shape being stretched to it separately.
			if(GalneVia.Doc.DocUtil.GetAttribInt(attrib,"TransformType",GalneVia.Doc.CC.TRANSFORM_TARGETRECT)==GalneVia.Doc.CC.TRANSFORM_TARGETRECT)
			{
				// set transformtype to transform
				mergedattribs=GalneVia.Util.CStringUtil.MergeAttrib(mergedattribs,
					 	"TransformType"+"="+(GalneVia.Doc.CC.TRANSFORM_ROTATION).ToString());

				// calculate and append transform parameters

				// reference point ref1 should be set to topleft corner
				// scaleX=(obj.w/boundingrect.w)

				double[] b=GalneVia.Util.CStringUtil.GetPolyObjectBoundingRect(data,"|",",");
				if(b==null) return;

				// Example: a combined box from (10,20) to (60,45) measures 50 by 25, so with w=100
				// and h=50 both scales are 2. A zero extent is set to 1 so flat shapes don't
				// divide by zero.
				double boundrw=b[2]-b[0];
				double boundrh=b[3]-b[1];
				if(boundrw==0) boundrw=1;
				if(boundrh==0) boundrh=1;

				double scalex=w/boundrw;
				double scaley=h/boundrh;

				if(GalneVia.Doc.DocUtil.GetAttribBoolean(attrib,"KeepAspectRatio",m_document.OP.KeepAspectRatio))
					scaley=scalex;

				// RefX1/RefY1 is the box's top-left corner and ObjX1/ObjY1 the object position;
				// GetPolygonDoubleArray uses them so the box's top-left corner lands on (x,y).
				string transform="";
				transform+=("ObjectScaleX"+"="+scalex.ToString());
				transform+=(";"+"ObjectScaleY"+"="+scaley.ToString());
				transform+=(";"+"RefX1"+"="+b[0].ToString());
				transform+=(";"+"RefY1"+"="+b[1].ToString());
				transform+=(";"+"ObjX1"+"="+x.ToString());
				transform+=(";"+"ObjY1"+"="+y.ToString());

				mergedattribs=GalneVia.Util.CStringUtil.MergeAttrib(mergedattribs,transform);
			}

			int objecttype=CObject.POLYGON;
			int subObjectType=0;
			// This value starts as the merged object attributes and carries over between
			// iterations. With three shapes and two format entries, the third shape reuses the
			// second entry's merged format.
			string mergedsubformat=mergedattribs;

			// update all sub objects
			for(int i=0;i<datas.Length;++i)
			{
				if(i<subformats.Length) 
				{
					mergedsubformat=GalneVia.Util.CStringUtil.MergeAttrib(mergedattribs,subformats[i]);
				}

				// A SubType other than polygon or polyline keeps the type chosen for the previous
				// shape, starting from POLYGON.
				subObjectType=GalneVia.Doc.DocUtil.GetAttribInt(mergedsubformat,"SubType",GalneVia.Doc.CC.SUBTYPE_POLYGON);
				if(subObjectType==GalneVia.Doc.CC.SUBTYPE_POLYGON) objecttype=CObject.POLYGON;
				else if(subObjectType==GalneVia.Doc.CC.SUBTYPE_POLYLINE) objecttype=CObject.POLYLINE;

				// make up the subobject name
				string name="obj_"+i.ToString();
				CObject newSubObject=new CObject(name,objecttype,x,y,w,h,
						datas[i],"",mergedsubformat);


				obj.omAttrib.AddKeyword("namObject", "secSubObject", name,
						newSubObject);

				// Points are computed right after the sub object is added; then its pen and brush
				// are resolved from its merged attributes, with the document's values as fallback.
				UpdateObjPropertyPolygonPointArray(newSubObject);

				// set pen and brush according to global attributes and subattributes
				CDrawProperty.UpdateObjPropertyPen(newSubObject,m_document.PenColor,m_document.PenWidth,m_document.PenStyle);

				CDrawProperty.UpdateObjPropertyBrush(newSubObject,m_document.FillColor);

			}

		}

		public PointF[] GetObjectPointArray(CObject obj)
		{
			string propertyName="PointArray";
			
			if(!obj.MemPropertyExists(propertyName))
				return UpdateObjectPointArray(obj);
			return (PointF[])obj.GetMemProperty(propertyName);
		}

		public PointF[] UpdateObjectPointArray(CObject obj)
		{
			string propertyName="PointArray";

			string pointDatas=obj.Data;
			string delimiter=",";
			// A comma anywhere selects comma as the separator, otherwise space is used, so both
			// "0,0,10,10" and "0 0 10 10" parse.
			if(pointDatas.IndexOf(delimiter)<0) delimiter=" ";
			
			PointF[] polypoints= 
				GalneVia.Util.CStringUtil.StringToPoints(
				pointDatas,delimiter);

			if(polypoints==null) return null;
			obj.SetMemProperty(propertyName,polypoints);
			return polypoints;
		}

		public PointF[] GetObjPropertyPolygonPointArray(CObject obj)
		{
			string propertyName="PolygonPointArray";
			
			if(!obj.MemPropertyExists(propertyName))
				return UpdateObjPropertyPolygonPointArray(obj);
			return (PointF[])obj.GetMemProperty(propertyName);
		}

		/// <summary>
		/// Recomputes from the current Data and properties and overwrites the cached array; returns
		/// null without touching the cache when no points result.
		/// </summary>
		public PointF[] UpdateObjPropertyPolygonPointArray(CObject obj)
		{
			string propertyName="PolygonPointArray";

			double[] newpoints=GetPolygonDoubleArray(obj);
			if(newpoints==null) return null;

			PointF[] polypoints = GalneVia.Util.CStringUtil.DoubleArrayToPointArray(newpoints);

			if(polypoints==null) return null;
			obj.SetMemProperty(propertyName,polypoints);
			return polypoints;
		}

		// we can get the double array in 3 steps
		// 1. simple translate and scale
		// 2. translate only
		// 3. rotate, scale, and translate
		public double[] GetPolygonDoubleArray(CObject obj)
		{
			double[] newpoints=null;

			// if transform type =0, resize translate scale
			// if transform type =1, move, translate
			// if transform type =2, transform transform scale rotate
			int transformType=CDrawProperty.GetObjPropertyInt(obj,"TransformType",
				GalneVia.Doc.CC.TRANSFORM_TARGETRECT);

			bool keepRatio=CDrawProperty.GetObjPropertyBoolean(obj,"KeepAspectRatio",
				m_document.OP.KeepAspectRatio);

			double x=obj.X;
			double y=obj.Y;
			double w=obj.W;
			double h=obj.H;

			string pointDatas=obj.Data;
			
			// TRANSFORM_TARGETRECT fits the shape's box into (x,y,w,h). TRANSFORM_ORIGINAL passes
			// 0 for w and h, for which Transform returns the parsed numbers unchanged, so x and y
			// are not applied. Any other value leaves newpoints null.
			if(transformType==GalneVia.Doc.CC.TRANSFORM_TARGETRECT)
			{
				// 1. simple translate and scale
				newpoints=GalneVia.Util.CStringUtil.Transform(pointDatas,x,y,w,h,keepRatio);
			}
			else if(transformType==GalneVia.Doc.CC.TRANSFORM_ORIGINAL)
			{
				// 2. translate only
				newpoints=GalneVia.Util.CStringUtil.Transform(pointDatas,x,y,0,0,keepRatio);
			}
			else if(transformType==GalneVia.Doc.CC.TRANSFORM_ROTATION)
			{
				// 3. rotate, scale, and translate
				string delimiter=",";
				if(pointDatas.IndexOf(delimiter)<0) delimiter=" ";
			
				// convert string to array
				newpoints=GalneVia.Util.CStringUtil.StringToDoubleArray(pointDatas,delimiter);
				if(newpoints==null) return null;

				double rotationParam=CDrawProperty.GetObjPropertyDouble(obj,
					"Rotation",m_document.OP.Rotation);

				double scaleParamX=CDrawProperty.GetObjPropertyDouble(obj,
					"ObjectScaleX",1);
				
				double scaleParamY=CDrawProperty.GetObjPropertyDouble(obj,
					"ObjectScaleY",1);
				
				// check aspect ration
				if(keepRatio) scaleParamY=scaleParamX;

				double refX=CDrawProperty.GetObjPropertyDouble(obj,
					"RefX1",0);

				double refY=CDrawProperty.GetObjPropertyDouble(obj,
					"RefY1",0);

				double objX=CDrawProperty.GetObjPropertyDouble(obj,
					"ObjX1",0);
				
				double objY=CDrawProperty.GetObjPropertyDouble(obj,
					"ObjY1",0);

				// Example: scale 2, reference (10,20) and object point (100,50) give offsets
				// (20,40) and a translation of (80,10). The reference point therefore maps to
				// 80+2*10=100 and 10+2*20=50, and rotation turns the shape about that scaled
				// reference point.
				double translateParamX=scaleParamX*refX;
				double translateParamY=scaleParamY*refY;

				double translateX=objX-translateParamX;
				double translateY=objY-translateParamY;
						
				newpoints=GalneVia.Util.CStringUtil.TransformPolygonArrayToArray(newpoints,
					translateParamX,translateParamY,scaleParamX,scaleParamY,
					rotationParam,translateX,translateY,delimiter);
			}

			return newpoints;
		}
	}
}
