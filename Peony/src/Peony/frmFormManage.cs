/*
 * Dialog that lists saved forms and returns one of them with the chosen action. The list and its
 * matching records are filled once, in the constructor, through frmFormOpen.ListFillers. Edit and
 * Delete both go through _Done, which asks frmFormOpen.ChosenFiller for the selected record. It
 * adds the action to that record and closes with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Generic.Util;

namespace Peony
{
	// Form manager: edit the design of a saved form, or delete it.
	// Data["Filler"] = the chosen record of Fillerbook.getFillers(),
	// Data["action"] = "action_editFiller" | "action_deleteFiller"; null on cancel.
	public class frmFormManage : System.Windows.Forms.Form
	{
		public CCollection Data = null;
		ListBox lstForms = new ListBox();
		Button btnEdit = new Button();
		Button btnDelete = new Button();
		Button btnCancel = new Button();
		/// <summary>
		/// Records matching the list entries; ChosenFiller uses them to turn the selection into a
		/// record.
		/// </summary>
		CCollection fillers = null;

		public frmFormManage()
		{
			this.Text = "Form Manager";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.ClientSize = new Size(360, 300);
			lstForms.SetBounds(15, 15, 330, 230);
			btnEdit.Text = "Edit";
			btnEdit.SetBounds(85, 260, 80, 28);
			btnEdit.Click += new EventHandler(btnEdit_Click);
			btnDelete.Text = "Delete";
			btnDelete.SetBounds(175, 260, 80, 28);
			btnDelete.Click += new EventHandler(btnDelete_Click);
			btnCancel.Text = "Cancel";
			btnCancel.SetBounds(265, 260, 80, 28);
			btnCancel.DialogResult = DialogResult.Cancel;
			this.Controls.AddRange(new Control[] { lstForms, btnEdit, btnDelete, btnCancel });
			// There is no AcceptButton, so Enter never picks Edit or Delete.
			this.CancelButton = btnCancel;
			fillers = frmFormOpen.ListFillers(lstForms);
		}
		private void btnEdit_Click(object sender, EventArgs e)
		{
			_Done("action_editFiller");
		}
		private void btnDelete_Click(object sender, EventArgs e)
		{
			_Done("action_deleteFiller");
		}
		private void _Done(string action)
		{
			CCollection c = frmFormOpen.ChosenFiller(lstForms, fillers);
			// When ChosenFiller gives no record the dialog stays open and Data stays null.
			if (c == null) return;
			// The action key is added onto the collection that ChosenFiller returned.
			c.Add("action", action);
			Data = c;
			this.DialogResult = DialogResult.OK;
		}
	}
}
