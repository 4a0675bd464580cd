/*
 * Draws shapes, text and tables into a document and checks the rendered page pixel by pixel. It
 * then round-trips a page through save, export, script and clone, and checks page advance of long
 * text. A document point at x,y appears at pixel x + 50, y + 50.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using SelvaNex.AceView;
using Xunit;

namespace Tests
{
	public class LibraryTests
	{
		/// <summary>
		/// Returns true once any pixel in the w-by-h box at x,y is below 0.5 brightness; an empty
		/// box gives false.
		/// </summary>
		static bool HasInk(Bitmap bmp, int x, int y, int w, int h)
		{
			for (int i = x; i < x + w; i++)
				for (int j = y; j < y + h; j++)
					if (bmp.GetPixel(i, j).GetBrightness() < 0.5) return true;
			return false;
		}

		static byte[] Png(Document doc)
		{
			// Rendering always starts from page 0, and PNG bytes allow an exact byte comparison
			// between documents.
			doc.PageIndex = 0;
			MemoryStream ms = new MemoryStream();
			doc.GetPageBitmap(850).Save(ms, ImageFormat.Png);
			return ms.ToArray();
		}

		// A page of 850 units is drawn 850 pixels wide; the page margin is 50.
		[Fact]
		public void DrawsObjectsAndRendersThePage()
		{
			Document doc = new Document();
			doc.DrawRectangle(100, 100, 200, 100, "FillOn=1;FillColor=RGB(0,0,255)");
			CObject s = doc.DrawString(100, 300, "Hello", "FontSize=20");
			CObject t = doc.DrawTable(100, 400, "a|b;c|d;e|f", "100|150", "BorderOn=1");
			doc.DrawPolyObject(500, 100, 200, 200, "0,0,10,0,10,10,0,10", "", "FillOn=1;FillColor=RGB(255,0,0)");
			Assert.InRange(s.W, 40, 100);
			Assert.Equal(250, t.W, 3);
			// 2 * s.H * 10 / 20 equals s.H, so the three-row table must be taller than the string.
			Assert.True(t.H > 2 * s.H * 10 / 20);

			Bitmap page = doc.GetPageBitmap(850);
			// The 200 by 100 rectangle at 100,100 covers pixels 150 to 350 by 150 to 250, so
			// 250,200 is its centre. The polygon's 200 by 200 box at 500,100 covers 550 to 750 by
			// 150 to 350.
			Assert.Equal(Color.Blue.ToArgb(), page.GetPixel(250, 200).ToArgb());
			Assert.Equal(Color.Red.ToArgb(), page.GetPixel(740, 340).ToArgb());
			Assert.True(HasInk(page, 150, 350, (int)s.W, (int)s.H));
			// Just past the measured width the page stays blank, so W matches the drawn text.
			Assert.False(HasInk(page, 150 + (int)s.W + 5, 350, 100, (int)s.H));
			// The first column is 100 wide, so its border sits at pixel 150 + 100 = 250.
			Assert.True(HasInk(page, 248, 470, 5, 3)); // border between the columns
			// This box straddles 450 + t.H / 3, one third of the way down the table.
			Assert.True(HasInk(page, 160, 450 + (int)(t.H / 3) - 1, 3, 3)); // border between the rows

			doc.StorePage();
			Bitmap print = new Bitmap(850, 1100);
			using (Graphics g = Graphics.FromImage(print))
				doc.PrintPage(g, 0, false, 0, 0);
			Assert.Equal(Color.Blue.ToArgb(), print.GetPixel(250, 200).ToArgb());

			Bitmap one = new Bitmap(100, 100);
			using (Graphics g = Graphics.FromImage(one))
				doc.RenderObject(g, doc.DrawEllipse(0, 0, 100, 100, "FillOn=1;FillColor=RGB(255,0,0)"));
			Assert.Equal(Color.Red.ToArgb(), one.GetPixel(50, 50).ToArgb());
			// Outside the ellipse the bitmap keeps its initial transparent zero, so RenderObject
			// draws no background.
			Assert.Equal(0, one.GetPixel(3, 3).ToArgb());
		}

		[Fact]
		public void SavedDocumentLoadsBackTheSamePage()
		{
			string dir = Path.Combine(Path.GetTempPath(), "library-tests");
			Directory.CreateDirectory(dir);
			string picture = Path.Combine(dir, "picture.png");
			Bitmap bmp = new Bitmap(20, 20);
			using (Graphics g = Graphics.FromImage(bmp)) g.Clear(Color.Green);
			bmp.Save(picture, ImageFormat.Png);

			Document doc = new Document();
			doc.DrawText(0, 0, 200, "a text that wraps over more than one line", "FontBold=1");
			doc.DrawTableRow(300, 0, "x|y|z", "50|50|50", "BorderOn=1");
			doc.DrawPolyObject(0, 100, 100, 100, "0,0,10,0,5,10|0,10,10,10", "FillOn=1|SubType=1", "");
			doc.DrawImage(300, 100, 100, 100, "FileName=" + picture, "");
			doc.StorePage();
			// The reference PNG is taken before saving, and each reload below must match it byte
			// for byte.
			byte[] expected = Png(doc);
			doc.SaveDocument(Path.Combine(dir, "a.avd"));
			doc.SaveScript(Path.Combine(dir, "a.avs"));
			string exported = doc.ExportDocument();
			File.Delete(picture); // the document carries the image

			Document loaded = new Document();
			Assert.True(loaded.LoadDocument(Path.Combine(dir, "a.avd")));
			// Objects keep their drawing order, so index 1 is the table row.
			Assert.Equal(4, loaded.GetObjectCount());
			Assert.Equal("x|y|z", ((CObject)loaded.GetObject(1)).Data);
			Assert.Equal(expected, Png(loaded));

			loaded = new Document();
			Assert.True(loaded.ImportDocument(exported));
			Assert.Equal(expected, Png(loaded));

			loaded = new Document();
			Assert.True(loaded.LoadScript(Path.Combine(dir, "a.avs")));
			Assert.Equal(4, loaded.GetObjectCount());
			Assert.Equal((int)CObject.Types.PolyObject, ((CObject)loaded.GetObject(2)).Type);
		}

		[Fact]
		public void ACloneHoldsTheSameObjectsAndStaysApart()
		{
			Document doc = new Document();
			doc.DrawRectangle(100, 100, 200, 100, "FillOn=1;FillColor=RGB(0,0,255)");
			doc.StorePage();
			doc.PageIndex = 1;
			doc.DrawString(100, 300, "Hello", "FontSize=20");
			Document copy = doc.Clone();
			Assert.Equal(new object[] { 1, 1, "Hello" }, new object[] { copy.PageIndex, copy.GetObjectCount(), ((CObject)copy.GetObject(0)).Data });
			copy.PageIndex = 0;
			Assert.Equal(Color.Blue.ToArgb(), copy.GetPageBitmap(850).GetPixel(250, 200).ToArgb());
			copy.DrawString(100, 500, "Only in the copy", "");
			copy.StorePage();
			doc.PageIndex = 0;
			// The original's page 0 still holds only the rectangle, so adding to the copy did not
			// reach it.
			Assert.Equal(new[] { 1, 2 }, new[] { doc.GetObjectCount(), copy.GetObjectCount() });
		}

		// A page-advance text goes on at the top of the next page; one whose first line passes the page's end starts there.
		[Fact]
		public void PageAdvanceTextGoesOnAtTheTopOfTheNextPage()
		{
			Document doc = new Document();
			string data = "LLLL\nLLLL\nLLLL\nLLLL\nLLLL\nLLLL\nLLLL\nLLLL\nLLLL\nLLLL";
			// At y 940 the text starts at pixel 990, near the page's end. After PageAdvance, the
			// page rendered next shows a line at the top margin, pixel 50.
			CObject t = doc.DrawText(100, 940, 200, data, "PageAdvance=1;FontSize=20");
			// There are ten lines, so H / 10 is the height of one line.
			int lh = (int)t.H / 10;
			doc.PageAdvance(t);
			Assert.True(HasInk(doc.GetPageBitmap(850), 150, 50, 100, lh - 2)); // the first line left is at the page's top

			doc = new Document();
			doc.DrawText(100, 995, 200, data, "PageAdvance=1;FontSize=20");
			// At y 995 the first line would start at pixel 1045, so the strip from 1040 to 1099
			// must stay blank.
			Assert.False(HasInk(doc.GetPageBitmap(850), 150, 1040, 100, 60)); // not one line below the page's end
		}
	}
}
