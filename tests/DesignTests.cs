/*
 * Drives the main form through the harness: each test opens a new form from a generated PDF or
 * from images, answers dialogs from a queue, calls private handlers by name and checks the viewer,
 * the document, the grid panel and the recorded messages. The helpers add a field by queuing the
 * field dialog's reply before a simulated drop, reselect a field, read grid labels, test rendered
 * pixels, and replay mouse events on the viewer's canvas. Answers are taken in the order dialogs
 * appear, so each Answer call has to come before the call that opens its dialog.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using App.Storage;
using SelvaNex.AceView;
using Xunit;

namespace Tests
{
	// Designing a form from the toolbar: New (PDF, pre-printed), Add, Edit, Delete, fonts, Done.
	public class DesignTests
	{
		static AppHarness NewPdf(string name, int pages)
		{
			// The two answers serve the start-up dialogs in order: pick the PDF type, then type
			// the generated file's path into the file dialog.
			return new AppHarness(AppHarness.Reply("FormType", "pdf"), AppHarness.ChooseFile(AppHarness.MakePdf(name, pages)));
		}

		static void Add(AppHarness app, string name, string type, double x = 200, double y = 300, string hint = "")
		{
			app.Answer(AppHarness.Reply("FieldName", name, "FieldType", type, "FieldHint", hint));
			// The drop handler gets a flag and the drop point in page units; with true the queued
			// field dialog is answered and the field placed, while a later test shows false only
			// giving the instruction message.
			app.Call("viewer1_DragDropMouseUp", true, x, y, 0.0, 0.0);
		}

		static void Select(AppHarness app, string name)
		{
			// Selecting "" first drops any earlier selection before the named object is selected.
			app.Get<AceViewer>("viewer1").SelectObject("");
			app.Get<AceViewer>("viewer1").SelectObject(name);
		}

		static CObject Obj(AppHarness app, string name)
		{
			return (CObject)app.Get<Document>("document1").GetObject(name);
		}

		static string Label(AppHarness app, int i)
		{
			return app.Get<Panel>("gridContainer").Controls["lbl_" + i].Text;
		}

		// whether the rendered page has a pixel of the colour test within the page-unit box
		static bool Drawn(AppHarness app, double x0, double y0, double x1, double y1, Func<Color, bool> test)
		{
			using (Bitmap b = app.Get<AceViewer>("viewer1").GetPreviewBitmap())
			{
				// s is pixels per page unit: a page 850 units wide rendered 1700 pixels wide gives
				// s = 2, so the box 200..205 is scanned as pixels 400..409.
				double s = b.Width / app.Get<Document>("document1").PageWidth;
				for (int x = (int)(x0 * s); x < x1 * s; x++)
					for (int y = (int)(y0 * s); y < y1 * s; y++)
						if (test(b.GetPixel(x, y))) return true;
			}
			return false;
		}

		[Fact]
		public void NewPdfShowsItsPagesAndMovesBetweenThem()
		{
			using (AppHarness app = NewPdf("Three", 3))
			{
				ToolStripComboBox pages = app.Get<ToolStripComboBox>("pages");
				Document doc = app.Get<Document>("document1");
				Assert.Equal(3, pages.Items.Count);
				Assert.Equal("Page 1 of 3", pages.Text);
				// the PDF's box, 1 inch from the top, is the page's background
				Assert.True(Drawn(app, 200, 95, 205, 105, c => c.R < 128));
				Message m = new Message();
				// ProcessCmdKey gets an empty Message, since only the key data is used; Ctrl+Right
				// moves one page forward.
				app.Call("ProcessCmdKey", m, Keys.Control | Keys.Right);
				Assert.Equal("Page 2 of 3", pages.Text);
				// Setting the page box moves the document too; index 2 is the third page.
				pages.SelectedIndex = 2;
				Assert.Equal(2, doc.PageIndex);
				app.Call("ProcessCmdKey", m, Keys.Control | Keys.Left);
				// Mem tracks the page index as well: Ctrl+Left from index 2 gives 1.
				Assert.Equal(1, (int)Mem.Get("PageIndex"));
				// a PDF named as a saved form is refused
				app.Answer(AppHarness.Reply("FormType", "pdf"), AppHarness.ChooseFile(AppHarness.MakePdf("Sample")));
				// Sample already exists in fresh storage, so the new form is refused and the title
				// still names Three.
				app.Call("_new_");
				Assert.Contains("Cannot proceed. A form with the name (Sample) already exists.", app.Messages);
				Assert.Equal("FarFast Form Filler - Three", app.Form.Text);
			}
		}

		[Fact]
		public void PreprintedFormShowsItsImagesAtItsWidthAndSavesThemAsPdf()
		{
			string[] files = new string[2];
			for (int i = 0; i < 2; i++)
				using (Bitmap b = new Bitmap(850, 1100))
					b.Save(files[i] = Path.Combine(AppHarness.Home, "p" + i + ".png"));
			// Four answers in dialog order: form type, name and width in inches, page count, then
			// the image paths for the TextBox array.
			using (AppHarness app = new AppHarness(AppHarness.Reply("FormType", "preprinted"), AppHarness.Fill("txtName", "Pre", "txtWidth", "4.25"),
				AppHarness.Reply("FormPageCount", 2), AppHarness.Fill("txtFiles", files)))
			{
				Document doc = app.Get<Document>("document1");
				Assert.Equal("Page 1 of 2", app.Get<ToolStripComboBox>("pages").Text);
				// Unit is page units per inch; the height follows from the images' ratio, 4.25 ×
				// 1100 / 850 = 5.5 inches.
				Assert.Equal(4.25 * doc.Unit, doc.PageWidth, 6);
				Assert.Equal(5.5 * doc.Unit, doc.PageHeight, 6);
				Add(app, "Name", "text");
				app.Call("_done");
				Assert.True(File.Exists(Path.Combine(AppHarness.DataFolder, "Pre.ppf")));
				Assert.True(File.Exists(Path.Combine(AppHarness.DataFolder, "Pre.fff")));
				PdfSharp.Pdf.PdfDocument pdf = PdfSharp.Pdf.IO.PdfReader.Open(Path.Combine(AppHarness.DataFolder, "Pre.pdf"));
				Assert.Equal(2, pdf.PageCount);
				// PDF sizes are in points, 72 per inch, so 4.25 inches is 306 points.
				Assert.Equal(4.25 * 72, pdf.Pages[0].Width.Point, 3);
			}
		}

		[Fact]
		public void AddPutsANumberedFieldAtTheDropPointAndAGridCell()
		{
			using (AppHarness app = NewPdf("One", 1))
			{
				Add(app, "Name", "text", 200, 300);
				CObject o = Obj(app, "Name");
				Assert.Equal(200, o.X);
				Assert.Equal(300, o.Y);
				// A field added with type text is stored as a String object.
				Assert.Equal((int)CObject.Types.String, o.Type);
				Assert.Equal("1-Name", Label(app, 0));
				Assert.True(app.Get<Panel>("gridContainer").Controls["txt_0"].Visible);
				// its red number stands left of it
				Assert.True(Drawn(app, 170, 290, 200, 330, c => c.R > 200 && c.G < 60 && c.B < 60));
				// With false nothing is added: the instruction is shown and the count stays 1.
				app.Call("viewer1_DragDropMouseUp", false, 200.0, 300.0, 0.0, 0.0);
				Assert.Contains("Instruction: Click 'Add' and DO NOT release the mouse. Move the mouse to desired location and then release.", app.Messages);
				Assert.Equal(1, app.Get<Document>("document1").GetObjectCount());
			}
		}

		[Fact]
		public void EditAndDeleteChangeTheSelectedFieldAndTheGrid()
		{
			using (AppHarness app = NewPdf("Two", 2))
			{
				Document doc = app.Get<Document>("document1");
				Add(app, "A", "text");
				Add(app, "B", "text", 200, 400);
				Add(app, "C", "note", 200, 500);
				// With nothing, then everything, selected, Edit and Delete each refuse, giving
				// four messages in order.
				Select(app, "");
				app.Call("_EditField");
				app.Call("del_Click", null, EventArgs.Empty);
				app.Get<AceViewer>("viewer1").SelectAll();
				app.Call("_EditField");
				app.Call("del_Click", null, EventArgs.Empty);
				Assert.Equal(new[] { "Please select a field for editing.", "Please select a field for deleting.", "Please select one field only.", "Please select one field only." },
					app.Messages.GetRange(app.Messages.Count - 4, 4));
				// double-click: rename A, make it the third, change its hint
				Select(app, "A");
				// cboIndex 2 is the third slot, so A moves after B and C: object 2 becomes First
				// and the grid relabels 1-B, 2-C, 3-First.
				app.Answer(AppHarness.Fill("txtName", "First", "cboIndex", 2, "txtHint", "first one"));
				app.Call("viewer1_MouseEvent", null, 6, null);
				Assert.Equal("First", doc.GetObjectName(2));
				Assert.Equal(new[] { "1-B", "2-C", "3-First" }, new[] { Label(app, 0), Label(app, 1), Label(app, 2) });
				Assert.Equal("first one", Obj(app, "First").GetProperty("FieldHint"));
				// the button: only the hint
				Select(app, "B");
				app.Answer(AppHarness.Fill("txtHint", "bee"));
				app.Call("edit_Click", null, EventArgs.Empty);
				Select(app, "C");
				// The harness answers message boxes OK, so the confirmation goes through, C is
				// removed and the third grid cell is hidden.
				app.Call("del_Click", null, EventArgs.Empty);
				Assert.Contains("This will delete the selected field.", app.Messages);
				Assert.Equal(new[] { "1-B", "2-First" }, new[] { Label(app, 0), Label(app, 1) });
				Assert.False(app.Get<Panel>("gridContainer").Controls["txt_2"].Visible);
				// both changes stay with the page
				app.Call("_nextPage");
				app.Call("_prevPage");
				Assert.Equal(2, doc.GetObjectCount());
				Assert.Equal("bee", Obj(app, "B").GetProperty("FieldHint"));
			}
		}

		[Fact]
		public void FontControlsRestyleTheSelectedField()
		{
			using (AppHarness app = NewPdf("One", 1))
			{
				Add(app, "Name", "text", hint: "your name");
				Select(app, "Name");
				app.Get<ToolStripComboBox>("fontName").SelectedItem = "Times New Roman";
				app.Get<ToolStripComboBox>("fontSize").SelectedItem = "14";
				app.Call("fontBold_Click", null, EventArgs.Empty);
				app.Call("fontItalic_Click", null, EventArgs.Empty);
				CObject o = Obj(app, "Name");
				Font f = (Font)o.GetMemProperty("Font");
				// The font size is held in page units; points = size × 72 / Unit, so with Unit 100
				// a 14-point font has size 19.44.
				double points = Math.Round(f.Size * 72 / app.Get<Document>("document1").Unit);
				Assert.Equal(new object[] { "Times New Roman", 14.0, true, true }, new object[] { o.GetProperty("FontName"), points, f.Bold, f.Italic });
				Assert.Equal("your name", o.GetProperty("FieldHint"));
			}
		}

		[Fact]
		public void DoneSavesTheDesignAndReopensItForFilling()
		{
			using (AppHarness app = NewPdf("Form1", 1))
			{
				// Done with no fields only warns; after two are added it writes the .fff and .pdf,
				// leaves design mode and reopens the form with the note field stored as Text.
				app.Call("_done");
				Assert.Contains("Please add fields to the form before final save.", app.Messages);
				Add(app, "Name", "text");
				Add(app, "Remarks", "note", 200, 400);
				app.Call("_done");
				Assert.True(File.Exists(Path.Combine(AppHarness.DataFolder, "Form1.fff")));
				Assert.True(File.Exists(Path.Combine(AppHarness.DataFolder, "Form1.pdf")));
				Assert.False((bool)Mem.Get("DesignMode"));
				Assert.False(app.Get<AceViewer>("viewer1").ObjectEdit);
				Assert.Equal((int)CObject.Types.String, Obj(app, "Name").Type);
				Assert.Equal((int)CObject.Types.Text, Obj(app, "Remarks").Type);
				Assert.Equal("2-Remarks", Label(app, 1));
			}
		}

		// drags with the left button on the viewer's canvas, from one page point (and grip pixels right and down) to another
		static void Drag(AppHarness app, double x0, double y0, double x1, double y1, int grip = 0)
		{
			AceViewer v = app.Get<AceViewer>("viewer1");
			Control canvas = (Control)typeof(AceViewer).GetField("m_canvas", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(v);
			double[] c = new double[4];
			// PageToClient turns page units into canvas pixels; grip is added after conversion, so
			// it shifts the press by pixels whatever the zoom.
			v.PageToClient(x0, y0, out c[0], out c[1]);
			c[0] += grip;
			c[1] += grip;
			v.PageToClient(x1, y1, out c[2], out c[3]);
			// OnMouseDown, OnMouseMove and OnMouseUp are protected, so they are invoked through
			// reflection on Control to run the canvas's own handlers; coordinates are truncated to
			// int.
			foreach (object[] e in new[] { new object[] { "OnMouseDown", c[0], c[1] }, new object[] { "OnMouseMove", c[2], c[3] }, new object[] { "OnMouseUp", c[2], c[3] } })
				typeof(Control).GetMethod((string)e[0], System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
					.Invoke(canvas, new object[] { new MouseEventArgs(MouseButtons.Left, 1, (int)(double)e[1], (int)(double)e[2], 0) });
			Application.DoEvents();
		}

		[Fact]
		public void AFieldMovedOrResizedWithTheMouseIsWhatDoneSaves()
		{
			using (AppHarness app = NewPdf("Moved", 2))
			{
				Add(app, "Remarks", "note", 200, 300, "Anything else");
				CObject o = Obj(app, "Remarks");
				double w = o.W, h = o.H;
				// Pressing the field's centre and moving it by (100,100) drags it from (200,300)
				// to (300,400).
				Drag(app, 200 + w / 2, 300 + h / 2, 300 + w / 2, 400 + h / 2);
				app.Call("_nextPage");
				app.Call("_prevPage");
				o = Obj(app, "Remarks");
				// Rounding to tens absorbs the pixel truncation of the mouse path: 301.7 gives
				// 300.
				Assert.Equal(new[] { 300.0, 400.0 }, new[] { Math.Round(o.X / 10) * 10, Math.Round(o.Y / 10) * 10 });
				Select(app, "Remarks");
				// Grip 2 presses two pixels right of and below the bottom-right corner, on its
				// handle; moving 100 right and 0 down widens the field by 100 without moving it.
				Drag(app, 300 + w, 400 + h, 400 + w, 400 + h, 2);
				app.Call("_done");
				Assert.False((bool)Mem.Get("DesignMode"));
				o = Obj(app, "Remarks");
				Assert.Equal(new[] { 300.0, 400.0, 100.0 }, new[] { Math.Round(o.X / 10) * 10, Math.Round(o.Y / 10) * 10, Math.Round((o.W - w) / 10) * 10 });
				Assert.Equal("Anything else", o.GetProperty("FieldHint"));
			}
		}

		[Fact]
		public void MouseAndEditCommandsActOnTheFieldsTheViewerHolds()
		{
			using (AppHarness app = NewPdf("Held", 1))
			{
				AceViewer v = app.Get<AceViewer>("viewer1");
				Document doc = app.Get<Document>("document1");
				Add(app, "A", "note", 200, 200);
				CObject b = doc.AddObject("B", (int)CObject.Types.Rectangle, 200, 500, 200, 100, "", "", "");
				// a press on a grip the aspect-kept A lacks, then B dragged down by its corner: B grows in height only
				Obj(app, "A").SetProperty("KeepAspectRatio", "1");
				Select(app, "A");
				Drag(app, 200, 200, 200, 200, -2);
				// B's corner (400,600) dragged to (400,700): its height grows from 100 to 200 and
				// its width stays 200.
				Drag(app, 400, 600, 400, 700, 2);
				Assert.Equal(new[] { 200.0, 200.0 }, new[] { Math.Round(b.W / 10) * 10, Math.Round(b.H / 10) * 10 });
				// a band round B alone after a line was selected: B's corner still resizes it
				doc.AddObject("L", (int)CObject.Types.HorzLine, 500, 200, 200, 0, "", "", "");
				Select(app, "L");
				// This band overlaps B only, away from A at y 200 and from L, which starts at x
				// 500.
				Drag(app, 150, 420, 250, 520);
				// The corner, now at (400,700), moved to (400,800) raises B's height from 200 to
				// 300.
				Drag(app, 400, 700, 400, 800, 2);
				Assert.Equal(300.0, Math.Round(b.H / 10) * 10);
				// a field removed through the viewer is no longer selected
				Select(app, "A");
				v.RemoveSelectedObjects();
				Assert.Empty(v.GetSelectedObjects());
				// B copied once and pasted twice gives two copies, each where it was pasted
				Select(app, "B");
				v.CopySelectedObjects();
				// Each paste is placed further along from the copied object: the first at +10, the
				// second at +20.
				v.Paste(10);
				v.Paste(10);
				int n = doc.GetObjectCount();
				Assert.Equal(new[] { 10.0, 20.0 }, new[] { Math.Round(((CObject)doc.GetObject(n - 2)).X - b.X), Math.Round(((CObject)doc.GetObject(n - 1)).X - b.X) });
			}
		}
	}
}
