/*
 * Static helpers for the program's text formats: attribute strings such as
 * "name=value;name=value", token-separated lists, and coordinate strings such as "x1,y1,x2,y2"
 * separated by commas or spaces. Almost all parsing builds on ParseString1, which splits at the
 * first occurrence of a token; the list, attribute and number converters layer on it, and the
 * number parsers return a default instead of throwing. The geometry helpers compute bounding
 * boxes, fit a shape into a rectangle, and scale, rotate and move points, keeping a flat x,y,x,y
 * order throughout. Rotation angles are in degrees with the y axis pointing down.
 */
using System;
using System.Text;
using System.Collections.Specialized;
using System.Drawing;

namespace GalneVia.Util
{
	internal class CStringUtil
	{
		//==========================================================
		// strings
		//==========================================================
		//-- replace s1 with s2
		public static string ReplaceString(string s, string s1, string s2)
		{
			// Every occurrence of s1 is replaced; StringBuilder.Replace throws when s1 is empty.
			StringBuilder sb = new StringBuilder(s) ;
			sb.Replace(s1, s2) ;
			return sb.ToString() ;
		}

		//==========================================================
		// splits s at the first occurrence of token and returns
		// { text before token, text after token }.
		// if token is not found, returns { "", s }
		//==========================================================
		public static string[] ParseString1(string s, string token)
		{
			string s1 = "" ;
			string s2 = s ;
			int index = s.IndexOf(token) ;
			if (index >= 0)
			{	
				// Example: ("a=b;c", "=") gives {"a", "b;c"}. A token at index 0 gives {"", rest},
				// which looks like the not-found case except that the token has been removed from
				// the second part.
				if (index > 0)
					s1 = s.Substring(0, index)  ;				
				s2 = s.Substring(index+token.Length) ;
			}
			return new string[] {s1, s2} ;
		}

		//==========================================================
		// a version of the above where the remaining string (if any)
		// is returned in an out param instead of within the returned
		// string array. 
		// NB: this should be the preferred way going forward
		//==========================================================
		public static string ParseString1(string str, string token, out string remain)
		{
			// Example: ("k=v", "=") returns "k" and sets remain to "v".
			string[] arr = ParseString1(str, token) ;
			remain = arr[1] ;
			return arr[0] ;
		}

		//==========================================================
		public static string[] ParseString(string s, string token1, string token2)
		{
			// Returns the text between the first token1 and the next token2, plus the rest:
			// ("a=1;b=2", "=", ";") gives {"1", "b=2"}. When token1 is missing, the search for
			// token2 runs over the whole string.
			string[] arr1 = ParseString1(s, token1) ;
			return ParseString1(arr1[1], token2) ;
		}

		//==========================================================
		//== combines the functionality of the two functions above
		//== plus obtains the remaining string in an out param instead
		//== of in the returned string array
		//==========================================================
		public static string ParseString(string str, string token1, string token2, out string remain)
		{
			string[] arr = ParseString(str, token1, token2) ;
			remain = arr[1] ;
			return arr[0] ;
		}

		//==========================================================
		//-- returns all characters after str=
		public static string GetAttribValue(string attrib, string prop)
		{
			return GetAttribValue(attrib, prop, "=", ";") ;
		}

		//==========================================================
		public static string GetAttribValue(string attrib, string prop, string token1, string token2)
		{
			string s1, s2, s5 ;
			string s ;
			int len1 ;

			s5 = "" ;
			// An empty attribute string gives "".
			if (attrib.Length == 0) return s5 ;
			len1 = token1.Length ;
			// The sentinels give the first name a token2 before it and the last value a token2
			// after it, so every entry looks the same to the loop below.
			s1 = token2 + attrib + token2;		// add sentinels at start and end
			if (s1.IndexOf(prop) < 0) return s5 ;

			// Example: "FillColor=red;Color=blue" with prop "Color" becomes
			// ";FillColor=red;Color=blue;". The first hit lies inside "FillColor": the text before
			// it, ";Fill", doesn't end with ";", so the search goes on in "=red;Color=blue;". The
			// next hit has "=red;" before it and "=blue;" after it, so the loop stops and the
			// value "blue" is taken.
			while (s1.IndexOf(prop) >= 0)
			{
				s = ParseString1(s1, prop)[0].Trim() ;	// text before prop ends an item: "Color" is not the tail of "FillColor"
				s2 = ParseString1(s1, prop)[1] ;
				s1 = s2.Trim() ;			// remove whitespace encap
				// A hit counts only when the text before it ends with token2 and the text after it
				// starts with token1. Spaces around the name are tolerated because both sides are
				// trimmed.
				if (s.EndsWith(token2) && s1.Length > len1 && s1.Substring(0, len1).CompareTo(token1) == 0)
					break ; 
				if (s1.IndexOf(prop) < 0) return s5 ;
			}
			
			// The value ends at the next token2; when it contains a quote, the text between the
			// first two quotes is returned instead.
			s = ParseString(s1, token1, token2)[0] ;
			if (s.IndexOf("\"") >= 0) 
				s = ParseString(s, "\"", "\"")[0];
			return s.Trim() ;		// remove whitespace encap
		}

		//==========================================================
		//== attrib1, attrib2 are of format [name1]=(value1);[name2]=(value2)
		//== returns attrib1 merged with attrib2 where if the same name is 
		//== seen in both attributes, the value of attrib2 overrides attrib1
		//==========================================================
		public static string MergeAttrib(string attrib1, string attrib2)
		{
			// Example: "A=1;B=2" merged with "B=3;C=4" keeps "A=1;", drops B because attrib2 names
			// it, and appends attrib2 as it stands, giving "A=1;B=3;C=4". Entries with an empty
			// name, such as the one produced by a trailing ";", are dropped, so an empty attrib1
			// returns attrib2 alone.
			StringCollection attrList1 = new StringCollection() ;
			StringCollection valList1 = new StringCollection() ;
			GetAttribList(attrib1, ";", "=",  attrList1, valList1) ;

			StringCollection attrNameList2 = GetAttribNameList(attrib2, ";", "=") ;

			string mergedAttrib = "" ;
			int i ;
			string key ;
			for (i=0; i < attrList1.Count; i++)
			{
				key = attrList1[i] ;
				if (key.Length > 0 && !attrNameList2.Contains(key))
					mergedAttrib += key + "=" + valList1[i] + ";" ;
			}
			mergedAttrib += attrib2;

			return mergedAttrib ;
		}

		//==========================================================
		public static int GetTokenCount(string data, string token)
		{
			// Counts non-overlapping occurrences from left to right: "a,b,,c" with "," gives 3.
			string s = data ;
			int count = 0 ;
			while (s.IndexOf(token) >= 0)
			{
				count++ ;
				s = ParseString1(s, token)[1] ;
			}
			return count ;
		}

		//==========================================================
		public static String[] StringToStringArray(string data, string token)
		{
			// The token is appended so the last piece is counted too: n tokens give n+1 pieces,
			// and empty pieces are kept. "a,,b" gives {"a","","b"} and "" gives one empty element.
			string s = data + token ;
			int count = GetTokenCount(s, token) ;
			string[] arr = new String[count];
			string [] temp ;
			for (int i=0; s.IndexOf(token) >=0 && i < count; i++)
			{
				temp = ParseString1(s, token) ;
				s = temp[1] ;
				arr[i] = temp[0] ;
			}
			return arr ;
		}

		//==========================================================
		public static StringCollection StringToList(string sIn, string token)
		{
			StringCollection sc = new StringCollection() ;
			string[] arr ;

			// Same splitting as StringToStringArray, into a collection: "a;b;" gives "a", "b" and
			// "".
			string s = sIn + token;
			while (s.IndexOf(token) >=0)
			{
				arr = ParseString1(s, token) ;
				sc.Add(arr[0]) ;
				s = arr[1] ;
			}

			return sc;
		}

		//==========================================================
		public static string ListToString(StringCollection cIn, string token)
		{
			// Joins with the token between items and none at the end: {"a","b"} with ";" gives
			// "a;b".
			string s = "" ;
			int len = cIn.Count ;
			for (int i=0; i < len; i++)
			{
				s += cIn[i] ;
				if (i != len-1)
					s += token ;
			}
			return s;
		}

		//==========================================================
		public static StringCollection GetAttribNameList(string attrib, string token1, string token2)
		{
			// Names are trimmed. An entry without token2 yields an empty name, because
			// ParseString1 then puts the whole entry in the second part.
			string[] arr ;
			StringCollection propList = StringToList(attrib, token1) ;
			StringCollection nameList = new StringCollection() ;
			for (int i=0; i < propList.Count; i++)
			{
				arr = ParseString1(propList[i], token2) ;
				if (arr.Length > 0)
					nameList.Add(arr[0].Trim()) ;
			}
			return nameList ;
		}

		//==========================================================
		public static StringCollection GetAttribValueList(string attrib, string token1, string token2)
		{
			// Values are trimmed; an entry without token2 contributes the whole entry as its
			// value.
			string[] arr ;
			StringCollection propList = StringToList(attrib, token1) ;
			StringCollection valueList = new StringCollection() ;
			for (int i=0; i < propList.Count; i++)
			{
				arr = ParseString1(propList[i], token2) ;
				if (arr.Length > 0)
					valueList.Add(arr[1].Trim()) ;
			}
			return valueList ;
		}

		//==========================================================
		public static void GetAttribList(string attrib, string token1, string token2,
									StringCollection list1, StringCollection list2)
		{
			// Appends to the lists passed in without clearing them, keeping each name and its
			// value at the same index.
			string[] arr ;
			StringCollection propList = StringToList(attrib, token1) ;
			for (int i=0; i < propList.Count; i++)
			{
				arr = ParseString1(propList[i], token2) ;
				if (arr.Length > 0)
				{
					list1.Add(arr[0].Trim()) ;
					list2.Add(arr[1].Trim()) ;
				}
			}
		}

		//==========================================================
		public static int GetIndexInList(StringCollection cIn, string name)
		{
			// Returns the first index whose string compares equal to name, or -1 if none does.
			int index = -1 ;
			for (int i=0; i < cIn.Count; i++)
				if (cIn[i].CompareTo(name) == 0)
				{
					index = i ;
					break ;
				}
			return index ;
		}

		//==========================================================
		//== for split attrib where retrieving list string we know the 
		//== item index, item string = sIn, token, index
		//==========================================================
		public static string GetStringItem(string sIn, string token, int index)
		{
			// Example: ("a;b;c", ";", 1) gives "b"; an index outside the list gives "".
			string item = "" ;
			StringCollection cIn = StringToList(sIn, token) ;
			int len = cIn.Count ;
			if (len > 0 && index >= 0 && index <= len-1)
				item = cIn[index] ;
			return item ;
		}

		//==========================================================
		//== for retrieving item from list where item is not known:
		//== attrib is split into propertyList and valueList
		//== property = AttribItem("fillcolor", ":", "=")
		//==========================================================
		public static string GetAttribItem(string attrib, string prop_token, string value_token, string itemName)
		{
			// Looks up the trimmed name exactly and returns the first match's trimmed value, or ""
			// when the name is absent; unlike GetAttribValue it does not strip quotes.
			StringCollection attrNameList = new StringCollection() ;
			StringCollection attrValList = new StringCollection() ;
			GetAttribList(attrib, prop_token, value_token, attrNameList, attrValList) ;
			int index = GetIndexInList(attrNameList, itemName) ;
			if (index < 0) return "" ;
			return attrValList[index] ;
		}

		//==========================================================
		public static bool IsAttribItemPresent(string attrib, string prop_token, string value_token, string itemName)
		{
			StringCollection attrNameList = GetAttribNameList(attrib, prop_token, value_token) ;
			int index = GetIndexInList(attrNameList, itemName) ;
			if (index < 0) return false ;
			return true ;
		}

		//==========================================================
		//== sIn= [keyword1=val1 ] [keyword2=val2] ... (keyword3=val3]
		//== token1 = " ", token2 = "=", token3 = "]"
		//==========================================================
		public static void StringToList2(string sIn, string token1, string token2, string token3,
										StringCollection nameList, StringCollection valueList)
		{
			string[] arr, arr2 ;
			string s = sIn ;
			// Each entry is the text after the next token1 up to the following token3, split at
			// its first token2. With token1 "[", token2 "=" and token3 "]", "[a=1] [b=2]" gives
			// the names a and b and the values 1 and 2. The loop stops once token1 or token3 no
			// longer appears.
			while (s.IndexOf(token1) >= 0 && s.IndexOf(token3) >= 0)
			{
				arr = ParseString(s, token1, token3) ;
				s = arr[1] ;

				arr2 = ParseString1(arr[0], token2) ;
				string keyword = arr2[0] ;
				string val = arr2[1] ;

				nameList.Add(keyword.Trim()) ;
				valueList.Add(val.Trim()) ;
			}
		}

		//==========================================================
		public static System.Collections.Specialized.StringCollection CloneStringCollection(StringCollection c)
		{
			StringCollection outC = new StringCollection() ;
			for (int i=0; i < c.Count; i++)
				outC.Add(c[i]) ;
			return outC ;
		}

		//==========================================================
		//-- convert from keywordList, valList, to "[keyword=val] [keyword=val]"
		//==========================================================
		public static string ListToAttrib(StringCollection keywordList, StringCollection valueList, 
										  string prop_token, string value_token)
		{
			// Example: names {a,b} and values {1,2} with ";" and "=" give "a=1;b=2", with no
			// trailing separator; valueList must be at least as long as keywordList.
			string attrib = "" ;

			int len = keywordList.Count ;
			for (int i=0; i < len; i++)
			{
				if (i != len-1)
					attrib += keywordList[i] + value_token + valueList[i] + prop_token ;
				else
					attrib += keywordList[i] + value_token + valueList[i] ;
			}
			return attrib ;
		}

		//==========================================================
		//-- put a C# ArrayList (1 dimensional of string) into a String Collection
		//==========================================================
		public static StringCollection ObjectListToStringList(System.Collections.ArrayList aList)
		{
			// Each element is cast to string, so a non-string element throws InvalidCastException.
			StringCollection bList = new StringCollection() ;
			for (int i=0; i < aList.Count; i++)
				bList.Add((string)aList[i]) ;
			return bList ;
		}

		//==========================================================
		//== Given a string of coordinates in the format 
		//== "x1, y1, x2, y2,...xn, yn" (also allow for the delimiter to be
		//== either the "," or the " " (a space).
		//== then we transform the shape defined by the coordinates 
		//== to target (x,y) and width/height
		//== Return value includes the given x, y as first point and the
		//== given width/height as the second point
		//==========================================================
		public static double[] Transform(string data, double x, double y, double w, double h, bool keepAspect)
		{
			//============================
			// get properties
			//============================
			string token = "," ;
			// A comma anywhere selects comma as the separator, otherwise space is used.
			if (data.IndexOf(token) < 0) token = " " ;
			double[] tempArr = StringArrayToDoubleArray(StringToStringArray(data, token)) ;
			// Fewer than 3 numbers give null. With an odd count, the last number is left out of
			// the point list: 5 numbers make 2 points.
			if (tempArr.Length < 3) return null ;
			int count = tempArr.Length / 2 ;
			if (2*count > tempArr.Length) return null ;
			if (count == 0) return null ;
			// With w and h both 0, the parsed numbers are returned as they are, without moving
			// them to x,y.
			if (w==0 && h==0) return tempArr ;

			//============================
			// get X-Y array, x is even index, y is odd index
			//============================
			double[] xArr = new double[count] ;
			double[] yArr = new double[count] ;
			for (int i=0; i < count; i++)
			{
				xArr[i] = tempArr[2*i] ;
				yArr[i] = tempArr[2*i+1] ;
			}

			//============================
			// get bounding rect
			//============================
			double[] p = GetBoundingRect(xArr, yArr, count) ;
			double x1 = p[0], y1 = p[1], x2 = p[2], y2 = p[3] ;
			double wOld = x2-x1 ;
			double hOld = y2-y1 ;
			// A shape whose points all coincide has no extent and gives null.
			if (wOld == 0 && hOld == 0) return null ;

			//============================
			// compute transforms
			//============================
			double ax = 0, ay = 0 ;
			// With keepAspect, the scale comes from the width when it is nonzero, else from the
			// height: a horizontal line "0,0,10,0" fitted to w=20 scales both axes by 2. Without
			// keepAspect, a zero width or height gives null.
			if (keepAspect)
			{
				if (wOld != 0)
				{
					ax = w/wOld ;
					ay = ax ;
				}
				else if (hOld != 0)
				{
					ay = h/hOld ;
					ax = ay ;
				}
			}
			else
			{
				if (wOld == 0 || hOld == 0) return null ;
				ax = w/wOld ;
				ay = h/hOld ;
			}

			//============================
			// apply transform
			//============================
			double[] result = new double[2*count] ;
			double xx, yy ;
			for (int i = 0; i < count ; i++)
			{
				// The box's top-left corner maps to (x,y): points (10,10) and (20,30) fitted to
				// x=0, y=0, w=5, h=10 scale by 0.5 on both axes and become (0,0) and (5,10).
				xx = x + (xArr[i]-x1)*ax ;
				yy = y + (yArr[i]-y1)*ay ;
				result[2*i] = xx ;
				result[2*i+1] = yy ;
			}
			return result ;
		}

		//==========================================================
		public static double[] StringToDoubleArray(string data, string token)
		{
			return StringArrayToDoubleArray(StringToStringArray(data, token)) ;
		}

		//==========================================================
		public static double[] StringArrayToDoubleArray(String[] strArray)
		{
			// An empty array gives null, and each element that fails to parse becomes 0.0, so
			// "1,,3" gives {1,0,3}.
			int length = strArray.Length ;
			if (length == 0) return null ;
			double[] dblArray = new double[length] ;
			for (int i=0; i < length; i++)
				dblArray[i] = StringToDouble(strArray[i], 0.0) ;
			return dblArray ;
		}

		//==========================================================
		public static float[] StringToFloatArray(string data, string token)
		{
			return StringArrayToFloatArray(StringToStringArray(data, token)) ;
		}

		//==========================================================
		public static float[] StringArrayToFloatArray(String[] strArray)
		{
			// Same rules as the double version: an empty array gives null and unparsable elements
			// become 0.
			int length = strArray.Length ;
			if (length == 0) return null ;
			float[] floatArray = new float[length] ;
			for (int i=0; i < length; i++)
				floatArray[i] = StringToFloat(strArray[i], 0F) ;
			return floatArray ;
		}

		//==========================================================
		public static int[] StringToIntArray(string data, string token)
		{
			return StringArrayToIntArray(StringToStringArray(data, token)) ;
		}

		//==========================================================
		public static int[] StringArrayToIntArray(String[] strArray)
		{
			// Unparsable elements become 0; Convert.ToInt32 also rejects decimals, so "2.5"
			// becomes 0.
			int length = strArray.Length ;
			if (length == 0) return null ;
			int[] intArray = new int[length] ;
			for (int i=0; i < length; i++)
				intArray[i] = StringToInteger(strArray[i], 0) ;
			return intArray ;
		}

		//==========================================================
		public static PointF[] StringToPoints(string data, string token)
		{
			return StringArrayToPoints(StringToStringArray(data, token)) ;
		}

		//==========================================================
		//== NOTE: strArray must have even numner of members
		//==========================================================
		public static PointF[] StringArrayToPoints(String[] strArray)
		{
			// Numbers are paired as x,y and an odd trailing number is dropped; fewer than two
			// numbers give null.
			int length = strArray.Length/2 ;
			if (length == 0) return null ;
			PointF[] arr = new PointF[length] ;
			float x, y ;
			for (int i=0; i < length; i++)
			{
				x = StringToFloat(strArray[2*i], 0F) ;
				y = StringToFloat(strArray[2*i+1], 0F) ;
				arr[i] = new PointF(x, y) ;
			}
			return arr ;
		}

		//==========================================================
		// these functions assume invalid arg checking done at caller level
		//==========================================================
		public static double StringToDouble(string strValue, double defaultVal)
		{
			try
			{
				return Convert.ToDouble(strValue) ;
			}
			catch (Exception ex)
			{
				string s = ex.Message ;
				_  = s ;
			}
			return defaultVal ;
		}

		//==========================================================
		public static float StringToFloat(string strValue, float defaultVal)
		{
			try
			{
				return (float)Convert.ToDouble(strValue) ;
			}
			catch (Exception ex)
			{
				string s = ex.Message ;
				_  = s ;
			}
			return defaultVal ;
		}

		//==========================================================
		public static int StringToInteger(string strValue, int defaultVal)
		{
			try
			{
				return Convert.ToInt32(strValue) ;
			}
			catch (Exception ex)
			{
				string s = ex.Message ;
				_  = s ;
			}
			return defaultVal ;
		}

		//==========================================================
		//== returns xmin, ymin, xmax, ymax acording to given extents
		//==========================================================
		public static double[] GetBoundingRect(double[] xp, double[] yp, int npoints) 
		{
			double xmin, ymin, xmax, ymax ;
			int i ;
			// The first point seeds the extremes, so npoints must be at least 1, and only the
			// first npoints entries are examined.
			xmin = xp[0] ;
			ymin = yp[0] ;
			xmax = xp[0] ;
			ymax = yp[0] ;
			for (i=0; i < npoints; i++)
			{
				if (xp[i] < xmin) xmin = xp[i] ;
				if (yp[i] < ymin) ymin = yp[i] ;
				if (xp[i] > xmax) xmax = xp[i] ;
				if (yp[i] > ymax) ymax = yp[i] ;
			}
			return new double[4] { xmin, ymin, xmax, ymax} ;
		}

		//==========================================================
		//== an array of numbers [x1, y1, x2, y2, x3, y3 ...], get a 
		//== bounding rect from these points where Array.Length = 2*n
		//== returns [ xmin, ymin, xmax, ymax ]
		//==========================================================
		public static double[] GetBoundingRect(double[] p) 
		{
			//---------------------
			int len = p.Length ;
			// Fewer than 3 numbers give null, so a single point such as "5,5" has no bounding
			// rectangle; an odd trailing number is ignored.
			if (len < 3) return null ;
			int npoints = len / 2 ;
			if (2*npoints > len) return null ;
			if (npoints == 0) return null ;
			//---------------------

			double xmin, ymin, xmax, ymax ;
			double x, y ;
			xmin = p[0] ;
			ymin = p[1] ;
			xmax = p[0] ;
			ymax = p[1] ;

			for (int i=0; i < npoints; i++)
			{
				x = p[2*i] ;
				y = p[2*i+1] ;
				if (x < xmin) xmin = x ;
				if (y < ymin) ymin = y ;
				if (x > xmax) xmax = x ;
				if (y > ymax) ymax = y ;
			}
			return new double[4] { xmin, ymin, xmax, ymax} ;
		}

		//==========================================================
		public static double[] GetBoundingRect(string data, string token)
		{
			return GetBoundingRect(StringToDoubleArray(data, token)) ;
		}

		//==========================================================
		public static double[] GetPolyObjectBoundingRect(string data, string token_subobject, string token_pointarray)
		{
			// Unites the boxes of all "|"-separated parts and skips parts whose box is null:
			// "0,0,10,10|5,5,20,8" gives {0,0,20,10}. When no part has a box, the result is
			// {0,0,0,0}.
			string[] subObjectData = StringToStringArray(data, token_subobject) ;
			if (subObjectData.Length == 0) return null ;

			double[] coordsExtent = null ;
			double topX = 0.0, topY = 0.0, botX = 0.0, botY = 0.0 ;
			bool first = true ;

			for (int i=0; i < subObjectData.Length; i++)
			{
				coordsExtent = GetBoundingRect(subObjectData[i], token_pointarray) ;
				if (coordsExtent != null && first)
				{
					first = false ;
					topX = coordsExtent[0] ;
					topY = coordsExtent[1] ;
					botX = coordsExtent[2] ;
					botY = coordsExtent[3] ;
				}
				else if (coordsExtent != null)
				{
					if (topX > coordsExtent[0]) topX = coordsExtent[0] ;
					if (topY > coordsExtent[1]) topY = coordsExtent[1] ;
					if (botX < coordsExtent[2]) botX = coordsExtent[2] ;
					if (botY < coordsExtent[3]) botY = coordsExtent[3] ;
				}
			}

			//--return [topX, topY, botX, botY]
			return new double[] {topX, topY, botX, botY} ;
		}

		//==========================================================
		//-- p is in x1, y1, x2, y2, ... format
		//-- returns update p with transformed points
		//==========================================================
		public static double[] TransformPolygonArrayToArray(double[] p,
															double currentX, double currentY, 
															double objectScaleX, double objectScaleY,
															double objectRotation, 
															double objectTranslationX, double objectTranslationY,
															string token) 
		{
			// Points are overwritten in p itself, and the same array is returned; an odd trailing
			// number is left untouched.
			if (p == null) return null ;
			double[] xytrans ;
			int npoints = p.Length/2 ;
			if (npoints == 0) return null ;
			for (int i=0; i < npoints; i++)
			{
				xytrans = TransformPoint(p[2*i], p[2*i+1], currentX, currentY, 
										objectScaleX, objectScaleY, objectRotation, objectTranslationX, objectTranslationY) ;
				p[2*i]   = xytrans[0] ;
				p[2*i+1] = xytrans[1] ;
			}
			return p ;
		}

		//==========================================================
		public static double[] TransformPoint(double x1, double y1,
											double currentX, double currentY, 
											double objectScaleX, double objectScaleY,
											double objectRotation, 
											double objectTranslationX, double objectTranslationY) 
		{
			double ptangle ;
			// The point is first scaled about the origin. With a rotation, the scaled point is
			// then turned about (currentX,currentY) by objectRotation degrees and moved by the
			// translation; without one, currentX and currentY play no part. Example: a scaled
			// point 10 units right of the center, turned by 90, ends 10 units above it (y
			// smaller), before the translation is added.
			double x = objectScaleX * x1 ;
			double y = objectScaleY * y1 ;
			if (objectRotation != 0)
			{
				//-----------------------------------------------------
				double dz=0.0, dr = 0.0 ;
				double x__ = x - currentX ;
				double y__ = y - currentY ;
				double temp_x__=x__ ;
				double temp_y__=y__ ;

				if (temp_x__ < 0.0) temp_x__ = (-temp_x__) ;
				if (temp_y__ < 0.0) temp_y__ = (-temp_y__) ;
				dz = Math.Sqrt(x__ * x__ + y__ * y__) ;
				// Offsets with a horizontal size under 1e-6 take ±90 degrees directly, avoiding a
				// division by almost zero; a point below the center, with positive y__, gets -90.
				if(temp_x__ < 1.0E-6) {
					if(y__ > 0) {
						ptangle = -(Math.PI/2.0) ;
					} else {
						ptangle = (Math.PI/2.0) ;
					}
				} else {
					ptangle = Math.Atan(temp_y__ / temp_x__) ;
					if(x__>=0 && y__<=0) {
					} else if(x__<=0 && y__<=0) {
						ptangle = Math.PI - ptangle ;
					} else if(x__<=0 && y__>=0) {
						ptangle = Math.PI + ptangle ;
					} else if(x__>=0 && y__>=0) {
						ptangle = -ptangle ;
					} 
				}
			
				ptangle = ptangle + Math.PI*objectRotation/180.0 ;
				dr = dz * Math.Cos(ptangle) ;
				dz = -dz* Math.Sin(ptangle) ;
				x = objectTranslationX + currentX + dr ;
				y = objectTranslationY + currentY + dz ;
				//-----------------------------------------------------
			}
			else
			{
				x = objectTranslationX + x ;
				y = objectTranslationY + y ;
			}

			return new double[2] { x, y } ;
		}

		//==========================================================
		public static PointF[] DoubleArrayToPointArray(double[] dblArray)
		{
			// Numbers are paired as x,y with an odd trailing number dropped; fewer than two
			// numbers give null.
			int length = dblArray.Length/2 ;
			if (length == 0) return null ;
			PointF[] arr = new PointF[length] ;
			float x, y ;
			for (int i=0; i < length; i++)
			{
				x = (float) dblArray[2*i] ;
				y = (float) dblArray[2*i+1] ;
				arr[i] = new PointF(x, y) ;
			}
			return arr ;
		}

		//==========================================================
		public static double GetLineAngle(double x1, double y1, double x2, double y2)
		{
			// Returns degrees with the y axis pointing down: (0,0) to (10,0) gives 0, (0,0) to
			// (0,10) gives -90, and (0,0) to (-10,0) gives 180; a zero-length line gives 90.
			double angle = 0.0 ;
			double xx = x2 - x1 ;
			double yy = y2 - y1 ;
			double cx = xx ;
			double cy = yy ;
			if(cx < 0.0) cx = -cx;
			if(cy < 0.0) cy = -cy;
			if(cx < 1.0E-6) {
				if(yy > 0) { 
					angle = -(Math.PI/2.0);
				} else {
					angle = (Math.PI/2.0) ;
				}
			} else {
				angle = Math.Atan(cy / cx) ;
				if(xx>=0 && yy<=0) {
				} else if(xx<=0 && yy<=0) {
					angle = Math.PI - angle ;
				} else if(xx<=0 && yy>=0) {
					angle = Math.PI + angle ;
				} else if(xx>=0 && yy>=0) {
					angle = -angle ;
				} 
			}
			angle = 180.0 * angle / Math.PI;
			return angle ;
		}

		//==========================================================
		public static string DoubleArrayToString2(double[] x, double[] y, string token)
		{
			// Interleaves the two arrays: x {0,10,0} and y {0,3,6} give "0,0,10,3,0,6". Arrays of
			// different lengths give "".
			string s = "";
			if (x.Length != y.Length) return s ;
			for (int i=0; i < x.Length; i++)
			{
				s += x[i] + token + y[i] ;
				if (i != x.Length-1) s += token ;
			}
			return s ;
		}

		//==========================================================
		public static string TransformPolygonToString(string data,
											double currentX, double currentY, 
											double objectScaleX, double objectScaleY,
											double objectRotation, 
											double objectTranslationX, double objectTranslationY,
											string token)
		{
			// Parses data, transforms each x,y pair with TransformPoint and writes the results
			// back in the same format; data with fewer than two numbers gives "".
			string s = "";
			double[] xytrans;
			double[] xyarray = StringToDoubleArray(data, token) ;
			if (xyarray == null) return s ;
			int npoints = xyarray.Length/2 ;
			if (npoints == 0) return s ;
			for (int i=0; i < npoints; i++)
			{
				xytrans = TransformPoint(xyarray[2*i], xyarray[2*i+1], currentX, currentY, 
										 objectScaleX, objectScaleY, objectRotation, objectTranslationX, objectTranslationY) ;
				s += xytrans[0] + token +  xytrans[1] ;
				if (i != npoints-1) s += token ;
			}
			return s;
		}

		//==========================================================
		//== the comma separated values of tagkey inside tag are paired
		//== with the comma separated names in attribkeys:
		//== values "a,b" with attribkeys "k1,k2" => k1=a;k2=b
		//==========================================================
		public static string ConvertTagToAttrib(string tag, string tagkey, 
												string attribkeys, string token1, string token2)
		{
			//-----------------------------
			string attrib = "" ;
			if (tag.Length == 0) return attrib ;

			//-----------------------------
			string tagvalsStr = GetAttribValue(tag, tagkey, token1, token2) ;
			// The values of tagkey are read with GetAttribValue using token1 and token2, then
			// split on commas. Pairing stops at the shorter list: values "a,b,c" with keys "k1,k2"
			// give "k1=a;k2=b".
			string[] tagvalsArr = StringToStringArray(tagvalsStr, ",") ;
			string[] attribkeysArr = StringToStringArray(attribkeys, ",") ;

			//-----------------------------
			int count = attribkeysArr.Length ;
			if (tagvalsArr.Length < count)
				count = tagvalsArr.Length ;

			for (int i=0; i < count; i++)
			{
				attrib += attribkeysArr[i] + "=" + tagvalsArr[i] ;
				if (i != count-1) attrib += ";" ;
			}

			return attrib ;
		}

		//==========================================================
		//--- given bounding rect, x1, y1, x2, y2, is x, y in this rect?
		//==========================================================
		public static bool IsPointInsideRect(double x, double y, 
											double x1, double y1,
											double x2, double y2)
		{
			// Edges count as inside, and the corners must be given as (x1,y1) ≤ (x2,y2); with
			// reversed corners no point is inside.
			if (x >= x1 && x <= x2 && y >= y1 && y <= y2)
				return true ;
			return false ;
		}
	}
}
