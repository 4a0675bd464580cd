/*
 * Rebuilds the document from a design markup string. It first reads the inch value and the page
 * size from the "doc" element, then adds the fields of each "page_i" element. Each page holds a
 * JSON list of field items, and every item becomes one object whose coordinates are scaled by
 * _logicToClient. _pageSize must therefore be set before any page is added. The object count of
 * each page is pushed into _pageFieldCounts, a list of ints in the form Data.Setup accepts.
 */
using SelvaNex.AceView;
using Generic.Util;
using Def;
using api.util;
using App.Util;
using App.Storage;
using CObject = SelvaNex.AceView.CObject;

namespace App.Doc {
	public class Import {
		/// <summary>
		/// Set by importStringDoc and read by _logicToClient for the page width.
		/// </summary>
		private static CSize _pageSize = null;
		private static double _inch = 0; // one inch - separate unit
		private static CArray _pageFieldCounts = null; // CArray

		public static CArray getPageFieldCounts() {
			return _pageFieldCounts;
		}

		public static void importStringDoc(Document vdoc, string data) {
			vdoc.Clear();

			// PageSize<width&height is in logic units>

			string filler_design = CString.XmlGet(data, "filler_design");
			string vdocdata = CString.XmlGet(filler_design, "doc");
			string inch = CString.XmlGet(vdocdata, "inch");
			_inch = CString.ToDouble(inch);

			// Page Width/Height must be set first
			string pageSize = CString.XmlGet(vdocdata, "pageSize");
			CCollection pageSizeColl = CJson.Parse(pageSize);
			string width_s = "" + pageSizeColl.Item("width");
			string height_s = "" + pageSizeColl.Item("height");
			double width = CString.ToDouble(width_s);
			double height = CString.ToDouble(height_s);
			_pageSize = new CSize(width, height);

			string pages = CString.XmlGet(vdocdata, "pages");
			// The number of "page" tags gives n, and pages are then fetched by the names page_0
			// through page_(n-1).
			int n = XMLUtil.GetCount(pages, "page");
			_pageFieldCounts = new CArray();

			for (int i=0; i<n; i++) {
				string pageTag = "page_" + i;
				string page = CString.XmlGet(pages, pageTag);

				// page is JSON text
				CCollection pageColl = CJson.Parse(page);

				// The page index is selected before the objects are added, and StorePage runs
				// after them; the object count read afterwards becomes this page's field count.
				vdoc.PageIndex = i;
				_addPage(vdoc, pageColl);
				vdoc.StorePage();

				int fieldCount = vdoc.GetObjectCount();
				_pageFieldCounts.Push(fieldCount);
			}
		}

		private static void _addPage(Document vdoc, CCollection page) {
			int n = page.Count;
			for (int i=0; i<n; i++) {
				// Each entry of the page list is itself JSON text for one field, so it is parsed a
				// second time.
				string item = (string)page.Item(i);				
				CCollection itemColl = CJson.Parse(item);
				_addItem(vdoc, itemColl);
			}
		}

		private static void _addItem(Document vdoc, CCollection item) {
			CObject o = _toObject(vdoc, item);
            // NewObject builds a detached object, and AddObject creates the stored one from its
            // parts; the field hint and line spacing are not among those parts, so they are copied
            // over afterwards.
            CObject o2 = vdoc.AddObject(o.Name, o.Type, o.X, o.Y, o.W, o.H, o.Data, o.Format, o.Attrib);
			_objectPropertyTransfer(o, o2);
		}

		/// <summary>
		/// Multiplies by the page width, so x = 0.25 on a width of 8.5 gives 2.125; all of x, y, w
		/// and h are scaled by the width, including heights.
		/// </summary>
		private static double _logicToClient(double v) {
			CSize pageSize = _pageSize;
			double page_width = pageSize.width;
			return v * page_width;
		}

		/// <summary>
		/// "text" maps to String, while "note", any other value and null all map to Text.
		/// </summary>
		static private CObject.Types fromFieldType(string fieldType) {
			switch (fieldType) {
				case "text": return CObject.Types.String;
				case "note": return CObject.Types.Text;
				default: return CObject.Types.Text;
			}
		}

		static private CObject _toObject(Document vdoc, CCollection item) {
			string name = "" + item.Item("name");

			// logic unit to client size
			double x = CString.ToDouble("" + item.Item("x"));
			double y = CString.ToDouble("" + item.Item("y"));
			double w = CString.ToDouble("" + item.Item("width"));
			double h = CString.ToDouble("" + item.Item("height"));
			
			double X = _logicToClient(x);
			double Y = _logicToClient(y);
			double W = _logicToClient(w);
			double H = _logicToClient(h);

			int type = (int)fromFieldType((string)item.Item("fieldType"));

				// property
				string font_family = "" + item.Item("font-family");
				string font_weight = "" + item.Item("font-weight");
				string font_style = "" + item.Item("font-style");
				string font_size = "" + item.Item("fontSize");
				// Only the exact strings "bold" and "italic" set the flags to 1.
				int bold = font_weight == "bold" ? 1 : 0;
				int italic = font_style == "italic" ? 1 : 0;

				// The result looks like FontName=Serif;FontSize=12;FontBold=1;FontItalic=0.
				string f = "FontName=" + font_family;
				f = f + ";FontSize=" + font_size;
				f = f + ";FontBold=" + bold;
				f = f + ";FontItalic=" + italic;

				// data
				string data = name;
				string format = "";
				CObject o = vdoc.NewObject(name, type, X, Y, W, H, data, format, f);
				o.Data = data;
				o.SetProperty("FieldHint", (string)item.Item("hint"));
				if (item.Exists("lineSpacing")) {
					o.SetProperty("LineSpacing", (string)item.Item("lineSpacing"));
				}
				return o;
		}

		private static void _objectPropertyTransfer(CObject o, CObject o2) {
			o2.Data = o.Data;
			o2.SetProperty("FieldHint", (string)o.GetProperty("FieldHint"));
			if (o.PropertyExists("LineSpacing")) {
				o2.SetProperty("LineSpacing", (string)o.GetProperty("LineSpacing"));
			}
		}
	}
}
