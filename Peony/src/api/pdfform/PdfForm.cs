/*
 * Fills an imported PDF form with the values of one CSV record. GeneratePdfForm takes the first
 * CSV row and reads the page definitions and page size from the sdoc XML. It cuts the row into
 * consecutive slices, one per page, sized by each page's field count. It then imports the PDF into
 * AceReport and draws every field on its page. Field positions are fractions of the page width and
 * are drawn by type: text, note (a wrapped box) or signature (strokes decoded from base64 XML and
 * fitted into the field box). The static fields are set by each GeneratePdfForm call before
 * drawing starts and are read by the drawing helpers.
 */
using System;
using System.Drawing;
using Generic.Util;
using Zentafen.AceReport;
using api.util;
using Generic.Util.Text;
////////////////////////////////////////////////////////////////////////////////
namespace api.pdfform
{
	public class PdfForm
	{
		/// <summary>
		/// These are static, so every call shares them and each call overwrites them.
		/// </summary>
		private static bool _isTrial = false;
		private static SizeF _pageSize;
		private static CCollection _attrMap;
		private static string[] _attrKeys;

		/// <summary>
		/// Maps the field keys fontSize and lineSpacing to attribute names. Any key in _attrKeys
		/// that is not in the map is used as it stands.
		/// </summary>
		private static void _attrSetup() {
			CCollection col = new CCollection();
			col.Add("lineSpacing", "line-spacing");
			col.Add("fontSize", "font-size");
			_attrMap = col;
			string[] attrLst = {"font-family", "font-weight", "font-style", "fontSize", "lineSpacing"};
			_attrKeys = attrLst;
		}
		private static string _getItemAttr(CCollection obj) {
			int len = _attrKeys.Length;
			// Every item starts as left and top aligned, and keys are appended in _attrKeys order.
			// For example, {fontSize:10, font-weight:bold} gives
			// "text-align:left;vertical-align:top;font-weight:bold;font-size:10;".
			string attr = "text-align:left;vertical-align:top;";
			for (int i = 0; i < len; i++) {
				string key = _attrKeys[i];
				if (obj.Exists(key)) {
					string data = "" + obj.Item(key);
					string mapKey = (_attrMap.Exists(key)) ? "" + _attrMap.Item(key) : key;
					attr += mapKey + ":" + data + ";";
				}
			}
			return attr;
		}
		private static double _logicToClient(double v) {
			double pw = _pageSize.Width;
			// Both axes are scaled by the page width, which keeps the field's proportions. For
			// example, 0.5 on a 595-wide page gives 297.5 for x or y.
			double rst = v * pw;
			return rst;
		}
		private static string _removeDQ(string data) {
			// 二重ダブルクォーテーションを単一ダブルクォーテーションに変換
			if (CString.Contains(data, @"""""")) {
				data = CString.Replace(data, @"""""", @"""");
			}
			// ダブルクォーテーションで囲まれている場合
			if (CString.StartWith(data, @"""") && CString.EndWith(data, @"""")) {
				data = CString.GetPartAfter(data, @"""");
				data = CString.RevGetPartBefore(data, @"""");
			}
			return data;
		}


		private static void _drawItem(AceReport control, CCollection obj, string dataItem) {
			// A null value draws nothing. Empty content draws nothing for text, note and
			// signature, and any other field type is ignored.
			if (dataItem == null) return;
			string content = dataItem;
			string type = (string)obj.Item("fieldType");
			double lx = CString.ToDouble("" + obj.Item("x"));
			double ly = CString.ToDouble("" + obj.Item("y"));
			double lwidth = CString.ToDouble("" + obj.Item("width"));
			double lheight = CString.ToDouble("" + obj.Item("height"));
			double px = _logicToClient(lx);
			double py = _logicToClient(ly);
			double pw = _logicToClient(lwidth);
			double ph = _logicToClient(lheight);
			string attr = "";
			switch (type) {
				case "text":
					if (content != "") {
						// Text fields go through CAttr.RemoveWhiteSpaces and are drawn as one
						// string. Note fields keep their spaces because the box text is wrapped at
						// them.
						content = CAttr.RemoveWhiteSpaces(content);
						attr = _getItemAttr(obj);
						control.drawString(px, py, content, attr);
					}
					break;
				case "note":
					if (content != "") {
						attr = _getItemAttr(obj);
						control.drawBoxText(px, py, pw, content, attr);
					}
					break;
				case "hidden":
					break;
				case "signature":
					if (content != "" &&
						CString.Contains(content, "<signature>")
					) {
						// Signature strokes are always drawn 1 wide and black, whatever the
						// field's own attributes are.
						attr = @"line-width:1;line-color:black;";
						AceObject bound = new AceObject(px, py, pw, ph);
						string encData = CString.XmlGet(content, "signature");
						// The signature element holds base64 text, which is decoded as UTF-8 into
						// the sketch XML that Sketch parses.
						string data = CBuffer.Base64StringToUTF8String(encData);
						_drawSignature(control, data, attr, bound);
					}
					break;
			}
		}
		private static void _drawSignature(AceReport control, string data, string attr, AceObject bound) {
			CArray paths = Sketch.sketchMapParse(data, bound);
			// sketchMapParse returns null for empty data, and then nothing is drawn.
			if (paths == null) return;
			int len = paths.Length;
			for (int i = 0; i < len; i++) {
				CArray path = (CArray)paths[i];
				control.drawLines(path, attr);
			}
		}

		private static void _drawPage(AceReport control, CCollection pageDefItems, CArray pageDataItems) {
			if (pageDefItems == null) return;
			if (pageDataItems == null) return;
			int len = pageDataItems.Length;
			// The loop runs over the values, pairing definition i with value i.
			for (int i = 0; i < len; i++) {
				string jsonItem = (string)pageDefItems.Item(i);
				CCollection obj = CJson.Parse(jsonItem);
				// Prefixing "" makes this a string, so only obj can really be null in the check
				// below.
				string dataItem = "" + pageDataItems[i];
				if (obj != null && dataItem != null) {
					dataItem = _removeDQ(dataItem);
					_drawItem(control, obj, dataItem);
				}
			}
			// The trial text is laid along the page diagonal, rising from bottom-left, and centred
			// on it. For a 595 by 842 page with text width 150: the diagonal is about 1031, mx is
			// about 440.5, and thita is about 54.75 degrees. That gives a start of about (254.2,
			// 482.2) and a rotation of about -54.75.
			if (_isTrial) {
				string sTrial = @"Peony Form Filler Trial.";
				string attr = @"font-size:12;font-family:arial;color:red;rotate:%rotate%;line-color:red;border:1;text-align:left;";
				CObject bound = control.getPageSize();
				double sw = control.calcStringWidth(sTrial, attr);
				double sh = Math.Sqrt(bound.width * bound.width + bound.height * bound.height); // 斜線の長さを求める
				double mx = (sh - sw) / 2;
				double thita = Math.Atan(bound.height / bound.width); // ラジアン
				double px = mx * Math.Cos(thita);
				double py = (bound.height) - mx * Math.Sin(thita);
				double rotateAngle = -180 / Math.PI * thita;
				// The rotate placeholder in the attribute string is filled with the computed
				// angle.
				attr = CString.ReplacePlace(attr, "rotate", "" + rotateAngle);
				control.drawRotateString(px, py, sTrial, attr);
			}

		}
		private static void _drawPages(AceReport control, CCollection pages, CArray pages_data) {
			int records = pages.Count;
			for (int i = 0; i < records; i++) {
				CCollection pageDefItems = (CCollection)pages.Item(i);
				// pages and pages_data are built together in GeneratePdfForm, so index i refers to
				// the same page in both.
				CArray pageDataItems = (CArray)pages_data[i];
				// pageIndex is set first so the drawing for this definition lands on page i.
				control.pageIndex = i;
				_drawPage(control, pageDefItems, pageDataItems);
			}
		}

		private static CArray _getPageDataRecord(int startIndex, int itemCount, CArray record) {
			// Missing values are padded with "". For example, startIndex 5 and itemCount 3 on a
			// 6-value record give [record[5], "", ""].
			int len = record.Length - 1;
			CArray rst = new CArray();
			for (int i = 0; i < itemCount; i++) {
				int index = startIndex + i;
				string data = (index > len) ? "" : "" + record[index];
				rst.Push(data);
			}
			return rst;
		}
		public static bool GeneratePdfForm(byte[] bufferPdfForm, string sdoc, string csv, bool isTrial, out byte[] outBuffer) {
			_isTrial = isTrial;
			CArray records = CCsv.Parse(csv);
			// Only the first CSV row is used.
			CArray record = (CArray)records[0];
			string pages = CString.XmlGet(sdoc, "pages");
			string pageSize = CString.XmlGet(sdoc, "pageSize");
			CCollection printSize = CJson.Parse(pageSize);
			int count = api.util.XMLUtil.GetCount(pages, "page");
			CCollection cpages = new CCollection();
			CArray cpages_data = new CArray();
			int start = 0;
			for (int i = 0; i < count; i++) {
				string page = api.util.XMLUtil.GetItem(pages, "page", i);
				CCollection pageItems = CJson.Parse(page);
				int count_items = pageItems.Count;
				CArray page_data = _getPageDataRecord(start, count_items, record);
				cpages.Push(pageItems);
				cpages_data.Push(page_data);
				// Each page's values continue where the previous page's ended.
				start += count_items;
			}
			// The attribute map and the page size must be set before _drawPages reads them, and
			// the page size is only known after import.
			_attrSetup();
			AceReport control = new AceReport();
			control.import(bufferPdfForm);
			_pageSize = control.pageSize;
			_drawPages(control, cpages, cpages_data);
			outBuffer = control.output();
			return true;
		}
	}

	//////////////////////////////////////////////////////////////////////////
	// Sketch
	////////////////////////////////////////////////////////////////////////////
	public class Sketch
	{
		private static CArray _mapPaths(CArray paths, AceObject viewport, AceObject bound) {
			// The paths are rewritten in place and the same array is returned.
			AceObject mapViewport = _mapViewport(viewport, bound);
			int len = paths.Length;
			for (int i = 0; i < len; i++) {
				CArray path = (CArray)paths[i];
				_mapPath(path, viewport, mapViewport);
			}
			return paths;
		}
		private static CArray _mapPath(CArray path, AceObject viewport, AceObject viewport2) {
			int len = path.Length;
			for (int i = 0; i < len; i++) {
				double[] point = (double[])path[i];
				path[i] = _mapPoint(point, viewport, viewport2);
			}
			return path;
		}

		private static double[] _mapPoint(double[] point, AceObject viewport, AceObject viewport2) {
			double x = point[0];
			double y = point[1];
			double x1 = viewport.x;
			double y1 = viewport.y;
			double w1 = viewport.width;
			double h1 = viewport.height;
			double x2 = viewport2.x;
			double y2 = viewport2.y;
			double w2 = viewport2.width;
			double h2 = viewport2.height;
			double xp = x - x1;
			double yp = y - y1;
			// This is a linear map from one rectangle to another. For example, mapping viewport
			// (0,0,100,50) onto (10,20,200,100) takes point (50,25) to (10+200*0.5, 20+100*0.5) =
			// (110,70).
			double xConv = x2 + w2 * (xp / w1);
			double yConv = y2 + h2 * (yp / h1);
			double[] rst = {xConv, yConv};
			return rst;
		}

		/// <summary>
		/// Fits the viewport into bound while keeping its aspect ratio, centring it along the axis
		/// with space to spare.
		/// </summary>
		private static AceObject _mapViewport(AceObject viewport, AceObject bound) {
			double vw = viewport.width;
			double vh = viewport.height;
			double vcx = bound.x;
			double vcy = bound.y;
			double vcw = bound.width;
			double vch = bound.height;
			double px = 0;
			double py, pw, ph;
			double vacw = vcw; // y軸基準の時はx軸
			double vacx = vcx; // y軸基準の時はx軸
			// The first attempt fits the width. For example, a 100 by 50 viewport in a 200 by 200
			// box at (0,0) gives a scale of 2 and ph 100, which is less than 200. The result is
			// (0, 50, 200, 100).
			double attrRatio = vacw / vw;
			ph = vh * attrRatio;
			if (ph < vch) {
				pw = vacw;
				px = vacx;
				py = vcy + (vch - ph) / 2;
			}
			else {
				// When fitting the width would make it too tall, the height is fitted instead and
				// the width is centred.
				attrRatio = vch / vh;
				pw = attrRatio * vw;
				ph = vch;
				px = vcx + (vcw - pw) / 2;
				py = vcy;
			}
			AceObject rst = new AceObject(px, py, pw, ph);
			return rst;
		}

		// $sketchMapParse
		///////////////////////////////////////////////////////////////////////
		public static CArray sketchMapParse(string data, AceObject bound) {
			// The viewport element holds four space-separated integers: x, y, width and height.
			// The path coordinates are scaled from that rectangle into bound.
			if (data == "") return null;
			string spc = " ";
			string viewport = CString.XmlGet(data, "viewport");
			string[] attr = CString.Split(viewport, spc);
			int x = CString.ToInt(attr[0]);
			int y = CString.ToInt(attr[1]);
			int width = CString.ToInt(attr[2]);
			int height = CString.ToInt(attr[3]);
			AceObject viewport2 = new AceObject(x, y, width, height);
			string paths = CString.XmlGet(data, "paths");
			CArray cPaths = _parsePaths(paths);
			return _mapPaths(cPaths, viewport2, bound);
		}
		///////////////////////////////////////////////////////////////////////
		private static CArray _parsePaths(string sPaths) {
			// Path elements are read by index from the paths element.
			string key = "path";
			int len = api.util.XMLUtil.GetCount(sPaths, key);
			CArray rst = new CArray();
			for (int i = 0; i < len; i++) {
				string sPath = api.util.XMLUtil.GetItem(sPaths, key, i);
				CArray path = _parsePath(sPath);
				rst.Push(path);
			}
			return rst;
		}
		///////////////////////////////////////////////////////////////////////
		private static CArray _parsePath(string sPath) {
			// A path is a list of points "x y,x y,...", and each coordinate is parsed as an
			// integer.
			string by1 = "," ;
			string by2 = " " ;
			string[] rows = CString.Split(sPath, by1);
			CArray rst = new CArray();
			int len = rows.Length;
			for (int i = 0; i < len; i++) {
				string row = rows[i];
				string[] cols = CString.Split(row, by2);
				int x = CString.ToInt(cols[0]);
				int y = CString.ToInt(cols[1]);
				double[] pset = {x, y};
				rst.Push(pset);
			}
			return rst;
		}

	}
}
