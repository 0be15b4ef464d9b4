namespace SuperMetroidAutoRepointTool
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
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fromROMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toXMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fromXMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toROMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tilesetGraphicsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tilesetOrderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.musicEditorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importMusicToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.asmToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.titleDemosToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hexToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.treeRooms = new System.Windows.Forms.TreeView();
            this.gridProperties = new System.Windows.Forms.PropertyGrid();
            this.txtLog = new System.Windows.Forms.TextBox();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.btnCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.btnPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.btnRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.btnMoveUp = new System.Windows.Forms.ToolStripMenuItem();
            this.btnMoveDown = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.viewToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(900, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fromROMToolStripMenuItem,
            this.toXMLToolStripMenuItem,
            this.fromXMLToolStripMenuItem,
            this.toROMToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Text = "File";
            // 
            // fromROMToolStripMenuItem
            // 
            this.fromROMToolStripMenuItem.Name = "fromROMToolStripMenuItem";
            this.fromROMToolStripMenuItem.Text = "From ROM";
            this.fromROMToolStripMenuItem.Click += new System.EventHandler(this.FromROMToolStripMenuItem_Click);
            // 
            // toXMLToolStripMenuItem
            // 
            this.toXMLToolStripMenuItem.Name = "toXMLToolStripMenuItem";
            this.toXMLToolStripMenuItem.Text = "To XML";
            this.toXMLToolStripMenuItem.Click += new System.EventHandler(this.ToXMLToolStripMenuItem_Click);
            // 
            // fromXMLToolStripMenuItem
            // 
            this.fromXMLToolStripMenuItem.Name = "fromXMLToolStripMenuItem";
            this.fromXMLToolStripMenuItem.Text = "From XML";
            this.fromXMLToolStripMenuItem.Click += new System.EventHandler(this.FromXMLToolStripMenuItem_Click);
            // 
            // toROMToolStripMenuItem
            // 
            this.toROMToolStripMenuItem.Name = "toROMToolStripMenuItem";
            this.toROMToolStripMenuItem.Text = "To ROM";
            this.toROMToolStripMenuItem.Click += new System.EventHandler(this.ToROMToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.ExitToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingsToolStripMenuItem,
            this.tilesetGraphicsToolStripMenuItem,
            this.tilesetOrderToolStripMenuItem,
            this.musicEditorToolStripMenuItem,
            this.importMusicToolStripMenuItem,
            this.asmToolStripMenuItem,
            this.titleDemosToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Text = "Tools";
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Text = "Settings";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.SettingsToolStripMenuItem_Click);
            // 
            // tilesetGraphicsToolStripMenuItem
            // 
            this.tilesetGraphicsToolStripMenuItem.Name = "tilesetGraphicsToolStripMenuItem";
            this.tilesetGraphicsToolStripMenuItem.Text = "Tileset Graphics";
            this.tilesetGraphicsToolStripMenuItem.Click += new System.EventHandler(this.TilesetGraphicsToolStripMenuItem_Click);
            // 
            // tilesetOrderToolStripMenuItem
            // 
            this.tilesetOrderToolStripMenuItem.Name = "tilesetOrderToolStripMenuItem";
            this.tilesetOrderToolStripMenuItem.Text = "Tileset Order";
            this.tilesetOrderToolStripMenuItem.Click += new System.EventHandler(this.TilesetOrderToolStripMenuItem_Click);
            // 
            // musicEditorToolStripMenuItem
            // 
            this.musicEditorToolStripMenuItem.Name = "musicEditorToolStripMenuItem";
            this.musicEditorToolStripMenuItem.Text = "Music Editor";
            this.musicEditorToolStripMenuItem.Click += new System.EventHandler(this.MusicEditorToolStripMenuItem_Click);
            // 
            // importMusicToolStripMenuItem
            // 
            this.importMusicToolStripMenuItem.Name = "importMusicToolStripMenuItem";
            this.importMusicToolStripMenuItem.Text = "Import MusicXML";
            this.importMusicToolStripMenuItem.Click += new System.EventHandler(this.ImportMusicToolStripMenuItem_Click);
            // 
            // asmToolStripMenuItem
            // 
            this.asmToolStripMenuItem.Name = "asmToolStripMenuItem";
            this.asmToolStripMenuItem.Text = "ASM";
            this.asmToolStripMenuItem.Click += new System.EventHandler(this.AsmToolStripMenuItem_Click);
            // 
            // titleDemosToolStripMenuItem
            // 
            this.titleDemosToolStripMenuItem.Name = "titleDemosToolStripMenuItem";
            this.titleDemosToolStripMenuItem.Text = "Title Demos";
            this.titleDemosToolStripMenuItem.Click += new System.EventHandler(this.TitleDemosToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hexToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Text = "View";
            // 
            // hexToolStripMenuItem
            // 
            this.hexToolStripMenuItem.Checked = true;
            this.hexToolStripMenuItem.CheckOnClick = true;
            this.hexToolStripMenuItem.Name = "hexToolStripMenuItem";
            this.hexToolStripMenuItem.Text = "Hex";
            this.hexToolStripMenuItem.Click += new System.EventHandler(this.HexToolStripMenuItem_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 24);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.treeRooms);
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(900, 576);
            this.splitContainer1.SplitterDistance = 300;
            this.splitContainer1.TabIndex = 1;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add(this.gridProperties);
            this.splitContainer2.Panel2.Controls.Add(this.txtLog);
            this.splitContainer2.Size = new System.Drawing.Size(596, 576);
            this.splitContainer2.SplitterDistance = 400;
            this.splitContainer2.TabIndex = 0;
            // 
            // treeRooms
            // 
            this.treeRooms.ContextMenuStrip = this.contextMenu;
            this.treeRooms.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeRooms.HideSelection = false;
            this.treeRooms.Name = "treeRooms";
            this.treeRooms.TabIndex = 0;
            this.treeRooms.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeRooms_AfterSelect);
            this.treeRooms.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TreeRooms_MouseDown);
            // 
            // gridProperties
            // 
            this.gridProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridProperties.Name = "gridProperties";
            this.gridProperties.TabIndex = 0;
            this.gridProperties.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.GridProperties_PropertyValueChanged);
            this.gridProperties.SelectedObjectsChanged += new System.EventHandler(this.GridProperties_SelectedObjectsChanged);
            // 
            // txtLog
            // 
            this.txtLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.ReadOnly = true;
            this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtLog.TabIndex = 0;
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAdd,
            this.btnCopy,
            this.btnPaste,
            this.btnRemove,
            this.btnMoveUp,
            this.btnMoveDown});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenu_Opening);
            // 
            // btnAdd
            // 
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new System.EventHandler(this.BtnAdd_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Text = "Copy";
            this.btnCopy.Click += new System.EventHandler(this.BtnCopy_Click);
            // 
            // btnPaste
            // 
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.Text = "Paste";
            this.btnPaste.Click += new System.EventHandler(this.BtnPaste_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Text = "Remove";
            this.btnRemove.Click += new System.EventHandler(this.BtnRemove_Click);
            // 
            // btnMoveUp
            // 
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.Text = "Move Up";
            this.btnMoveUp.Click += new System.EventHandler(this.BtnMoveUp_Click);
            // 
            // btnMoveDown
            // 
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.Text = "Move Down";
            this.btnMoveDown.Click += new System.EventHandler(this.BtnMoveDown_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.Text = "SMART - Super Metroid Auto Repoint Tool";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            this.splitContainer2.ResumeLayout(false);
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fromROMToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toXMLToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fromXMLToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toROMToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tilesetGraphicsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tilesetOrderToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem musicEditorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importMusicToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem asmToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem titleDemosToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem hexToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        public System.Windows.Forms.TreeView treeRooms;
        public System.Windows.Forms.PropertyGrid gridProperties;
        private System.Windows.Forms.TextBox txtLog;
        public System.Windows.Forms.ContextMenuStrip contextMenu;
        public System.Windows.Forms.ToolStripMenuItem btnAdd;
        public System.Windows.Forms.ToolStripMenuItem btnCopy;
        public System.Windows.Forms.ToolStripMenuItem btnPaste;
        public System.Windows.Forms.ToolStripMenuItem btnRemove;
        public System.Windows.Forms.ToolStripMenuItem btnMoveUp;
        public System.Windows.Forms.ToolStripMenuItem btnMoveDown;
    }
}
