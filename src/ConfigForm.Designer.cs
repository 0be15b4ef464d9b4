namespace SuperMetroidAutoRepointTool
{
    partial class ConfigForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigForm));
            this.txtSMILEexe = new System.Windows.Forms.TextBox();
            this.numLevelBuff = new System.Windows.Forms.NumericUpDown();
            this.chkSaveNames = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.chkFixScroll = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnMDBfile = new System.Windows.Forms.Button();
            this.btnAcceptChanges = new System.Windows.Forms.Button();
            this.btnDiscardChanges = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.openFileDialog2 = new System.Windows.Forms.OpenFileDialog();
            this.btnRestoreMDB = new System.Windows.Forms.Button();
            this.gridRoom = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.gridDoor = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.gridEnemy = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.gridType = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.gridLevel = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.gridName = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPage10 = new System.Windows.Forms.TabPage();
            this.gridMap = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn12 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPage11 = new System.Windows.Forms.TabPage();
            this.gridASM = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn13 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn14 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabControl2 = new System.Windows.Forms.TabControl();
            this.tabPage7 = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.button1 = new System.Windows.Forms.Button();
            this.btnXMLfolder = new System.Windows.Forms.Button();
            this.btnAssembler = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.txtAssembler = new System.Windows.Forms.TextBox();
            this.txtXMLfolder = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.button2 = new System.Windows.Forms.Button();
            this.txtROMfile = new System.Windows.Forms.TextBox();
            this.btnROMfile = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPage8 = new System.Windows.Forms.TabPage();
            this.tabPage9 = new System.Windows.Forms.TabPage();
            this.logLevelComboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chkPatchQuickmet = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.numLevelBuff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRoom)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridDoor)).BeginInit();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridEnemy)).BeginInit();
            this.tabPage6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridType)).BeginInit();
            this.tabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridLevel)).BeginInit();
            this.tabPage5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridName)).BeginInit();
            this.tabPage10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridMap)).BeginInit();
            this.tabPage11.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridASM)).BeginInit();
            this.tabControl2.SuspendLayout();
            this.tabPage7.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage8.SuspendLayout();
            this.tabPage9.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtSMILEexe
            // 
            this.txtSMILEexe.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSMILEexe.Location = new System.Drawing.Point(97, 45);
            this.txtSMILEexe.Name = "txtSMILEexe";
            this.txtSMILEexe.Size = new System.Drawing.Size(190, 20);
            this.txtSMILEexe.TabIndex = 21;
            this.txtSMILEexe.TextChanged += new System.EventHandler(this.TxtSMILEexe_TextChanged);
            // 
            // numLevelBuff
            // 
            this.numLevelBuff.Enabled = false;
            this.numLevelBuff.Location = new System.Drawing.Point(91, 107);
            this.numLevelBuff.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.numLevelBuff.Name = "numLevelBuff";
            this.numLevelBuff.Size = new System.Drawing.Size(46, 20);
            this.numLevelBuff.TabIndex = 29;
            this.numLevelBuff.Value = new decimal(new int[] { 200, 0, 0, 0 });
            this.numLevelBuff.ValueChanged += new System.EventHandler(this.NumLevelBuff_ValueChanged);
            // 
            // chkSaveNames
            // 
            this.chkSaveNames.AutoSize = true;
            this.chkSaveNames.Enabled = false;
            this.chkSaveNames.Location = new System.Drawing.Point(26, 43);
            this.chkSaveNames.Name = "chkSaveNames";
            this.chkSaveNames.Size = new System.Drawing.Size(158, 17);
            this.chkSaveNames.TabIndex = 27;
            this.chkSaveNames.Text = "Save Room Names to ROM";
            this.chkSaveNames.UseVisualStyleBackColor = true;
            this.chkSaveNames.CheckedChanged += new System.EventHandler(this.ChkSaveNames_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 48);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(59, 13);
            this.label3.TabIndex = 23;
            this.label3.Text = "SMILE.exe";
            // 
            // chkFixScroll
            // 
            this.chkFixScroll.AutoSize = true;
            this.chkFixScroll.Enabled = false;
            this.chkFixScroll.Location = new System.Drawing.Point(26, 18);
            this.chkFixScroll.Name = "chkFixScroll";
            this.chkFixScroll.Size = new System.Drawing.Size(159, 17);
            this.chkFixScroll.TabIndex = 27;
            this.chkFixScroll.Text = "Scroll Fix Patch v2 (By Quillon)";
            this.chkFixScroll.UseVisualStyleBackColor = true;
            this.chkFixScroll.CheckedChanged += new System.EventHandler(this.ChkFixScroll_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(23, 110);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(64, 13);
            this.label4.TabIndex = 23;
            this.label4.Text = "Level Buffer";
            // 
            // btnMDBfile
            // 
            this.btnMDBfile.Image = ((System.Drawing.Image)(resources.GetObject("btnMDBfile.Image")));
            this.btnMDBfile.Location = new System.Drawing.Point(71, 44);
            this.btnMDBfile.Name = "btnMDBfile";
            this.btnMDBfile.Size = new System.Drawing.Size(22, 22);
            this.btnMDBfile.TabIndex = 25;
            this.btnMDBfile.UseVisualStyleBackColor = true;
            this.btnMDBfile.Click += new System.EventHandler(this.BtnSMILEexe_Click);
            // 
            // btnAcceptChanges
            // 
            this.btnAcceptChanges.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAcceptChanges.Location = new System.Drawing.Point(242, 284);
            this.btnAcceptChanges.Name = "btnAcceptChanges";
            this.btnAcceptChanges.Size = new System.Drawing.Size(75, 23);
            this.btnAcceptChanges.TabIndex = 30;
            this.btnAcceptChanges.Text = "OK";
            this.btnAcceptChanges.UseVisualStyleBackColor = true;
            this.btnAcceptChanges.Click += new System.EventHandler(this.BtnAcceptChanges_Click);
            // 
            // btnDiscardChanges
            // 
            this.btnDiscardChanges.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDiscardChanges.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnDiscardChanges.Location = new System.Drawing.Point(323, 284);
            this.btnDiscardChanges.Name = "btnDiscardChanges";
            this.btnDiscardChanges.Size = new System.Drawing.Size(75, 23);
            this.btnDiscardChanges.TabIndex = 31;
            this.btnDiscardChanges.Text = "Cancel";
            this.btnDiscardChanges.UseVisualStyleBackColor = true;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "smc";
            this.openFileDialog1.Filter = "ROM Files|*.smc|All files|*.*";
            this.openFileDialog1.Title = "Select Super Metroid ROM file";
            // 
            // folderBrowserDialog1
            // 
            this.folderBrowserDialog1.Description = "Select XML Folder";
            this.folderBrowserDialog1.RootFolder = System.Environment.SpecialFolder.MyComputer;
            // 
            // openFileDialog2
            // 
            this.openFileDialog2.DefaultExt = "exe";
            this.openFileDialog2.Filter = "Exe Files|*.exe|All files|*.*";
            this.openFileDialog2.Title = "Select SMILE.exe file";
            // 
            // btnRestoreMDB
            // 
            this.btnRestoreMDB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRestoreMDB.Location = new System.Drawing.Point(293, 44);
            this.btnRestoreMDB.Name = "btnRestoreMDB";
            this.btnRestoreMDB.Size = new System.Drawing.Size(69, 22);
            this.btnRestoreMDB.TabIndex = 32;
            this.btnRestoreMDB.Text = "Restore";
            this.btnRestoreMDB.UseVisualStyleBackColor = true;
            this.btnRestoreMDB.Click += new System.EventHandler(this.BtnRestoreMDB_Click);
            // 
            // gridRoom
            // 
            this.gridRoom.AllowUserToResizeColumns = false;
            this.gridRoom.AllowUserToResizeRows = false;
            this.gridRoom.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.gridRoom.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridRoom.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2});
            this.gridRoom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridRoom.Location = new System.Drawing.Point(3, 3);
            this.gridRoom.MultiSelect = false;
            this.gridRoom.Name = "gridRoom";
            this.gridRoom.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridRoom.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridRoom.Size = new System.Drawing.Size(363, 202);
            this.gridRoom.TabIndex = 34;
            this.gridRoom.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DataGridView1_RowValidating);
            // 
            // Column1
            // 
            this.Column1.HeaderText = "Start Range";
            this.Column1.Name = "Column1";
            this.Column1.Width = 90;
            // 
            // Column2
            // 
            this.Column2.HeaderText = "End Range";
            this.Column2.Name = "Column2";
            this.Column2.Width = 90;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage6);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Controls.Add(this.tabPage10);
            this.tabControl1.Controls.Add(this.tabPage11);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Enabled = false;
            this.tabControl1.Location = new System.Drawing.Point(3, 3);
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(377, 234);
            this.tabControl1.TabIndex = 35;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.gridRoom);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(369, 208);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Room";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.gridDoor);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(369, 208);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "FX+Door";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // gridDoor
            // 
            this.gridDoor.AllowUserToResizeColumns = false;
            this.gridDoor.AllowUserToResizeRows = false;
            this.gridDoor.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.gridDoor.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridDoor.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn7,
            this.dataGridViewTextBoxColumn8});
            this.gridDoor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridDoor.Location = new System.Drawing.Point(3, 3);
            this.gridDoor.MultiSelect = false;
            this.gridDoor.Name = "gridDoor";
            this.gridDoor.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridDoor.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridDoor.Size = new System.Drawing.Size(363, 202);
            this.gridDoor.TabIndex = 40;
            this.gridDoor.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DataGridView1_RowValidating);
            // 
            // dataGridViewTextBoxColumn7
            // 
            this.dataGridViewTextBoxColumn7.HeaderText = "Start Range";
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            this.dataGridViewTextBoxColumn7.Width = 90;
            // 
            // dataGridViewTextBoxColumn8
            // 
            this.dataGridViewTextBoxColumn8.HeaderText = "End Range";
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            this.dataGridViewTextBoxColumn8.Width = 90;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.gridEnemy);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(369, 208);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Enemy";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // gridEnemy
            // 
            this.gridEnemy.AllowUserToResizeColumns = false;
            this.gridEnemy.AllowUserToResizeRows = false;
            this.gridEnemy.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.gridEnemy.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridEnemy.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn5,
            this.dataGridViewTextBoxColumn6});
            this.gridEnemy.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridEnemy.Location = new System.Drawing.Point(3, 3);
            this.gridEnemy.MultiSelect = false;
            this.gridEnemy.Name = "gridEnemy";
            this.gridEnemy.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridEnemy.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridEnemy.Size = new System.Drawing.Size(363, 202);
            this.gridEnemy.TabIndex = 39;
            this.gridEnemy.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DataGridView1_RowValidating);
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.HeaderText = "Start Range";
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.Width = 90;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.HeaderText = "End Range";
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.Width = 90;
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.gridType);
            this.tabPage6.Location = new System.Drawing.Point(4, 22);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage6.Size = new System.Drawing.Size(369, 208);
            this.tabPage6.TabIndex = 5;
            this.tabPage6.Text = "E-Type";
            this.tabPage6.UseVisualStyleBackColor = true;
            // 
            // gridType
            // 
            this.gridType.AllowUserToResizeColumns = false;
            this.gridType.AllowUserToResizeRows = false;
            this.gridType.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.gridType.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridType.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn3,
            this.dataGridViewTextBoxColumn4});
            this.gridType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridType.Location = new System.Drawing.Point(3, 3);
            this.gridType.MultiSelect = false;
            this.gridType.Name = "gridType";
            this.gridType.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridType.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridType.Size = new System.Drawing.Size(363, 202);
            this.gridType.TabIndex = 38;
            this.gridType.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DataGridView1_RowValidating);
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.HeaderText = "Start Range";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Width = 90;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.HeaderText = "End Range";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.Width = 90;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.gridLevel);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(369, 208);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Level";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // gridLevel
            // 
            this.gridLevel.AllowUserToResizeColumns = false;
            this.gridLevel.AllowUserToResizeRows = false;
            this.gridLevel.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.gridLevel.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridLevel.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn9,
            this.dataGridViewTextBoxColumn10});
            this.gridLevel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridLevel.Location = new System.Drawing.Point(3, 3);
            this.gridLevel.MultiSelect = false;
            this.gridLevel.Name = "gridLevel";
            this.gridLevel.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridLevel.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridLevel.Size = new System.Drawing.Size(363, 202);
            this.gridLevel.TabIndex = 38;
            this.gridLevel.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DataGridView1_RowValidating);
            // 
            // dataGridViewTextBoxColumn9
            // 
            this.dataGridViewTextBoxColumn9.HeaderText = "Start Range";
            this.dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
            this.dataGridViewTextBoxColumn9.Width = 90;
            // 
            // dataGridViewTextBoxColumn10
            // 
            this.dataGridViewTextBoxColumn10.HeaderText = "End Range";
            this.dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
            this.dataGridViewTextBoxColumn10.Width = 90;
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.gridName);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(369, 208);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "Name";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // gridName
            // 
            this.gridName.AllowUserToResizeColumns = false;
            this.gridName.AllowUserToResizeRows = false;
            this.gridName.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.gridName.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridName.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2});
            this.gridName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridName.Location = new System.Drawing.Point(3, 3);
            this.gridName.MultiSelect = false;
            this.gridName.Name = "gridName";
            this.gridName.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridName.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridName.Size = new System.Drawing.Size(363, 202);
            this.gridName.TabIndex = 37;
            this.gridName.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DataGridView1_RowValidating);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Start Range";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Width = 90;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "End Range";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 90;
            // 
            // tabPage10
            // 
            this.tabPage10.Controls.Add(this.gridMap);
            this.tabPage10.Location = new System.Drawing.Point(4, 22);
            this.tabPage10.Name = "tabPage10";
            this.tabPage10.Size = new System.Drawing.Size(369, 208);
            this.tabPage10.TabIndex = 6;
            this.tabPage10.Text = "Map";
            this.tabPage10.UseVisualStyleBackColor = true;
            // 
            // gridMap
            // 
            this.gridMap.AllowUserToResizeColumns = false;
            this.gridMap.AllowUserToResizeRows = false;
            this.gridMap.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.gridMap.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridMap.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn11,
            this.dataGridViewTextBoxColumn12});
            this.gridMap.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridMap.Location = new System.Drawing.Point(0, 0);
            this.gridMap.MultiSelect = false;
            this.gridMap.Name = "gridMap";
            this.gridMap.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridMap.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridMap.Size = new System.Drawing.Size(369, 208);
            this.gridMap.TabIndex = 38;
            this.gridMap.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DataGridView1_RowValidating);
            // 
            // dataGridViewTextBoxColumn11
            // 
            this.dataGridViewTextBoxColumn11.HeaderText = "Start Range";
            this.dataGridViewTextBoxColumn11.Name = "dataGridViewTextBoxColumn11";
            this.dataGridViewTextBoxColumn11.Width = 90;
            // 
            // dataGridViewTextBoxColumn12
            // 
            this.dataGridViewTextBoxColumn12.HeaderText = "End Range";
            this.dataGridViewTextBoxColumn12.Name = "dataGridViewTextBoxColumn12";
            this.dataGridViewTextBoxColumn12.Width = 90;
            // 
            // tabPage11
            // 
            this.tabPage11.Controls.Add(this.gridASM);
            this.tabPage11.Location = new System.Drawing.Point(4, 22);
            this.tabPage11.Name = "tabPage11";
            this.tabPage11.Size = new System.Drawing.Size(369, 208);
            this.tabPage11.TabIndex = 7;
            this.tabPage11.Text = "ASM";
            this.tabPage11.UseVisualStyleBackColor = true;
            // 
            // gridASM
            // 
            this.gridASM.AllowUserToResizeColumns = false;
            this.gridASM.AllowUserToResizeRows = false;
            this.gridASM.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.gridASM.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridASM.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn13,
            this.dataGridViewTextBoxColumn14});
            this.gridASM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridASM.Location = new System.Drawing.Point(0, 0);
            this.gridASM.MultiSelect = false;
            this.gridASM.Name = "gridASM";
            this.gridASM.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridASM.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridASM.Size = new System.Drawing.Size(369, 208);
            this.gridASM.TabIndex = 38;
            this.gridASM.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DataGridView1_RowValidating);
            // 
            // dataGridViewTextBoxColumn13
            // 
            this.dataGridViewTextBoxColumn13.HeaderText = "Start Range";
            this.dataGridViewTextBoxColumn13.Name = "dataGridViewTextBoxColumn13";
            this.dataGridViewTextBoxColumn13.Width = 90;
            // 
            // dataGridViewTextBoxColumn14
            // 
            this.dataGridViewTextBoxColumn14.HeaderText = "End Range";
            this.dataGridViewTextBoxColumn14.Name = "dataGridViewTextBoxColumn14";
            this.dataGridViewTextBoxColumn14.Width = 90;
            // 
            // tabControl2
            // 
            this.tabControl2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl2.Controls.Add(this.tabPage7);
            this.tabControl2.Controls.Add(this.tabPage8);
            this.tabControl2.Controls.Add(this.tabPage9);
            this.tabControl2.Location = new System.Drawing.Point(12, 12);
            this.tabControl2.Name = "tabControl2";
            this.tabControl2.SelectedIndex = 0;
            this.tabControl2.Size = new System.Drawing.Size(391, 266);
            this.tabControl2.TabIndex = 37;
            // 
            // tabPage7
            // 
            this.tabPage7.Controls.Add(this.groupBox2);
            this.tabPage7.Controls.Add(this.groupBox1);
            this.tabPage7.Location = new System.Drawing.Point(4, 22);
            this.tabPage7.Name = "tabPage7";
            this.tabPage7.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage7.Size = new System.Drawing.Size(383, 240);
            this.tabPage7.TabIndex = 0;
            this.tabPage7.Text = "Paths";
            this.tabPage7.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.button1);
            this.groupBox2.Controls.Add(this.btnXMLfolder);
            this.groupBox2.Controls.Add(this.btnAssembler);
            this.groupBox2.Controls.Add(this.txtSMILEexe);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.btnMDBfile);
            this.groupBox2.Controls.Add(this.txtAssembler);
            this.groupBox2.Controls.Add(this.txtXMLfolder);
            this.groupBox2.Controls.Add(this.btnRestoreMDB);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Location = new System.Drawing.Point(7, 6);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(368, 131);
            this.groupBox2.TabIndex = 39;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "General Paths";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(264, 98);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(98, 23);
            this.button1.TabIndex = 38;
            this.button1.Text = "Restore Defaults";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.Button1_Click);
            // 
            // btnXMLfolder
            // 
            this.btnXMLfolder.Location = new System.Drawing.Point(6, 19);
            this.btnXMLfolder.Name = "btnXMLfolder";
            this.btnXMLfolder.Size = new System.Drawing.Size(86, 22);
            this.btnXMLfolder.TabIndex = 25;
            this.btnXMLfolder.Text = "Load Project";
            this.btnXMLfolder.UseVisualStyleBackColor = true;
            this.btnXMLfolder.Click += new System.EventHandler(this.BtnXMLfolder_Click);
            // 
            // btnAssembler
            // 
            this.btnAssembler.Image = ((System.Drawing.Image)(resources.GetObject("btnAssembler.Image")));
            this.btnAssembler.Location = new System.Drawing.Point(71, 71);
            this.btnAssembler.Name = "btnAssembler";
            this.btnAssembler.Size = new System.Drawing.Size(22, 22);
            this.btnAssembler.TabIndex = 37;
            this.btnAssembler.UseVisualStyleBackColor = true;
            this.btnAssembler.Click += new System.EventHandler(this.btnAssembler_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(15, 75);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(55, 13);
            this.label6.TabIndex = 35;
            this.label6.Text = "Assembler";
            // 
            // txtAssembler
            // 
            this.txtAssembler.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAssembler.Location = new System.Drawing.Point(97, 72);
            this.txtAssembler.Name = "txtAssembler";
            this.txtAssembler.Size = new System.Drawing.Size(265, 20);
            this.txtAssembler.TabIndex = 33;
            this.txtAssembler.TextChanged += new System.EventHandler(this.txtAssembler_TextChanged);
            // 
            // txtXMLfolder
            // 
            this.txtXMLfolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtXMLfolder.Enabled = false;
            this.txtXMLfolder.Location = new System.Drawing.Point(96, 19);
            this.txtXMLfolder.Name = "txtXMLfolder";
            this.txtXMLfolder.Size = new System.Drawing.Size(266, 20);
            this.txtXMLfolder.TabIndex = 21;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.button2);
            this.groupBox1.Controls.Add(this.txtROMfile);
            this.groupBox1.Controls.Add(this.btnROMfile);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Enabled = false;
            this.groupBox1.Location = new System.Drawing.Point(6, 143);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(368, 77);
            this.groupBox1.TabIndex = 38;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Project Paths";
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(264, 45);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(98, 23);
            this.button2.TabIndex = 39;
            this.button2.Text = "Restore Defaults";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // txtROMfile
            // 
            this.txtROMfile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtROMfile.Location = new System.Drawing.Point(97, 19);
            this.txtROMfile.Name = "txtROMfile";
            this.txtROMfile.Size = new System.Drawing.Size(265, 20);
            this.txtROMfile.TabIndex = 20;
            this.txtROMfile.TextChanged += new System.EventHandler(this.TxtROMfile_TextChanged);
            // 
            // btnROMfile
            // 
            this.btnROMfile.Image = ((System.Drawing.Image)(resources.GetObject("btnROMfile.Image")));
            this.btnROMfile.Location = new System.Drawing.Point(71, 19);
            this.btnROMfile.Name = "btnROMfile";
            this.btnROMfile.Size = new System.Drawing.Size(22, 22);
            this.btnROMfile.TabIndex = 24;
            this.btnROMfile.UseVisualStyleBackColor = true;
            this.btnROMfile.Click += new System.EventHandler(this.BtnROMfile_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(51, 13);
            this.label1.TabIndex = 22;
            this.label1.Text = "ROM File";
            // 
            // tabPage8
            // 
            this.tabPage8.Controls.Add(this.tabControl1);
            this.tabPage8.Location = new System.Drawing.Point(4, 22);
            this.tabPage8.Name = "tabPage8";
            this.tabPage8.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage8.Size = new System.Drawing.Size(383, 240);
            this.tabPage8.TabIndex = 1;
            this.tabPage8.Text = "Memory Bank Free Space";
            this.tabPage8.UseVisualStyleBackColor = true;
            // 
            // tabPage9
            // 
            this.tabPage9.Controls.Add(this.chkPatchQuickmet);
            this.tabPage9.Controls.Add(this.logLevelComboBox);
            this.tabPage9.Controls.Add(this.label2);
            this.tabPage9.Controls.Add(this.chkFixScroll);
            this.tabPage9.Controls.Add(this.chkSaveNames);
            this.tabPage9.Controls.Add(this.numLevelBuff);
            this.tabPage9.Controls.Add(this.label4);
            this.tabPage9.Location = new System.Drawing.Point(4, 22);
            this.tabPage9.Name = "tabPage9";
            this.tabPage9.Size = new System.Drawing.Size(383, 240);
            this.tabPage9.TabIndex = 2;
            this.tabPage9.Text = "Misc";
            this.tabPage9.UseVisualStyleBackColor = true;
            // 
            // logLevelComboBox
            // 
            this.logLevelComboBox.FormattingEnabled = true;
            this.logLevelComboBox.Location = new System.Drawing.Point(83, 164);
            this.logLevelComboBox.Name = "logLevelComboBox";
            this.logLevelComboBox.Size = new System.Drawing.Size(121, 21);
            this.logLevelComboBox.TabIndex = 31;
            this.logLevelComboBox.SelectedIndexChanged += new System.EventHandler(this.logLevelComboBox_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(23, 167);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(54, 13);
            this.label2.TabIndex = 30;
            this.label2.Text = "Log Level";
            // 
            // chkPatchQuickmet
            // 
            this.chkPatchQuickmet.AutoSize = true;
            this.chkPatchQuickmet.Enabled = false;
            this.chkPatchQuickmet.Location = new System.Drawing.Point(26, 66);
            this.chkPatchQuickmet.Name = "chkPatchQuickmet";
            this.chkPatchQuickmet.Size = new System.Drawing.Size(167, 17);
            this.chkPatchQuickmet.TabIndex = 32;
            this.chkPatchQuickmet.Text = "Patch Quickmet CRE address";
            this.chkPatchQuickmet.UseVisualStyleBackColor = true;
            this.chkPatchQuickmet.CheckedChanged += new System.EventHandler(this.chkPatchQuickmet_CheckedChanged);
            // 
            // ConfigForm
            // 
            this.AcceptButton = this.btnAcceptChanges;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnDiscardChanges;
            this.ClientSize = new System.Drawing.Size(410, 319);
            this.Controls.Add(this.tabControl2);
            this.Controls.Add(this.btnDiscardChanges);
            this.Controls.Add(this.btnAcceptChanges);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigForm";
            this.ShowInTaskbar = false;
            this.Text = "Configurations";
            ((System.ComponentModel.ISupportInitialize)(this.numLevelBuff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRoom)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridDoor)).EndInit();
            this.tabPage3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridEnemy)).EndInit();
            this.tabPage6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridType)).EndInit();
            this.tabPage4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridLevel)).EndInit();
            this.tabPage5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridName)).EndInit();
            this.tabPage10.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridMap)).EndInit();
            this.tabPage11.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridASM)).EndInit();
            this.tabControl2.ResumeLayout(false);
            this.tabPage7.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPage8.ResumeLayout(false);
            this.tabPage9.ResumeLayout(false);
            this.tabPage9.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TextBox txtSMILEexe;
        private System.Windows.Forms.NumericUpDown numLevelBuff;
        private System.Windows.Forms.CheckBox chkSaveNames;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox chkFixScroll;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnMDBfile;
        private System.Windows.Forms.Button btnAcceptChanges;
        private System.Windows.Forms.Button btnDiscardChanges;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.OpenFileDialog openFileDialog2;
        private System.Windows.Forms.Button btnRestoreMDB;
        private System.Windows.Forms.DataGridView gridRoom;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.DataGridView gridDoor;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.DataGridView gridEnemy;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.TabPage tabPage6;
        private System.Windows.Forms.DataGridView gridType;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.DataGridView gridLevel;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.DataGridView gridName;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.TabControl tabControl2;
        private System.Windows.Forms.TabPage tabPage7;
        private System.Windows.Forms.TabPage tabPage8;
        private System.Windows.Forms.TabPage tabPage9;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button btnAssembler;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtAssembler;
        private System.Windows.Forms.TabPage tabPage10;
        private System.Windows.Forms.DataGridView gridMap;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn11;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn12;
        private System.Windows.Forms.TabPage tabPage11;
        private System.Windows.Forms.DataGridView gridASM;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn13;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn14;
        private System.Windows.Forms.Button btnROMfile;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtROMfile;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button btnXMLfolder;
        private System.Windows.Forms.TextBox txtXMLfolder;
        private System.Windows.Forms.ComboBox logLevelComboBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox chkPatchQuickmet;
    }
}
