/*
 * Checks the outputs of a filled form: PDF export and preview, printing, opening the data CSV and
 * opening the data folder. Each test fills the sample form and calls the handler by name. It then
 * reads the command line the harness logged, or inspects the PDF or the drawn page by counting
 * matching pixels.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using Generic.Util;
using Xunit;

namespace Tests
{
	public class OutputTests
	{
		// The sample form opened for filling, both fields filled.
		static AppHarness _Filled()
		{
			// The caller owns the returned harness and must dispose it.
			AppHarness app = new AppHarness(AppHarness.Cancel);
			App.Action.Open.openFiller(CBuffer.UTF8ToBase64("Sample"), false);
			System.Windows.Forms.Control.ControlCollection cells = app.Get<System.Windows.Forms.Panel>("gridContainer").Controls;
			cells["txt_0"].Text = "Alice";
			cells["txt_1"].Text = "A remark long enough to wrap";
			return app;
		}

		// Pixels of a page image (72 dpi: one pixel a point) within r that match.
		static int _Count(Bitmap b, Rectangle r, Func<Color, bool> match)
		{
			int n = 0;
			for (int x = r.Left; x < r.Right; x++)
				for (int y = r.Top; y < r.Bottom; y++)
					if (match(b.GetPixel(x, y))) n++;
			return n;
		}

		/// <summary>
		/// Blue is ignored, so dark blue text also counts as dark; the alpha test skips nearly
		/// transparent pixels.
		/// </summary>
		static bool Dark(Color c) { return c.A > 128 && c.R < 128 && c.G < 128; }

		[Fact]
		public void ExportPdfWritesTheNextFreeNameWithTrialNoticeAndSelectsIt()
		{
			string log = AppHarness.StubLog();
			string downloads = Path.Combine(AppHarness.Home, "Downloads");
			// The folder is emptied and an empty Sample.pdf is placed in it, so the export must
			// choose Sample (1).pdf.
			if (Directory.Exists(downloads)) Directory.Delete(downloads, true);
			Directory.CreateDirectory(downloads);
			File.WriteAllText(Path.Combine(downloads, "Sample.pdf"), "");
			using (AppHarness app = _Filled())
			{
				app.Call("_exportPdf_", false);
				string pdf = Path.Combine(downloads, "Sample (1).pdf");
				Assert.StartsWith("explorer.exe select " + pdf + " | file", AppHarness.ReadLog(log));
				CCollection pages;
				// The exported PDF is read back as page images keyed by the page index as text.
				Assert.True(App.Bulb.PdfControl.PdfToImages(pdf, out pages));
				Bitmap page = (Bitmap)pages.Item("0");
				Assert.True(_Count(page, new Rectangle(153, 126, 30, 10), Dark) > 10);	// "Alice" in the Name box
				Assert.True(_Count(page, new Rectangle(0, 0, 612, 792), c => c.R > 200 && c.G < 100) > 10);	// the red trial notice
			}
		}

		[Fact]
		public void PreviewHandsTheFilledPdfToExplorerToOpen()
		{
			string log = AppHarness.StubLog();
			using (AppHarness app = _Filled())
			{
				app.Call("_preview");
				// The file name may carry a number in parentheses, and the logged size must be at
				// least one byte.
				Assert.Matches(@"^explorer\.exe /.*/Downloads/Sample( \(\d+\))?\.pdf \| file: .* [1-9]\d* bytes", AppHarness.ReadLog(log));
			}
		}

		[Fact]
		public void PrintDrawsOnlyTheValuesAtTheirFields()
		{
			// No printer here: the page is drawn below as the printer would draw it.
			Environment.SetEnvironmentVariable("CUPS_SERVER", "/nonexistent");
			using (AppHarness app = _Filled())
			{
				app.Call("_print_");
				Bitmap b = new Bitmap(612, 792);
				b.SetResolution(72, 72);
				using (Graphics g = Graphics.FromImage(b))
				{
					g.Clear(Color.White);
					// The page handler is private and static, so it is called through reflection.
					// Its page bounds are 850 by 1100 hundredths of an inch, a Letter page that
					// matches the 612 by 792 bitmap at 72 dpi.
					typeof(App.Bulb.PrintViewer).GetMethod("pd_PrintPage", BindingFlags.NonPublic | BindingFlags.Static)
						.Invoke(null, new object[] { null, new PrintPageEventArgs(g, Rectangle.Empty, new Rectangle(0, 0, 850, 1100), null) });
				}
				int name = _Count(b, new Rectangle(150, 122, 40, 16), Dark), note = _Count(b, new Rectangle(150, 180, 150, 40), Dark);
				Assert.True(name > 10 && note > 10);
				Assert.Equal(name + note, _Count(b, new Rectangle(0, 0, 612, 792), Dark));	// no page image, labels or numbers
			}
		}

		[Fact]
		public void OpenDataCsvAsksForASaveFirstThenHandsTheCsvToExcel()
		{
			string log = AppHarness.StubLog();
			using (AppHarness app = _Filled())
			{
				string csv = Path.Combine(AppHarness.DataFolder, "Sample.csv");
				// The CSV is removed first so the first _excel call reaches the missing-file
				// message; _save_ then writes the file for the second call.
				File.Delete(csv);
				app.Call("_excel");
				Assert.Contains("No form data CSV found. Please save form data first.", app.Messages);
				app.Call("_save_");
				app.Call("_excel");
				Assert.StartsWith("excel.exe " + csv + " | file", AppHarness.ReadLog(log));
			}
		}

		[Fact]
		public void DataFolderMenuHandsTheDataFolderToExplorer()
		{
			string log = AppHarness.StubLog();
			using (AppHarness app = new AppHarness(AppHarness.Cancel))
			{
				app.Call("mnuToDoBackup_Click", null, EventArgs.Empty);
				// The logged line names the data folder and then lists its contents.
				Assert.StartsWith("explorer.exe " + AppHarness.DataFolder + " | folder: Sample.csv", AppHarness.ReadLog(log));
			}
		}
	}
}
