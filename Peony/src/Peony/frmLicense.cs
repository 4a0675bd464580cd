/*
 * Collects a serial number and a password in a modal dialog and hands both back in Data on OK; it
 * does not check them. Cancel leaves Data null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Generic.Util;

namespace Peony
{
	// Licence entry: the serial number and password the user was given; the caller checks them.
	// Data["SerialNumber"], Data["Password"]; null on cancel.
	public class frmLicense : System.Windows.Forms.Form
	{
		public CCollection Data = null;
		TextBox txtSerial = new TextBox();
		TextBox txtPassword = new TextBox();
		Button btnOK = new Button();
		Button btnCancel = new Button();

		public frmLicense()
		{
			this.Text = "License";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.ClientSize = new Size(380, 130);
			Label lblSerial = new Label();
			lblSerial.Text = "Serial number:";
			lblSerial.SetBounds(15, 18, 100, 20);
			txtSerial.SetBounds(120, 15, 240, 24);
			Label lblPassword = new Label();
			lblPassword.Text = "Password:";
			lblPassword.SetBounds(15, 53, 100, 20);
			txtPassword.SetBounds(120, 50, 240, 24);
			// Masks the typed characters on screen; the real text is still read from Text.
			txtPassword.PasswordChar = '*';
			btnOK.Text = "OK";
			btnOK.SetBounds(190, 90, 80, 28);
			btnOK.Click += new EventHandler(btnOK_Click);
			btnCancel.Text = "Cancel";
			btnCancel.SetBounds(280, 90, 80, 28);
			btnCancel.DialogResult = DialogResult.Cancel;
			this.Controls.AddRange(new Control[] { lblSerial, txtSerial, lblPassword, txtPassword, btnOK, btnCancel });
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
		}
		private void btnOK_Click(object sender, EventArgs e)
		{
			CCollection c = new CCollection();
			// The serial number is trimmed of surrounding spaces, but the password is kept exactly
			// as typed, so leading or trailing spaces count as part of it.
			c.Add("SerialNumber", txtSerial.Text.Trim());
			c.Add("Password", txtPassword.Text);
			Data = c;
			this.DialogResult = DialogResult.OK;
		}
	}
}
