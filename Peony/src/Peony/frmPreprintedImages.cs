/*
 * Asks for one image file per page of a pre-printed form, using a page count the caller puts in
 * Data before ShowDialog. OnLoad builds one label, text box and Browse button per page. OK loads
 * every file into memory and replaces Data with the images. OnFormClosed clears Data on any close
 * other than OK, so callers see null on cancel even though Data held the page count on entry.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Generic.Util;

namespace Peony
{
	// Pre-printed form: one image file per page.
	// Data is set before ShowDialog (holds "FormPageCount"); returns Data["FormImages"] = CArray,
	// per page a CCollection {"Bitmap": Bitmap, "Buffer": the file's bytes, "Ext": "png"|"jpg"};
	// null on cancel.
	public class frmPreprintedImages : System.Windows.Forms.Form
	{
		public CCollection Data = null;
		TextBox[] txtFiles = null;
		Button btnOK = new Button();
		Button btnCancel = new Button();

		public frmPreprintedImages()
		{
			this.Text = "Pre-printed Form: Page Images";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.AutoScroll = true;
			btnOK.Text = "OK";
			btnOK.Click += new EventHandler(btnOK_Click);
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
		}
		/// <summary>
		/// The rows are built here rather than in the constructor because Data is only assigned
		/// after construction and before ShowDialog.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			// A missing Data gives one page; otherwise the count is read with 1 passed as the
			// fallback.
			int n = (Data != null) ? CString.ToInteger(Data.Item("FormPageCount"), 1) : 1;
			// Any count below one is clamped to a single page.
			if (n < 1) n = 1;
			txtFiles = new TextBox[n];
			int y = 15;
			for (int i = 0; i < n; i++)
			{
				Label lbl = new Label();
				lbl.Text = $"Page {i + 1}:";
				lbl.SetBounds(15, y + 3, 70, 20);
				TextBox txt = new TextBox();
				txt.SetBounds(90, y, 300, 24);
				Button btn = new Button();
				btn.Text = "Browse...";
				// The Tag carries the page index, so one shared Click handler knows which text box
				// to fill.
				btn.Tag = i;
				btn.SetBounds(400, y - 1, 80, 26);
				btn.Click += new EventHandler(btnBrowse_Click);
				this.Controls.AddRange(new Control[] { lbl, txt, btn });
				txtFiles[i] = txt;
				// Rows sit 32 pixels apart. For 3 pages, y ends at 15 + 96 = 111, the buttons go
				// at 121 and the client height is 161.
				y += 32;
			}
			btnOK.SetBounds(310, y + 10, 80, 28);
			btnCancel.SetBounds(400, y + 10, 80, 28);
			this.Controls.AddRange(new Control[] { btnOK, btnCancel });
			// Height is capped at 600, and AutoScroll covers the rest. For 20 pages y is 655, so
			// min(705, 600) gives 600 and the lower rows scroll.
			this.ClientSize = new Size(500, Math.Min(y + 50, 600));
			base.OnLoad(e);
		}
		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// Data came in holding the page count: nothing goes back on cancel
			if (this.DialogResult != DialogResult.OK) Data = null;
			base.OnFormClosed(e);
		}
		private void btnBrowse_Click(object sender, EventArgs e)
		{
			int i = (int)((Button)sender).Tag;
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = "Image Files (*.png;*.jpg;*.jpeg)|*.png;*.jpg;*.jpeg|All Files (*.*)|*.*";
				dialog.Title = $"Image of page {i + 1}";
				dialog.RestoreDirectory = true;
				// If the file dialog is cancelled, the page's text box keeps what it already held.
				if (dialog.ShowDialog(this) != DialogResult.OK) return;
				txtFiles[i].Text = dialog.FileName;
			}
		}
		private void btnOK_Click(object sender, EventArgs e)
		{
			CArray images = new CArray();
			for (int i = 0; i < txtFiles.Length; i++)
			{
				string path = txtFiles[i].Text.Trim();
				// Stops at the first empty or unreadable page and keeps the dialog open, leaving
				// Data as it came in.
				if (path == "")
				{
					MessageBox.Show($"Please choose the image of page {i + 1}.");
					return;
				}
				CCollection image = _LoadImage(path);
				if (image == null)
				{
					MessageBox.Show($"Cannot read the image of page {i + 1}: {path}");
					return;
				}
				images.Push(image);
			}
			CCollection c = new CCollection();
			// The page count is stored again because Data is replaced by this new collection.
			c.Add("FormPageCount", txtFiles.Length);
			c.Add("FormImages", images);
			Data = c;
			this.DialogResult = DialogResult.OK;
		}
		private static CCollection _LoadImage(string path)
		{
			try
			{
				byte[] buffer = File.ReadAllBytes(path);
				// The bitmap is built from the bytes in memory, so the file is not kept open. The
				// stream is left open because a GDI+ bitmap reads from its stream for as long as
				// it lives.
				Bitmap bitmap = new Bitmap(new MemoryStream(buffer));
				// The extension is lower-cased without its dot, so "Scan.JPEG" gives "jpg" and
				// ".PNG" gives "png". Other extensions pass through unchanged.
				string ext = Path.GetExtension(path).TrimStart('.').ToLower();
				if (ext == "jpeg") ext = "jpg";
				CCollection c = new CCollection();
				c.Add("Bitmap", bitmap);
				c.Add("Buffer", buffer);
				c.Add("Ext", ext);
				return c;
			}
			catch (Exception e)
			{
				// Any read or decode failure gives null, which the OK handler reports for that
				// page.
				string dummy = e.Message;
				return null;
			}
		}
	}
}
