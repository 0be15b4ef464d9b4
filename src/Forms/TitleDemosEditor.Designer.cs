namespace SuperMetroidAutoRepointTool.Forms
{
    partial class TitleDemosEditor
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
            this.demoCollectionListBox = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.demoListBox = new System.Windows.Forms.ListBox();
            this.toolStripContainer2 = new System.Windows.Forms.ToolStripContainer();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.moveDemoUpButton = new System.Windows.Forms.ToolStripButton();
            this.moveDemoDownButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteDemoButton = new System.Windows.Forms.ToolStripButton();
            this.copyDemoButton = new System.Windows.Forms.ToolStripButton();
            this.pasteDemoButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.importDemoButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.toolStrip3 = new System.Windows.Forms.ToolStrip();
            this.moveDemoCollectionUpButton = new System.Windows.Forms.ToolStripButton();
            this.moveDemoCollectionDownButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.newDemoCollectionButton = new System.Windows.Forms.ToolStripButton();
            this.deleteDemoCollectionButton = new System.Windows.Forms.ToolStripButton();
            this.label3 = new System.Windows.Forms.Label();
            this.defualtUnlockedCollections = new System.Windows.Forms.NumericUpDown();
            this.demoPropertyGrid = new System.Windows.Forms.PropertyGrid();
            this.openSmvFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.toolStripContainer2.ContentPanel.SuspendLayout();
            this.toolStripContainer2.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer2.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStrip3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.defualtUnlockedCollections)).BeginInit();
            this.SuspendLayout();
            // 
            // demoCollectionListBox
            // 
            this.demoCollectionListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.demoCollectionListBox.FormattingEnabled = true;
            this.demoCollectionListBox.Location = new System.Drawing.Point(0, 0);
            this.demoCollectionListBox.Margin = new System.Windows.Forms.Padding(2);
            this.demoCollectionListBox.Name = "demoCollectionListBox";
            this.demoCollectionListBox.Size = new System.Drawing.Size(171, 262);
            this.demoCollectionListBox.TabIndex = 0;
            this.demoCollectionListBox.SelectedIndexChanged += new System.EventHandler(this.demoCollectionListBox_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 6);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Demo Collections";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(180, 6);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Demo";
            // 
            // demoListBox
            // 
            this.demoListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.demoListBox.FormattingEnabled = true;
            this.demoListBox.Location = new System.Drawing.Point(0, 0);
            this.demoListBox.Margin = new System.Windows.Forms.Padding(2);
            this.demoListBox.Name = "demoListBox";
            this.demoListBox.Size = new System.Drawing.Size(171, 296);
            this.demoListBox.TabIndex = 3;
            this.demoListBox.SelectedIndexChanged += new System.EventHandler(this.demoListBox_SelectedIndexChanged);
            // 
            // toolStripContainer2
            // 
            this.toolStripContainer2.BottomToolStripPanelVisible = false;
            this.toolStripContainer2.ContentPanel.Controls.Add(this.demoListBox);
            this.toolStripContainer2.ContentPanel.Margin = new System.Windows.Forms.Padding(2);
            this.toolStripContainer2.ContentPanel.Size = new System.Drawing.Size(171, 296);
            this.toolStripContainer2.LeftToolStripPanelVisible = false;
            this.toolStripContainer2.Location = new System.Drawing.Point(183, 21);
            this.toolStripContainer2.Margin = new System.Windows.Forms.Padding(2);
            this.toolStripContainer2.Name = "toolStripContainer2";
            this.toolStripContainer2.RightToolStripPanelVisible = false;
            this.toolStripContainer2.Size = new System.Drawing.Size(171, 321);
            this.toolStripContainer2.TabIndex = 4;
            this.toolStripContainer2.Text = "toolStripContainer2";
            this.toolStripContainer2.TopToolStripPanel.Controls.Add(this.toolStrip2);
            // 
            // toolStrip2
            // 
            this.toolStrip2.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.moveDemoUpButton,
            this.moveDemoDownButton,
            this.toolStripSeparator8,
            this.deleteDemoButton,
            this.copyDemoButton,
            this.pasteDemoButton,
            this.toolStripSeparator1,
            this.importDemoButton});
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(171, 25);
            this.toolStrip2.Stretch = true;
            this.toolStrip2.TabIndex = 0;
            // 
            // moveDemoUpButton
            // 
            this.moveDemoUpButton.AutoToolTip = false;
            this.moveDemoUpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.moveDemoUpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.moveDemoUpButton.Name = "moveDemoUpButton";
            this.moveDemoUpButton.Size = new System.Drawing.Size(23, 22);
            this.moveDemoUpButton.Text = "▲";
            this.moveDemoUpButton.ToolTipText = "Move Up";
            this.moveDemoUpButton.Click += new System.EventHandler(this.moveDemoUpButton_Click);
            // 
            // moveDemoDownButton
            // 
            this.moveDemoDownButton.AutoToolTip = false;
            this.moveDemoDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.moveDemoDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.moveDemoDownButton.Name = "moveDemoDownButton";
            this.moveDemoDownButton.Size = new System.Drawing.Size(23, 22);
            this.moveDemoDownButton.Text = "▼";
            this.moveDemoDownButton.ToolTipText = "Move Down";
            this.moveDemoDownButton.Click += new System.EventHandler(this.moveDemoDownButton_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
            // 
            // deleteDemoButton
            // 
            this.deleteDemoButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.deleteDemoButton.AutoToolTip = false;
            this.deleteDemoButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.deleteDemoButton.ForeColor = System.Drawing.Color.Red;
            this.deleteDemoButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteDemoButton.Name = "deleteDemoButton";
            this.deleteDemoButton.Size = new System.Drawing.Size(23, 22);
            this.deleteDemoButton.Text = "❌";
            this.deleteDemoButton.ToolTipText = "Delete";
            this.deleteDemoButton.Click += new System.EventHandler(this.deleteDemoButton_Click);
            // 
            // copyDemoButton
            // 
            this.copyDemoButton.AutoToolTip = false;
            this.copyDemoButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.copyDemoButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.copyDemoButton.Name = "copyDemoButton";
            this.copyDemoButton.Size = new System.Drawing.Size(23, 22);
            this.copyDemoButton.Text = "⧉";
            this.copyDemoButton.ToolTipText = "Copy";
            this.copyDemoButton.Click += new System.EventHandler(this.copyDemoButton_Click);
            // 
            // pasteDemoButton
            // 
            this.pasteDemoButton.AutoToolTip = false;
            this.pasteDemoButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.pasteDemoButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pasteDemoButton.Name = "pasteDemoButton";
            this.pasteDemoButton.Size = new System.Drawing.Size(23, 22);
            this.pasteDemoButton.Text = "📋";
            this.pasteDemoButton.ToolTipText = "Paste";
            this.pasteDemoButton.Click += new System.EventHandler(this.pasteDemoButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // importDemoButton
            // 
            this.importDemoButton.AutoToolTip = false;
            this.importDemoButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.importDemoButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.importDemoButton.Name = "importDemoButton";
            this.importDemoButton.Size = new System.Drawing.Size(23, 22);
            this.importDemoButton.Text = "⟱";
            this.importDemoButton.ToolTipText = "Import Demo";
            this.importDemoButton.Click += new System.EventHandler(this.importDemoButton_Click);
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            this.toolStripContainer1.ContentPanel.Controls.Add(this.demoCollectionListBox);
            this.toolStripContainer1.ContentPanel.Margin = new System.Windows.Forms.Padding(2);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(171, 262);
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Location = new System.Drawing.Point(8, 21);
            this.toolStripContainer1.Margin = new System.Windows.Forms.Padding(2);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.Size = new System.Drawing.Size(171, 287);
            this.toolStripContainer1.TabIndex = 5;
            this.toolStripContainer1.Text = "toolStripContainer1";
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip3);
            // 
            // toolStrip3
            // 
            this.toolStrip3.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip3.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip3.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.moveDemoCollectionUpButton,
            this.moveDemoCollectionDownButton,
            this.toolStripSeparator6,
            this.newDemoCollectionButton,
            this.deleteDemoCollectionButton});
            this.toolStrip3.Location = new System.Drawing.Point(0, 0);
            this.toolStrip3.Name = "toolStrip3";
            this.toolStrip3.Size = new System.Drawing.Size(171, 25);
            this.toolStrip3.Stretch = true;
            this.toolStrip3.TabIndex = 0;
            // 
            // moveDemoCollectionUpButton
            // 
            this.moveDemoCollectionUpButton.AutoToolTip = false;
            this.moveDemoCollectionUpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.moveDemoCollectionUpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.moveDemoCollectionUpButton.Name = "moveDemoCollectionUpButton";
            this.moveDemoCollectionUpButton.Size = new System.Drawing.Size(23, 22);
            this.moveDemoCollectionUpButton.Text = "▲";
            this.moveDemoCollectionUpButton.ToolTipText = "Move Up";
            this.moveDemoCollectionUpButton.Click += new System.EventHandler(this.moveDemoCollectionUpButton_Click);
            // 
            // moveDemoCollectionDownButton
            // 
            this.moveDemoCollectionDownButton.AutoToolTip = false;
            this.moveDemoCollectionDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.moveDemoCollectionDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.moveDemoCollectionDownButton.Name = "moveDemoCollectionDownButton";
            this.moveDemoCollectionDownButton.Size = new System.Drawing.Size(23, 22);
            this.moveDemoCollectionDownButton.Text = "▼";
            this.moveDemoCollectionDownButton.ToolTipText = "Move Down";
            this.moveDemoCollectionDownButton.Click += new System.EventHandler(this.moveDemoCollectionDownButton_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // newDemoCollectionButton
            // 
            this.newDemoCollectionButton.AutoToolTip = false;
            this.newDemoCollectionButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.newDemoCollectionButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.newDemoCollectionButton.Name = "newDemoCollectionButton";
            this.newDemoCollectionButton.Size = new System.Drawing.Size(23, 22);
            this.newDemoCollectionButton.Text = "➕";
            this.newDemoCollectionButton.ToolTipText = "Insert";
            this.newDemoCollectionButton.Click += new System.EventHandler(this.newDemoCollectionButton_Click);
            // 
            // deleteDemoCollectionButton
            // 
            this.deleteDemoCollectionButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.deleteDemoCollectionButton.AutoToolTip = false;
            this.deleteDemoCollectionButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.deleteDemoCollectionButton.ForeColor = System.Drawing.Color.Red;
            this.deleteDemoCollectionButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteDemoCollectionButton.Name = "deleteDemoCollectionButton";
            this.deleteDemoCollectionButton.Size = new System.Drawing.Size(23, 22);
            this.deleteDemoCollectionButton.Text = "❌";
            this.deleteDemoCollectionButton.ToolTipText = "Delete";
            this.deleteDemoCollectionButton.Click += new System.EventHandler(this.deleteDemoCollectionButton_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(5, 310);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(144, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Default Unlocked Collections";
            // 
            // defualtUnlockedCollections
            // 
            this.defualtUnlockedCollections.Location = new System.Drawing.Point(67, 325);
            this.defualtUnlockedCollections.Margin = new System.Windows.Forms.Padding(2);
            this.defualtUnlockedCollections.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.defualtUnlockedCollections.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.defualtUnlockedCollections.Name = "defualtUnlockedCollections";
            this.defualtUnlockedCollections.Size = new System.Drawing.Size(80, 20);
            this.defualtUnlockedCollections.TabIndex = 7;
            this.defualtUnlockedCollections.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.defualtUnlockedCollections.ValueChanged += new System.EventHandler(this.defaultUnlockedCollections_ValueChanged);
            // 
            // demoPropertyGrid
            // 
            this.demoPropertyGrid.Location = new System.Drawing.Point(357, 21);
            this.demoPropertyGrid.Margin = new System.Windows.Forms.Padding(2);
            this.demoPropertyGrid.Name = "demoPropertyGrid";
            this.demoPropertyGrid.Size = new System.Drawing.Size(240, 321);
            this.demoPropertyGrid.TabIndex = 8;
            // 
            // openSmvFileDialog
            // 
            this.openSmvFileDialog.DefaultExt = "smv";
            this.openSmvFileDialog.FileName = "Super Metroid.smv";
            this.openSmvFileDialog.Filter = "Snes9x Super Metroid Video Files|*.smv";
            // 
            // TitleDemosEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(605, 350);
            this.Controls.Add(this.demoPropertyGrid);
            this.Controls.Add(this.defualtUnlockedCollections);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.toolStripContainer1);
            this.Controls.Add(this.toolStripContainer2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TitleDemosEditor";
            this.ShowInTaskbar = false;
            this.Text = "TitleDemosEditor";
            this.toolStripContainer2.ContentPanel.ResumeLayout(false);
            this.toolStripContainer2.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer2.TopToolStripPanel.PerformLayout();
            this.toolStripContainer2.ResumeLayout(false);
            this.toolStripContainer2.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStrip3.ResumeLayout(false);
            this.toolStrip3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.defualtUnlockedCollections)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ListBox demoCollectionListBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListBox demoListBox;
        private System.Windows.Forms.ToolStripContainer toolStripContainer2;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton moveDemoUpButton;
        private System.Windows.Forms.ToolStripButton moveDemoDownButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripButton deleteDemoButton;
        private System.Windows.Forms.ToolStripButton importDemoButton;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ToolStrip toolStrip3;
        private System.Windows.Forms.ToolStripButton moveDemoCollectionUpButton;
        private System.Windows.Forms.ToolStripButton moveDemoCollectionDownButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton newDemoCollectionButton;
        private System.Windows.Forms.ToolStripButton deleteDemoCollectionButton;
        private System.Windows.Forms.ToolStripButton pasteDemoButton;
        private System.Windows.Forms.ToolStripButton copyDemoButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown defualtUnlockedCollections;
        private System.Windows.Forms.PropertyGrid demoPropertyGrid;
        private System.Windows.Forms.OpenFileDialog openSmvFileDialog;
    }
}
