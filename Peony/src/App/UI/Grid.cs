/*
 * Init builds a fixed pool of MAX_CELLS label/textbox pairs inside the panel once, laid out in
 * NUM_COLUMNS columns and all hidden; SetContainer must run first. A page's fields are shown by
 * taking pool entries in order into m_pageFieldItems through LoadFields or AddField, and Clear or
 * DeleteLastField hide them again. Import and Export move text between the visible boxes and
 * Data's page arrays. Typing sets _dirty, and Export writes back only when it is set. Textbox
 * events are passed on to the static Cell* events along with the box's pool index.
 */
using System;
using api.util;
using Generic.Util;

namespace App.UI {
	public class Grid {
		private const int SCROLLBAR_WIDTH = 20;
		private const int MARGIN_TOP = 10;
		private const int TEXTBOX_VSPACE = 3;

		public delegate void CellEnterEvent(object sender, System.EventArgs e, int fieldIndex);
		public delegate void CellLeaveEvent(object sender, System.EventArgs e, int fieldIndex);
		public delegate void CellClickEvent(object sender, System.EventArgs e, int fieldIndex);
		public delegate void CellTextChangedEvent(object sender, System.EventArgs e, int fieldIndex);

		public static event CellEnterEvent CellEnter;
		public static event CellLeaveEvent CellLeave;
		public static event CellClickEvent CellClick;
		public static event CellTextChangedEvent CellTextChanged;

		private static bool _dirty = false;
		private static System.Windows.Forms.Panel _container = null;  // panel object

		/// <summary>
		/// Visible fields of the current page, keyed "0", "1" and so on; the values are the same
		/// entries held in m_fieldItems.
		/// </summary>
		private static CCollection m_pageFieldItems = null;
		/// <summary>
		/// The whole pool; entry i holds the "Label" and "TextBox" for cell i.
		/// </summary>
		private static CCollection m_fieldItems = null;  // field object tabel - string keys

		/// <summary>
		/// Size of the pool; because field i uses pool cell i, a page can show at most this many
		/// fields.
		/// </summary>
		private static int MAX_CELLS = 100;
		private static int NUM_COLUMNS = 4;
		private static double m_CellLabelWidthFactor = 0.45;
		private static double m_CellX0Factor = 0.05;
		private static double m_CellWidthFactor = 0.5;
		private static int m_textBoxHeight = 0;
		private static bool m_initialized = false;

		static public void SetContainer(System.Windows.Forms.Panel container) {
			// Main Grid Panel
			_container = container;
		}

		/// <summary>
		/// Measures a default TextBox once and caches its height; 0 means it has not been measured
		/// yet.
		/// </summary>
		private static int _GetTextBoxHeight() {
			if (m_textBoxHeight == 0) {
				System.Windows.Forms.TextBox t = new System.Windows.Forms.TextBox();
				m_textBoxHeight = t.Height;
				t.Dispose();
			}
			return m_textBoxHeight;
		}

		private static CCollection _GetFieldItems() {
			if (m_fieldItems == null) {
				m_fieldItems = new CCollection();
			}
			return m_fieldItems;
		}

		private static CCollection _GetPageFieldItems() {
			if (m_pageFieldItems == null) {
				m_pageFieldItems = new CCollection();
			}
			return m_pageFieldItems;
		}

		private static void _GetIJ(int index, out int outI, out int outJ) {
			// index starts from 0
			
			int fieldNo = index + 1;
			int j = fieldNo  / NUM_COLUMNS;  // quotient
			if (fieldNo > j * NUM_COLUMNS) {
				j = j + 1;
			}
			outJ = j;

			int i = (index + 1) - (j - 1) * NUM_COLUMNS;
			if (i < 0) {
				i = (index + 1);
			}
			outI = i;
		}

		/// <summary>
		/// For an 840-pixel panel, cells are (840-40)/4 = 200 wide, with a 90-pixel label, a
		/// 100-pixel box and x0 = 10; cell (I, J) starts at x = 10 + (I-1)*200 and y = 10 +
		/// (J-1)*row height.
		/// </summary>
		private static void _AddField(int index, string name) {
			System.Windows.Forms.Panel f_container = _container;
			int container_width = _container.Width;
			int MID = SCROLLBAR_WIDTH;
			int CELL_WIDTH = ((container_width - 2 * MID)/ NUM_COLUMNS);
			int labelWidth = (int)(m_CellLabelWidthFactor * CELL_WIDTH);
			int CELL_X0 = (int)(m_CellX0Factor * CELL_WIDTH);
			int textBoxWidth = (int)(m_CellWidthFactor * CELL_WIDTH);
			int textBoxHeight = _GetTextBoxHeight() + TEXTBOX_VSPACE;
			// The label sits 15% of the row height lower than its textbox.
			int MULTILINE_VOFFSET = (int)(textBoxHeight * 0.15);

			int I, J;
			_GetIJ(index, out I, out J);

			int Fieldno = index + 1;

			int x = CELL_X0 + (I - 1) * CELL_WIDTH;
			int y = MARGIN_TOP + (J - 1) * textBoxHeight;

			System.Windows.Forms.Label lbl = new System.Windows.Forms.Label();
			lbl.Name = "lbl_" + index;
			lbl.Location = new System.Drawing.Point(x, y+MULTILINE_VOFFSET);
			lbl.Text = Fieldno + "-" + name;
			lbl.Width = labelWidth;

			// add a textBox
			System.Windows.Forms.TextBox txt = new System.Windows.Forms.TextBox();
			txt.Name = "txt_" + index;
			txt.Location = new System.Drawing.Point(x + labelWidth, y);
			txt.Multiline = true;
			txt.Width = textBoxWidth;

			// attach control
			f_container.Controls.Add(lbl);
			f_container.Controls.Add(txt);

			// add to list
			string key = _NewKey();
			CCollection field_item = new CCollection();
			field_item.Add("Label", lbl);
			field_item.Add("TextBox", txt);

			CCollection item = _GetFieldItems();
			item.Add(key, field_item);

			txt.Enter += new System.EventHandler(txt_Enter);
			txt.Leave += new System.EventHandler(txt_Leave);
			txt.TextChanged += new System.EventHandler(txt_TextChanged);
			txt.Click += new System.EventHandler(txt_Click);
		}

		/// <summary>
		/// Setting Text in code also raises this event, so _dirty is set as well; Import clears it
		/// again after loading.
		/// </summary>
		static private void txt_TextChanged(object sender, System.EventArgs e) {
			_dirty = true;
			System.Windows.Forms.TextBox txt = (System.Windows.Forms.TextBox)sender;
			// The pool index equals the field index on the page, because page fields take the
			// first pool cells in order.
			int index = _GetTextBoxIndex(txt);
			if (CellTextChanged != null) CellTextChanged(sender, e, index); // callback
		}

		static private void txt_Enter(object sender, System.EventArgs e) {
			System.Windows.Forms.TextBox txt = (System.Windows.Forms.TextBox)sender;

			int index = _GetTextBoxIndex(txt);

			// The Yellow highlight applies only outside design mode; "DesignMode" must be stored
			// in Mem as a bool.
			if (!(bool)App.Storage.Mem.Get("DesignMode")) {
				// Normal Mode - Fill mode
				txt.BackColor = System.Drawing.Color.Yellow;
			}

			if (CellEnter != null) CellEnter(sender, e, index); // callback
		}

		static private void txt_Leave(object sender, System.EventArgs e) {
			System.Windows.Forms.TextBox txt = (System.Windows.Forms.TextBox)sender;

			int index = _GetTextBoxIndex(txt);

			txt.BackColor = System.Drawing.Color.White;

			if (CellLeave != null) CellLeave(sender, e, index); // callback
		}

		static private void txt_Click(object sender, System.EventArgs e) {
			System.Windows.Forms.TextBox txt = (System.Windows.Forms.TextBox)sender;

			int index = _GetTextBoxIndex(txt);

			if (CellClick != null) CellClick(sender, e, index); // callback
		}

		/// <summary>
		/// Finds the box in the pool by reference; returns -1 if it is not found.
		/// </summary>
		static private int _GetTextBoxIndex(System.Windows.Forms.TextBox txt) {
			CCollection item = _GetFieldItems();
			int n = item.Count;
			for (int i = 0; i < n; i++) {
				CCollection field_item = (CCollection)item.Item(i);
				System.Windows.Forms.TextBox o = (System.Windows.Forms.TextBox)field_item.Item("TextBox");
				if (o == txt) {
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Starts at the current count and increments until it reaches an unused key.
		/// </summary>
		static private string _NewKey() {
			CCollection item = _GetFieldItems();
			int n = item.Count;

			string key = "" + n;
			for (;;) {
				if (!item.Exists(key)) break;
				n = n + 1;
				key = "" + n;
			}
			return key;
		}

		public static void Init() {
			if (m_initialized) return;
			m_initialized = true;

			_Init();
		}

		/// <summary>
		/// Creates every pool cell hidden, using its index as a placeholder label.
		/// </summary>
		static private void _Init() {
			string name;
			int n = MAX_CELLS;
			for (int i = 0; i < n; i++) {
				name = "" + i;
				_AddField(i, name);
				_SetFieldVisible(i, false);
			}
		}

		static private void _SetFieldVisible(int index, bool visible) {
			CCollection item = _GetFieldItems();
			CCollection field_item = (CCollection)item.Item(index);
			System.Windows.Forms.Label lbl = (System.Windows.Forms.Label)field_item.Item("Label");
			System.Windows.Forms.TextBox txt = (System.Windows.Forms.TextBox)field_item.Item("TextBox");
			if (visible == true) {
				lbl.Show();
				txt.Show();
			}
			else {
				lbl.Hide();
				txt.Hide();
				// Hiding also resets the background, so a reused box does not stay yellow.
				txt.BackColor = System.Drawing.Color.White;
			}
		}

		/// <summary>
		/// Empties only the visible fields; pool cells outside the page are left untouched.
		/// </summary>
		public static void ContentClear() {
			_ContentClear();
		}

		static private void _ContentClear() {
			_dirty = false;
			CCollection item = _GetPageFieldItems();
			int n = item.Count;
			for (int i = 0; i < n; i++) {
				CCollection field_item = (CCollection)item.Item(i);
				System.Windows.Forms.TextBox txt = (System.Windows.Forms.TextBox)field_item.Item("TextBox");
				txt.Text = "";
			}
		}

		public static void Clear() {
			_ContentClear();
			_Clear();
		}

		/// <summary>
		/// Hides the page's cells and empties the page list; the pool keeps all its controls.
		/// </summary>
		static private void _Clear() {
			_dirty = false;
			CCollection item = _GetPageFieldItems();
			int n = item.Count;
			for (int i = 0; i < n; i++) {
                _SetFieldVisible(i, false);
			}
			item.Clear();
		}

		/// <summary>
		/// Each item needs a "FieldName"; field i takes pool cell i, is shown with the label
		/// "(i+1)-name" and has its text emptied.
		/// </summary>
		public static void LoadFields(CCollection items) {
			// item = CCollection
			_Clear();
			CCollection item;
			string name;
			int n = items.Count;
			for (int i = 0; i < n; i++) {
				item = (CCollection)items.Item(i);
				name = (string)item.Item("FieldName");
				_AddField_(i, name);
            }
		}

        /// <summary>
        /// Appends at the next free position, so it relies on the page list holding indexes 0 to
        /// n-1.
        /// </summary>
        public static void AddField(CCollection item) {
			CCollection pageItems = _GetPageFieldItems();
			int index = pageItems.Count;
			string name = (string)item.Item("FieldName");
			_AddField_(index, name);
		}

		/// <summary>
		/// Adds pool entry index to the page list under the key index, shows it, and resets its
		/// label and text.
		/// </summary>
		static private void _AddField_(int index, string name) {
			CCollection pageItems = _GetPageFieldItems();
			CCollection item = _GetFieldItems();
			CCollection field_item = (CCollection)item.Item(index);

			pageItems.Add("" + index, field_item);
			_SetFieldVisible(index, true);

			int Fieldno = index + 1;

			System.Windows.Forms.Label lbl = (System.Windows.Forms.Label)field_item.Item("Label");
			lbl.Text = Fieldno + "-" + name;

			System.Windows.Forms.TextBox txt = (System.Windows.Forms.TextBox)field_item.Item("TextBox");
			txt.Text = "";
		}

		/// <summary>
		/// Hides and drops the field at position n-1; it expects at least one visible field.
		/// </summary>
		public static void DeleteLastField() {
			CCollection pageItems = _GetPageFieldItems();
			int n = pageItems.Count;
			int index = n - 1;
			_SetFieldVisible(index, false);
			pageItems.Remove(index);
		}

		/// <summary>
		/// Relabels the visible fields in order from dataItems, which needs at least as many
		/// entries.
		/// </summary>
		public static void LabelUpdate(CCollection dataItems) {
			CCollection pageItems = _GetPageFieldItems();
			int n = pageItems.Count;
			for (int i = 0; i < n; i++) {
				int Fieldno = i + 1;
				CCollection rec = (CCollection)dataItems.Item(i);
				string name = (string)rec.Item("FieldName");
				CCollection item = (CCollection)pageItems.Item(i);
				System.Windows.Forms.Label lbl = (System.Windows.Forms.Label)item.Item("Label");
				lbl.Text = Fieldno + "-" + name;
			}
		}

		/// <summary>
		/// Does nothing for an empty page or an out-of-range index.
		/// </summary>
		public static void FocusCell(int index) {
			CCollection pageItems = _GetPageFieldItems();
			int length = pageItems.Count;

			if (length == 0) return;

			if (index >= 0 && index < length) {
				CCollection item = (CCollection)pageItems.Item(index);
				System.Windows.Forms.TextBox txt = (System.Windows.Forms.TextBox)item.Item("TextBox");
				txt.Focus();
			}
		}

		/// <summary>
		/// Writes box text into Data's page array by position, but only when something was edited
		/// since the last Import.
		/// </summary>
		public static void Export(int pageIndex) {
			if (!_dirty) return;
			CArray page = Doc.Data.GetPageRecord(pageIndex);
			CCollection pageItems = _GetPageFieldItems();
			int n = pageItems.Count;
			for (int i = 0; i < n; i++) {
				CCollection item = (CCollection)pageItems.Item(i);
				System.Windows.Forms.TextBox txt = (System.Windows.Forms.TextBox)item.Item("TextBox");
				string s = txt.Text;
				page[i] = s;
			}
		}

		/// <summary>
		/// Loads page values into the visible boxes, so the page needs at least as many entries;
		/// _dirty is cleared last because setting Text raises TextChanged.
		/// </summary>
		public static void Import(int pageIndex) {
			CArray page = Doc.Data.GetPageRecord(pageIndex);
			CCollection pageItems = _GetPageFieldItems();
			int n = pageItems.Count;
			for (int i = 0; i < n; i++) {
				string s = "" + page[i];
				CCollection item = (CCollection)pageItems.Item(i);
				System.Windows.Forms.TextBox txt = (System.Windows.Forms.TextBox)item.Item("TextBox");
				txt.Text = s;
			}
			_dirty = false;
		}
	}
}
