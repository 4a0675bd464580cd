/*
 * Asks how many pages a pre-printed form has and returns the count in Data on OK. Cancel leaves
 * Data null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Generic.Util;

namespace Peony
{
	// Pre-printed form: how many pages.
	// Data["FormPageCount"] (int >= 1); null on cancel.
	public class frmPreprintedPageNumber : System.Windows.Forms.Form
	{
		public CCollection Data = null;
		NumericUpDown numPages = new NumericUpDown();
		Button btnOK = new Button();
		Button btnCancel = new Button();

		public frmPreprintedPageNumber()
		{
			this.Text = "Pre-printed Form";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.ClientSize = new Size(300, 100);
			Label lbl = new Label();
			lbl.Text = "Number of pages:";
			lbl.SetBounds(15, 18, 120, 20);
			numPages.SetBounds(140, 15, 70, 24);
			// The up-down control limits the value to 1 through 100, so the returned count always
			// lies in that range.
			numPages.Minimum = 1;
			numPages.Maximum = 100;
			numPages.Value = 1;
			btnOK.Text = "OK";
			btnOK.SetBounds(110, 60, 80, 28);
			btnOK.Click += new EventHandler(btnOK_Click);
			btnCancel.Text = "Cancel";
			btnCancel.SetBounds(200, 60, 80, 28);
			btnCancel.DialogResult = DialogResult.Cancel;
			this.Controls.AddRange(new Control[] { lbl, numPages, btnOK, btnCancel });
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
		}
		private void btnOK_Click(object sender, EventArgs e)
		{
			CCollection c = new CCollection();
			// NumericUpDown.Value is a decimal; with no decimal places set it holds a whole
			// number, so the cast loses nothing.
			c.Add("FormPageCount", (int)numPages.Value);
			Data = c;
			this.DialogResult = DialogResult.OK;
		}
	}
}
