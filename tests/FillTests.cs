/*
 * Tests the filling side: Made builds form F from a generated PDF with one text field a page and
 * runs Done, leaving the main form in fill mode. The tests type into grid cells, move between
 * pages and call the save, export, import, clear, preview and print handlers, then check cell
 * texts, F.csv, the clipboard and the recorded messages. Each harness starts on fresh storage
 * unless built with false, which reuses what the previous harness left, as the reopen test needs.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SelvaNex.AceView;
using Xunit;

namespace Tests
{
	// Filling a form saved by Done: open, grid and agent, save, clipboard, clear, trial count.
	public class FillTests
	{
		const string Expired = "Trial expired. Please purchase a license to continue the use.";

		// Form "F" of the given pages, one text field a page (A0, A1, ...), saved by Done: it reopens in fill mode.
		static AppHarness Made(int pages)
		{
			// Cancel answers the start-up dialog; the PDF is then loaded by calling _loadNewPdf
			// directly.
			AppHarness app = new AppHarness(AppHarness.Cancel);
			app.Call("_loadNewPdf", AppHarness.MakePdf("F", pages));
			for (int p = 0; p < pages; p++)
			{
				app.Call("_GotoPage", p);
				app.Answer(AppHarness.Reply("FieldName", "A" + p, "FieldType", "text", "FieldHint", ""));
				// Every field drops at (100,100) on its own page, so each page has one field,
				// shown in grid cell 0.
				app.Call("viewer1_DragDropMouseUp", true, 100.0, 100.0, 0.0, 0.0);
			}
			app.Call("_done");
			return app;
		}

		static TextBox Cell(AppHarness app, int i) { return (TextBox)app.Get<Panel>("gridContainer").Controls["txt_" + i]; }
		static string Csv { get { return File.ReadAllText(Path.Combine(AppHarness.DataFolder, "F.csv")); } }
		static int Page { get { return (int)App.Storage.Mem.Get("PageIndex"); } }

		[Fact]
		public void OpensTheChosenFormAndAtStartTheLastOpened()
		{
			// This harness only builds and saves F; the next one is built with false, so its
			// storage is kept.
			using (Made(1)) { } // Done opens F
			using (AppHarness app = new AppHarness(false))
			{
				Assert.Equal("F", App.Storage.Mem.Get("FillerName"));
				Assert.Equal(false, App.Storage.Mem.Get("DesignMode"));
				Assert.True(Cell(app, 0).Visible);
				app.Answer(f =>
				{
					ListBox list = (ListBox)f.Controls[0];
					// Fresh storage also holds Sample, so the sorted list shows both.
					Assert.Equal(new[] { "F", "Sample" }, list.Items.Cast<string>().OrderBy(s => s));
					list.SelectedIndex = list.Items.IndexOf("Sample");
					((Button)f.AcceptButton).PerformClick();
				});
				app.Call("_open");
				// Sample has a second field, Remarks, so cell 1 shows and cell 2 stays hidden.
				Assert.Equal("2-Remarks", app.Get<Panel>("gridContainer").Controls["lbl_1"].Text);
				Assert.True(Cell(app, 1).Visible && !Cell(app, 2).Visible);
			}
			// A further restart reopens the form opened last, now Sample.
			using (new AppHarness(false)) Assert.Equal("Sample", App.Storage.Mem.Get("FillerName"));
		}

		[Fact]
		public void GridAgentNamesTheFocusedCellsFieldAfterAPageChange()
		{
			using (AppHarness app = Made(2))
			{
				Cell(app, 0).Focus();
				Cell(app, 0).Text = "one";
				app.Call("ProcessCmdKey", new Message(), Keys.Control | Keys.Right);
				Application.DoEvents();
				Assert.True(app.Get<Panel>("gridAgentPanel").Visible);
				// The agent names the focused cell's field on the new page, numbered within that
				// page: 1-A1.
				Assert.Equal("1-A1", app.Get<Panel>("gridAgentPanel").Controls[1].Text);
			}
		}

		[Fact]
		public void GridAgentFollowsTheCellAndPagesKeepTheirValues()
		{
			using (AppHarness app = Made(2))
			{
				Panel agent = app.Get<Panel>("gridAgentPanel");
				Cell(app, 0).Focus();
				Cell(app, 0).Text = "one";
				Assert.True(agent.Visible);
				Assert.Equal("one", agent.Controls[0].Text);
				// Text typed in the agent goes back to the cell, and moving focus to the viewer
				// hides the agent.
				agent.Controls[0].Text = "first";
				Assert.Equal("first", Cell(app, 0).Text);
				app.Get<AceViewer>("viewer1").Focus();
				Application.DoEvents();
				Assert.False(agent.Visible);
				app.Call("_nextPage");
				// Each page keeps its own values: page 2 starts blank, and both values come back
				// whether pages change by handler or by the pages box.
				Assert.Equal("", Cell(app, 0).Text);
				Cell(app, 0).Text = "second";
				app.Get<ToolStripComboBox>("pages").SelectedIndex = 0;
				Assert.Equal("first", Cell(app, 0).Text);
				app.Call("_nextPage");
				Assert.Equal("second", Cell(app, 0).Text);
			}
		}

		[Fact]
		public void SaveAppendsOneRowWithTheHeaderFirst()
		{
			using (AppHarness app = Made(1))
			{
				// A save with every field blank writes nothing; the first real save writes the
				// header then the row, the comma forcing quotes, and an identical second save is
				// refused.
				app.Call("_save_");
				Assert.False(File.Exists(Path.Combine(AppHarness.DataFolder, "F.csv")));
				Cell(app, 0).Text = "a,b";
				app.Call("_save_");
				app.Call("_save_");
				Assert.Equal("A0\r\n\"a,b\"\r\n", Csv);
				Assert.Equal(new[] { "No form data for save", "No data change from previous save" }, app.Messages.Skip(3));
			}
		}

		[Fact]
		public void ClipboardExportAndImport()
		{
			using (AppHarness app = Made(2))
			{
				Cell(app, 0).Text = "x";
				app.Call("_nextPage");
				Cell(app, 0).Text = "y";
				app.Call("_export");
				// Export joins the fields of every page with tabs, in field order.
				Assert.Equal("x\ty", Clipboard.GetText());
				Clipboard.SetText("p\tq\r\n");
				app.Call("_import"); // from the second page: shows the first, and the pages box follows
				Assert.Equal("p", Cell(app, 0).Text);
				app.Call("_nextPage");
				Assert.Equal(1, Page);
				Assert.Equal("q", Cell(app, 0).Text);
				Clipboard.SetText("p");
				// A single value for a two-field form is refused.
				app.Call("_import");
				Assert.Equal("Cannot import: field count in import data does not match field count in form.", app.Messages.Last());
			}
		}

		[Fact]
		public void ClearEmptiesEveryField()
		{
			using (AppHarness app = Made(2))
			{
				Cell(app, 0).Text = "x";
				app.Call("_nextPage");
				Cell(app, 0).Text = "y";
				// Clear empties the fields of every page, not only the one shown, so the save
				// after it finds nothing.
				app.Call("_clear");
				Assert.Equal("", Cell(app, 0).Text);
				app.Call("_prevPage");
				Assert.Equal("", Cell(app, 0).Text);
				app.Call("_save_");
				Assert.Equal("No form data for save", app.Messages.Last());
			}
		}

		[Fact]
		public void CountedActionsStopAtTheTrialLimit()
		{
			using (AppHarness app = Made(1))
			{
				Cell(app, 0).Text = "v";
				app.Call("_save_");
				app.Call("_clear");
				// The loop starts at 2 because the save above is counted action 1, making these
				// actions 2 to 9; the five counted actions after it are all refused, and F.csv
				// keeps only the v row.
				for (int i = 2; i < 10; i++) app.Call("_export"); // blank: counted, "No form data for export"
				Cell(app, 0).Text = "w";
				app.Call("_save_");
				app.Call("_export");
				app.Call("_exportPdf_", false);
				app.Call("_preview");
				app.Call("_print_");
				Assert.Equal(8, app.Messages.Count(m => m == "No form data for export"));
				Assert.Equal(Enumerable.Repeat(Expired, 5), app.Messages.Skip(app.Messages.Count - 5));
				Assert.Equal("A0\r\nv\r\n", Csv);
			}
		}
	}
}
