/*
 * Dialog that collects a new field's name, kind and hint. SetViewer must come before FieldUpdate,
 * which reads the viewer's document to propose a free name. The OK handler checks the name through
 * NameRefused, which frmEditField also uses, and fills Data only when the name passes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SelvaNex.AceView;
using Generic.Util;

namespace Peony
{
	// New field: name, kind and hint.
	// Data["FieldName"], Data["FieldType"] ("text" | "note"), Data["FieldHint"]; null on cancel.
	public class frmAddField : System.Windows.Forms.Form
	{
		public CCollection Data = null;
		AceViewer viewer = null;
		TextBox txtName = new TextBox();
		ComboBox cboType = new ComboBox();
		TextBox txtHint = new TextBox();
		Button btnOK = new Button();
		Button btnCancel = new Button();

		public frmAddField()
		{
			this.Text = "Add Field";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.ClientSize = new Size(380, 165);
			Label lblName = new Label();
			lblName.Text = "Field name:";
			lblName.SetBounds(15, 18, 90, 20);
			txtName.SetBounds(110, 15, 250, 24);
			Label lblType = new Label();
			lblType.Text = "Kind:";
			lblType.SetBounds(15, 53, 90, 20);
			cboType.DropDownStyle = ComboBoxStyle.DropDownList;
			cboType.Items.Add("Text (one line)");
			cboType.Items.Add("Note (several lines)");
			// Index 0 maps to "text" in btnOK_Click; only index 1 gives "note".
			cboType.SelectedIndex = 0;
			cboType.SetBounds(110, 50, 250, 24);
			Label lblHint = new Label();
			lblHint.Text = "Hint:";
			lblHint.SetBounds(15, 88, 90, 20);
			txtHint.SetBounds(110, 85, 250, 24);
			btnOK.Text = "OK";
			btnOK.SetBounds(190, 125, 80, 28);
			btnOK.Click += new EventHandler(btnOK_Click);
			btnCancel.Text = "Cancel";
			btnCancel.SetBounds(280, 125, 80, 28);
			// Cancel closes the dialog without touching Data, so it stays null.
			btnCancel.DialogResult = DialogResult.Cancel;
			this.Controls.AddRange(new Control[] { lblName, txtName, lblType, cboType, lblHint, txtHint, btnOK, btnCancel });
			// Enter runs btnOK_Click too, so the same name check applies.
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
		}
		public void SetViewer(AceViewer viewer)
		{
			this.viewer = viewer;
		}
		// proposes a name not yet used on the page
		public void FieldUpdate()
		{
			Document doc = viewer.GetDocument();
			// Starts past the object count and skips taken names: with 3 objects and Field4
			// already present, it proposes Field5.
			int i = doc.GetObjectCount() + 1;
			while (doc.ObjectExists($"Field{i}")) i++;
			txtName.Text = $"Field{i}";
			txtName.SelectAll();
		}
		// refuses, with a message, an empty name or one that another field on the page has; own is the field's present name
		internal static bool NameRefused(AceViewer viewer, string name, string own)
		{
			if (name == "")
			{
				MessageBox.Show("Please enter the field name.");
				return true;
			}
			// own lets an edited field keep its present name; with own null every existing name is
			// refused, and with no viewer only the empty check applies.
			if (name != own && viewer != null && viewer.GetDocument().ObjectExists(name))
			{
				MessageBox.Show("A field with this name already exists on the page.");
				return true;
			}
			return false;
		}
		private void btnOK_Click(object sender, EventArgs e)
		{
			// Trimming makes a name of only spaces count as empty.
			string name = txtName.Text.Trim();
			if (NameRefused(viewer, name, null)) return;
			CCollection c = new CCollection();
			c.Add("FieldName", name);
			c.Add("FieldType", (cboType.SelectedIndex == 1) ? "note" : "text");
			c.Add("FieldHint", txtHint.Text);
			Data = c;
			// Setting DialogResult closes the modal dialog; a refused name returns earlier and
			// leaves it open.
			this.DialogResult = DialogResult.OK;
		}
	}
}
