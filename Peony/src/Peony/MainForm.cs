using System;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using SelvaNex.AceView;
using Generic.Util;
using App.Util;
using App.Storage;
using App.Bulb;
using App.Message;
using App.UI;
using App.Action;
using App.Doc;
using CObject = SelvaNex.AceView.CObject;

namespace Peony
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		SelvaNex.AceView.Document document1 = null;
		double INCH = 100;
		public MainForm()
		{
			this.WindowState = FormWindowState.Maximized;
			InitializeComponent();
			_Init();
			Grid.SetContainer(gridContainer);
			Mem.Set("PageIndex", -1);
			Mem.Set("DesignMode", true);
			Control_UpdateToolbar();
			App.Message.CMessage msg = new App.Message.CMessage();
			Mem.Set("message", msg);
			msg.Message += new CMessage.MessageEvent(message_Message);
		}
		void _Init()
		{
			// <document>
			document1 = new Document();
			document1.DrawPageBegin += new Document.DrawPageBeginEvent(document1_DrawPageBegin);
			document1.DrawObjectBegin += new Document.DrawObjectBeginEvent(document1_DrawObjectBegin);
			document1.MarginLeft = 0;
			document1.MarginTop = 0;
			INCH = document1.Unit;
			// <viewer>
			viewer1.DragDropMouseUp += new AceViewer.DragDropMouseUpEvent(viewer1_DragDropMouseUp);
			viewer1.MouseEvent += new SelvaNex.AceView.AceViewer.MouseEventHandler(viewer1_MouseEvent);
			viewer1.SetDocument(document1);
			viewer1.ObjectEdit = true;
			// <grid>
			gridContainer.AutoScroll = true;
			// Force the vertical scroll bar to stay at home position.
			gridContainer.VerticalScroll.Value = this.VerticalScroll.Minimum;
			gridContainer.Dock = DockStyle.Bottom;
			gridContainer.Height = (int)(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height * 0.30);
			gridAgentPanel.Visible = false;
			gridAgentPanel.TabStop = false;
			GridAgent.SetContainer(gridAgentPanel);
			// <status>
			statusStrip1.Dock = DockStyle.Bottom;
			statusStrip1.TabStop = false;
			// <page number>
			pages.AutoSize = true;
			pages.Items.Clear();
			// <font name>
			fontName.AutoSize = true;
			fontName.Items.Add("Arial");
			fontName.Items.Add("Times New Roman");
			fontName.SelectedIndex = 0;
			// <font size>
			fontSize.Items.Add("6");
			fontSize.Items.Add("7");
			fontSize.Items.Add("8");
			fontSize.Items.Add("9");
			fontSize.Items.Add("10");
			fontSize.Items.Add("11");
			fontSize.Items.Add("12");
			fontSize.Items.Add("14");
			fontSize.Items.Add("16");
			fontSize.Items.Add("18");
			fontSize.Items.Add("20");
			fontSize.Items.Add("24");
			fontSize.Items.Add("28");
			fontSize.Items.Add("32");
			fontSize.Items.Add("36");
			fontSize.Items.Add("48");
			fontSize.Items.Add("72");
			fontSize.Width = 40;
			fontSize.DropDownWidth = 40;
			fontSize.SelectedIndex = 4;
			// <tooltip>
			menu.ToolTipText = "Menu";
			_new.ToolTipText = "Open new form: Ctrl+N";
			open.ToolTipText = "Open existing form: Ctrl+O";
			import.ToolTipText = "Import Excel CSV row from clipboard: Ctrl+I";
			export.ToolTipText = "Export to clipboard as Excel CSV row: Ctrl+E";
			pages.ToolTipText = "Next page: Ctrl+RightArrow; Prev page: Ctrl+LeftArrow";
			this.add.ToolTipText = "Add field to the form by drag-and-drop";
			edit.ToolTipText = "Edit field";
			del.ToolTipText = "Delete field";
			fontName.ToolTipText = "Font name";
			fontSize.ToolTipText = "Font size";
			fontBold.ToolTipText = "Bold";
			fontItalic.ToolTipText = "Italic";
			clear.ToolTipText = "Clear all field data entries: Ctrl+L";
			print.ToolTipText = "Print data entries to pre-printed form: Ctrl+R";
			preview.ToolTipText = "Preview filled form: Ctrl+P";
			exportPdf.ToolTipText = "Output filled form as PDF";
			openExcel.ToolTipText = "Open data CSV sheet in Excel";
			openForms.ToolTipText = "View/search form data";
			done.ToolTipText = "Done - save form design";
			save.ToolTipText = "Save form data to Excel CSV: Ctrl+S";
			// misc
			viewer1.TabStop = false;
			Grid.CellEnter += new Grid.CellEnterEvent(Grid_CellEnter);
			Grid.CellLeave += new Grid.CellLeaveEvent(Grid_CellLeave);
			Grid.CellClick += new Grid.CellClickEvent(Grid_CellClick);
			Grid.CellTextChanged += new Grid.CellTextChangedEvent(Grid_CellTextChanged);
		}
		void _MainFormLoad()
		{
			Grid.Init();
			App.Action.Init.init();
			string ini = $"{Mem.Get("ini")}";
			double ratio = CString.ToDouble(CString.XmlGet(ini, "GridHeightRatio"));
			if (ratio > 0.1 && ratio < 1
				&& ratio != 0.30)
			{
				gridContainer.Height = (int)(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height * ratio);
			}
			// update
			GridAgent.Update(gridContainer);
			PrintViewer.Init(gridContainer);
			CCollection fillers = Open.loadFillers();
			bool filler_exists = (fillers != null && fillers.Count > 1);
			if (filler_exists)
			{
				Open.openDefaultFiller();
			}
			else
			{
				this.open.Visible = false;
				this.menu.Visible = false;
				_new_();
            }
		}
		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
		{
			bool opened = Mem.Exists("PageImages");
			switch (keyData)
			{
				case Keys.Control | Keys.N:
					_new_();
					return true;
				case Keys.Control | Keys.O:
					_open();
					return true;
				case Keys.Control | Keys.S:
					if (!opened) return base.ProcessCmdKey(ref msg, keyData);
					_save();
					return true;
				case Keys.Control | Keys.R:
					if (!opened) return base.ProcessCmdKey(ref msg, keyData);
					_print();
					return true;
				case Keys.Control | Keys.P:
					if (!opened) return base.ProcessCmdKey(ref msg, keyData);
					_preview();
					return true;
				case Keys.Control | Keys.L:
					if (!opened) return base.ProcessCmdKey(ref msg, keyData);
					_clear();
					return true;
				case Keys.Control | Keys.E:
					if (!opened) return base.ProcessCmdKey(ref msg, keyData);
					_export();
					return true;
				case Keys.Control | Keys.I:
					if (!opened) return base.ProcessCmdKey(ref msg, keyData);
					_import();
					return true;
				case Keys.Control | Keys.Right:
					if (!opened) return base.ProcessCmdKey(ref msg, keyData);
					_nextPage();
					return true;
				case Keys.Control | Keys.Left:
					if (!opened) return base.ProcessCmdKey(ref msg, keyData);
					_prevPage();
					return true;
				case Keys.Control | Keys.F:
				case Keys.Control | Keys.G:
				case Keys.Control | Keys.H:
				case Keys.Control | Keys.J:
				case Keys.Control | Keys.K:
				case Keys.Control | Keys.M:
				case Keys.Control | Keys.Q:
					return base.ProcessCmdKey(ref msg, keyData);
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}
		void WaitStart(bool delay, int milliseconds = 1000)
		{
			toolStrip1.Enabled = false;
			this.Cursor = Cursors.WaitCursor;
			Application.DoEvents();
			if (delay) System.Threading.Thread.Sleep(milliseconds);
		}
		void WaitEnd()
		{
			toolStrip1.Enabled = true;
			this.Cursor = Cursors.Default;
			Application.DoEvents();
		}
		void Wait(int milliseconds = 1000)
		{
			toolStrip1.Enabled = false;
			this.Cursor = Cursors.WaitCursor;
			Application.DoEvents();
			System.Threading.Thread.Sleep(milliseconds);
			toolStrip1.Enabled = true;
			this.Cursor = Cursors.Default;
			Application.DoEvents();
		}
		void Control_UpdateToolbar()
		{
			bool designMode = (bool)App.Storage.Mem.Get("DesignMode");
			bool opened = App.Storage.Mem.Exists("PageImages");
			bool designing = opened && designMode;
			bool filling = opened && !designMode;
			CCollection fillers = Fillerbook.getFillers();
			menu.Visible = (fillers != null && fillers.Count > 1);
			_new.Visible = true;
			open.Visible = true;
			import.Visible = filling;
			export.Visible = filling;
			pages.Visible = opened;
			add.Visible = designing;
			edit.Visible = designing;
			del.Visible = designing;
			fontName.Visible = designing;
			fontSize.Visible = designing;
			fontBold.Visible = designing;
			fontItalic.Visible = designing;
			clear.Visible = filling;
			print.Visible = filling;
			preview.Visible = filling;
			exportPdf.Visible = filling;
			openExcel.Visible = filling;
			openForms.Visible = false;
			done.Visible = designing;
			save.Visible = filling;
		}
		void Control_UpdatePagesBox()
		{
			// n <-> from image collection
			bool opened = App.Storage.Mem.Exists("PageImages");
			if (opened)
			{
				CCollection imagecoll = (CCollection)App.Storage.Mem.Get("PageImages");
				int n = imagecoll.Count;
				pages.Items.Clear();
				// hack: preload pages. This will save time when user click through page numbers.
				string text = "Page %index% of %count%";
				text = CString.ReplacePlace(text, "count", $"{n}");
				document1.Clear();
				for (int i = 0; i < n; i++)
				{
					string v = CString.ReplacePlace(text, "index", ($"{i + 1}"));
					pages.Items.Add(v);
					document1.PageIndex = i;
					document1.StorePage();
				}
			}
			else
			{
				// can't do anything here. 
			}
		}
		void _GotoPage(int pageIndex)
		{
			// begin
			// don't do WaitStart here. WaitStart is controlled by the caller.
			try
			{
				pages.SelectedIndex = pageIndex;
			}
			catch (Exception e)
			{
				string dummy = e.Message;
			}
			finally
			{
			}
		}
		void Control_GotoPage(int pageIndex)
		{
			WaitStart(false, 1000);
			_Control_GotoPage_(pageIndex);
			WaitEnd();
		}
		void _Control_GotoPage_(int pageIndex)
		{
			// update page index
			App.Storage.Mem.Set("PageIndex", pageIndex);
			// background image 
			CCollection imagecoll = (CCollection)App.Storage.Mem.Get("PageImages");
			Viewer.UpdatePage(viewer1, pageIndex, gridContainer.Width, imagecoll);
			statusLabel.Text = "";
			// grid: the focused cell gives up the focus before it is hidden, so the first cell's Enter names it again
			viewer1.Focus();
			Grid.Clear();
			CCollection fieldsdef = _GetPageItems();
			Grid.LoadFields(fieldsdef);
			// backfill field values
			if (!(bool)Mem.Get("DesignMode"))
			{
				Grid.Import(document1.PageIndex);
			}
			Grid.FocusCell(0);
		}
		void document1_DrawPageBegin(Graphics g, int pageIndex, bool print)
		{
			if (!Mem.Exists("PageImages")) return;
			CCollection coll = (CCollection)Mem.Get("PageImages");
			string ix = $"{(document1.PageIndex)}";
			Image image = (Image)(coll.Item(ix));
			int x = 0, y = 0;
			int w = (int)document1.PageWidth;
			int h = (int)document1.PageHeight;
			g.DrawImage(image, x, y, w, h);
		}
		void document1_DrawObjectBegin(Graphics g, int objectIndex, object obj, bool print, ref bool cancel)
		{
			CObject o = (CObject)obj;
			CObject.Types ot = ((CObject.Types)(o.Type));
			switch (ot)
			{
				case CObject.Types.String:
				case CObject.Types.Text:
					break;
				default:
					return;
			}
			string v = $"{(document1.GetObjectIndex(o.Name) + 1)}";
			string attrib = "FontName=Arial;FontSize=18;FontBold=1;TextColor=RGB(255,0,0);Excluded=true";
			CObject temp = document1.CalcObject((int)CObject.Types.String, 0, v, "", attrib);
			double x = o.X - temp.W * 0.8;
			double y = o.Y + (o.H - temp.H) / 2;
			CObject label = document1.DrawString(x, y, v, attrib);
			document1.RenderObject(g, label);
		}
		void viewer1_DragDropMouseUp(bool insidePage, double xp, double yp, double xc, double yc)
		{
			if (!insidePage)
			{
				string msg = "Instruction: Click 'Add' and DO NOT release the mouse. Move the mouse to desired location and then release.";
				MessageBox.Show(msg);
				return;
			}
			// get new field data
			CCollection c = _AddField();
			if (c == null) return;
			viewer1.SelectObject("");
			string type = (string)c.Item("FieldType");
			CObject.Types ot = (type == "note")
				? (CObject.Types.Text)
				: (CObject.Types.String);
			string v = (string)(c.Item("FieldName"));
			double w = 2 * INCH, h = 1 * INCH;
			string name = v;
			string data = "";
			string attrib = "FontName=%FontName%;FontSize=%FontSize%;FontBold=0;PenColor=RGB(0,0,0)";
			string _fn = $"{fontName.SelectedItem}", _fz = $"{fontSize.SelectedItem}";
			attrib = CString.ReplacePlace(attrib, "FontName", _fn);
			attrib = CString.ReplacePlace(attrib, "FontSize", _fz);
			switch (ot)
			{
				case CObject.Types.String:
					break;
				case CObject.Types.Text:
					break;
			}
			CObject o = document1.AddObject(v, (int)ot, xp, yp, w, h, name, data, attrib);
			o.SetProperty("FieldHint", (string)(c.Item("FieldHint")));
			// reflect to grid
			document1.StorePage();
			Grid.AddField(c);
			// redraw
			WaitStart(false, 1000);
			viewer1.Preview();
			viewer1.SelectObject(v);
			WaitEnd();
		}
		void viewer1_MouseEvent(object sender, int mouseEventType, MouseEventArgs e)
		{
			switch ((SelvaNex.AceView.AceViewer.MouseEvents)mouseEventType)
			{
				case SelvaNex.AceView.AceViewer.MouseEvents.DoubleClick:
					if ((bool)App.Storage.Mem.Get("DesignMode")) _EditField();
					return;
			}
			bool designMode = (bool)App.Storage.Mem.Get("DesignMode");
			switch ((SelvaNex.AceView.AceViewer.MouseEvents)mouseEventType)
			{
				case SelvaNex.AceView.AceViewer.MouseEvents.Click:
				case SelvaNex.AceView.AceViewer.MouseEvents.DoubleClick:
					if (!designMode) GridAgent.SetVisible(false, null);
					break;
				case SelvaNex.AceView.AceViewer.MouseEvents.Up:
					// the tracker moves or resizes the field after this event: store the page once it has, with the hints a resize drops
					if (!designMode) break;
					string[] sel = viewer1.GetSelectedObjects() ?? new string[0];
					object[] hints = Array.ConvertAll(sel, n => ((CObject)document1.GetObject(n)).GetProperty("FieldHint", ""));
					BeginInvoke(new MethodInvoker(() =>
					{
						for (int i = 0; i < sel.Length; i++) ((CObject)document1.GetObject(sel[i])).SetProperty("FieldHint", hints[i]);
						document1.StorePage();
					}));
					break;
			}
		}
		CCollection _AddField()
		{
			frmAddField f = new frmAddField();
			f.SetViewer(viewer1);
			f.FieldUpdate();
			f.ShowDialog(this);
			return f.Data;
		}
		void _EditField()
		{
			string[] selected = viewer1.GetSelectedObjects();
			if (selected == null)
			{
				MessageBox.Show("Please select a field for editing.");
				return;
			}
			if (selected.Length == 0)
			{
				MessageBox.Show("Please select a field for editing.");
				return;
			}
			if (selected.Length > 1)
			{
				MessageBox.Show("Please select one field only.");
				return;
			}
			bool nameDirty, indexDirty, hintDirty;
			CCollection c = _EditField_(out nameDirty, out indexDirty, out hintDirty);
			if (c == null) return;
			string backupName = selected[0];
			string fName = backupName;
			CObject o;
			// field hint
			if (hintDirty)
			{
				o = (CObject)(document1.GetObject(backupName));
				string fHint = (string)c.Item("FieldHint");
				o.SetProperty("FieldHint", fHint);
				document1.StorePage();
			}
			// field name
			if (nameDirty)
			{
				fName = (string)(c.Item("FieldName"));
				o = (CObject)(document1.GetObject(backupName));
				o.Name = fName;
				o.Data = fName;
				document1.SetObjectName(backupName, fName);
			}
			// field index
			if (indexDirty)
			{
				int n = document1.GetObjectCount() - 1;
				int newIndex = (int)(c.Item("FieldIndex"));
				if (newIndex == n)
				{
					o = (CObject)(document1.GetObject(fName));
					document1.RemoveObject(fName);
					document1.AddObject(o);
				}
				else
				{
					document1.SendToIndex(fName, newIndex);
				}
			}
			// redraw
			if ((indexDirty || nameDirty))
			{
				viewer1.SelectObject("");
				document1.StorePage();
				CCollection items = _GetPageItems();
				Grid.LabelUpdate(items);
				Grid.ContentClear();
				// redraw
				WaitStart(false, 1000);
				viewer1.Preview();
				viewer1.SelectObject(fName);
				WaitEnd();
			}
		}
		CCollection _EditField_(out bool fieldNameDirty, out bool fieldIndexDirty, out bool fieldHintDirty)
		{
			frmEditField f = new frmEditField();
			f.SetViewer(viewer1);
			f.FieldUpdate();
			f.ShowDialog(this);
			fieldNameDirty = f.FieldNameDirty;
			fieldIndexDirty = f.FieldIndexDirty;
			fieldHintDirty = f.FieldHintDirty;
			return f.Data;
		}
		string _OpenPdfFile()
		{
			string filter = "PDF Files (*.pdf)|*.pdf|All Files (*.*)|*.*";
			string title = "Open PDF File";
			return _OpenFile(title, filter);
		}
		string _OpenFile(string title, string filter)
		{
			// result
			string names = "";
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = filter;
				dialog.Title = title;
				dialog.RestoreDirectory = true;
				if (dialog.ShowDialog(this) != DialogResult.OK) return "";
				names = dialog.FileName;
			}
			return names;
		}
		CCollection _GetPageItems()
		{
			// get name and desc
			int n = document1.GetObjectCount();
			CCollection items = new CCollection();
			for (int i = 0; i < n; i++)
			{
				string v = document1.GetObjectName(i);
				CCollection c = new CCollection();
				c.Add("FieldName", v);
				items.Add(v, c);
			}
			return items;
		}
		void _new_()
		{
			frmFormNew newDialog = new frmFormNew();
			newDialog.ShowDialog(this);
			CCollection data = newDialog.Data;
			if (data == null) return;
			switch ($"{data.Item("FormType")}")
			{
				case "pdf":
					_new_go();
					break;
				case "preprinted":
					frmPreprintedSize sizeDialog = new frmPreprintedSize();
					sizeDialog.ShowDialog(this);
					data = sizeDialog.Data;
					if (data == null) return;
					double formWidth = (double)data.Item("FormWidth");
					string formName = (string)data.Item("FormName");
					frmPreprintedPageNumber pageCountDialog = new frmPreprintedPageNumber();
					pageCountDialog.ShowDialog(this);
					data = pageCountDialog.Data;
					if (data == null) return;
					int formPageCount = (int)data.Item("FormPageCount");
					frmPreprintedImages imagesDialog = new frmPreprintedImages();
					imagesDialog.Data = data;
					imagesDialog.ShowDialog(this);
					data = imagesDialog.Data;
					if (data == null) return;
					CArray formImages = (CArray)data.Item("FormImages");
					App.Storage.Mem.Set("DesignMode", true);
					bool ok = _loadNewPreprinted(formName, formWidth, formPageCount, formImages);
					if (ok)
					{
						_GotoPage(0);
						MessageBox.Show("Next: please use Add button to add fields to the form");
					}
					break;
			}
		}
		void _new_go()
		{
			string filePath = _OpenPdfFile();
			if (filePath == "") return;
			string fillerName = App.Util.Utility.GetName(filePath);
			bool nameUsed = Fillerbook.isFillerNameUsed(fillerName);
			if (nameUsed)
			{
				String t = "Cannot proceed. A form with the name (%name%) already exists.";
				t = CString.ReplacePlace(t, "name", fillerName);
				MessageBox.Show(t);
				return;
			}
			App.Storage.Mem.Set("DesignMode", true);
			bool ok = _loadNewPdf(filePath);
			if (ok)
			{
				_GotoPage(0);
				MessageBox.Show("Next: please use Add button to add fields to the form");
			}
		}
		bool _loadNewPdf(string fileName)
		{
			CCollection images;
			bool ok = PdfControl.PdfToImages(fileName, out images);
			if (!ok) return false;
			string fillerName = App.Util.Utility.GetName(fileName);
			CCollection filler = new CCollection();
			filler.Add("PageImages", images);
			filler.Add("PageCount", images.Count);
			filler.Add("NewPdfFilePath", fileName);
			filler.Add("FillerName", fillerName);
			filler.Add("FormType", "pdf");
			return _loadNewFiller(filler);
		}
		bool _loadNewPreprinted(string formName, double formWidth, int formPageCount, CArray formImages)
		{
			CCollection pageImages = new CCollection();
			string pageNumber = "";
			for (int i = 0; i < formImages.Length; i++)
			{
				CCollection image = (CCollection)(formImages[i]);
				Bitmap bitmap = (Bitmap)(image.Item("Bitmap"));
				pageNumber = $"{i}";
				pageImages.Add(pageNumber, bitmap);
			}
			CCollection filler = new CCollection();
			filler.Add("PageImages", pageImages);
			filler.Add("PageCount", pageImages.Count);
			filler.Add("NewPdfFilePath", "");
			filler.Add("FillerName", formName);
			filler.Add("FormType", "preprinted");
			filler.Add("FormWidth", formWidth);
			filler.Add("FormImages", formImages);
			return _loadNewFiller(filler);
		}
		bool _loadNewFiller(CCollection filler)
		{
			CCollection pageImages = (CCollection)(filler.Item("PageImages"));
			string pdfFilePath = $"{(filler.Item("NewPdfFilePath"))}";
			string fillerName = $"{(filler.Item("FillerName"))}";
			App.Storage.Mem.Set("PageImages", pageImages);
			App.Storage.Mem.Set("PageCount", pageImages.Count);
			App.Storage.Mem.Set("NewPdfFilePath", pdfFilePath);
			App.Storage.Mem.Set("FillerName", fillerName);
			App.Storage.Mem.Set("NewFiller", filler);
			this.Text = "FarFast Form Filler - " + fillerName;
			document1.Clear();
			Control_UpdateToolbar();
			Control_UpdatePagesBox();
			Grid.Clear();
			GridAgent.Reset();
			return true;
		}
		void _unloadFiller()
		{
			App.Storage.Mem.Set("PageImages", null);
			App.Storage.Mem.Set("PageCount", 0);
			App.Storage.Mem.Set("NewPdfFilePath", "");
			App.Storage.Mem.Set("FillerName", "");
			App.Storage.Mem.Set("NewFiller", null);
			App.Storage.Mem.Remove("PageImages");
			App.Storage.Mem.Remove("NewFiller");
			this.Text = "FarFast Form Filler";
			statusLabel.Text = "";
			document1.Clear();// clear pages, making it impossible to draw.
			document1.PageIndex = 0;
			viewer1.Preview();
			Control_UpdateToolbar();
			Control_UpdatePagesBox();
			Grid.Clear();
		}
		void _open()
		{
			frmFormOpen dialog = new frmFormOpen();
			dialog.ShowDialog(this);
			CCollection data = dialog.Data;
			if (data == null) return;
			CCollection filler = (CCollection)data.Item("Filler");
			string fillerId = $"{(filler.Item("id"))}";
			Open.openFiller(fillerId, false);
		}
		void _save()
		{
			WaitStart(true, 1000);
			_save_();
			WaitEnd();
		}
		void _save_()
		{
			if (!Save.countCheck())
			{
				MessageBox.Show("Trial expired. Please purchase a license to continue the use.");
				return;
			}
			// get from grid
			Grid.Export(document1.PageIndex);
			// get from data rec (record: array of arrays; each array is a page data. all array must be of the same size if they are of the same form.)
			CArray record = Data.Export();
			if (Data.IsRecordBlank(record))
			{
				MessageBox.Show("No form data for save");
				return;
			}
			if (!Data.IsRecordDirty(record))
			{
				MessageBox.Show("No data change from previous save");
				return;
			}
			// save
			bool saveExcel = Save.save(record);
			if (saveExcel) Data.SetSaveRecord(record);
		}
		void _excel()
		{
			MessageBox.Show("Please remember to close Excel or the opened CSV after use. \nOtherwise further data record can not be saved.");
			bool open_ = Excel.open();
			if (!open_)
			{
				MessageBox.Show("No form data CSV found. Please save form data first.");
				return;
			}
		}


		void _exportPdf()
		{
			WaitStart(true, 1000);
			_exportPdf_(false);
			WaitEnd();
		}
		void _exportPdf_(bool openFile)
		{
			if (!Save.countCheck())
			{
				MessageBox.Show("Trial expired. Please purchase a license to continue the use.");
				return;
			}
			// get from grid
			Grid.Export(document1.PageIndex);
			// get pageData
			CArray pageData = Data.Export();
			if (Data.IsRecordBlank(pageData))
			{
				MessageBox.Show("No form data for form filling");
				return;
			}
			bool ok = ExportPdf.process(pageData, openFile);
		}
		void _print()
		{
			WaitStart(true, 1000);
			_print_();
			WaitEnd();
		}
		void _print_()
		{
			if (!Save.countCheck())
			{
				MessageBox.Show("Trial expired. Please purchase a license to continue the use.");
				return;
			}
			// get from grid
			Grid.Export(document1.PageIndex);
			// get from data rec
			CArray pageData = Data.Export();
			if (Data.IsRecordBlank(pageData))
			{
				MessageBox.Show("No form data for form filling");
				return;
			}
			CArray dataPages = Data.GetDataPages();
			PrintViewer.Print(document1, dataPages);
		}

		void _preview()
		{
			WaitStart(true, 1000);
			_exportPdf_(true);
			WaitEnd();
		}

		void _clear()
		{
			Grid.ContentClear();
			Data.Clear();
		}
		void _export()
		{
			if (!Save.countCheck())
			{
				MessageBox.Show("Trial expired. Please purchase a license to continue the use.");
				return;
			}
			// get from grid
			Grid.Export(document1.PageIndex);
			// get from data rec (record: array of arrays; each array is a page data. all array must be of the same size if they are of the same form.)
			CArray record = Data.Export();
			if (Data.IsRecordBlank(record)) 
			{ 
				MessageBox.Show("No form data for export");  
				return; 
			}
			// process 2d into flat list
			string s = record.Stringify("\t");
			try
			{
				Clipboard.SetText(s, TextDataFormat.UnicodeText);
			}
			catch (Exception e)
			{
				string dummy = e.Message;
			}
			// update
			Wait(1000);
		}
		void _import()
		{
			string s = Clipboard.GetText();
			if (CString.EndWith(s, "\n")) s = CString.ChopRight(s, 1);
			if (CString.EndWith(s, "\r")) s = CString.ChopRight(s, 1);
			string[] values = CString.Split(s, "\t");
			if (values.Length != Data.GetTotalFieldCount())
			{
				MessageBox.Show("Cannot import: field count in import data does not match field count in form.");
				return;
			}
			_GotoPage(0);	// the pages box follows to the first page
			Data.ImportAllPages(values);
			Control_GotoPage(0);
			Wait(500);
		}
		void _nextPage()
		{
			if (!(bool)Mem.Get("DesignMode")) Grid.Export(document1.PageIndex);
			int pageIndex = (int)Mem.Get("PageIndex");
			int pageCount = (int)Mem.Get("PageCount");
			int i = pageIndex + 1;
			if (i < pageCount)
				_GotoPage(i);
		}
		void _prevPage()
		{
			if (!(bool)Mem.Get("DesignMode")) Grid.Export(document1.PageIndex);
			int pageIndex = (int)Mem.Get("PageIndex");
			int pageCount = (int)Mem.Get("PageCount");
			int i = pageIndex - 1;
			if (i >= 0)
				_GotoPage(i);
		}
		void _done()
		{
			bool ok = App.Storage.Mem.Exists("FillerName");
			if (!ok)
			{
				MessageBox.Show("Please open a new PDF form and add fields to it for final save.");
				return;
			}
			// check design change. if not change, no need to save a new version. 
			if (App.Util.Utility.IsDocEmpty(document1))
			{
				MessageBox.Show("Please add fields to the form before final save.");
				return;
			}
			DialogResult answer = MessageBox.Show("This will save the form design. It will be final.", "", MessageBoxButtons.OKCancel);
			if (answer != DialogResult.OK) return;
			// export 
			SelvaNex.AceView.Document doc = viewer1.GetDocument();
			CCollection designData = App.Util.Utility.GetDesignDoc(doc);
			// get filename
			string filePath = $"{(App.Storage.Mem.Get("NewPdfFilePath"))}";
			// get filler name
			string fillerName = $"{(App.Storage.Mem.Get("FillerName"))}";
			// get new filler setup info
			CCollection fillerInfo = (CCollection)(App.Storage.Mem.Get("NewFiller"));
			// save
			CCollection r = App.Action.Done.save(designData, fillerName, filePath, fillerInfo);
			if ((bool)r.Item("ok"))
			{
				string fillerId = App.Util.Utility.GetResultValue(r, "fillerId");
				if (!Fillerbook.fillerExists(fillerId))
				{
					Fillerbook.addFiller(fillerId, fillerName);
				}
				else
				{
					// remove the previous design
					CCollection filler = Fillerbook.getFiller(fillerId);
					filler.Remove("design");
				}
				// open existing form
				Open.openFiller(fillerId, false);
			}
		}
		void _formManagerOpen()
		{
			frmFormManage dialog = new frmFormManage();
			dialog.ShowDialog(this);
			CCollection data = dialog.Data;
			if (data == null) return;
			CCollection filler = (CCollection)data.Item("Filler");
			string action = (string)data.Item("action");
			string fillerId = $"{(filler.Item("id"))}";
			switch (action)
			{
				case "action_editFiller":
					App.Action.Open.openFiller(fillerId, true);
					break;
				case "action_deleteFiller":
					App.Action.FillerDelete.deleteFiller(fillerId);
					// if current filler is deleted, clear current info.
					if (fillerId == (string)(Mem.Get("FillerId")))
					{
						_unloadFiller();
					}
					break;
			}
		}
		void _license()
		{
			frmLicense f0 = new frmLicense();
			f0.ShowDialog(this);
			CCollection c0 = f0.Data;
			if (c0 == null) return;
			string serialNumber = (string)(c0.Item("SerialNumber"));
			string password = (string)(c0.Item("Password"));
			bool ok = App.Action.License.process(serialNumber, password);
			if (ok)
			{
				Mem.Set("cred", ok);
				this.license.Visible = false;
			}
			else
			{
				MessageBox.Show("Invalid SerialNumber or Password");
			}
		}
		void _UpdateFieldAttr(string key, string v = "")
		{
			Application.DoEvents();
			string[] objIds = viewer1.GetSelectedObjects();
			if (objIds == null) return;
			if (objIds.Length == 0) return;
			if (objIds.Length > 1) return;
			string id = objIds[0];
			SelvaNex.AceView.CObject o = (SelvaNex.AceView.CObject)(document1.GetObject(id));
			string attrib = o.Attrib;
			switch (key)
			{
				case "FontName":
					if (v != "") attrib = CAttr.SetKeyValue(attrib, "FontName", v);
					break;
				case "FontSize":
					if (v != "") attrib = CAttr.SetKeyValue(attrib, "FontSize", v);
					break;
				case "FontBold":
					v = CAttr.GetKeyValue(attrib, "FontBold");
					bool yn = !(CString.ToBool(v));
					attrib = CAttr.SetKeyValue(attrib, "FontBold", $"{CString.ToBoolInt(yn)}");
					break;
				case "FontItalic":
					v = CAttr.GetKeyValue(attrib, "FontItalic");
					yn = !(CString.ToBool(v));
					attrib = CAttr.SetKeyValue(attrib, "FontItalic", $"{CString.ToBoolInt(yn)}");
					break;
			}
			o.Attrib = attrib;
			object hint = o.GetProperty("FieldHint", "");
			document1.UpdateObject(o);
			o.SetProperty("FieldHint", hint);
			viewer1.SelectObject("");
			document1.StorePage();
			WaitStart(false, 1000);
			viewer1.Preview();
			viewer1.SelectObject(id);
			WaitEnd();
		}
		void message_Message(string id, object o)
		{
			switch (id)
			{
				case "event_licenseSetup":
					bool isDemoMode = ((bool)o);
					this.license.Visible = !isDemoMode;
					Application.DoEvents();
					break;
				case "event_openDoc":
					CCollection filler = (CCollection)o;
					string pdfPath = $"{ filler.Item("pdfPath")}";
					string design = $"{filler.Item("design")}";
					// load image
					bool ok = this._loadNewPdf(pdfPath);
					// restore design
					Import.importStringDoc(document1, design);
					CArray pageFieldCounts = Import.getPageFieldCounts();
					Data.Setup(pageFieldCounts);
					// check field data
					if (CString.Contains(design, "<dataDoc>"))
					{
						string dataDoc = CString.XmlGet(design, "dataDoc");
						if (dataDoc != "")
						{
							Data.ImportDataDoc(dataDoc);
						}
					}
					// goto first page
					this._GotoPage(0);
					break;
			}
		}
		// ==================================
		// Events from window controls
		// ==================================
		private void clear_Click(object sender, EventArgs e)
		{
			_clear();
		}
		private void _new_Click(object sender, EventArgs e)
		{
			_new_();
		}
		private void open_Click(object sender, EventArgs e)
		{
			_open();
		}
		private void add_MouseDown(object sender, MouseEventArgs e)
		{
			if (App.Storage.Mem.Exists("PageImages"))
				viewer1.StartDragDrop(System.Windows.Forms.Cursors.Cross);
		}
		private void import_Click(object sender, EventArgs e)
		{
			_import();
		}
		private void export_Click(object sender, EventArgs e)
		{
			_export();
		}
		private void print_Click(object sender, EventArgs e)
		{
			_print();
		}
		private void preview_Click(object sender, EventArgs e)
		{
			_preview();
		}
		private void edit_Click(object sender, EventArgs e)
		{
			_EditField();
		}
		private void del_Click(object sender, EventArgs e)
		{
			// get selected object
			string[] selected = viewer1.GetSelectedObjects();
			if (selected == null)
			{
				MessageBox.Show("Please select a field for deleting.");
				return;
			}
			if (selected.Length == 0)
			{
				MessageBox.Show("Please select a field for deleting.");
				return;
			}
			if (selected.Length > 1)
			{
				MessageBox.Show("Please select one field only.");
				return;
			}
			DialogResult answer = MessageBox.Show("This will delete the selected field.", "", MessageBoxButtons.OKCancel);
			if (answer != DialogResult.OK) return;
			// remove from left and bottom
			viewer1.RemoveSelectedObjects();
			document1.StorePage();
			viewer1.Preview();
			// grid
			Grid.DeleteLastField();
			CCollection items = _GetPageItems();
			Grid.LabelUpdate(items);
		}
		private void fontName_SelectedIndexChanged(object sender, EventArgs e)
		{
			viewer1.Focus();
			_UpdateFieldAttr("FontName", $"{fontName.SelectedItem}");
		}
		private void fontSize_SelectedIndexChanged(object sender, EventArgs e)
		{
			viewer1.Focus();
			_UpdateFieldAttr("FontSize", $"{fontSize.SelectedItem}");
		}
		private void fontBold_Click(object sender, EventArgs e)
		{
			_UpdateFieldAttr("FontBold");
		}
		private void fontItalic_Click(object sender, EventArgs e)
		{
			_UpdateFieldAttr("FontItalic");
		}
		private void exportPdf_Click(object sender, EventArgs e)
		{
			_exportPdf();
		}
		private void openExcel_Click(object sender, EventArgs e)
		{
			_excel();
		}
		private void openForms_Click(object sender, EventArgs e)
		{
		}
		private void done_Click(object sender, EventArgs e)
		{
			_done();
		}
		private void save_Click(object sender, EventArgs e)
		{
			_save();
		}
		private void pages_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.Focus();
			// save
			if (!(bool)Mem.Get("DesignMode")) Grid.Export(document1.PageIndex);
			// goto
			this.Control_GotoPage(pages.SelectedIndex);
		}
		private void pages_TextChanged(object sender, EventArgs e)
		{
		}
		private void Grid_CellEnter(object sender, EventArgs e, int fieldIndex)
		{
			CObject o = (CObject)(document1.GetObject(fieldIndex));
			if (!CString.IsEmpty(o))
			{
				string hint = (o.PropertyExists("FieldHint")) ? ((string)(o.GetProperty("FieldHint"))) : "";
				statusLabel.Text = hint;
			}
			if (!((bool)(App.Storage.Mem.Get("DesignMode"))))
			{
				GridAgent.SetVisible(true, sender);
			}
		}
		private void Grid_CellLeave(object sender, EventArgs e, int fieldIndex)
		{
			CObject o = (CObject)(document1.GetObject(fieldIndex));
			if (!CString.IsEmpty(o))
			{
				statusLabel.Text = "";
			}
			if (!(bool)(App.Storage.Mem.Get("DesignMode")))
			{
				GridAgent.ChildLeave(sender);
			}
		}
		private void Grid_CellClick(object sender, EventArgs e, int fieldIndex)
		{
			if (!((bool)(App.Storage.Mem.Get("DesignMode"))))
			{
				GridAgent.SetVisible(true, sender);
			}
		}
		private void Grid_CellTextChanged(object sender, EventArgs e, int fieldIndex)
		{
			// update grid image
			if (!((bool)(App.Storage.Mem.Get("DesignMode"))))
			{
				GridAgent.ChildTextChanged(sender);
			}
		}
		private void license_Click(object sender, EventArgs e)
		{
			_license();
		}
		private void MainForm_Load(object sender, EventArgs e)
		{
			_MainFormLoad();
		}
		private void mnuAbout_Click(object sender, EventArgs e)
		{
			MessageBox.Show("FarFast Form Filler\nVersion 5.0\n\nCopyright 2023 SelvaNex. All rights reserved.");
		}
		private void mnuToDoBackup_Click(object sender, EventArgs e)
		{
			MessageBox.Show("This will open a folder containing form design and data \nthat you may back up to other drive or cloud \nfor preventing data loss in case of unexpected events.");
			Misc.openDataFolder();
		}
		private void mnuFormManager_Click(object sender, EventArgs e)
		{
			_formManagerOpen();
		}
		private void gridContainer_MouseDown(object sender, MouseEventArgs e)
		{
		}
		private void toolStrip1_MouseDown(object sender, MouseEventArgs e)
		{
		}
	}
}
