/*
 * Shows a small modal dialog that asks whether the new form is a PDF form or a pre-printed form.
 * OK fills Data with the choice; Cancel leaves it null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Generic.Util;

namespace Peony
{
	// New form: a PDF form, or a pre-printed form from page images.
	// Data["FormType"] = "pdf" | "preprinted"; null on cancel.
	public class frmFormNew : System.Windows.Forms.Form
	{
		/// <summary>
		/// Stays null until OK is clicked; the caller reads it after ShowDialog returns.
		/// </summary>
		public CCollection Data = null;
		RadioButton optPdf = new RadioButton();
		RadioButton optPreprinted = new RadioButton();
		Button btnOK = new Button();
		Button btnCancel = new Button();

		public frmFormNew()
		{
			this.Text = "New Form";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.ClientSize = new Size(340, 130);
			optPdf.Text = "PDF form (choose a PDF file)";
			optPdf.SetBounds(20, 15, 300, 24);
			optPdf.Checked = true;
			optPreprinted.Text = "Pre-printed form (scanned page images)";
			optPreprinted.SetBounds(20, 45, 300, 24);
			btnOK.Text = "OK";
			btnOK.SetBounds(150, 90, 80, 28);
			btnOK.Click += new EventHandler(btnOK_Click);
			btnCancel.Text = "Cancel";
			btnCancel.SetBounds(240, 90, 80, 28);
			// The Cancel button closes the modal dialog by its DialogResult alone, with no
			// handler, so Data is never assigned.
			btnCancel.DialogResult = DialogResult.Cancel;
			this.Controls.AddRange(new Control[] { optPdf, optPreprinted, btnOK, btnCancel });
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
		}
		private void btnOK_Click(object sender, EventArgs e)
		{
			CCollection c = new CCollection();
			c.Add("FormType", optPdf.Checked ? "pdf" : "preprinted");
			Data = c;
			// Setting DialogResult closes a dialog shown with ShowDialog. PDF is checked by
			// default, so OK with no change gives "pdf".
			this.DialogResult = DialogResult.OK;
		}
	}
}
