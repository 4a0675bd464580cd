using System;
using System.Drawing;
using System.Windows.Forms;
using Generic.Util;
using App.Storage;

namespace Peony
{
	// Open a saved form: lists Fillerbook.getFillers().
	// Data["Filler"] = the chosen record (CCollection with "id", "name"); null on cancel.
	public class frmFormOpen : System.Windows.Forms.Form
	{
		public CCollection Data = null;
		ListBox lstForms = new ListBox();
		Button btnOK = new Button();
		Button btnCancel = new Button();
		CCollection fillers = null;

		public frmFormOpen()
		{
			this.Text = "Open Form";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.ClientSize = new Size(360, 300);
			lstForms.SetBounds(15, 15, 330, 230);
			lstForms.DoubleClick += new EventHandler(btnOK_Click);
			btnOK.Text = "Open";
			btnOK.SetBounds(175, 260, 80, 28);
			btnOK.Click += new EventHandler(btnOK_Click);
			btnCancel.Text = "Cancel";
			btnCancel.SetBounds(265, 260, 80, 28);
			btnCancel.DialogResult = DialogResult.Cancel;
			this.Controls.AddRange(new Control[] { lstForms, btnOK, btnCancel });
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
			fillers = ListFillers(lstForms);
		}
		// lists the saved forms in the box, the first one chosen; returns their records
		internal static CCollection ListFillers(ListBox list)
		{
			CCollection fillers = Fillerbook.getFillers();
			int n = (fillers != null) ? fillers.Count : 0;
			for (int i = 0; i < n; i++)
			{
				CCollection rec = (CCollection)fillers.Item(i);
				list.Items.Add($"{rec.Item("name")}");
			}
			if (n > 0) list.SelectedIndex = 0;
			return fillers;
		}
		// Data["Filler"] for the chosen form; null, with a message, when none is chosen
		internal static CCollection ChosenFiller(ListBox list, CCollection fillers)
		{
			int i = list.SelectedIndex;
			if (i < 0)
			{
				MessageBox.Show("Please select a form.");
				return null;
			}
			CCollection c = new CCollection();
			c.Add("Filler", fillers.Item(i));
			return c;
		}
		private void btnOK_Click(object sender, EventArgs e)
		{
			Data = ChosenFiller(lstForms, fillers);
			if (Data != null) this.DialogResult = DialogResult.OK;
		}
	}
}
