namespace Peony
{
	partial class MainForm
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.menu = new System.Windows.Forms.ToolStripDropDownButton();
			this.mnuFormManager = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuToDoBackup = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuAbout = new System.Windows.Forms.ToolStripMenuItem();
			this._new = new System.Windows.Forms.ToolStripButton();
			this.open = new System.Windows.Forms.ToolStripButton();
			this.import = new System.Windows.Forms.ToolStripButton();
			this.export = new System.Windows.Forms.ToolStripButton();
			this.pages = new System.Windows.Forms.ToolStripComboBox();
			this.add = new System.Windows.Forms.ToolStripButton();
			this.edit = new System.Windows.Forms.ToolStripButton();
			this.del = new System.Windows.Forms.ToolStripButton();
			this.fontName = new System.Windows.Forms.ToolStripComboBox();
			this.fontSize = new System.Windows.Forms.ToolStripComboBox();
			this.fontBold = new System.Windows.Forms.ToolStripButton();
			this.fontItalic = new System.Windows.Forms.ToolStripButton();
			this.clear = new System.Windows.Forms.ToolStripButton();
			this.print = new System.Windows.Forms.ToolStripButton();
			this.preview = new System.Windows.Forms.ToolStripButton();
			this.exportPdf = new System.Windows.Forms.ToolStripButton();
			this.openExcel = new System.Windows.Forms.ToolStripButton();
			this.openForms = new System.Windows.Forms.ToolStripButton();
			this.done = new System.Windows.Forms.ToolStripButton();
			this.save = new System.Windows.Forms.ToolStripButton();
			this.license = new System.Windows.Forms.ToolStripButton();
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.gridContainer = new System.Windows.Forms.Panel();
			this.viewer1 = new SelvaNex.AceView.AceViewer();
			this.gridAgentPanel = new System.Windows.Forms.Panel();
			this.toolStrip1.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.ImageScalingSize = new System.Drawing.Size(22, 22);
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menu,
			this._new,
			this.open,
			this.import,
			this.export,
			this.pages,
			this.add,
			this.edit,
			this.del,
			this.fontName,
			this.fontSize,
			this.fontBold,
			this.fontItalic,
			this.clear,
			this.print,
			this.preview,
			this.exportPdf,
			this.openExcel,
			this.openForms,
			this.done,
			this.save,
			this.license});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(993, 29);
			this.toolStrip1.TabIndex = 0;
			this.toolStrip1.Text = "toolStrip1";
			this.toolStrip1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.toolStrip1_MouseDown);
			// 
			// menu
			// 
			this.menu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.menu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuFormManager,
			this.mnuToDoBackup,
			this.mnuAbout});
			this.menu.Image = ((System.Drawing.Image)(resources.GetObject("menu.Image")));
			this.menu.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.menu.Name = "menu";
			this.menu.Size = new System.Drawing.Size(35, 26);
			this.menu.Text = "toolStripDropDownButton1";
			// 
			// mnuFormManager
			// 
			this.mnuFormManager.Name = "mnuFormManager";
			this.mnuFormManager.Size = new System.Drawing.Size(152, 22);
			this.mnuFormManager.Text = "Form Manager";
			this.mnuFormManager.Click += new System.EventHandler(this.mnuFormManager_Click);
			// 
			// mnuToDoBackup
			// 
			this.mnuToDoBackup.Name = "mnuToDoBackup";
			this.mnuToDoBackup.Size = new System.Drawing.Size(152, 22);
			this.mnuToDoBackup.Text = "Data Folder";
			this.mnuToDoBackup.Click += new System.EventHandler(this.mnuToDoBackup_Click);
			// 
			// mnuAbout
			// 
			this.mnuAbout.Name = "mnuAbout";
			this.mnuAbout.Size = new System.Drawing.Size(152, 22);
			this.mnuAbout.Text = "About";
			this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
			// 
			// _new
			// 
			this._new.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._new.Image = ((System.Drawing.Image)(resources.GetObject("_new.Image")));
			this._new.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._new.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
			this._new.Name = "_new";
			this._new.Size = new System.Drawing.Size(26, 26);
			this._new.Text = "toolStripButton1";
			this._new.Click += new System.EventHandler(this._new_Click);
			// 
			// open
			// 
			this.open.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.open.Image = ((System.Drawing.Image)(resources.GetObject("open.Image")));
			this.open.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.open.Name = "open";
			this.open.Size = new System.Drawing.Size(26, 26);
			this.open.Text = "toolStripButton2";
			this.open.Click += new System.EventHandler(this.open_Click);
			// 
			// import
			// 
			this.import.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.import.Image = ((System.Drawing.Image)(resources.GetObject("import.Image")));
			this.import.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.import.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
			this.import.Name = "import";
			this.import.Size = new System.Drawing.Size(26, 26);
			this.import.Text = "toolStripButton3";
			this.import.Click += new System.EventHandler(this.import_Click);
			// 
			// export
			// 
			this.export.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.export.Image = ((System.Drawing.Image)(resources.GetObject("export.Image")));
			this.export.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.export.Name = "export";
			this.export.Size = new System.Drawing.Size(26, 26);
			this.export.Text = "toolStripButton4";
			this.export.Click += new System.EventHandler(this.export_Click);
			// 
			// pages
			// 
			this.pages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.pages.Margin = new System.Windows.Forms.Padding(10, 0, 1, 0);
			this.pages.Name = "pages";
			this.pages.Size = new System.Drawing.Size(89, 29);
			this.pages.SelectedIndexChanged += new System.EventHandler(this.pages_SelectedIndexChanged);
			this.pages.TextChanged += new System.EventHandler(this.pages_TextChanged);
			// 
			// add
			// 
			this.add.BackColor = System.Drawing.SystemColors.AppWorkspace;
			this.add.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.add.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
			this.add.Image = ((System.Drawing.Image)(resources.GetObject("add.Image")));
			this.add.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.add.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
			this.add.Name = "add";
			this.add.Size = new System.Drawing.Size(33, 26);
			this.add.Text = "Add";
			this.add.MouseDown += new System.Windows.Forms.MouseEventHandler(this.add_MouseDown);
			// 
			// edit
			// 
			this.edit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.edit.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
			this.edit.Image = ((System.Drawing.Image)(resources.GetObject("edit.Image")));
			this.edit.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.edit.Name = "edit";
			this.edit.Size = new System.Drawing.Size(32, 26);
			this.edit.Text = "Edit";
			this.edit.Click += new System.EventHandler(this.edit_Click);
			// 
			// del
			// 
			this.del.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.del.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
			this.del.Image = ((System.Drawing.Image)(resources.GetObject("del.Image")));
			this.del.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.del.Name = "del";
			this.del.Size = new System.Drawing.Size(30, 26);
			this.del.Text = "Del";
			this.del.Click += new System.EventHandler(this.del_Click);
			// 
			// fontName
			// 
			this.fontName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fontName.Margin = new System.Windows.Forms.Padding(10, 0, 1, 0);
			this.fontName.Name = "fontName";
			this.fontName.Size = new System.Drawing.Size(121, 29);
			this.fontName.SelectedIndexChanged += new System.EventHandler(this.fontName_SelectedIndexChanged);
			// 
			// fontSize
			// 
			this.fontSize.AutoSize = false;
			this.fontSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fontSize.DropDownWidth = 50;
			this.fontSize.Name = "fontSize";
			this.fontSize.Size = new System.Drawing.Size(75, 23);
			this.fontSize.SelectedIndexChanged += new System.EventHandler(this.fontSize_SelectedIndexChanged);
			// 
			// fontBold
			// 
			this.fontBold.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.fontBold.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
			this.fontBold.Image = ((System.Drawing.Image)(resources.GetObject("fontBold.Image")));
			this.fontBold.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.fontBold.Name = "fontBold";
			this.fontBold.Size = new System.Drawing.Size(23, 26);
			this.fontBold.Text = "B";
			this.fontBold.Click += new System.EventHandler(this.fontBold_Click);
			// 
			// fontItalic
			// 
			this.fontItalic.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.fontItalic.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
			this.fontItalic.Image = ((System.Drawing.Image)(resources.GetObject("fontItalic.Image")));
			this.fontItalic.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.fontItalic.Name = "fontItalic";
			this.fontItalic.Size = new System.Drawing.Size(23, 26);
			this.fontItalic.Text = "I";
			this.fontItalic.Click += new System.EventHandler(this.fontItalic_Click);
			// 
			// clear
			// 
			this.clear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.clear.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
			this.clear.Image = ((System.Drawing.Image)(resources.GetObject("clear.Image")));
			this.clear.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.clear.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
			this.clear.Name = "clear";
			this.clear.Size = new System.Drawing.Size(39, 26);
			this.clear.Text = "Clear";
			this.clear.Click += new System.EventHandler(this.clear_Click);
			// 
			// print
			// 
			this.print.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.print.Image = ((System.Drawing.Image)(resources.GetObject("print.Image")));
			this.print.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.print.Name = "print";
			this.print.Size = new System.Drawing.Size(26, 26);
			this.print.Text = "toolStripButton1";
			this.print.Click += new System.EventHandler(this.print_Click);
			// 
			// preview
			// 
			this.preview.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.preview.Image = ((System.Drawing.Image)(resources.GetObject("preview.Image")));
			this.preview.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.preview.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
			this.preview.Name = "preview";
			this.preview.Size = new System.Drawing.Size(26, 26);
			this.preview.Text = "toolStripButton5";
			this.preview.Click += new System.EventHandler(this.preview_Click);
			// 
			// exportPdf
			// 
			this.exportPdf.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.exportPdf.Image = ((System.Drawing.Image)(resources.GetObject("exportPdf.Image")));
			this.exportPdf.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.exportPdf.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
			this.exportPdf.Name = "exportPdf";
			this.exportPdf.Size = new System.Drawing.Size(26, 26);
			this.exportPdf.Text = "toolStripButton6";
			this.exportPdf.Click += new System.EventHandler(this.exportPdf_Click);
			// 
			// openExcel
			// 
			this.openExcel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.openExcel.Image = ((System.Drawing.Image)(resources.GetObject("openExcel.Image")));
			this.openExcel.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.openExcel.Name = "openExcel";
			this.openExcel.Size = new System.Drawing.Size(26, 26);
			this.openExcel.Text = "toolStripButton7";
			this.openExcel.Click += new System.EventHandler(this.openExcel_Click);
			// 
			// openForms
			// 
			this.openForms.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.openForms.Image = ((System.Drawing.Image)(resources.GetObject("openForms.Image")));
			this.openForms.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.openForms.Name = "openForms";
			this.openForms.Size = new System.Drawing.Size(26, 26);
			this.openForms.Text = "toolStripButton8";
			this.openForms.Click += new System.EventHandler(this.openForms_Click);
			// 
			// done
			// 
			this.done.BackColor = System.Drawing.Color.Red;
			this.done.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.done.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
			this.done.Image = ((System.Drawing.Image)(resources.GetObject("done.Image")));
			this.done.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.done.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
			this.done.Name = "done";
			this.done.Size = new System.Drawing.Size(41, 26);
			this.done.Text = "Done";
			this.done.Click += new System.EventHandler(this.done_Click);
			// 
			// save
			// 
			this.save.BackColor = System.Drawing.Color.CornflowerBlue;
			this.save.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.save.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
			this.save.Image = ((System.Drawing.Image)(resources.GetObject("save.Image")));
			this.save.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.save.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
			this.save.Name = "save";
			this.save.Size = new System.Drawing.Size(38, 26);
			this.save.Text = "Save";
			this.save.Click += new System.EventHandler(this.save_Click);
			// 
			// license
			// 
			this.license.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.license.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.license.Image = ((System.Drawing.Image)(resources.GetObject("license.Image")));
			this.license.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.license.Name = "license";
			this.license.Size = new System.Drawing.Size(50, 26);
			this.license.Text = "License";
			this.license.Click += new System.EventHandler(this.license_Click);
			// 
			// toolStripContainer1
			// 
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(150, 150);
			this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.Size = new System.Drawing.Size(150, 175);
			this.toolStripContainer1.TabIndex = 0;
			// 
			// statusStrip1
			// 
			this.statusStrip1.BackColor = System.Drawing.SystemColors.Control;
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.statusLabel});
			this.statusStrip1.Location = new System.Drawing.Point(0, 428);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(993, 22);
			this.statusStrip1.TabIndex = 1;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// statusLabel
			// 
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Size = new System.Drawing.Size(0, 17);
			// 
			// gridContainer
			// 
			this.gridContainer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.gridContainer.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.gridContainer.Location = new System.Drawing.Point(0, 285);
			this.gridContainer.Name = "gridContainer";
			this.gridContainer.Size = new System.Drawing.Size(993, 143);
			this.gridContainer.TabIndex = 2;
			this.gridContainer.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridContainer_MouseDown);
			// 
			// viewer1
			// 
			this.viewer1.AmbientColor = System.Drawing.Color.DarkGray;
			this.viewer1.AmbientMarginHorz = 40;
			this.viewer1.AmbientMarginVert = 40;
			this.viewer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.viewer1.HorzRulerVisible = false;
			this.viewer1.InchUnitRuler = true;
			this.viewer1.Location = new System.Drawing.Point(0, 29);
			this.viewer1.MinTrackerHeight = 10;
			this.viewer1.MinTrackerWidth = 10;
			this.viewer1.MouseScroll = true;
			this.viewer1.Name = "viewer1";
			this.viewer1.ObjectEdit = false;
			this.viewer1.Size = new System.Drawing.Size(993, 206);
			this.viewer1.TabIndex = 3;
			this.viewer1.TabStop = false;
			this.viewer1.VertRulerVisible = false;
			this.viewer1.Zoom = 100D;
			// 
			// gridAgentPanel
			// 
			this.gridAgentPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.gridAgentPanel.Location = new System.Drawing.Point(0, 235);
			this.gridAgentPanel.Name = "gridAgentPanel";
			this.gridAgentPanel.Size = new System.Drawing.Size(993, 50);
			this.gridAgentPanel.TabIndex = 4;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(993, 450);
			this.Controls.Add(this.viewer1);
			this.Controls.Add(this.gridAgentPanel);
			this.Controls.Add(this.gridContainer);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.statusStrip1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "MainForm";
			this.Text = "FarFast Form Filler";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripDropDownButton menu;
		private System.Windows.Forms.ToolStripMenuItem mnuFormManager;
		private System.Windows.Forms.ToolStripMenuItem mnuToDoBackup;
		private System.Windows.Forms.ToolStripMenuItem mnuAbout;
		private System.Windows.Forms.ToolStripButton _new;
		private System.Windows.Forms.ToolStripButton open;
		private System.Windows.Forms.ToolStripButton import;
		private System.Windows.Forms.ToolStripButton export;
		private System.Windows.Forms.ToolStripButton preview;
		private System.Windows.Forms.ToolStripComboBox pages;
		private System.Windows.Forms.ToolStripButton exportPdf;
		private System.Windows.Forms.ToolStripButton openExcel;
		private System.Windows.Forms.ToolStripButton openForms;
		private System.Windows.Forms.ToolStripButton save;
		private System.Windows.Forms.ToolStripButton clear;
		private System.Windows.Forms.ToolStripButton done;
		private System.Windows.Forms.ToolStripContainer toolStripContainer1;
		private System.Windows.Forms.ToolStripButton add;
		private System.Windows.Forms.ToolStripButton edit;
		private System.Windows.Forms.ToolStripButton del;
		private System.Windows.Forms.ToolStripComboBox fontName;
		private System.Windows.Forms.ToolStripComboBox fontSize;
		private System.Windows.Forms.ToolStripButton fontBold;
		private System.Windows.Forms.ToolStripButton fontItalic;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel statusLabel;
		private System.Windows.Forms.Panel gridContainer;
		private SelvaNex.AceView.AceViewer viewer1;
		private System.Windows.Forms.ToolStripButton license;
		private System.Windows.Forms.Panel gridAgentPanel;
		private System.Windows.Forms.ToolStripButton print;
	}
}
