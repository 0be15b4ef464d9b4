namespace SuperMetroidAutoRepointTool.Forms {
    partial class MusicEditor {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing ) {
            if( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( MusicEditor ) );
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.label1 = new System.Windows.Forms.Label();
            this.musicCollectionListBox = new System.Windows.Forms.ComboBox();
            this.segmentListBox = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.segmentEditorTabContianer = new System.Windows.Forms.TabControl();
            this.notSupportedEditorTab = new System.Windows.Forms.TabPage();
            this.noteDataEditorTab = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.moveChannelInstructionUpButton = new System.Windows.Forms.ToolStripButton();
            this.moveChannelInstructionDownButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.newChannelInstructionButton = new System.Windows.Forms.ToolStripButton();
            this.newChannelInstructionComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.newEntryPointChannelInstructionButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.copyChannelInstructionButton = new System.Windows.Forms.ToolStripButton();
            this.pasteChannelInstructionButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteChannelInstructionButton = new System.Windows.Forms.ToolStripButton();
            this.channelAssemblyGridView = new System.Windows.Forms.DataGridView();
            this.IndexColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AddressColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.InstructionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.entryPointList = new System.Windows.Forms.ListBox();
            this.label6 = new System.Windows.Forms.Label();
            this.noteInstructionPropertyGrid = new System.Windows.Forms.PropertyGrid();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.songStructureTreeView = new System.Windows.Forms.TreeView();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.moveSongInstructionUpButton = new System.Windows.Forms.ToolStripButton();
            this.moveSongInstructionDownButton = new System.Windows.Forms.ToolStripButton();
            this.deleteSongInstructionButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripSplitButton();
            this.loopUpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loopDownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.playSheetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.songSheetProperties = new System.Windows.Forms.PropertyGrid();
            this.label3 = new System.Windows.Forms.Label();
            this.songListBox = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.instrumentEditorTab = new System.Windows.Forms.TabPage();
            this.instrumentDefinitionPropertyGrid = new System.Windows.Forms.PropertyGrid();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.instrumentDefinitionListBox = new System.Windows.Forms.ListBox();
            this.toolStrip3 = new System.Windows.Forms.ToolStrip();
            this.moveInstrumentDefinitionUpButton = new System.Windows.Forms.ToolStripButton();
            this.moveInstrumentDefinitionDownButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.newInstrumentDefinitionButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteInstrumentDefinitionButton = new System.Windows.Forms.ToolStripButton();
            this.sampleEditorTab = new System.Windows.Forms.TabPage();
            this.samplePropertyGrid = new System.Windows.Forms.PropertyGrid();
            this.toolStripContainer2 = new System.Windows.Forms.ToolStripContainer();
            this.sampleListBox = new System.Windows.Forms.ListBox();
            this.toolStrip4 = new System.Windows.Forms.ToolStrip();
            this.moveSampleUp = new System.Windows.Forms.ToolStripButton();
            this.moveSampleDownButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteSampleButton = new System.Windows.Forms.ToolStripButton();
            this.exportSampleButton = new System.Windows.Forms.ToolStripButton();
            this.importSampleButton = new System.Windows.Forms.ToolStripButton();
            this.saveSegmentButton = new System.Windows.Forms.Button();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.sampleExportFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.importSampleFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.segmentEditorTabContianer.SuspendLayout();
            this.noteDataEditorTab.SuspendLayout();
            this.panel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.channelAssemblyGridView ) ).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.instrumentEditorTab.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStrip3.SuspendLayout();
            this.sampleEditorTab.SuspendLayout();
            this.toolStripContainer2.ContentPanel.SuspendLayout();
            this.toolStripContainer2.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer2.SuspendLayout();
            this.toolStrip4.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point( 12, 16 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 123, 20 );
            this.label1.TabIndex = 0;
            this.label1.Text = "Music Collection";
            // 
            // musicCollectionListBox
            // 
            this.musicCollectionListBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.musicCollectionListBox.FormattingEnabled = true;
            this.musicCollectionListBox.Location = new System.Drawing.Point( 141, 13 );
            this.musicCollectionListBox.Name = "musicCollectionListBox";
            this.musicCollectionListBox.Size = new System.Drawing.Size( 76, 28 );
            this.musicCollectionListBox.TabIndex = 1;
            this.musicCollectionListBox.SelectedIndexChanged += new System.EventHandler( this.musicCollectionListBox_SelectedIndexChanged );
            // 
            // segmentListBox
            // 
            this.segmentListBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.segmentListBox.FormattingEnabled = true;
            this.segmentListBox.ItemHeight = 20;
            this.segmentListBox.Location = new System.Drawing.Point( 398, 13 );
            this.segmentListBox.Name = "segmentListBox";
            this.segmentListBox.Size = new System.Drawing.Size( 661, 144 );
            this.segmentListBox.TabIndex = 2;
            this.segmentListBox.SelectedIndexChanged += new System.EventHandler( this.segmentListBox_SelectedIndexChanged );
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point( 267, 16 );
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size( 125, 20 );
            this.label2.TabIndex = 3;
            this.label2.Text = "ARAM Segment";
            // 
            // segmentEditorTabContianer
            // 
            this.segmentEditorTabContianer.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.segmentEditorTabContianer.Controls.Add( this.notSupportedEditorTab );
            this.segmentEditorTabContianer.Controls.Add( this.noteDataEditorTab );
            this.segmentEditorTabContianer.Controls.Add( this.instrumentEditorTab );
            this.segmentEditorTabContianer.Controls.Add( this.sampleEditorTab );
            this.segmentEditorTabContianer.Location = new System.Drawing.Point( 12, 164 );
            this.segmentEditorTabContianer.Name = "segmentEditorTabContianer";
            this.segmentEditorTabContianer.SelectedIndex = 0;
            this.segmentEditorTabContianer.Size = new System.Drawing.Size( 1047, 922 );
            this.segmentEditorTabContianer.TabIndex = 4;
            this.segmentEditorTabContianer.Selecting += new System.Windows.Forms.TabControlCancelEventHandler( this.segmentEditorTabContianer_Selecting );
            // 
            // notSupportedEditorTab
            // 
            this.notSupportedEditorTab.Location = new System.Drawing.Point( 4, 29 );
            this.notSupportedEditorTab.Name = "notSupportedEditorTab";
            this.notSupportedEditorTab.Padding = new System.Windows.Forms.Padding( 3 );
            this.notSupportedEditorTab.Size = new System.Drawing.Size( 1039, 889 );
            this.notSupportedEditorTab.TabIndex = 1;
            this.notSupportedEditorTab.Text = "Not Supported";
            // 
            // noteDataEditorTab
            // 
            this.noteDataEditorTab.Controls.Add( this.panel1 );
            this.noteDataEditorTab.Controls.Add( this.groupBox2 );
            this.noteDataEditorTab.Controls.Add( this.groupBox1 );
            this.noteDataEditorTab.Location = new System.Drawing.Point( 4, 29 );
            this.noteDataEditorTab.Name = "noteDataEditorTab";
            this.noteDataEditorTab.Padding = new System.Windows.Forms.Padding( 3 );
            this.noteDataEditorTab.Size = new System.Drawing.Size( 1039, 889 );
            this.noteDataEditorTab.TabIndex = 0;
            this.noteDataEditorTab.Text = "Song & Note Data Editor";
            // 
            // panel1
            // 
            this.panel1.Controls.Add( this.toolStrip1 );
            this.panel1.Controls.Add( this.channelAssemblyGridView );
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point( 536, 3 );
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size( 500, 883 );
            this.panel1.TabIndex = 17;
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size( 24, 24 );
            this.toolStrip1.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator2,
            this.moveChannelInstructionUpButton,
            this.moveChannelInstructionDownButton,
            this.toolStripSeparator1,
            this.newChannelInstructionButton,
            this.newChannelInstructionComboBox,
            this.newEntryPointChannelInstructionButton,
            this.toolStripSeparator4,
            this.copyChannelInstructionButton,
            this.pasteChannelInstructionButton,
            this.toolStripSeparator3,
            this.deleteChannelInstructionButton} );
            this.toolStrip1.Location = new System.Drawing.Point( 0, 0 );
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size( 500, 33 );
            this.toolStrip1.TabIndex = 14;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size( 6, 33 );
            // 
            // moveChannelInstructionUpButton
            // 
            this.moveChannelInstructionUpButton.AutoToolTip = false;
            this.moveChannelInstructionUpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.moveChannelInstructionUpButton.Image = ( (System.Drawing.Image)( resources.GetObject( "moveChannelInstructionUpButton.Image" ) ) );
            this.moveChannelInstructionUpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.moveChannelInstructionUpButton.Name = "moveChannelInstructionUpButton";
            this.moveChannelInstructionUpButton.Size = new System.Drawing.Size( 32, 30 );
            this.moveChannelInstructionUpButton.Text = "▲";
            this.moveChannelInstructionUpButton.ToolTipText = "Move Up";
            this.moveChannelInstructionUpButton.Click += new System.EventHandler( this.moveChannelInstructionUpButton_Click );
            // 
            // moveChannelInstructionDownButton
            // 
            this.moveChannelInstructionDownButton.AutoToolTip = false;
            this.moveChannelInstructionDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.moveChannelInstructionDownButton.Image = ( (System.Drawing.Image)( resources.GetObject( "moveChannelInstructionDownButton.Image" ) ) );
            this.moveChannelInstructionDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.moveChannelInstructionDownButton.Name = "moveChannelInstructionDownButton";
            this.moveChannelInstructionDownButton.Size = new System.Drawing.Size( 32, 30 );
            this.moveChannelInstructionDownButton.Text = "▼";
            this.moveChannelInstructionDownButton.ToolTipText = "Move Down";
            this.moveChannelInstructionDownButton.Click += new System.EventHandler( this.moveChannelInstructionDownButton_Click );
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size( 6, 33 );
            // 
            // newChannelInstructionButton
            // 
            this.newChannelInstructionButton.AutoToolTip = false;
            this.newChannelInstructionButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.newChannelInstructionButton.Image = ( (System.Drawing.Image)( resources.GetObject( "newChannelInstructionButton.Image" ) ) );
            this.newChannelInstructionButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.newChannelInstructionButton.Name = "newChannelInstructionButton";
            this.newChannelInstructionButton.Size = new System.Drawing.Size( 34, 30 );
            this.newChannelInstructionButton.Text = "➕";
            this.newChannelInstructionButton.ToolTipText = "Insert";
            this.newChannelInstructionButton.Click += new System.EventHandler( this.newChannelInstructionButton_Click );
            // 
            // newChannelInstructionComboBox
            // 
            this.newChannelInstructionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.newChannelInstructionComboBox.DropDownWidth = 300;
            this.newChannelInstructionComboBox.Name = "newChannelInstructionComboBox";
            this.newChannelInstructionComboBox.Size = new System.Drawing.Size( 160, 33 );
            // 
            // newEntryPointChannelInstructionButton
            // 
            this.newEntryPointChannelInstructionButton.AutoToolTip = false;
            this.newEntryPointChannelInstructionButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.newEntryPointChannelInstructionButton.Image = ( (System.Drawing.Image)( resources.GetObject( "newEntryPointChannelInstructionButton.Image" ) ) );
            this.newEntryPointChannelInstructionButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.newEntryPointChannelInstructionButton.Name = "newEntryPointChannelInstructionButton";
            this.newEntryPointChannelInstructionButton.Size = new System.Drawing.Size( 30, 30 );
            this.newEntryPointChannelInstructionButton.Text = "☈";
            this.newEntryPointChannelInstructionButton.ToolTipText = "Insert Entry Point";
            this.newEntryPointChannelInstructionButton.Click += new System.EventHandler( this.newEntryPointChannelInstructionButton_Click );
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size( 6, 33 );
            // 
            // copyChannelInstructionButton
            // 
            this.copyChannelInstructionButton.AutoToolTip = false;
            this.copyChannelInstructionButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.copyChannelInstructionButton.Image = ( (System.Drawing.Image)( resources.GetObject( "copyChannelInstructionButton.Image" ) ) );
            this.copyChannelInstructionButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.copyChannelInstructionButton.Name = "copyChannelInstructionButton";
            this.copyChannelInstructionButton.Size = new System.Drawing.Size( 34, 30 );
            this.copyChannelInstructionButton.Text = "⧉";
            this.copyChannelInstructionButton.ToolTipText = "Copy";
            this.copyChannelInstructionButton.Click += new System.EventHandler( this.copyChannelInstructionButton_Click );
            // 
            // pasteChannelInstructionButton
            // 
            this.pasteChannelInstructionButton.AutoToolTip = false;
            this.pasteChannelInstructionButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.pasteChannelInstructionButton.Image = ( (System.Drawing.Image)( resources.GetObject( "pasteChannelInstructionButton.Image" ) ) );
            this.pasteChannelInstructionButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pasteChannelInstructionButton.Name = "pasteChannelInstructionButton";
            this.pasteChannelInstructionButton.Size = new System.Drawing.Size( 34, 30 );
            this.pasteChannelInstructionButton.Text = "📋";
            this.pasteChannelInstructionButton.ToolTipText = "Paste";
            this.pasteChannelInstructionButton.Click += new System.EventHandler( this.pasteChannelInstructionButton_Click );
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size( 6, 33 );
            // 
            // deleteChannelInstructionButton
            // 
            this.deleteChannelInstructionButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.deleteChannelInstructionButton.AutoToolTip = false;
            this.deleteChannelInstructionButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.deleteChannelInstructionButton.ForeColor = System.Drawing.Color.Red;
            this.deleteChannelInstructionButton.Image = ( (System.Drawing.Image)( resources.GetObject( "deleteChannelInstructionButton.Image" ) ) );
            this.deleteChannelInstructionButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteChannelInstructionButton.Name = "deleteChannelInstructionButton";
            this.deleteChannelInstructionButton.Size = new System.Drawing.Size( 34, 30 );
            this.deleteChannelInstructionButton.Text = "❌";
            this.deleteChannelInstructionButton.ToolTipText = "Delete";
            this.deleteChannelInstructionButton.Click += new System.EventHandler( this.deleteChannelInstructionButton_Click );
            // 
            // channelAssemblyGridView
            // 
            this.channelAssemblyGridView.AllowUserToAddRows = false;
            this.channelAssemblyGridView.AllowUserToDeleteRows = false;
            this.channelAssemblyGridView.AllowUserToResizeColumns = false;
            this.channelAssemblyGridView.AllowUserToResizeRows = false;
            this.channelAssemblyGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleVertical;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.channelAssemblyGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.channelAssemblyGridView.ColumnHeadersHeight = 20;
            this.channelAssemblyGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.channelAssemblyGridView.Columns.AddRange( new System.Windows.Forms.DataGridViewColumn[] {
            this.IndexColumn,
            this.AddressColumn,
            this.InstructionColumn} );
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font( "Segoe UI Emoji", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.channelAssemblyGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this.channelAssemblyGridView.Location = new System.Drawing.Point( 0, 35 );
            this.channelAssemblyGridView.MultiSelect = false;
            this.channelAssemblyGridView.Name = "channelAssemblyGridView";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.channelAssemblyGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.channelAssemblyGridView.RowHeadersWidth = 32;
            this.channelAssemblyGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.channelAssemblyGridView.RowTemplate.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.channelAssemblyGridView.RowTemplate.Height = 16;
            this.channelAssemblyGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.channelAssemblyGridView.Size = new System.Drawing.Size( 500, 845 );
            this.channelAssemblyGridView.TabIndex = 13;
            this.channelAssemblyGridView.SelectionChanged += new System.EventHandler( this.channelAssemblyGridView_SelectionChanged );
            // 
            // IndexColumn
            // 
            this.IndexColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.IndexColumn.HeaderText = "Index";
            this.IndexColumn.Name = "IndexColumn";
            this.IndexColumn.ReadOnly = true;
            this.IndexColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.IndexColumn.Width = 54;
            // 
            // AddressColumn
            // 
            this.AddressColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.AddressColumn.HeaderText = "Address";
            this.AddressColumn.Name = "AddressColumn";
            this.AddressColumn.ReadOnly = true;
            this.AddressColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.AddressColumn.Width = 74;
            // 
            // InstructionColumn
            // 
            this.InstructionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.InstructionColumn.HeaderText = "Instruction";
            this.InstructionColumn.Name = "InstructionColumn";
            this.InstructionColumn.ReadOnly = true;
            this.InstructionColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.InstructionColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add( this.label7 );
            this.groupBox2.Controls.Add( this.entryPointList );
            this.groupBox2.Controls.Add( this.label6 );
            this.groupBox2.Controls.Add( this.noteInstructionPropertyGrid );
            this.groupBox2.Location = new System.Drawing.Point( 6, 473 );
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size( 527, 412 );
            this.groupBox2.TabIndex = 16;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Channel Instruction Properties";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point( 197, 22 );
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size( 183, 20 );
            this.label7.TabIndex = 15;
            this.label7.Text = "Edit Selected Instruction";
            // 
            // entryPointList
            // 
            this.entryPointList.Font = new System.Drawing.Font( "Segoe UI Emoji", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.entryPointList.FormattingEnabled = true;
            this.entryPointList.IntegralHeight = false;
            this.entryPointList.ItemHeight = 21;
            this.entryPointList.Location = new System.Drawing.Point( 6, 45 );
            this.entryPointList.Name = "entryPointList";
            this.entryPointList.Size = new System.Drawing.Size( 189, 361 );
            this.entryPointList.TabIndex = 14;
            this.entryPointList.SelectedIndexChanged += new System.EventHandler( this.entryPointList_SelectedIndexChanged );
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point( 10, 22 );
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size( 93, 20 );
            this.label6.TabIndex = 11;
            this.label6.Text = "Entry points";
            // 
            // noteInstructionPropertyGrid
            // 
            this.noteInstructionPropertyGrid.Font = new System.Drawing.Font( "Segoe UI Emoji", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.noteInstructionPropertyGrid.LineColor = System.Drawing.SystemColors.ControlDark;
            this.noteInstructionPropertyGrid.Location = new System.Drawing.Point( 201, 45 );
            this.noteInstructionPropertyGrid.Name = "noteInstructionPropertyGrid";
            this.noteInstructionPropertyGrid.Size = new System.Drawing.Size( 320, 361 );
            this.noteInstructionPropertyGrid.TabIndex = 12;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add( this.panel2 );
            this.groupBox1.Controls.Add( this.songSheetProperties );
            this.groupBox1.Controls.Add( this.label3 );
            this.groupBox1.Controls.Add( this.songListBox );
            this.groupBox1.Controls.Add( this.label4 );
            this.groupBox1.Controls.Add( this.label5 );
            this.groupBox1.Location = new System.Drawing.Point( 6, 12 );
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size( 527, 455 );
            this.groupBox1.TabIndex = 15;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Song Header Data";
            // 
            // panel2
            // 
            this.panel2.Controls.Add( this.songStructureTreeView );
            this.panel2.Controls.Add( this.toolStrip2 );
            this.panel2.Location = new System.Drawing.Point( 6, 76 );
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size( 232, 231 );
            this.panel2.TabIndex = 11;
            // 
            // songStructureTreeView
            // 
            this.songStructureTreeView.FullRowSelect = true;
            this.songStructureTreeView.Location = new System.Drawing.Point( 0, 35 );
            this.songStructureTreeView.Name = "songStructureTreeView";
            this.songStructureTreeView.Size = new System.Drawing.Size( 231, 193 );
            this.songStructureTreeView.TabIndex = 12;
            this.songStructureTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler( this.songStructureTreeView_AfterSelect );
            // 
            // toolStrip2
            // 
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.ImageScalingSize = new System.Drawing.Size( 24, 24 );
            this.toolStrip2.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.moveSongInstructionUpButton,
            this.moveSongInstructionDownButton,
            this.deleteSongInstructionButton,
            this.toolStripSeparator5,
            this.toolStripButton1} );
            this.toolStrip2.Location = new System.Drawing.Point( 0, 0 );
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size( 232, 32 );
            this.toolStrip2.TabIndex = 0;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // moveSongInstructionUpButton
            // 
            this.moveSongInstructionUpButton.AutoToolTip = false;
            this.moveSongInstructionUpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.moveSongInstructionUpButton.Image = ( (System.Drawing.Image)( resources.GetObject( "moveSongInstructionUpButton.Image" ) ) );
            this.moveSongInstructionUpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.moveSongInstructionUpButton.Name = "moveSongInstructionUpButton";
            this.moveSongInstructionUpButton.Size = new System.Drawing.Size( 32, 29 );
            this.moveSongInstructionUpButton.Text = "▲";
            this.moveSongInstructionUpButton.ToolTipText = "Move Up";
            this.moveSongInstructionUpButton.Click += new System.EventHandler( this.moveSongInstructionUpButton_Click );
            // 
            // moveSongInstructionDownButton
            // 
            this.moveSongInstructionDownButton.AutoToolTip = false;
            this.moveSongInstructionDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.moveSongInstructionDownButton.Image = ( (System.Drawing.Image)( resources.GetObject( "moveSongInstructionDownButton.Image" ) ) );
            this.moveSongInstructionDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.moveSongInstructionDownButton.Name = "moveSongInstructionDownButton";
            this.moveSongInstructionDownButton.Size = new System.Drawing.Size( 32, 29 );
            this.moveSongInstructionDownButton.Text = "▼";
            this.moveSongInstructionDownButton.ToolTipText = "Move Down";
            this.moveSongInstructionDownButton.Click += new System.EventHandler( this.moveSongInstructionDownButton_Click );
            // 
            // deleteSongInstructionButton
            // 
            this.deleteSongInstructionButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.deleteSongInstructionButton.AutoToolTip = false;
            this.deleteSongInstructionButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.deleteSongInstructionButton.ForeColor = System.Drawing.Color.Red;
            this.deleteSongInstructionButton.Image = ( (System.Drawing.Image)( resources.GetObject( "deleteSongInstructionButton.Image" ) ) );
            this.deleteSongInstructionButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteSongInstructionButton.Name = "deleteSongInstructionButton";
            this.deleteSongInstructionButton.Size = new System.Drawing.Size( 34, 29 );
            this.deleteSongInstructionButton.Text = "❌";
            this.deleteSongInstructionButton.ToolTipText = "Delete";
            this.deleteSongInstructionButton.Click += new System.EventHandler( this.deleteSongInstructionButton_Click );
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size( 6, 32 );
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton1.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.loopUpToolStripMenuItem,
            this.loopDownToolStripMenuItem,
            this.playSheetToolStripMenuItem,
            this.stopToolStripMenuItem} );
            this.toolStripButton1.Image = ( (System.Drawing.Image)( resources.GetObject( "toolStripButton1.Image" ) ) );
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size( 51, 29 );
            this.toolStripButton1.Text = "➕";
            // 
            // loopUpToolStripMenuItem
            // 
            this.loopUpToolStripMenuItem.Name = "loopUpToolStripMenuItem";
            this.loopUpToolStripMenuItem.Size = new System.Drawing.Size( 216, 30 );
            this.loopUpToolStripMenuItem.Text = "⊕ Loop Up";
            this.loopUpToolStripMenuItem.Click += new System.EventHandler( this.loopUpToolStripMenuItem_Click );
            // 
            // loopDownToolStripMenuItem
            // 
            this.loopDownToolStripMenuItem.Name = "loopDownToolStripMenuItem";
            this.loopDownToolStripMenuItem.Size = new System.Drawing.Size( 216, 30 );
            this.loopDownToolStripMenuItem.Text = "⊝ Loop Down";
            this.loopDownToolStripMenuItem.Click += new System.EventHandler( this.loopDownToolStripMenuItem_Click );
            // 
            // playSheetToolStripMenuItem
            // 
            this.playSheetToolStripMenuItem.Name = "playSheetToolStripMenuItem";
            this.playSheetToolStripMenuItem.Size = new System.Drawing.Size( 216, 30 );
            this.playSheetToolStripMenuItem.Text = "▶ Play Sheet";
            this.playSheetToolStripMenuItem.Click += new System.EventHandler( this.playSheetToolStripMenuItem_Click );
            // 
            // stopToolStripMenuItem
            // 
            this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
            this.stopToolStripMenuItem.Size = new System.Drawing.Size( 216, 30 );
            this.stopToolStripMenuItem.Text = "▣ Stop Playing";
            this.stopToolStripMenuItem.Click += new System.EventHandler( this.stopToolStripMenuItem_Click );
            // 
            // songSheetProperties
            // 
            this.songSheetProperties.Font = new System.Drawing.Font( "Segoe UI Emoji", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.songSheetProperties.HelpVisible = false;
            this.songSheetProperties.LineColor = System.Drawing.SystemColors.ControlDark;
            this.songSheetProperties.Location = new System.Drawing.Point( 243, 76 );
            this.songSheetProperties.Name = "songSheetProperties";
            this.songSheetProperties.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this.songSheetProperties.Size = new System.Drawing.Size( 278, 228 );
            this.songSheetProperties.TabIndex = 10;
            this.songSheetProperties.ToolbarVisible = false;
            // 
            // label3
            // 
            this.label3.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point( 6, 25 );
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size( 47, 20 );
            this.label3.TabIndex = 5;
            this.label3.Text = "Song";
            // 
            // songListBox
            // 
            this.songListBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.songListBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.songListBox.FormattingEnabled = true;
            this.songListBox.Location = new System.Drawing.Point( 59, 22 );
            this.songListBox.Name = "songListBox";
            this.songListBox.Size = new System.Drawing.Size( 74, 28 );
            this.songListBox.TabIndex = 0;
            this.songListBox.SelectedIndexChanged += new System.EventHandler( this.songListBox_SelectedIndexChanged );
            this.songListBox.Enter += new System.EventHandler( this.songListBox_Enter );
            // 
            // label4
            // 
            this.label4.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point( 6, 53 );
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size( 117, 20 );
            this.label4.TabIndex = 7;
            this.label4.Text = "Song Structure";
            // 
            // label5
            // 
            this.label5.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point( 243, 53 );
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size( 94, 20 );
            this.label5.TabIndex = 9;
            this.label5.Text = "Song Sheet";
            // 
            // instrumentEditorTab
            // 
            this.instrumentEditorTab.BackColor = System.Drawing.SystemColors.Control;
            this.instrumentEditorTab.Controls.Add( this.instrumentDefinitionPropertyGrid );
            this.instrumentEditorTab.Controls.Add( this.toolStripContainer1 );
            this.instrumentEditorTab.Location = new System.Drawing.Point( 4, 29 );
            this.instrumentEditorTab.Name = "instrumentEditorTab";
            this.instrumentEditorTab.Padding = new System.Windows.Forms.Padding( 3 );
            this.instrumentEditorTab.Size = new System.Drawing.Size( 1039, 889 );
            this.instrumentEditorTab.TabIndex = 2;
            this.instrumentEditorTab.Text = "Instrument Definition Editor";
            // 
            // instrumentDefinitionPropertyGrid
            // 
            this.instrumentDefinitionPropertyGrid.LineColor = System.Drawing.SystemColors.ControlDark;
            this.instrumentDefinitionPropertyGrid.Location = new System.Drawing.Point( 336, 6 );
            this.instrumentDefinitionPropertyGrid.Name = "instrumentDefinitionPropertyGrid";
            this.instrumentDefinitionPropertyGrid.Size = new System.Drawing.Size( 324, 509 );
            this.instrumentDefinitionPropertyGrid.TabIndex = 2;
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.BottomToolStripPanel
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add( this.instrumentDefinitionListBox );
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size( 324, 477 );
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Location = new System.Drawing.Point( 6, 6 );
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.Size = new System.Drawing.Size( 324, 509 );
            this.toolStripContainer1.TabIndex = 1;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add( this.toolStrip3 );
            // 
            // instrumentDefinitionListBox
            // 
            this.instrumentDefinitionListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.instrumentDefinitionListBox.FormattingEnabled = true;
            this.instrumentDefinitionListBox.ItemHeight = 20;
            this.instrumentDefinitionListBox.Location = new System.Drawing.Point( 0, 0 );
            this.instrumentDefinitionListBox.Name = "instrumentDefinitionListBox";
            this.instrumentDefinitionListBox.Size = new System.Drawing.Size( 324, 477 );
            this.instrumentDefinitionListBox.TabIndex = 0;
            this.instrumentDefinitionListBox.SelectedIndexChanged += new System.EventHandler( this.instrumentDefinitionListBox_SelectedIndexChanged );
            // 
            // toolStrip3
            // 
            this.toolStrip3.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip3.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip3.ImageScalingSize = new System.Drawing.Size( 24, 24 );
            this.toolStrip3.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.moveInstrumentDefinitionUpButton,
            this.moveInstrumentDefinitionDownButton,
            this.toolStripSeparator6,
            this.newInstrumentDefinitionButton,
            this.toolStripSeparator7,
            this.deleteInstrumentDefinitionButton} );
            this.toolStrip3.Location = new System.Drawing.Point( 0, 0 );
            this.toolStrip3.Name = "toolStrip3";
            this.toolStrip3.Size = new System.Drawing.Size( 324, 32 );
            this.toolStrip3.Stretch = true;
            this.toolStrip3.TabIndex = 0;
            // 
            // moveInstrumentDefinitionUpButton
            // 
            this.moveInstrumentDefinitionUpButton.AutoToolTip = false;
            this.moveInstrumentDefinitionUpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.moveInstrumentDefinitionUpButton.Image = ( (System.Drawing.Image)( resources.GetObject( "moveInstrumentDefinitionUpButton.Image" ) ) );
            this.moveInstrumentDefinitionUpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.moveInstrumentDefinitionUpButton.Name = "moveInstrumentDefinitionUpButton";
            this.moveInstrumentDefinitionUpButton.Size = new System.Drawing.Size( 32, 29 );
            this.moveInstrumentDefinitionUpButton.Text = "▲";
            this.moveInstrumentDefinitionUpButton.ToolTipText = "Move Up";
            this.moveInstrumentDefinitionUpButton.Click += new System.EventHandler( this.moveInstrumentDefinitionUpButton_Click );
            // 
            // moveInstrumentDefinitionDownButton
            // 
            this.moveInstrumentDefinitionDownButton.AutoToolTip = false;
            this.moveInstrumentDefinitionDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.moveInstrumentDefinitionDownButton.Image = ( (System.Drawing.Image)( resources.GetObject( "moveInstrumentDefinitionDownButton.Image" ) ) );
            this.moveInstrumentDefinitionDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.moveInstrumentDefinitionDownButton.Name = "moveInstrumentDefinitionDownButton";
            this.moveInstrumentDefinitionDownButton.Size = new System.Drawing.Size( 32, 29 );
            this.moveInstrumentDefinitionDownButton.Text = "▼";
            this.moveInstrumentDefinitionDownButton.ToolTipText = "Move Down";
            this.moveInstrumentDefinitionDownButton.Click += new System.EventHandler( this.moveInstrumentDefinitionDownButton_Click );
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size( 6, 32 );
            // 
            // newInstrumentDefinitionButton
            // 
            this.newInstrumentDefinitionButton.AutoToolTip = false;
            this.newInstrumentDefinitionButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.newInstrumentDefinitionButton.Image = ( (System.Drawing.Image)( resources.GetObject( "newInstrumentDefinitionButton.Image" ) ) );
            this.newInstrumentDefinitionButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.newInstrumentDefinitionButton.Name = "newInstrumentDefinitionButton";
            this.newInstrumentDefinitionButton.Size = new System.Drawing.Size( 34, 29 );
            this.newInstrumentDefinitionButton.Text = "➕";
            this.newInstrumentDefinitionButton.ToolTipText = "Insert";
            this.newInstrumentDefinitionButton.Click += new System.EventHandler( this.newInstrumentDefinitionButton_Click );
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size( 6, 32 );
            // 
            // deleteInstrumentDefinitionButton
            // 
            this.deleteInstrumentDefinitionButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.deleteInstrumentDefinitionButton.AutoToolTip = false;
            this.deleteInstrumentDefinitionButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.deleteInstrumentDefinitionButton.ForeColor = System.Drawing.Color.Red;
            this.deleteInstrumentDefinitionButton.Image = ( (System.Drawing.Image)( resources.GetObject( "deleteInstrumentDefinitionButton.Image" ) ) );
            this.deleteInstrumentDefinitionButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteInstrumentDefinitionButton.Name = "deleteInstrumentDefinitionButton";
            this.deleteInstrumentDefinitionButton.Size = new System.Drawing.Size( 34, 29 );
            this.deleteInstrumentDefinitionButton.Text = "❌";
            this.deleteInstrumentDefinitionButton.ToolTipText = "Delete";
            this.deleteInstrumentDefinitionButton.Click += new System.EventHandler( this.deleteInstrumentDefinitionButton_Click );
            // 
            // sampleEditorTab
            // 
            this.sampleEditorTab.BackColor = System.Drawing.SystemColors.Control;
            this.sampleEditorTab.Controls.Add( this.samplePropertyGrid );
            this.sampleEditorTab.Controls.Add( this.toolStripContainer2 );
            this.sampleEditorTab.Location = new System.Drawing.Point( 4, 29 );
            this.sampleEditorTab.Name = "sampleEditorTab";
            this.sampleEditorTab.Padding = new System.Windows.Forms.Padding( 3 );
            this.sampleEditorTab.Size = new System.Drawing.Size( 1039, 889 );
            this.sampleEditorTab.TabIndex = 3;
            this.sampleEditorTab.Text = "Sample Editor";
            // 
            // samplePropertyGrid
            // 
            this.samplePropertyGrid.LineColor = System.Drawing.SystemColors.ControlDark;
            this.samplePropertyGrid.Location = new System.Drawing.Point( 336, 6 );
            this.samplePropertyGrid.Name = "samplePropertyGrid";
            this.samplePropertyGrid.Size = new System.Drawing.Size( 324, 509 );
            this.samplePropertyGrid.TabIndex = 4;
            // 
            // toolStripContainer2
            // 
            // 
            // toolStripContainer2.BottomToolStripPanel
            // 
            this.toolStripContainer2.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer2.ContentPanel
            // 
            this.toolStripContainer2.ContentPanel.Controls.Add( this.sampleListBox );
            this.toolStripContainer2.ContentPanel.Size = new System.Drawing.Size( 324, 477 );
            this.toolStripContainer2.LeftToolStripPanelVisible = false;
            this.toolStripContainer2.Location = new System.Drawing.Point( 6, 6 );
            this.toolStripContainer2.Name = "toolStripContainer2";
            this.toolStripContainer2.RightToolStripPanelVisible = false;
            this.toolStripContainer2.Size = new System.Drawing.Size( 324, 509 );
            this.toolStripContainer2.TabIndex = 3;
            this.toolStripContainer2.Text = "toolStripContainer2";
            // 
            // toolStripContainer2.TopToolStripPanel
            // 
            this.toolStripContainer2.TopToolStripPanel.Controls.Add( this.toolStrip4 );
            // 
            // sampleListBox
            // 
            this.sampleListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sampleListBox.FormattingEnabled = true;
            this.sampleListBox.ItemHeight = 20;
            this.sampleListBox.Location = new System.Drawing.Point( 0, 0 );
            this.sampleListBox.Name = "sampleListBox";
            this.sampleListBox.Size = new System.Drawing.Size( 324, 477 );
            this.sampleListBox.TabIndex = 0;
            this.sampleListBox.SelectedIndexChanged += new System.EventHandler( this.sampleListBox_SelectedIndexChanged );
            // 
            // toolStrip4
            // 
            this.toolStrip4.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip4.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip4.ImageScalingSize = new System.Drawing.Size( 24, 24 );
            this.toolStrip4.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.moveSampleUp,
            this.moveSampleDownButton,
            this.toolStripSeparator8,
            this.deleteSampleButton,
            this.exportSampleButton,
            this.importSampleButton} );
            this.toolStrip4.Location = new System.Drawing.Point( 0, 0 );
            this.toolStrip4.Name = "toolStrip4";
            this.toolStrip4.Size = new System.Drawing.Size( 324, 32 );
            this.toolStrip4.Stretch = true;
            this.toolStrip4.TabIndex = 0;
            // 
            // moveSampleUp
            // 
            this.moveSampleUp.AutoToolTip = false;
            this.moveSampleUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.moveSampleUp.Image = ( (System.Drawing.Image)( resources.GetObject( "moveSampleUp.Image" ) ) );
            this.moveSampleUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.moveSampleUp.Name = "moveSampleUp";
            this.moveSampleUp.Size = new System.Drawing.Size( 32, 29 );
            this.moveSampleUp.Text = "▲";
            this.moveSampleUp.ToolTipText = "Move Up";
            this.moveSampleUp.Click += new System.EventHandler( this.moveSampleUp_Click );
            // 
            // moveSampleDownButton
            // 
            this.moveSampleDownButton.AutoToolTip = false;
            this.moveSampleDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.moveSampleDownButton.Image = ( (System.Drawing.Image)( resources.GetObject( "moveSampleDownButton.Image" ) ) );
            this.moveSampleDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.moveSampleDownButton.Name = "moveSampleDownButton";
            this.moveSampleDownButton.Size = new System.Drawing.Size( 32, 29 );
            this.moveSampleDownButton.Text = "▼";
            this.moveSampleDownButton.ToolTipText = "Move Down";
            this.moveSampleDownButton.Click += new System.EventHandler( this.moveSampleDownButton_Click );
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size( 6, 32 );
            // 
            // deleteSampleButton
            // 
            this.deleteSampleButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.deleteSampleButton.AutoToolTip = false;
            this.deleteSampleButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.deleteSampleButton.ForeColor = System.Drawing.Color.Red;
            this.deleteSampleButton.Image = ( (System.Drawing.Image)( resources.GetObject( "deleteSampleButton.Image" ) ) );
            this.deleteSampleButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteSampleButton.Name = "deleteSampleButton";
            this.deleteSampleButton.Size = new System.Drawing.Size( 34, 29 );
            this.deleteSampleButton.Text = "❌";
            this.deleteSampleButton.ToolTipText = "Delete";
            this.deleteSampleButton.Click += new System.EventHandler( this.deleteSampleButton_Click );
            // 
            // exportSampleButton
            // 
            this.exportSampleButton.AutoToolTip = false;
            this.exportSampleButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.exportSampleButton.Image = ( (System.Drawing.Image)( resources.GetObject( "exportSampleButton.Image" ) ) );
            this.exportSampleButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportSampleButton.Name = "exportSampleButton";
            this.exportSampleButton.Size = new System.Drawing.Size( 32, 29 );
            this.exportSampleButton.Text = "⟰";
            this.exportSampleButton.ToolTipText = "Export Sample";
            this.exportSampleButton.Click += new System.EventHandler( this.exportSampleButton_Click );
            // 
            // importSampleButton
            // 
            this.importSampleButton.AutoToolTip = false;
            this.importSampleButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.importSampleButton.Image = ( (System.Drawing.Image)( resources.GetObject( "importSampleButton.Image" ) ) );
            this.importSampleButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.importSampleButton.Name = "importSampleButton";
            this.importSampleButton.Size = new System.Drawing.Size( 32, 29 );
            this.importSampleButton.Text = "⟱";
            this.importSampleButton.ToolTipText = "Import Sample";
            this.importSampleButton.Click += new System.EventHandler( this.importSampleButton_Click );
            // 
            // saveSegmentButton
            // 
            this.saveSegmentButton.Location = new System.Drawing.Point( 141, 47 );
            this.saveSegmentButton.Name = "saveSegmentButton";
            this.saveSegmentButton.Size = new System.Drawing.Size( 178, 47 );
            this.saveSegmentButton.TabIndex = 10;
            this.saveSegmentButton.Text = "Save Segment";
            this.saveSegmentButton.UseVisualStyleBackColor = true;
            this.saveSegmentButton.Click += new System.EventHandler( this.saveSegmentButton_Click );
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton2.Image = ( (System.Drawing.Image)( resources.GetObject( "toolStripButton2.Image" ) ) );
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size( 26, 29 );
            this.toolStripButton2.Text = "P";
            // 
            // sampleExportFileDialog
            // 
            this.sampleExportFileDialog.DefaultExt = "brr";
            this.sampleExportFileDialog.FileName = "sample";
            this.sampleExportFileDialog.Filter = "BRR files|*.brr";
            this.sampleExportFileDialog.Title = "Export Sample BRR";
            // 
            // importSampleFileDialog
            // 
            this.importSampleFileDialog.FileName = "sample";
            this.importSampleFileDialog.Title = "Import Sample BRR";
            // 
            // MusicEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 9F, 20F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 1071, 1098 );
            this.Controls.Add( this.saveSegmentButton );
            this.Controls.Add( this.segmentEditorTabContianer );
            this.Controls.Add( this.label2 );
            this.Controls.Add( this.segmentListBox );
            this.Controls.Add( this.musicCollectionListBox );
            this.Controls.Add( this.label1 );
            this.Name = "MusicEditor";
            this.Text = "Music Editor";
            this.segmentEditorTabContianer.ResumeLayout( false );
            this.noteDataEditorTab.ResumeLayout( false );
            this.panel1.ResumeLayout( false );
            this.panel1.PerformLayout();
            this.toolStrip1.ResumeLayout( false );
            this.toolStrip1.PerformLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.channelAssemblyGridView ) ).EndInit();
            this.groupBox2.ResumeLayout( false );
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout( false );
            this.groupBox1.PerformLayout();
            this.panel2.ResumeLayout( false );
            this.panel2.PerformLayout();
            this.toolStrip2.ResumeLayout( false );
            this.toolStrip2.PerformLayout();
            this.instrumentEditorTab.ResumeLayout( false );
            this.toolStripContainer1.ContentPanel.ResumeLayout( false );
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout( false );
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout( false );
            this.toolStripContainer1.PerformLayout();
            this.toolStrip3.ResumeLayout( false );
            this.toolStrip3.PerformLayout();
            this.sampleEditorTab.ResumeLayout( false );
            this.toolStripContainer2.ContentPanel.ResumeLayout( false );
            this.toolStripContainer2.TopToolStripPanel.ResumeLayout( false );
            this.toolStripContainer2.TopToolStripPanel.PerformLayout();
            this.toolStripContainer2.ResumeLayout( false );
            this.toolStripContainer2.PerformLayout();
            this.toolStrip4.ResumeLayout( false );
            this.toolStrip4.PerformLayout();
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox musicCollectionListBox;
        private System.Windows.Forms.ListBox segmentListBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TabControl segmentEditorTabContianer;
        private System.Windows.Forms.TabPage noteDataEditorTab;
        private System.Windows.Forms.TabPage notSupportedEditorTab;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox songListBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.PropertyGrid noteInstructionPropertyGrid;
        private System.Windows.Forms.DataGridView channelAssemblyGridView;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button saveSegmentButton;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton moveChannelInstructionUpButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton copyChannelInstructionButton;
        private System.Windows.Forms.ToolStripButton deleteChannelInstructionButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton pasteChannelInstructionButton;
        private System.Windows.Forms.ToolStripButton newChannelInstructionButton;
        private System.Windows.Forms.ToolStripComboBox newChannelInstructionComboBox;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton newEntryPointChannelInstructionButton;
        private System.Windows.Forms.ListBox entryPointList;
        private System.Windows.Forms.PropertyGrid songSheetProperties;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton moveChannelInstructionDownButton;
        private System.Windows.Forms.ToolStripButton moveSongInstructionUpButton;
        private System.Windows.Forms.ToolStripButton moveSongInstructionDownButton;
        private System.Windows.Forms.ToolStripButton deleteSongInstructionButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.TreeView songStructureTreeView;
        private System.Windows.Forms.DataGridViewTextBoxColumn IndexColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn AddressColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn InstructionColumn;
        private System.Windows.Forms.ToolStripSplitButton toolStripButton1;
        private System.Windows.Forms.ToolStripMenuItem loopUpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loopDownToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripMenuItem playSheetToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopToolStripMenuItem;
        private System.Windows.Forms.TabPage instrumentEditorTab;
        private System.Windows.Forms.ListBox instrumentDefinitionListBox;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ToolStrip toolStrip3;
        private System.Windows.Forms.ToolStripButton moveInstrumentDefinitionUpButton;
        private System.Windows.Forms.ToolStripButton moveInstrumentDefinitionDownButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton newInstrumentDefinitionButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripButton deleteInstrumentDefinitionButton;
        private System.Windows.Forms.PropertyGrid instrumentDefinitionPropertyGrid;
        private System.Windows.Forms.TabPage sampleEditorTab;
        private System.Windows.Forms.PropertyGrid samplePropertyGrid;
        private System.Windows.Forms.ToolStripContainer toolStripContainer2;
        private System.Windows.Forms.ListBox sampleListBox;
        private System.Windows.Forms.ToolStrip toolStrip4;
        private System.Windows.Forms.ToolStripButton moveSampleUp;
        private System.Windows.Forms.ToolStripButton moveSampleDownButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripButton deleteSampleButton;
        private System.Windows.Forms.ToolStripButton exportSampleButton;
        private System.Windows.Forms.ToolStripButton importSampleButton;
        private System.Windows.Forms.SaveFileDialog sampleExportFileDialog;
        private System.Windows.Forms.OpenFileDialog importSampleFileDialog;
    }
}
