/*
 * Dialog that edits the selected field's name, page position and hint. Call SetViewer, then
 * FieldUpdate, before showing it. FieldUpdate loads the first selected object and fills the
 * position list with one entry per object on the page. On OK the name is checked by
 * frmAddField.NameRefused, with the loaded name allowed. Each Dirty flag is set by comparing the
 * entry with the value loaded from the page.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SelvaNex.AceView;
using Generic.Util;
using CObject = SelvaNex.AceView.CObject;

namespace Peony
{
	// Edit the selected field: name, position (its number on the page) and hint.
	// Data["FieldName"], Data["FieldIndex"] (int, 0-based), Data["FieldHint"]; null on cancel.
	// The *Dirty flags tell which of them the user changed.
	public class frmEditField : System.Windows.Forms.Form
	{
		public CCollection Data = null;
		public bool FieldNameDirty = false;
		public bool FieldIndexDirty = false;
		public bool FieldHintDirty = false;
		AceViewer viewer = null;
		/// <summary>
		/// Values loaded by FieldUpdate; btnOK_Click compares the user's entries with them to set
		/// the Dirty flags.
		/// </summary>
		string fieldName = "";
		int fieldIndex = 0;
		string fieldHint = "";
		TextBox txtName = new TextBox();
		ComboBox cboIndex = new ComboBox();
		TextBox txtHint = new TextBox();
		Button btnOK = new Button();
		Button btnCancel = new Button();

		public frmEditField()
		{
			this.Text = "Edit Field";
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
			Label lblIndex = new Label();
			lblIndex.Text = "Field number:";
			lblIndex.SetBounds(15, 53, 90, 20);
			cboIndex.DropDownStyle = ComboBoxStyle.DropDownList;
			cboIndex.SetBounds(110, 50, 80, 24);
			Label lblHint = new Label();
			lblHint.Text = "Hint:";
			lblHint.SetBounds(15, 88, 90, 20);
			txtHint.SetBounds(110, 85, 250, 24);
			btnOK.Text = "OK";
			btnOK.SetBounds(190, 125, 80, 28);
			btnOK.Click += new EventHandler(btnOK_Click);
			btnCancel.Text = "Cancel";
			btnCancel.SetBounds(280, 125, 80, 28);
			btnCancel.DialogResult = DialogResult.Cancel;
			this.Controls.AddRange(new Control[] { lblName, txtName, lblIndex, cboIndex, lblHint, txtHint, btnOK, btnCancel });
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
		}
		public void SetViewer(AceViewer viewer)
		{
			this.viewer = viewer;
		}
		// loads the selected field
		public void FieldUpdate()
		{
			string[] selected = viewer.GetSelectedObjects();
			// With nothing selected the loaded values keep their defaults and the position list is
			// left as it was.
			if (selected == null || selected.Length == 0) return;
			Document doc = viewer.GetDocument();
			// CObject is the viewer's type through the alias at the top, not Generic.Util.CObject.
			CObject o = (CObject)doc.GetObject(selected[0]);
			if (o == null) return;
			fieldName = o.Name;
			fieldIndex = doc.GetObjectIndex(o.Name);
			fieldHint = o.PropertyExists("FieldHint") ? $"{o.GetProperty("FieldHint")}" : "";
			cboIndex.Items.Clear();
			int n = doc.GetObjectCount();
			// Entry i shows i + 1, so SelectedIndex equals the 0-based object index: the field at
			// index 2 shows "3".
			for (int i = 0; i < n; i++) cboIndex.Items.Add($"{i + 1}");
			// An index outside the list, such as -1 for a name not found, leaves no entry
			// selected.
			if (fieldIndex >= 0 && fieldIndex < n) cboIndex.SelectedIndex = fieldIndex;
			txtName.Text = fieldName;
			txtHint.Text = fieldHint;
		}
		private void btnOK_Click(object sender, EventArgs e)
		{
			string name = txtName.Text.Trim();
			// Passing fieldName lets the field keep its own name without a duplicate warning.
			if (frmAddField.NameRefused(viewer, name, fieldName)) return;
			// With no entry selected the loaded position is kept, so FieldIndexDirty stays false.
			int index = (cboIndex.SelectedIndex >= 0) ? cboIndex.SelectedIndex : fieldIndex;
			FieldNameDirty = (name != fieldName);
			FieldIndexDirty = (index != fieldIndex);
			// The name is compared after trimming but the hint as typed, so added spaces mark the
			// hint dirty.
			FieldHintDirty = (txtHint.Text != fieldHint);
			CCollection c = new CCollection();
			c.Add("FieldName", name);
			c.Add("FieldIndex", index);
			c.Add("FieldHint", txtHint.Text);
			Data = c;
			this.DialogResult = DialogResult.OK;
		}
	}
}
