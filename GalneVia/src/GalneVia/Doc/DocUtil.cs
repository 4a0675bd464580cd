/*
 * Helpers for attribute strings of delimited property/value items. Two methods split such a string
 * into parallel property and value lists and write each pair into a CObjectMaster, one adding
 * keywords and the other setting their values. One method finds an unused "objectN" name. The
 * GetAttrib family looks up one item using ";" between items and "=" between name and value, then
 * converts it. In that family an empty lookup result counts as absent.
 */
using System;
using System.Collections.Specialized;

namespace GalneVia.Doc
{
	internal class DocUtil : CC
	{
		public static void OMAddKeywords(GalneVia.OM.CObjectMaster om,string name,string section,string attrib,string propToken,string valueToken)
		{
			StringCollection colProp = new StringCollection();
			StringCollection colValue = new StringCollection();
			// GetAttribList fills colProp and colValue side by side, and the loop reads both with
			// the same index, so the i-th value belongs to the i-th property.
			GalneVia.Util.CStringUtil.GetAttribList(attrib,propToken,valueToken,colProp,colValue);
			int size = colProp.Count;
			string prop;
			string value;
			for(int i=0;i<size;i++)
			{
				prop = colProp[i];
				value = colValue[i];
				om.AddKeyword(name,section,prop,value);
			}
		}
		public static void OMSetKeywords(GalneVia.OM.CObjectMaster om,string name,string section,string attrib,string propToken,string valueToken)
		{
			StringCollection colProp = new StringCollection();
			StringCollection colValue = new StringCollection();
			GalneVia.Util.CStringUtil.GetAttribList(attrib,propToken,valueToken,colProp,colValue);
			int size = colProp.Count;
			string prop;
			string value;
			for(int i=0;i<size;i++)
			{
				prop = colProp[i];
				value = colValue[i];
				om.SetKeywordValue(name,section,prop,value);
			}
		}
		/// <summary>
		/// A null master gives "". Otherwise names are tried in the order object0, object1, and so
		/// on until IsObjectPresent is false. For example, if object0 and object1 exist, the result
		/// is "object2".
		/// </summary>
		public static string OMGetUniqueName(GalneVia.OM.CObjectMaster om)
		{
			if(om==null)
				return "";
			int i = 0;
			string name = "object"+i;
			while(om.IsObjectPresent(name))
			{
				i++;
				name = "object"+i;
			}
			return name;
		}
		public static string GetAttribItem(string attrib,string itemName)
		{
			return GalneVia.Util.CStringUtil.GetAttribItem(attrib,";","=",itemName);
		}
		public static int GetAttribInt(string attrib,string itemName)
		{
			string str = GetAttribItem(attrib,itemName);
			// An empty result maps to 0. Any other text goes to Convert.ToInt32, which throws on
			// text that is not an integer.
			if(str=="")
				return 0;
			return Convert.ToInt32(str);
		}
		public static double GetAttribDouble(string attrib,string itemName)
		{
			string str = GetAttribItem(attrib,itemName);
			if(str=="")
				return 0;
			return Convert.ToDouble(str);
		}
		public static bool GetAttribBoolean(string attrib,string itemName)
		{
			string str = GetAttribItem(attrib,itemName);
			if(str=="")
				return false;
			// "0" and "1" are mapped directly. Other text is lower-cased and passed to
			// Convert.ToBoolean, which throws unless the text reads true or false.
			if(str=="0")
				return false;
			if(str=="1")
				return true;
			str=str.ToLower();
			return Convert.ToBoolean(str);
		}
		public static string GetAttribString(string attrib,string itemName,string defaultValue)
		{
			string str = GetAttribItem(attrib,itemName);
			if(str=="")
				return defaultValue;
			return str;
		}
		/// <summary>
		/// The defaulted overloads return defaultValue on an empty result and also pass it to the
		/// CConv conversion, so parsing is left to CConv.
		/// </summary>
		public static int GetAttribInt(string attrib,string itemName,int defaultValue)
		{
			string str = GetAttribItem(attrib,itemName);
			if(str=="")
				return defaultValue;
			return Generic.Util.CConv.StringToInteger(str,defaultValue);
		}
		public static double GetAttribDouble(string attrib,string itemName,double defaultValue)
		{
			string str = GetAttribItem(attrib,itemName);
			if(str=="")
				return defaultValue;
			return Generic.Util.CConv.StringToDouble(str,defaultValue);
		}
		public static bool GetAttribBoolean(string attrib,string itemName,bool defaultValue)
		{
			string str = GetAttribItem(attrib,itemName);
			if(str=="")
				return defaultValue;
			if(str=="0")
				return false;
			if(str=="1")
				return true;
			str=str.ToLower();
			return Generic.Util.CConv.StringToBoolean(str,defaultValue);
		}
	}
}
