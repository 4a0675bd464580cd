using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using SelvaNex.AceView;
using Generic.Util;
using CObject = SelvaNex.AceView.CObject;

namespace App.Bulb
{
	// Prints the field values of a filled form onto pre-printed paper: each value at its field's
	// position, in its field's font; no page image, no field numbers.
	public class PrintViewer
	{
		private static Control _owner = null;
		private static List<List<CObject>> _pages = null;	// field objects per page
		private static CArray _dataPages = null;
		private static double _factor = 1;	// document units -> points
		private static double _height = 0;	// page height in points (Mono gives the printer an empty VisibleClipBounds)
		private static int _pageIndex = 0;

		public static void Init(Panel container)
		{
			_owner = container;
		}
		// dataPages[page][object index] = field value
		public static void Print(Document doc, CArray dataPages)
		{
			_pages = _GetPages(doc, dataPages.Length);
			_dataPages = dataPages;
			_factor = 72 / doc.Unit;
			_height = doc.PageHeight * _factor;
			_pageIndex = 0;
			try
			{
				PrintDocument pd = new PrintDocument();
				pd.DocumentName = "Form";
				pd.DefaultPageSettings.PaperSize = new PaperSize("Form", (int)(doc.PageWidth * 100 / doc.Unit), (int)(doc.PageHeight * 100 / doc.Unit));
				pd.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
				pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);
				pd.Print();
			}
			catch (Exception e)
			{
				MessageBox.Show(_owner, "Cannot print: " + e.Message);
			}
		}
		// copies of each page's field objects; the document is left on the page it was on
		private static List<List<CObject>> _GetPages(Document doc, int pageCount)
		{
			List<List<CObject>> pages = new List<List<CObject>>();
			int current = doc.PageIndex;
			for (int i = 0; i < pageCount && i < doc.PageCount; i++)
			{
				doc.PageIndex = i;
				List<CObject> objs = new List<CObject>();
				int n = doc.GetObjectCount();
				for (int j = 0; j < n; j++)
				{
					objs.Add(((CObject)doc.GetObject(j)).ShallowClone());
				}
				pages.Add(objs);
			}
			doc.PageIndex = current;
			return pages;
		}
		private static void pd_PrintPage(object sender, PrintPageEventArgs e)
		{
			Graphics g = e.Graphics;
			// points, fonts in page units: libgdiplus places and sizes printed text in points whatever the units
			g.PageUnit = GraphicsUnit.Point;
			if (_pageIndex < _pages.Count)
			{
				List<CObject> objs = _pages[_pageIndex];
				CArray page = (CArray)_dataPages[_pageIndex];
				for (int j = 0; j < objs.Count; j++)
				{
					string v = $"{page[j]}";
					if (v == "") continue;
					_DrawField(g, objs[j], v);
				}
			}
			_pageIndex++;
			e.HasMorePages = _pageIndex < _pages.Count;
		}
		private static void _DrawField(Graphics g, CObject o, string v)
		{
			string fontName = CAttr.GetKeyValue(o.Attrib, "FontName");
			double fontSize = CString.ToDouble(CAttr.GetKeyValue(o.Attrib, "FontSize"));
			FontStyle style = FontStyle.Regular;
			if (CString.ToBool(CAttr.GetKeyValue(o.Attrib, "FontBold"))) style |= FontStyle.Bold;
			if (CString.ToBool(CAttr.GetKeyValue(o.Attrib, "FontItalic"))) style |= FontStyle.Italic;
			if (fontName == "") fontName = "Arial";
			if (fontSize <= 0) fontSize = 10;
			float x = (float)(o.X * _factor);
			float y = (float)(o.Y * _factor);
			using (Font font = new Font(fontName, (float)fontSize, style, GraphicsUnit.World))
			{
				if (o.Type == (int)CObject.Types.Text)
				{
					// a note wraps within its field's width
					RectangleF r = new RectangleF(x, y, (float)(o.W * _factor), (float)_height - y);
					g.DrawString(v, font, Brushes.Black, r);
				}
				else
				{
					g.DrawString(v, font, Brushes.Black, x, y);
				}
			}
		}
	}
}
