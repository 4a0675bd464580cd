/*
 * Gives typed access to a CObject's string properties, each read with a default. A missing key is
 * written back to the object as the default's string form, so the object then records the value
 * that was used. A key that is present is parsed with the default as the fallback. Colors, pens
 * and brushes are also built into System.Drawing objects and cached as in-memory properties. The
 * Get methods return the cached object when present; the Update methods always rebuild it from the
 * stored strings and replace the cache.
 */
using System;
using System.Drawing;

using Generic.Util;
using SelvaNex.AceView;
using GalneVia.Doc;

namespace GalneVia.Draw
{
    class CDrawProperty
    {
        /// <summary>
        /// Example: a missing key with default 3 stores "3" and returns 3. A stored value is passed
        /// to CConv.StringToInteger with the default as its fallback and is never rewritten.
        /// </summary>
        public static int GetObjPropertyInt(CObject obj, string key, int defaultVal)
        {
            if (!obj.PropertyExists(key))
            {
                obj.SetProperty(key, defaultVal.ToString());
                return defaultVal;
            }
                
            return CConv.StringToInteger((string)obj.GetProperty(key), defaultVal);
        }
        
        public static float GetObjPropertyFloat(CObject obj, string key, float defaultVal)
        {
            if (!obj.PropertyExists(key))
            {
                obj.SetProperty(key, defaultVal.ToString());
                return defaultVal;
            }

            return CConv.StringToFloat((string)obj.GetProperty(key), defaultVal);
        }

        public static double GetObjPropertyDouble(CObject obj, string key, double defaultVal)
        {
            if (!obj.PropertyExists(key))
            {
                obj.SetProperty(key, defaultVal.ToString());
                return defaultVal;
            }                            

            return CConv.StringToDouble((string)obj.GetProperty(key), defaultVal);
        }

        /// <summary>
        /// A missing key is stored as bool.ToString, that is "True" or "False".
        /// </summary>
        public static bool GetObjPropertyBoolean(CObject obj, string key, bool defaultVal)
        {
            if (!obj.PropertyExists(key))
            {
                obj.SetProperty(key, defaultVal.ToString());
                return defaultVal;
            }

            return CConv.StringToBoolean((string)obj.GetProperty(key), defaultVal);
        }

        /// <summary>
        /// No parsing here: the stored string is returned as it is.
        /// </summary>
        public static string GetObjPropertyString(CObject obj, string key, string defaultVal)
        {
            if (!obj.PropertyExists(key))
            {
                obj.SetProperty(key, defaultVal);
                return defaultVal;
            }            

            return (string)obj.GetProperty(key);
        }
                                                
        /// <summary>
        /// Returns the cached Color if one exists, so a later change to the string property is not
        /// seen until UpdateObjPropertyColor runs.
        /// </summary>
        public static Color GetObjPropertyColor(CObject obj, string key, Color defaultVal)
        {
            if (obj.MemPropertyExists(key))
                return (Color)obj.GetMemProperty(key);
            
            return UpdateObjPropertyColor(obj, key, defaultVal);
        }

        public static Color UpdateObjPropertyColor(CObject obj, string key, Color defaultVal)
        {
            if (!obj.PropertyExists(key))
            {
                obj.SetProperty(key, ColorToString(defaultVal));
                obj.SetMemProperty(key, defaultVal);
                return defaultVal;
            }
            
            // Parsed colors are always fully opaque, because FromArgb with three values sets alpha
            // to 255. Text that fails to parse leaves zeros, which gives black.
            int[] rgb = StringToColor((string)obj.GetProperty(key));
            Color color = Color.FromArgb(rgb[0], rgb[1], rgb[2]);
            obj.SetMemProperty(key, color);
            return color;
        }

        /// <summary>
        /// Cached under DocUtil.Pen, one pen per object.
        /// </summary>
        public static Pen GetObjPropertyPen(CObject obj, Color docPenColor, double docPenWidth, int docPenStyle)
        {
            string memKey = DocUtil.Pen;
            
            if (obj.MemPropertyExists(memKey))
                return (Pen)obj.GetMemProperty(memKey);
            
            return UpdateObjPropertyPen(obj, docPenColor, docPenWidth, docPenStyle);
        }

        /// <summary>
        /// Reads the color, width and style, storing the document's value on the object for any
        /// that is missing, then replaces the cached pen. The color goes through
        /// UpdateObjPropertyColor, so the cached color is refreshed as well.
        /// </summary>
        public static Pen UpdateObjPropertyPen(CObject obj, Color docPenColor, 
            double docPenWidth, int docPenStyle)
        {
            string memKey = DocUtil.Pen;

            Color color = UpdateObjPropertyColor(obj, DocUtil.PenColor, docPenColor);
            double width = GetObjPropertyDouble(obj, DocUtil.PenWidth, docPenWidth);
            int dashStyle = GetObjPropertyInt(obj, DocUtil.PenStyle, docPenStyle);
            
            Pen stockPen = new Pen(color, (float)width);
            // The stored integer is cast directly to DashStyle, so 0 gives Solid and 1 gives Dash.
            stockPen.DashStyle = (System.Drawing.Drawing2D.DashStyle)dashStyle;
            obj.SetMemProperty(memKey, stockPen);

            return stockPen;
        }

        public static Brush GetObjPropertyBrush(CObject obj, Color docFillColor)
        {
            string memKey = DocUtil.Brush;
            
            if (obj.MemPropertyExists(memKey))
                return (Brush)obj.GetMemProperty(memKey);            
            
            return UpdateObjPropertyBrush(obj, docFillColor);
        }

        /// <summary>
        /// Always a solid brush in the FillColor property's color, cached under DocUtil.Brush.
        /// </summary>
        public static Brush UpdateObjPropertyBrush(CObject obj, Color docFillColor)
        {
            string memKey = DocUtil.Brush;

            Color color = UpdateObjPropertyColor(obj, DocUtil.FillColor, docFillColor);
            SolidBrush stockBrush = new SolidBrush(color);
            obj.SetMemProperty(memKey, stockBrush);

            return stockBrush;
        }        

        /// <summary>
        /// Example: the color (255,128,0) becomes "RGB(255,128,0)", the form that StringToColor
        /// reads. Alpha is dropped.
        /// </summary>
        public static string ColorToString(Color color)
        {
            return "RGB(" + color.R + "," + color.G + "," + color.B+ ")";
        }

        public static Color RGBStringToColor(string rgb)
        {
            int[] intColor = StringToColor(rgb);
            return Color.FromArgb(intColor[0], intColor[1], intColor[2]);
        }

        /// <summary>
        /// Reads the three components in turn from text such as "RGB(255,128,0)". After each one,
        /// the remainder is prefixed with '(' so the next call sees the same shape, and the last
        /// component ends at ')'. Any exception is swallowed, leaving the components not yet read
        /// at 0.
        /// </summary>
        public static int[] StringToColor(string rgb)
        {
            string[] strArr = null;

            int r = 0;
            int g = 0;
            int b = 0;
            
            string strColor = rgb;
            try
            {
                strArr = CString.ParseString(strColor, "(", ",");
                r = CConv.StringToInteger(strArr[0], 0);

                strColor = "(" + strArr[1];
                strArr = CString.ParseString(strColor, "(", ",");
                g = CConv.StringToInteger(strArr[0], 0);

                strColor = "(" + strArr[1];
                strArr = CString.ParseString(strColor, "(", ")");
                b = CConv.StringToInteger(strArr[0], 0);
            }
            catch (Exception exc)
            {
                string exMsg = exc.Message;
            }
            return new int[] { r, g, b };
        }
    }
}
