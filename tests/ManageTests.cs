/*
 * Drives the app's Form Manager through a test harness. The dialog's answer, a button press, is
 * given before the call that opens the manager. Each test then checks the files, static state and
 * window left behind.
 */
using System;
using System.IO;
using System.Windows.Forms;
using App.Storage;
using Xunit;

namespace Tests
{
	public class ManageTests
	{
		// Picks the first listed form in the Form Manager and presses one of its buttons.
		static Action<Form> Press(string button)
		{
			// Clicks every top-level control of the dialog whose text equals the label.
			return f => { foreach (Control c in f.Controls) if (c.Text == button) ((Button)c).PerformClick(); };
		}

		[Fact]
		public void DeletingTheOpenFormRemovesItsFilesAndClearsTheScreen()
		{
			using (AppHarness app = new AppHarness(AppHarness.Cancel))
			{
				// The form is opened by its name encoded in Base64.
				App.Action.Open.openFiller(Generic.Util.CBuffer.UTF8ToBase64("Sample"), false);
				app.Answer(Press("Delete"));
				app.Call("_formManagerOpen");
				Assert.Empty(Directory.GetFiles(AppHarness.DataFolder, "Sample.*"));
				Assert.True(Fillerbook.isEmpty());
				Assert.False(Mem.Exists("PageImages"));
				Assert.Equal("FarFast Form Filler", app.Form.Text);
			}
		}

		[Fact]
		public void EditingAFormAndDoneSavesItsNewDesign()
		{
			using (AppHarness app = new AppHarness(AppHarness.Cancel))
			{
				app.Answer(Press("Edit"), AppHarness.Reply("FieldName", "City", "FieldType", "text", "FieldHint", ""));
				app.Call("_formManagerOpen");
				Assert.True((bool)Mem.Get("DesignMode"));
				// Dropping at 300,500 in design mode places the field that the queued reply
				// describes.
				app.Call("viewer1_DragDropMouseUp", true, 300.0, 500.0, 0.0, 0.0);
				app.Call("_done");
				// The new field is appended to the end of the CSV header, after the existing Name
				// and Remarks.
				Assert.Contains("<csv>Name,Remarks,City</csv>", File.ReadAllText(Path.Combine(AppHarness.DataFolder, "Sample.fff")));
				Assert.False((bool)Mem.Get("DesignMode"));
				Assert.Equal(3, app.Get<SelvaNex.AceView.Document>("document1").GetObjectCount());
			}
		}

		[Fact]
		public void AWrongLicenceIsRefused()
		{
			using (AppHarness app = new AppHarness(AppHarness.Cancel))
			{
				app.Answer(AppHarness.Reply("SerialNumber", "12345", "Password", "wrong"));
				app.Call("_license");
				Assert.Contains("Invalid SerialNumber or Password", app.Messages);
				Assert.False((bool)Mem.Get("cred"));
			}
		}
	}
}
