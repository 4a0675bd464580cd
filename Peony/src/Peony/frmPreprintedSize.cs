/*
 * Asks for a pre-printed form's name and paper width. On OK it checks that the name is not empty,
 * that no saved form already uses it, and that the width is a positive number before filling Data.
 * Any failed check shows a message and keeps the dialog open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Generic.Util;
using App.Storage;

namespace Peony
{
	// Pre-printed form: its name and its paper width in inches.
	// Data["FormName"] (string), Data["FormWidth"] (double, inches); null on cancel.
	public class frmPreprintedSize : System.Windows.Forms.Form
	{
		public CCollection Data = null;
		TextBox txtName = new TextBox();
		TextBox txtWidth = new TextBox();
		Button btnOK = new Button();
		Button btnCancel = new Button();

		public frmPreprintedSize()
		{
			this.Text = "Pre-printed Form";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.ClientSize = new Size(360, 130);
			Label lblName = new Label();
			lblName.Text = "Form name:";
			lblName.SetBounds(15, 18, 130, 20);
			txtName.SetBounds(150, 15, 190, 24);
			Label lblWidth = new Label();
			lblWidth.Text = "Paper width (inches):";
			lblWidth.SetBounds(15, 53, 130, 20);
			txtWidth.SetBounds(150, 50, 80, 24);
			// Starts at 8.5 inches, so accepting the default gives a width of 8.5.
			txtWidth.Text = "8.5";
			btnOK.Text = "OK";
			btnOK.SetBounds(170, 90, 80, 28);
			btnOK.Click += new EventHandler(btnOK_Click);
			btnCancel.Text = "Cancel";
			btnCancel.SetBounds(260, 90, 80, 28);
			btnCancel.DialogResult = DialogResult.Cancel;
			this.Controls.AddRange(new Control[] { lblName, txtName, lblWidth, txtWidth, btnOK, btnCancel });
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
		}
		private void btnOK_Click(object sender, EventArgs e)
		{
			string name = txtName.Text.Trim();
			double width;
			// The checks run in order, so an empty name is reported before any lookup among the
			// saved forms.
			if (name == "")
			{
				MessageBox.Show("Please enter the form name.");
				return;
			}
			if (Fillerbook.isFillerNameUsed(name))
			{
				// %name% is a placeholder that CString.ReplacePlace fills with the entered name.
				string t = "Cannot proceed. A form with the name (%name%) already exists.";
				MessageBox.Show(CString.ReplacePlace(t, "name", name));
				return;
			}
			// Parsing uses the invariant culture, so "8.5" reads as 8.5 under any locale, while
			// "8,5" is rejected. Zero and negative widths are rejected as well.
			if (!double.TryParse(txtWidth.Text.Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out width) || width <= 0)
			{
				MessageBox.Show("Please enter the paper width in inches, e.g. 8.5");
				return;
			}
			CCollection c = new CCollection();
			c.Add("FormName", name);
			c.Add("FormWidth", width);
			Data = c;
			this.DialogResult = DialogResult.OK;
		}
	}
}
