using System;
using System.Drawing;
using System.Windows.Forms;

namespace App.Bulb
{
	// Fill mode: a wide panel above the grid that shows the focused grid cell and edits it.
	// What is typed in the panel goes to the cell through its Text, so the grid sees the change.
	public class GridAgent
	{
		private static Panel _container = null;	// agent panel
		private static Panel _gridContainer = null;
		private static Label _label = null;
		private static TextBox _text = null;
		private static TextBox _cell = null;	// grid cell being shown
		private static bool _busy = false;

		public static void SetContainer(Panel container)
		{
			_container = container;
			_label = new Label();
			_label.Dock = DockStyle.Left;
			_label.TextAlign = ContentAlignment.MiddleLeft;
			_text = new TextBox();
			_text.Multiline = true;
			_text.ScrollBars = ScrollBars.Vertical;
			_text.Dock = DockStyle.Fill;
			_text.Font = new Font(_text.Font.FontFamily, 12);
			_text.TextChanged += new EventHandler(_text_TextChanged);
			_text.Leave += new EventHandler(_text_Leave);
			_container.Controls.Add(_text);
			_container.Controls.Add(_label);
		}
		// lays the agent out over the grid's width: the label as wide as one grid column
		public static void Update(Panel gridContainer)
		{
			_gridContainer = gridContainer;
			_label.Width = gridContainer.Width / 4;
		}
		public static void Reset()
		{
			_cell = null;
			_busy = true;
			_text.Text = "";
			_label.Text = "";
			_busy = false;
			_container.Visible = false;
		}
		public static void SetVisible(bool visible, object cell)
		{
			if (!visible || cell == null)
			{
				_cell = null;
				_container.Visible = false;
				return;
			}
			_cell = (TextBox)cell;
			_label.Text = _GetCellLabel(_cell);
			_busy = true;
			_text.Text = _cell.Text;
			_busy = false;
			_container.Visible = true;
		}
		public static void ChildLeave(object cell)
		{
			_HideLater();
		}
		public static void ChildTextChanged(object cell)
		{
			if (_busy) return;
			if (cell != _cell) return;
			_busy = true;
			_text.Text = _cell.Text;
			_busy = false;
		}
		private static void _text_TextChanged(object sender, EventArgs e)
		{
			if (_busy) return;
			if (_cell == null) return;
			_busy = true;
			_cell.Text = _text.Text;
			_busy = false;
		}
		private static void _text_Leave(object sender, EventArgs e)
		{
			_HideLater();
		}
		// once the focus has moved: stays while the cell or the agent has it
		private static void _HideLater()
		{
			if (!_container.IsHandleCreated) return;
			_container.BeginInvoke(new MethodInvoker(delegate
			{
				if (_text.Focused) return;
				if (_cell != null && _cell.Focused) return;
				_cell = null;
				_container.Visible = false;
			}));
		}
		// the grid's label beside the cell ("txt_3" -> "lbl_3")
		private static string _GetCellLabel(TextBox cell)
		{
			if (cell.Parent == null) return "";
			string name = "lbl_" + cell.Name.Replace("txt_", "");
			Control[] found = cell.Parent.Controls.Find(name, false);
			if (found.Length == 0) return "";
			return found[0].Text;
		}
	}
}
