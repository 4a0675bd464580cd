/*
 * Converts a view document into a plain collection and then into an XML string. exportDoc walks
 * every page and object, turning positions and sizes into fractions of page width and font sizes
 * into document units. Before it does, it stores the page size and unit in static fields that
 * these conversions read. exportStringDoc then writes the unit, the page size as JSON and each
 * page as a JSON array under page_N tags, and strips any sketch sections.
 */
using System;
using Generic.Util;
using SelvaNex.AceView;
using Def;
using CObject = SelvaNex.AceView.CObject;

namespace App.Doc
{
	//-------------------------------------------------------------------
	public class Export
	{
		public static string exportStringDoc(CCollection doc)
		{
			string s = "";
			
			//--- inch
			s += CString.XmlMakeTag("inch", string.Concat(doc.Item("inch")));

			//--- page size
			CSize pageSize = (CSize)doc.Item("pageSize");
			
			CCollection pageSizeColl = new CCollection();
			pageSizeColl.Add("width", "" + pageSize.width);
			pageSizeColl.Add("height", "" + pageSize.height);
			string pageSizeData = CJson.Stringify(pageSizeColl, false);
			s += CString.XmlMakeTag("pageSize", pageSizeData);
			
			//--- pages
			CCollection pages = (CCollection)doc.Item("pages");
			string pagesData = "";
			
			int pageCount = pages.Count;
			for (int i=0; i<pageCount; i++)
			{
				CCollection page = (CCollection)pages.Item(i);
				string pageData = _stringifyPage(page);
				string tag = "page_" + i;
				pagesData += CString.XmlMakeTag(tag, pageData);
			}

			// Removal runs on the joined page text, so sketch sections are dropped from every
			// page.
			pagesData = _removeTag(pagesData, "sketch");
			s += CString.XmlMakeTag("pages", pagesData);
			
			string ret = CString.XmlMakeTag("doc", s);
			return ret;
		}
		
		/// <summary>
		/// Joins the item JSON objects with commas inside brackets, so an empty page gives "[]".
		/// </summary>
		static string _stringifyPage(CCollection page)
		{
			string s = "";
			
			int count = page.Count;
			for (int i=0; i<count; i++)
			{
				CObj item = (CObj)page.Item(i);
				string itemData = _stringifyItem(item);
				if (s != "") { s += ","; }
				s += itemData;
			}
			
			string ret = "[" + s + "]";
			return ret;
		}
		
		static string _stringifyItem(CObj item)
		{
			// An empty entry, such as the null that _exportItem returns for an empty object, is
			// written as "{}".
			if (CString.IsEmpty(item)) { return "{}"; }
			
			CCollection tmp = new CCollection();

			tmp.Add("id", item.id);
			tmp.Add("type", item.type);
			tmp.Add("x", item.x);
			tmp.Add("y", item.y);
			tmp.Add("width", item.width);
			tmp.Add("height", item.height);
			tmp.Add("name", item.name);
			tmp.Add("fieldType", item.fieldType);
			tmp.Add("hint", item.hint);
				
			// Extra entries, such as font settings, are flattened into the same JSON object as
			// strings, alongside the fixed fields.
			CCollection items = item.items;
			int count = items.Count;
			for (int i=0; i<count; i++)
			{
				string key = items.Key(i);
				string value = string.Concat(items.Item(key));
				tmp.Add(key, value);
			}
			
			string s = CJson.Stringify(tmp, false);
			return s;
		}
		
		static string _removeTag(string data, string key)
		{
			string startTag = "<" + key + ">";
			string endTag = "</" + key + ">";
			
			// Each pass cuts from the first start tag through the first end tag, and the loop ends
			// when no start tag remains.
			while(CString.Contains(data, startTag))
			{
				string before = CString.GetPartBefore(data, startTag);
				string after = CString.GetPartAfter(data, endTag);
				data = before + after;
			}
			
			return data;
		}
		
		/// <summary>
		/// These are set by exportDoc and read by _clientToLogic and _pointToLogic, so the
		/// conversions use the values from the most recent exportDoc call.
		/// </summary>
		static CSize _pageSize = null;
		static double _inch = 0;

		public static CCollection exportDoc(Document vdoc)
		{
			CSize pageSize = new CSize(vdoc.PageWidth, vdoc.PageHeight);
			double inch = vdoc.Unit;
			
			_pageSize = pageSize;
			_inch = inch;
			
 			return _exportDoc(vdoc, inch, pageSize);
		}
		
		static CCollection _exportDoc(Document vdoc, double inch, CSize pageSize)
		{
			CCollection pages = _exportPages(vdoc);

			CCollection doc = new CCollection();
			
			doc.Add("inch", inch);
			doc.Add("pageSize", pageSize);
			doc.Add("pages", pages);
				
			return doc;
		}

		static CCollection _exportPages(Document vdoc)
		{
			CCollection pages = new CCollection();
			
			int pageCount = vdoc.PageCount;
			
			for (int i=0; i<pageCount; i++)
			{
				CCollection page = _exportPage(vdoc, i);
				// Pages and items are keyed by their index as a string: "0", "1" and so on.
				pages.Add("" + i, page);
			}
			
			return pages;
		}
		
		static CCollection _exportPage(Document vdoc, int pageIndex)
		{
			// Selecting the page first makes GetObjectCount and GetObject read that page; after an
			// export, the document is left on the last page.
			vdoc.PageIndex = pageIndex;
			int count = vdoc.GetObjectCount();
			CCollection items = new CCollection();
			
			for (int i=0; i<count; i++)
			{
				CObject obj = (CObject)vdoc.GetObject(i);
				CObj item = _exportItem(obj);
				items.Add("" + i, item);
			}
			
			return items;
		}

		static double _pointToLogic(double pt)
		{
			// Converts points to document units; for example, with a unit of 96, a 12 point font
			// gives 96 * 12 / 72 = 16.
			double ret = _inch * (pt / 72);
			return ret;
		}
		
		static double _clientToLogic(double v)
		{
			CSize pageSize = _pageSize;
			double pageWidth = pageSize.width;
			// Every coordinate, height included, is divided by the page width and rounded to 3
			// decimals; for example, x of 150 on a page 600 wide gives 0.25.
			double ret = v / pageWidth;
			int decimals = 3;
			ret = roundTo(ret, decimals);
			return ret;
		}
		
		static double roundTo(double n, int digits = 0) 
		{
			return Math.Round(n, digits);
		}
		//---------------------------------------------------------------
		private static string toFieldType(int type)
		{
			// Only String and Text objects get a field type, and any other type gives "".
			switch((CObject.Types)type)
			{
				case CObject.Types.String : return "text";
				case CObject.Types.Text : return "note";
			}
			
			return "";
		}
		
		private static string toType(int type)
		{
			switch((CObject.Types)type)
			{
				case CObject.Types.String : return "labelstring";
				case CObject.Types.Text : return "labeltext";
			}
			
			return "";
		}
		
		private static CObj _exportItem(CObject obj)
		{
			if (CString.IsEmpty(obj)) { return null; }
			CObj item = new CObj();

			// The object's name serves as both the id and the name.
			item.id = obj.Name;				
			item.type = toType(obj.Type);
			item.x = _clientToLogic(obj.X);
			item.y = _clientToLogic(obj.Y);
			item.width = _clientToLogic(obj.W);
			item.height = _clientToLogic(obj.H);
			item.name = obj.Name;
			item.fieldType = toFieldType(obj.Type);
			item.hint = obj.PropertyExists("FieldHint") ? (string)obj.GetProperty("FieldHint") : "";
			
			string fontName = CString.GetKeyValue(obj.Attrib, "FontName", ";", "=");
			string fontSize = CString.GetKeyValue(obj.Attrib, "FontSize", ";", "=");
			string fontBold = CString.GetKeyValue(obj.Attrib, "FontBold", ";", "=");
			string fontItalic = CString.GetKeyValue(obj.Attrib, "FontItalic", ";", "=");

			string fontWeight = CString.ToBool(fontBold) ? "bold" : "normal";
			string fontStyle = CString.ToBool(fontItalic) ? "italic" : "normal";
			
			// A missing or non-numeric FontSize defaults to 10 points.
			double fontSizeValue = CString.IsNumeric(fontSize) ? CString.ToDouble(fontSize) : 10;
			double fontSizeLogic = _pointToLogic(fontSizeValue);
			
			item.items.Add("font-family", fontName);
			item.items.Add("font-size", fontSizeLogic);
			item.items.Add("font-weight", fontWeight);
			item.items.Add("font-style", fontStyle);
			// The raw point size is kept under fontSize, alongside the converted font-size.
			item.items.Add("fontSize", "" + fontSizeValue);
			if (obj.PropertyExists("LineSpacing"))
			{
				item.items.Add("lineSpacing", (string)obj.GetProperty("LineSpacing"));
			}
			
			return item;
		}
	}
}
