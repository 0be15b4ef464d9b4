/*
 * Lets the user reorder and delete entries of the SCE tileset list while keeping each room state's
 * GFXset index pointing at the intended tileset. The tileset list box holds one label per SCE
 * index. Each button handler edits SCE, and the move and delete handlers also rewrite the GFXset
 * bytes of the states in the shared rooms list. The handlers then relabel the affected rows.
 * Setting SelectedIndex at the end of a move or replace handler changes the selection, which
 * raises SelectedIndexChanged and refills the rooms list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

namespace SuperMetroidAutoRepointTool.Forms
{
	public class TilesetOrderEditor : Form
	{
		/// <summary>
		/// Both lists are the caller's own objects and are edited in place, so every change here is
		/// visible to the caller.
		/// </summary>
		GFX.TilesetList tilesets;
		List<Room> rooms;
		public TilesetOrderEditor(GFX.TilesetList tilesets, List<Room> rooms)
		{
			this.tilesets = tilesets;
			this.rooms = rooms;
			InitializeComponent();
			tilesetListBox.Items.Clear();
			for (int i = 0; i < tilesets.SCE.Count; i++)
			{
				tilesetListBox.Items.Add(getTilesetLabel(i));
			}
		}


		/// <summary>
		/// The label is the index as two hex digits followed by the entry's hash code in hex; index
		/// 10 gives "#0A (…)".
		/// </summary>
		string getTilesetLabel(int i) { return string.Format("#{0:X2} ({1:X})", i, tilesets.SCE[i].GetHashCode()); }

		/// <summary>
		/// Lists every room that has at least one state whose GFXset equals the selected index.
		/// </summary>
		void tilesetListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			roomsListBox.Items.Clear();
			if (tilesetListBox.SelectedIndex != -1)
			{
				roomsListBox.Items.AddRange(
					rooms.Where(room => room.statelist.states.Any(state => state.state.GFXset
						== tilesetListBox.SelectedIndex))
					.ToArray());
			}
		}

		void moveTilesetUpButton_Click(object sender, EventArgs e)
		{
			var i = tilesetListBox.SelectedIndex;
			// The first row has nothing above it, and no selection (-1) also fails the i < 1 test.
			if (i == -1 || i < 1) return;

			// Both groups are materialized with ToList before any GFXset changes; a lazy second
			// query run after the first loop would also match the states just moved to i-1 and
			// send them back to i.
			var statesThisTilesets = rooms.SelectMany(room => room.statelist.states
				.Where(state => state.state.GFXset == i)).ToList();
			var statesOtherTilesets = rooms.SelectMany(room => room.statelist.states
				.Where(state => state.state.GFXset == i-1)).ToList();

			var temp = tilesets.SCE[i];
			tilesets.SCE[i] = tilesets.SCE[i-1];
			tilesets.SCE[i-1] = temp;

			// Exchanging the two groups' indices keeps every state on the same tileset data it had
			// before the SCE swap.
			foreach (var state in statesThisTilesets)
			{
				state.state.GFXset = (byte)(i-1);
			}
			foreach (var state in statesOtherTilesets)
			{
				state.state.GFXset = (byte)(i);
			}

			tilesetListBox.Items[i] = getTilesetLabel(i);
			tilesetListBox.Items[i-1] = getTilesetLabel(i-1);
			tilesetListBox.SelectedIndex = i-1;
		}

		void moveTilesetDownButton_Click(object sender, EventArgs e)
		{
			var i = tilesetListBox.SelectedIndex;
			// The last row cannot move down; with 5 rows, i = 4 exceeds 3 and returns.
			if (i == -1 || i > tilesetListBox.Items.Count-2) return;

			var statesThisTilesets = rooms.SelectMany(room => room.statelist.states
				.Where(state => state.state.GFXset == i)).ToList();
			var statesOtherTilesets = rooms.SelectMany(room => room.statelist.states
				.Where(state => state.state.GFXset == i+1)).ToList();

			var temp = tilesets.SCE[i];
			tilesets.SCE[i] = tilesets.SCE[i+1];
			tilesets.SCE[i+1] = temp;

			foreach (var state in statesThisTilesets)
			{
				state.state.GFXset = (byte)(i+1);
			}
			foreach (var state in statesOtherTilesets)
			{
				state.state.GFXset = (byte)(i);
			}

			tilesetListBox.Items[i] = getTilesetLabel(i);
			tilesetListBox.Items[i+1] = getTilesetLabel(i+1);
			tilesetListBox.SelectedIndex = i+1;
		}

		/// <summary>
		/// Swaps only the SCE entries and leaves GFXset untouched, so states on index i now get the
		/// data formerly at i-1, and the reverse.
		/// </summary>
		void replaceUpButton_Click(object sender, EventArgs e)
		{
			var i = tilesetListBox.SelectedIndex;
			if (i == -1 || i < 1) return;

			var temp = tilesets.SCE[i];
			tilesets.SCE[i] = tilesets.SCE[i-1];
			tilesets.SCE[i-1] = temp;

			tilesetListBox.Items[i] = getTilesetLabel(i);
			tilesetListBox.Items[i-1] = getTilesetLabel(i-1);
			tilesetListBox.SelectedIndex = i-1;
		}

		void replaceDownButton_Click(object sender, EventArgs e)
		{
			var i = tilesetListBox.SelectedIndex;
			if (i == -1 || i > tilesetListBox.Items.Count-2) return;

			var temp = tilesets.SCE[i];
			tilesets.SCE[i] = tilesets.SCE[i+1];
			tilesets.SCE[i+1] = temp;

			tilesetListBox.Items[i] = getTilesetLabel(i);
			tilesetListBox.Items[i+1] = getTilesetLabel(i+1);
			tilesetListBox.SelectedIndex = i+1;
		}

		void deleteTilesetButton_Click(object sender, EventArgs e)
		{
			var i = tilesetListBox.SelectedIndex;
			// At least two tilesets must exist, so the list never becomes empty.
			if (i == -1 || tilesets.SCE.Count < 2) return;

			// the deleted tileset's rooms take the previous one, or the next one when the first is deleted
			for (int j = Math.Max(i, 1); j < tilesets.SCE.Count; j++)
			{
				// Ascending j keeps each state from being lowered twice. Deleting i = 2 of 4 moves
				// states on 2 to 1 and states on 3 to 2, and leaves 0 and 1 unchanged.
				rooms.SelectMany(room => room.statelist.states
					.Where(state => state.state.GFXset == j))
				.ToList()
				.ForEach(state => state.state.GFXset--);
			}

			tilesets.SCE.RemoveAt(i);
			tilesetListBox.Items.RemoveAt(i);

			// Rows after the removed one shift up by one, so their labels are rebuilt from i
			// onward to show the new indices.
			for (int j = i; j < tilesets.SCE.Count; j++)
			{
				tilesetListBox.Items[j] = getTilesetLabel(j);
			}
		}


		/// <summary>
		/// Releases the designer components before the base form is disposed.
		/// </summary>
		protected override void Dispose(bool disposing) { if (disposing && components != null) components.Dispose(); base.Dispose(disposing); }
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TilesetOrderEditor));
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.tilesetListBox = new System.Windows.Forms.ListBox();
			this.toolStrip3 = new System.Windows.Forms.ToolStrip();
			this.moveTilesetUpButton = new System.Windows.Forms.ToolStripButton();
			this.moveTilesetDownButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.deleteTilesetButton = new System.Windows.Forms.ToolStripButton();
			this.replaceUpButton = new System.Windows.Forms.ToolStripButton();
			this.replaceDownButton = new System.Windows.Forms.ToolStripButton();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.roomsListBox = new System.Windows.Forms.ListBox();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.toolStrip3.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripContainer1
			// 
			this.toolStripContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			// 
			// toolStripContainer1.BottomToolStripPanel
			// 
			this.toolStripContainer1.BottomToolStripPanelVisible = false;
			// 
			// toolStripContainer1.ContentPanel
			// 
			this.toolStripContainer1.ContentPanel.Controls.Add(this.tilesetListBox);
			this.toolStripContainer1.ContentPanel.Margin = new System.Windows.Forms.Padding(2);
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(171, 310);
			this.toolStripContainer1.LeftToolStripPanelVisible = false;
			this.toolStripContainer1.Location = new System.Drawing.Point(11, 24);
			this.toolStripContainer1.Margin = new System.Windows.Forms.Padding(2);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.RightToolStripPanelVisible = false;
			this.toolStripContainer1.Size = new System.Drawing.Size(171, 335);
			this.toolStripContainer1.TabIndex = 8;
			this.toolStripContainer1.Text = "toolStripContainer1";
			// 
			// toolStripContainer1.TopToolStripPanel
			// 
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip3);
			// 
			// tilesetListBox
			// 
			this.tilesetListBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tilesetListBox.FormattingEnabled = true;
			this.tilesetListBox.Location = new System.Drawing.Point(0, 0);
			this.tilesetListBox.Margin = new System.Windows.Forms.Padding(2);
			this.tilesetListBox.Name = "tilesetListBox";
			this.tilesetListBox.Size = new System.Drawing.Size(171, 310);
			this.tilesetListBox.TabIndex = 0;
			this.tilesetListBox.SelectedIndexChanged += new System.EventHandler(this.tilesetListBox_SelectedIndexChanged);
			// 
			// toolStrip3
			// 
			this.toolStrip3.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip3.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip3.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.moveTilesetUpButton,
            this.moveTilesetDownButton,
            this.toolStripSeparator6,
            this.deleteTilesetButton,
            this.replaceUpButton,
            this.replaceDownButton});
			this.toolStrip3.Location = new System.Drawing.Point(0, 0);
			this.toolStrip3.Name = "toolStrip3";
			this.toolStrip3.Size = new System.Drawing.Size(171, 25);
			this.toolStrip3.Stretch = true;
			this.toolStrip3.TabIndex = 0;
			// 
			// moveTilesetUpButton
			// 
			this.moveTilesetUpButton.AutoToolTip = false;
			this.moveTilesetUpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.moveTilesetUpButton.Image = ((System.Drawing.Image)(resources.GetObject("moveTilesetUpButton.Image")));
			this.moveTilesetUpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.moveTilesetUpButton.Name = "moveTilesetUpButton";
			this.moveTilesetUpButton.Size = new System.Drawing.Size(23, 22);
			this.moveTilesetUpButton.Text = "▲";
			this.moveTilesetUpButton.ToolTipText = "Move Up";
			this.moveTilesetUpButton.Click += new System.EventHandler(this.moveTilesetUpButton_Click);
			// 
			// moveTilesetDownButton
			// 
			this.moveTilesetDownButton.AutoToolTip = false;
			this.moveTilesetDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.moveTilesetDownButton.Image = ((System.Drawing.Image)(resources.GetObject("moveTilesetDownButton.Image")));
			this.moveTilesetDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.moveTilesetDownButton.Name = "moveTilesetDownButton";
			this.moveTilesetDownButton.Size = new System.Drawing.Size(23, 22);
			this.moveTilesetDownButton.Text = "▼";
			this.moveTilesetDownButton.ToolTipText = "Move Down";
			this.moveTilesetDownButton.Click += new System.EventHandler(this.moveTilesetDownButton_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
			// 
			// deleteTilesetButton
			// 
			this.deleteTilesetButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.deleteTilesetButton.AutoToolTip = false;
			this.deleteTilesetButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.deleteTilesetButton.ForeColor = System.Drawing.Color.Red;
			this.deleteTilesetButton.Image = ((System.Drawing.Image)(resources.GetObject("deleteTilesetButton.Image")));
			this.deleteTilesetButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.deleteTilesetButton.Name = "deleteTilesetButton";
			this.deleteTilesetButton.Size = new System.Drawing.Size(23, 22);
			this.deleteTilesetButton.Text = "❌";
			this.deleteTilesetButton.ToolTipText = "Delete";
			this.deleteTilesetButton.Click += new System.EventHandler(this.deleteTilesetButton_Click);
			// 
			// replaceUpButton
			// 
			this.replaceUpButton.AutoToolTip = false;
			this.replaceUpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.replaceUpButton.Image = ((System.Drawing.Image)(resources.GetObject("replaceUpButton.Image")));
			this.replaceUpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.replaceUpButton.Name = "replaceUpButton";
			this.replaceUpButton.Size = new System.Drawing.Size(23, 22);
			this.replaceUpButton.Text = "△";
			this.replaceUpButton.ToolTipText = "Replace Up";
			this.replaceUpButton.Click += new System.EventHandler(this.replaceUpButton_Click);
			// 
			// replaceDownButton
			// 
			this.replaceDownButton.AutoToolTip = false;
			this.replaceDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.replaceDownButton.Image = ((System.Drawing.Image)(resources.GetObject("replaceDownButton.Image")));
			this.replaceDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.replaceDownButton.Name = "replaceDownButton";
			this.replaceDownButton.Size = new System.Drawing.Size(23, 22);
			this.replaceDownButton.Text = "▽";
			this.replaceDownButton.ToolTipText = "Replace Down";
			this.replaceDownButton.Click += new System.EventHandler(this.replaceDownButton_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(11, 9);
			this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(43, 13);
			this.label1.TabIndex = 7;
			this.label1.Text = "Tilesets";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(187, 53);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(120, 13);
			this.label2.TabIndex = 9;
			this.label2.Text = "Rooms using this tileset:";
			// 
			// roomsListBox
			// 
			this.roomsListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.roomsListBox.FormattingEnabled = true;
			this.roomsListBox.Location = new System.Drawing.Point(190, 69);
			this.roomsListBox.Name = "roomsListBox";
			this.roomsListBox.Size = new System.Drawing.Size(178, 290);
			this.roomsListBox.TabIndex = 10;
			// 
			// TilesetOrderEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(380, 370);
			this.Controls.Add(this.roomsListBox);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.toolStripContainer1);
			this.Controls.Add(this.label1);
			this.Name = "TilesetOrderEditor";
			this.Text = "SCE Tileset Order Editor";
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.toolStrip3.ResumeLayout(false);
			this.toolStrip3.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// components is never assigned in InitializeComponent, which is why Dispose checks it for
		/// null.
		/// </summary>
		System.ComponentModel.IContainer components;
		System.Windows.Forms.ToolStripContainer toolStripContainer1;
		System.Windows.Forms.ListBox tilesetListBox;
		System.Windows.Forms.ToolStrip toolStrip3;
		System.Windows.Forms.ToolStripButton moveTilesetUpButton;
		System.Windows.Forms.ToolStripButton moveTilesetDownButton;
		System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		System.Windows.Forms.ToolStripButton deleteTilesetButton;
		System.Windows.Forms.Label label1;
		System.Windows.Forms.Label label2;
		System.Windows.Forms.ListBox roomsListBox;
		System.Windows.Forms.ToolStripButton replaceUpButton;
		System.Windows.Forms.ToolStripButton replaceDownButton;
	}
}
