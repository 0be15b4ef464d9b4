/*
 * Edits the music data of the loaded collections one ARAM segment at a time. initData fills the
 * collection picker. Picking a collection lists its non-empty segments, and picking a segment
 * clears every editor and opens the one tab that matches the single area of the memory map the
 * segment falls in. That tab is one of song and note data, instrument definitions, or sample
 * definitions with sample data. The controls hold the working copy of the data. Save Segment lays
 * out addresses again from the current control contents and writes fresh bytes back into the
 * collection. Only setEditor can change the tab, because the Selecting handler cancels every other
 * switch.
 */
using SuperMetroidAutoRepointTool.BGM;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace SuperMetroidAutoRepointTool.Forms {
    public partial class MusicEditor : Form {
        /// <summary>
        /// Assigned by initData; every handler reads BGM by musicCollectionListBox.SelectedIndex,
        /// so it must be set before any selection event fires.
        /// </summary>
        private MusicCollectionList musicCollections;
        /// <summary>
        /// Parsed from the selected note segment; resetEditors sets it to null, so it holds a value
        /// only while the note editor is showing.
        /// </summary>
        private SongList songList;
        // Index in the collection's dataSegments of each segment listed in segmentListBox (zero-length segments are not listed)
        private List<int> segmentIndices = new List<int>();

        /// <summary>
        /// Zero-based column of the Instruction column (Index, Address, Instruction); each cell in
        /// it holds a ChannelInstruction or a ChannelEntryPoint object, not text.
        /// </summary>
        private const int INSTRUCTION_GRID_CELL_INDEX = 2;

        /// <summary>
        /// Numbers the "Subroutine n" labels; reset to 0 on each load of a note segment.
        /// </summary>
        private int subroutineCount;

        /// <summary>
        /// Named regions of the ARAM map; getSegmentAreas matches a segment against these through
        /// segmentProperties.
        /// </summary>
        private enum SegmentAreas {
            ChannelConfig, EchoBuffer, MainEngine, Free, NoteLength,
            NoteVolume, CommonNote, Note, CommonInstrument,
            Instrument, CommonSampleDef, SampleDef,
            CommonSampleData, SampleData
        }

        /// <summary>
        /// One row of the memory map: an address range and the label shown in the segment list.
        /// </summary>
        private class SegmentProperties {
            public readonly Interval<ARAMAddress> interval;
            public readonly string description;

            /// <summary>
            /// Both bounds are inclusive: the table's ranges abut, e.g. ChannelConfig ends at
            /// 0x04FF and EchoBuffer starts at 0x0500.
            /// </summary>
            public SegmentProperties(ushort start, ushort end, string description) {
                this.interval = new Interval<ARAMAddress>(new ARAMAddress(start), new ARAMAddress(end));
                this.description = description;
            }
        }

        /// <summary>
        /// Fixed memory map covering 0x0000 to 0xFFFF with no gaps; a segment is editable only if
        /// it intersects exactly one of these ranges.
        /// </summary>
        private readonly Dictionary<SegmentAreas, SegmentProperties> segmentProperties
            = new Dictionary<SegmentAreas, SegmentProperties>() {
                { SegmentAreas.ChannelConfig,   new SegmentProperties(0x0000,0x04FF, "Song & Channel config") },
                { SegmentAreas.EchoBuffer,      new SegmentProperties(0x0500,0x14FF, "Echo Buffer") },
                { SegmentAreas.MainEngine,      new SegmentProperties(0x1500,0x56E2, "Main engine and SFX") },
                { SegmentAreas.Free,            new SegmentProperties(0x56E3,0x57FF, "Free Space") },
                { SegmentAreas.NoteLength,      new SegmentProperties(0x5800,0x580F, "Note sound length percents") },
                { SegmentAreas.NoteVolume,      new SegmentProperties(0x5810,0x581F, "Note volume percents") },
                { SegmentAreas.CommonNote,      new SegmentProperties(0x5820,0x5827, "Common Song and Note data") },
                { SegmentAreas.Note,            new SegmentProperties(0x5828,0x6BFF, "Song and Note data") },
                { SegmentAreas.CommonInstrument,new SegmentProperties(0x6C00,0x6C8F, "Common Instrument definitions") },
                { SegmentAreas.Instrument,      new SegmentProperties(0x6C90,0x6CFF, "Instrument definitions") },
                { SegmentAreas.CommonSampleDef, new SegmentProperties(0x6D00,0x6D5F, "Common Sample definitions") },
                { SegmentAreas.SampleDef,       new SegmentProperties(0x6D60,0x6DFF, "Sample definitions") },
                { SegmentAreas.CommonSampleData,new SegmentProperties(0x6E00,0xB515, "Common Sample data") },
                { SegmentAreas.SampleData,      new SegmentProperties(0xB516,0xFFFF, "Sample data") },
            };

        /// <summary>
        /// Controls are built here, but no data is shown until initData is called.
        /// </summary>
        public MusicEditor() {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the collections, fills the collection picker and fills the instruction-type
        /// picker; the order matters because selecting index 0 immediately runs the collection
        /// handler, which reads musicCollections.
        /// </summary>
        public void initData(MusicCollectionList musicCollections) {
            this.musicCollections = musicCollections;

            musicCollectionListBox.Items.Clear();

            for (int i = 0; i < this.musicCollections.BGM.Count; i++) {
                // Label is the list index times three in hex, e.g. index 2 shows "06", index 5
                // shows "0F".
                musicCollectionListBox.Items.Add(string.Format("{0:X2}", i * 3));
            }
            
            // Triggers musicCollectionListBox_SelectedIndexChanged; with an empty BGM list this
            // assignment throws, since the ComboBox has no item 0.
            musicCollectionListBox.SelectedIndex = 0;

            newChannelInstructionComboBox.Items.Clear();
            // Builds display names from ChannelInstruction.types in the same order, so a combo
            // index is also an index into types (used by newChannelInstructionButton_Click).
            // "ChannelInstruction" or "Instruction" is stripped and a space is put before each
            // capital, e.g. ExecuteSubroutineLoopChannelInstruction becomes "Execute Subroutine
            // Loop".
            newChannelInstructionComboBox.Items.AddRange(
                ChannelInstruction.types
                    .Select(
                        type => Regex.Replace(Regex.Replace(type.Name, @"(Channel)?Instruction", ""), @"([A-Z])", " $1")
                            .Trim()
                    ).ToArray()
            );
        }

        /// <summary>
        /// Rebuilds the segment list and segmentIndices together, so row n of the list maps to
        /// dataSegments[segmentIndices[n]].
        /// </summary>
        private void musicCollectionListBox_SelectedIndexChanged(object sender, EventArgs e) {
            segmentListBox.Items.Clear();
            segmentIndices.Clear();
            // Starts at -1 because the increment runs first in each iteration, so the first
            // segment gets index 0 whether or not it is listed.
            int index = -1;
            foreach (var segment in musicCollections.BGM[musicCollectionListBox.SelectedIndex].dataSegments) {
                index++;
                // Zero-length segments are left out of the list, which is why list rows and
                // dataSegments indices differ.
                if (segment.segmentLength != 0) {
                    segmentIndices.Add(index);

                    string description = "";
                    foreach (SegmentAreas area in getSegmentAreas(segment)) {
                        description += " [" + segmentProperties[area].description + "]";
                    }

                    // Shows the inclusive range and area labels, e.g. target 0x5828 with length
                    // 0x100 gives "5828-5927 [Song and Note data]".
                    segmentListBox.Items.Add(string.Format("{0:X4}-{1:X4} {2}",
                        segment.targetARAMaddress, segment.targetARAMaddress + segment.segmentLength - 1, description));
                    // Runs once per listed segment; the first time it selects row 0 and loads that
                    // segment into an editor.
                    segmentListBox.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Empties all four editors and the channel copy buffer so nothing from the previous
        /// segment survives into the next one.
        /// </summary>
        private void resetEditors() {
            songListBox.Items.Clear();
            songList = null;

            songStructureTreeView.Nodes.Clear();
            // Property grids are given a blank object instead of null, which leaves them showing
            // no properties.
            songSheetProperties.SelectedObject = new object();

            entryPointList.Items.Clear();
            noteInstructionPropertyGrid.SelectedObject = new object();
            channelAssemblyGridView.Rows.Clear();
            // Dropped so a paste cannot carry an instruction from one segment into another.
            copyChannelInstruction = null;

            instrumentDefinitionListBox.Items.Clear();
            instrumentDefinitionPropertyGrid.SelectedObject = new object();

            sampleListBox.Items.Clear();
            samplePropertyGrid.SelectedObject = new object();
        }

        /// <summary>
        /// Detaches the Selecting handler while switching, because that handler cancels every tab
        /// change; it is attached again right after.
        /// </summary>
        private void setEditor(TabPage editor) {
            segmentEditorTabContianer.Selecting -= segmentEditorTabContianer_Selecting;
            segmentEditorTabContianer.SelectedTab = editor;
            segmentEditorTabContianer.Selecting += segmentEditorTabContianer_Selecting;
        }

        /// <summary>
        /// Loads the selected segment into the editor for its area; resetEditors runs first, so an
        /// unsupported or cleared selection leaves every editor empty.
        /// </summary>
        private void segmentListBox_SelectedIndexChanged(object sender, EventArgs e) {
            resetEditors();

            if (segmentListBox.SelectedIndex == -1) {
                return;
            }

            // Maps the list row back to the real dataSegments index, since zero-length segments
            // are not listed.
            MusicCollectionSegment segment = musicCollections.BGM[musicCollectionListBox.SelectedIndex].dataSegments[segmentIndices[segmentListBox.SelectedIndex]];

            List<SegmentAreas> areas = getSegmentAreas(segment);
            // A segment spanning two areas is refused, e.g. 0x6C00-0x6CFF touches both
            // CommonInstrument and Instrument and opens the Not Supported tab.
            if (areas.Count != 1) {
                setEditor(notSupportedEditorTab);
                return;
            }

            switch (areas[0]) {
                case SegmentAreas.Note:
                    setEditor(noteDataEditorTab);

                    // Song numbers in the picker start at 5: song 0 shows as "05".
                    songList = new SongList(segment);
                    for (int i = 0; i < songList.songs.Count; i++) {
                        songListBox.Items.Add(string.Format("{0:X2}", i+5));
                    }

                    // Maps each ARAM address to the entry points that label it; one address can
                    // gather several labels, one for each sheet slot that starts there.
                    Dictionary<ARAMAddress, List<ChannelEntryPoint>> entryPoints = new Dictionary<ARAMAddress, List<ChannelEntryPoint>>();
                    for (int song = 0; song < songList.songs.Count; song++) {
                        for (int i = 0; i < songList.songs[song].instructions.Count; i++) {
                            if (songList.songs[song].instructions[i].isPlay()) {
                                for (int s = 0; s < songList.songs[song].instructions[i].sheet.sheets.Length; s++) {
                                    if (songList.songs[song].instructions[i].sheet.sheets[s] != null) {
                                        ARAMAddress sheetAddress = songList.songs[song].instructions[i].sheet.sheets[s].address;
                                        // Label reads song number (offset by 5, as in the picker),
                                        // index of the song instruction, and channel slot, e.g.
                                        // song 0, instruction 3, slot 1 gives "🎶5, §3, 🔊1".
                                        ChannelEntryPoint cep = new ChannelEntryPoint(sheetAddress, string.Format("🎶{0}, §{1}, 🔊{2}", song+5, i, s));
                                        if (!entryPoints.ContainsKey(sheetAddress)) {
                                            entryPoints[sheetAddress] = new List<ChannelEntryPoint>();
                                        }
                                        entryPoints[sheetAddress].Add(cep);
                                        // The sheet slot is replaced by the entry point itself, so
                                        // the sheet and the shaded grid row share one object,
                                        // whose address saveSongNoteData later rewrites.
                                        songList.songs[song].instructions[i].sheet.sheets[s] = cep;
                                    }
                                }
                            }
                        }
                    }

                    // Starts with the whole segment as an inclusive range, e.g. 0x5828 to 0x5927
                    // for length 0x100.
                    Interval<ARAMAddress> freeSpace = new Interval<ARAMAddress>(new ARAMAddress(segment.targetARAMaddress), new ARAMAddress((ushort)(segment.targetARAMaddress + segment.segmentLength - 1)));
                    // Removes the song list header; the second argument is size minus one,
                    // following the same inclusive-end rule, e.g. size 4 at 0x5828 removes
                    // 0x5828..0x582B.
                    freeSpace.RemoveInterval(new ARAMAddress(segment.targetARAMaddress), (ushort)(songList.getSize() - 1));
                    foreach (Song song in songList.songs) {
                        // Removes every song's own data and every sheet used by a play
                        // instruction; what remains is the space handed to ChannelAssembly along
                        // with the segment.
                        freeSpace.RemoveInterval(song.songAddress, (ushort)(song.getSize() - 1));
                        foreach (SongInstruction instruction in song.instructions) {
                            if (instruction.isPlay()) {
                                freeSpace.RemoveInterval(instruction.sheet.address, (ushort)(instruction.sheet.getSize() - 1));
                            }
                        }
                    }

                    ChannelAssembly channelAssembly = new ChannelAssembly(segment, freeSpace);
                    // Gives each subroutine call an entry point as its Target. A new address gets
                    // a fresh "Subroutine n" label, while an address already labelled (for
                    // instance a sheet start) reuses the last entry point listed for it.
                    subroutineCount = 0;
                    for (int instruction = 0; instruction < channelAssembly.instructions.Count; instruction++) {
                        if (channelAssembly.instructions[instruction] is ExecuteSubroutineLoopChannelInstruction) {
                            ARAMAddress subroutineAddress = new ARAMAddress(((ExecuteSubroutineLoopChannelInstruction)channelAssembly.instructions[instruction]).SubroutineAddress);
                            ChannelEntryPoint cep;
                            if (!entryPoints.ContainsKey(subroutineAddress)) {
                                cep = new ChannelEntryPoint(subroutineAddress, string.Format("Subroutine {0}", subroutineCount));
                                entryPoints[subroutineAddress] = new List<ChannelEntryPoint>();
                                entryPoints[subroutineAddress].Add(cep);
                                subroutineCount++;
                            } else {
                                cep = entryPoints[subroutineAddress].Last();
                            }
                            ((ExecuteSubroutineLoopChannelInstruction)channelAssembly.instructions[instruction]).Target = cep;
                        }
                    }

                    // Labels the first channel instruction "Dead Code" when nothing points at it,
                    // so the grid always opens with an entry row; this indexes instructions[0] and
                    // so assumes at least one instruction.
                    if (!entryPoints.ContainsKey(channelAssembly.instructions[0].address)) {
                        entryPoints[channelAssembly.instructions[0].address] = new List<ChannelEntryPoint>();
                        entryPoints[channelAssembly.instructions[0].address].Add(new ChannelEntryPoint(channelAssembly.instructions[0].address, "Dead Code"));
                    }

                    // Hidden and layout suspended while many rows are added, then restored below.
                    channelAssemblyGridView.Hide();
                    channelAssemblyGridView.SuspendLayout();
                    // Entry rows are added just before the instruction at their address, so in
                    // grid order every entry row sits directly above its target; saveSongNoteData
                    // depends on this order.
                    for (int instruction = 0; instruction < channelAssembly.instructions.Count; instruction++) {
                        if (entryPoints.ContainsKey(channelAssembly.instructions[instruction].address)) {
                            foreach (ChannelEntryPoint crep in entryPoints[channelAssembly.instructions[instruction].address]) {
                                addEntrypointToGrid(crep);
                            }
                        }
                        // Index is the position in channelAssembly.instructions, not the grid row,
                        // since entry rows are interleaved.
                        channelAssemblyGridView.Rows.Add(instruction,
                            string.Format("{0:X4}", channelAssembly.instructions[instruction].address.GetAddressPC()),
                            channelAssembly.instructions[instruction]);
                    }
                    channelAssemblyGridView.ResumeLayout();
                    channelAssemblyGridView.Show();

                    // Fills the entry list in the dictionary's enumeration order, with every label
                    // at one address kept together.
                    entryPointList.Items.Clear();
                    foreach (var cepList in entryPoints) {
                        foreach (var cep in cepList.Value) {
                            entryPointList.Items.Add(cep);
                        }
                    }

                    // Selecting the first song builds its structure tree; with no songs the
                    // ComboBox throws here.
                    songListBox.SelectedIndex = 0;
                    break;
                case SegmentAreas.Instrument:
                    setEditor(instrumentEditorTab);

                    instrumentDefinitionListBox.Items.Clear();

                    // Parses the instrument table from the segment; each list item is the
                    // Instrument object the property grid edits directly.
                    InstrumentList instrumentList = new InstrumentList(segment);
                    foreach (Instrument instrument in instrumentList.instruments) {
                        instrumentDefinitionListBox.Items.Add(instrument);
                    }

                    break;

                case SegmentAreas.SampleDef:
                    setEditor(sampleEditorTab);

                    // The selected sample definition segment is paired with the last segment in
                    // the collection whose only area is SampleData; Last throws when there is no
                    // such segment.
                    loadSampleEditor(segment, musicCollections.BGM[musicCollectionListBox.SelectedIndex].dataSegments.Where<MusicCollectionSegment>(s => {
                        List<SegmentAreas> areaz = getSegmentAreas(s);
                        return areaz.Count == 1 && areaz[0] == SegmentAreas.SampleData;
                    }).Last());

                    break;
                case SegmentAreas.SampleData:
                    setEditor(sampleEditorTab);

                    // Same pairing from the other side: the selected data segment is paired with
                    // the last segment whose only area is SampleDef.
                    loadSampleEditor(musicCollections.BGM[musicCollectionListBox.SelectedIndex].dataSegments.Where<MusicCollectionSegment>(s => {
                        List<SegmentAreas> areaz = getSegmentAreas(s);
                        return areaz.Count == 1 && areaz[0] == SegmentAreas.SampleDef;
                    }).Last(), segment);

                    break;
                default:
                    setEditor(notSupportedEditorTab);
                    break;
            }
        }

        /// <summary>
        /// Parses definitions and data together and lists each SampleDef; the property grid later
        /// edits these same objects.
        /// </summary>
        private void loadSampleEditor(MusicCollectionSegment sampleDefSegment, MusicCollectionSegment sampleDataSegment) {
            SampleList sampleList = new SampleList(sampleDefSegment, sampleDataSegment);

            foreach (SampleDef sample in sampleList.samples) {
                sampleListBox.Items.Add(sample);
            }
        }

        /// <summary>
        /// An entry row has a blank Index, the text "Entry" in Address and the entry point in the
        /// Instruction cell, and is shaded ControlDark to set it apart from instruction rows.
        /// </summary>
        private void addEntrypointToGrid(ChannelEntryPoint entrypoint) {
            channelAssemblyGridView.Rows.Add("", "Entry", entrypoint);

            DataGridViewCellStyle style = new DataGridViewCellStyle();
            style.BackColor = SystemColors.ControlDark;

            channelAssemblyGridView.Rows[channelAssemblyGridView.Rows.Count - 1].DefaultCellStyle = style;
        }

        /// <summary>
        /// Same as addEntrypointToGrid but inserts at index, which pushes the row that was there
        /// one place down.
        /// </summary>
        private void insertEntrypointToGrid(int index, ChannelEntryPoint entrypoint) {
            channelAssemblyGridView.Rows.Insert(index, "", "Entry", entrypoint);

            DataGridViewCellStyle style = new DataGridViewCellStyle();
            style.BackColor = SystemColors.ControlDark;

            channelAssemblyGridView.Rows[index].DefaultCellStyle = style;
        }

        /// <summary>
        /// Returns every map area whose range intersects the segment's inclusive range, e.g. 0x6D00
        /// with length 0x100 spans 0x6D00-0x6DFF and returns CommonSampleDef and SampleDef.
        /// </summary>
        private List<SegmentAreas> getSegmentAreas(MusicCollectionSegment segment) {
            List<SegmentAreas> areas = new List<SegmentAreas>();
            foreach (var entry in segmentProperties) {
                if (entry.Value.interval.IsIntersect(new Interval<ARAMAddress>(new ARAMAddress(segment.targetARAMaddress), new ARAMAddress((ushort)(segment.targetARAMaddress + segment.segmentLength - 1))))) {
                    areas.Add(entry.Key);
                }
            }
            return areas;
        }

        /// <summary>
        /// Cancels every tab change made by the user, so the shown tab always matches the loaded
        /// segment.
        /// </summary>
        private void segmentEditorTabContianer_Selecting(object sender, TabControlCancelEventArgs e) {
            e.Cancel = true;
        }

        /// <summary>
        /// Rebuilds the tree for the selected song. A loop instruction at index i covers the body
        /// arg..i-1; body instructions become its children instead of top-level nodes.
        /// </summary>
        private void songListBox_SelectedIndexChanged(object sender, EventArgs e) {
            songStructureTreeView.Nodes.Clear();

            if (songListBox.SelectedIndex == -1) {
                return;
            }

            List<SongInstruction> instructions = songList.songs[songListBox.SelectedIndex].instructions;
            // Each tuple is (first body index, last body index) of one loop.
            List<Tuple<ushort, int>> loopInstructionStructure = new List<Tuple<ushort, int>>();
            for (int i = 0; i < instructions.Count; i++) {
                if (instructions[i].isLoop()) {
                    loopInstructionStructure.Add(Tuple.Create(instructions[i].arg, i - 1));
                }
            }

            Dictionary<Tuple<ushort, int>, TreeNode> loopNodes = new Dictionary<Tuple<ushort, int>, TreeNode>();
            for (int i = 0; i < instructions.Count; i++) {
                // Skips any instruction inside any loop body; a loop nested in another loop's body
                // is skipped too and gets no node of its own.
                if (loopInstructionStructure.Any(l => i >= l.Item1 && i <= l.Item2)) {
                    continue;
                }
                var thisTreeNode = songStructureTreeView.Nodes.Add(string.Format("{0:00} {1}", i, instructions[i].ToString()));
                thisTreeNode.Tag = instructions[i];
                if (instructions[i].isLoop()) {
                    // Example: [play0, play1, loop arg 0, stop] gives loop range (0,1); top level
                    // shows "02" and "03", and "00" and "01" go under the loop node.
                    loopNodes.Add(Tuple.Create(instructions[i].arg, i - 1), thisTreeNode);
                }
            }

            foreach (var kv in loopNodes) {
                for (int i = kv.Key.Item1; i <= kv.Key.Item2; i++) {
                    TreeNode nod = kv.Value.Nodes.Add(string.Format("{0:00} {1}", i, instructions[i].ToString()));
                    nod.Tag = instructions[i];
                }
            }
        }

        /// <summary>
        /// Selects and scrolls to the grid row holding this exact entry point object (reference
        /// comparison); nothing happens unless exactly one row matches.
        /// </summary>
        private void jumpToEntryPoint(ChannelEntryPoint entrypoint) {
            List<DataGridViewRow> rows = channelAssemblyGridView.Rows.OfType<DataGridViewRow>()
                .Where(row => entrypoint == row.Cells[INSTRUCTION_GRID_CELL_INDEX].Value).ToList();
            if (rows.Count == 1) {
                channelAssemblyGridView.ClearSelection();
                rows[0].Selected = true;
                channelAssemblyGridView.FirstDisplayedScrollingRowIndex = rows[0].Index;
            }
        }

        /// <summary>
        /// Shows the selected row's instruction or entry point in the property grid, or a blank
        /// object when nothing is selected.
        /// </summary>
        private void channelAssemblyGridView_SelectionChanged(object sender, EventArgs e) {
            if (channelAssemblyGridView.SelectedRows.Count > 0) {
                noteInstructionPropertyGrid.SelectedObject = channelAssemblyGridView.SelectedRows[0].Cells[INSTRUCTION_GRID_CELL_INDEX].Value;
            } else {
                noteInstructionPropertyGrid.SelectedObject = new object();
            }
        }

        /// <summary>
        /// Ignores the -1 index raised when the list is cleared.
        /// </summary>
        private void entryPointList_SelectedIndexChanged(object sender, EventArgs e) {
            if (entryPointList.SelectedIndex == -1) {
                return;
            }
            jumpToEntryPoint((ChannelEntryPoint)entryPointList.SelectedItem);
        }

        /// <summary>
        /// Writes the tree back as the song's flat instruction list. Each loop node emits its
        /// children first and then itself, with arg set to the list index of its first child and
        /// target set to that child. A loop node with no children is left out. Example: tree [A,
        /// Loop{B,C}, D] gives [A, B, C, Loop(arg 1), D], and a stop is appended.
        /// </summary>
        private void updateInstructionsFromTree() {
            if (songListBox.SelectedIndex == -1) {
                return;
            }

            Song song = songList.songs[songListBox.SelectedIndex];
            List<SongInstruction> instructions = new List<SongInstruction>();
            foreach (TreeNode treeNode in songStructureTreeView.Nodes) {
                SongInstruction instruction = (SongInstruction)treeNode.Tag;
                if (instruction.isLoop()) {
                    if (treeNode.Nodes.Count > 0) {
                        instruction.target = (SongInstruction)treeNode.Nodes[0].Tag;
                        instruction.arg = (ushort)instructions.Count;
                        foreach (TreeNode loopInstructions in treeNode.Nodes) {
                            instructions.Add((SongInstruction)loopInstructions.Tag);
                        }
                        instructions.Add(instruction);
                    }
                } else {
                    instructions.Add(instruction);
                }
            }

            // The song must end in a stop; if the last instruction is not one, a new stop is
            // appended to both the list and the tree.
            SongInstruction stopSong = instructions.LastOrDefault();

            if (stopSong == null || !stopSong.isStop()) {
                // First argument 0, the same value stopToolStripMenuItem_Click uses for a stop.
                stopSong = new SongInstruction(0, new ARAMAddress());
                instructions.Add(stopSong);
                var treeNode = songStructureTreeView.Nodes.Add(stopSong.ToString());
                treeNode.Tag = stopSong;
            }

            song.instructions = instructions;
        }

        /// <summary>
        /// Lays out the note segment again from the song list and the grid, then builds a new
        /// segment from it. The layout is header, then every song's instructions, then the unique
        /// sheets, then channel data. Entry rows use up no space, so each one takes the address of
        /// the next instruction.
        /// </summary>
        private void saveSongNoteData() {
            List<object> channelAssembly = channelAssemblyGridView.Rows.OfType<DataGridViewRow>().Select(
                row => row.Cells[INSTRUCTION_GRID_CELL_INDEX].Value
            ).ToList();

            MusicCollectionSegment musicCollectionSegment = musicCollections.BGM[musicCollectionListBox.SelectedIndex].dataSegments[segmentIndices[segmentListBox.SelectedIndex]];

            // Allocation cursor from the segment start up to 0xCBFF; each Allocate hands out the
            // current start and moves it forward by the size.
            Interval<ARAMAddress> dataSegmentInterval = new Interval<ARAMAddress>(
                new ARAMAddress(musicCollectionSegment.targetARAMaddress),
                new ARAMAddress(0xCBFF)
            );
            songList.address = dataSegmentInterval.Allocate(songList.getSize());
            foreach (Song song in songList.songs) {
                // A song's address is taken before its instructions are allocated, so it equals
                // the address of its first instruction.
                song.songAddress = dataSegmentInterval.GetStart();
                foreach (SongInstruction songInstruction in song.instructions) {
                    songInstruction.address = dataSegmentInterval.Allocate(songInstruction.getSize());
                }
            }

            {
                // First pass on a throwaway cursor gives every entry point a provisional address,
                // so the sheet comparison below can tell sheets apart by address. Final addresses
                // are only known after the surviving sheets are sized, so the pass is repeated
                // further on.
                Interval<ARAMAddress> channelAssemblyInterval = new Interval<ARAMAddress>(
                    new ARAMAddress(musicCollectionSegment.targetARAMaddress),
                    new ARAMAddress(0xCBFF)
                );
                for (int i = 0; i < channelAssembly.Count; i++) {
                    // A null in the last row's Instruction cell is skipped rather than cast.
                    if (i == channelAssembly.Count - 1 && channelAssembly[i] == null) {
                        break;
                    }
                    // An entry point takes the current start without allocating, so several entry
                    // rows in a row before one instruction all get that instruction's address.
                    if (channelAssembly[i] is ChannelEntryPoint) {
                        ((ChannelEntryPoint)channelAssembly[i]).address = channelAssemblyInterval.GetStart();
                    } else {
                        ChannelInstruction instruction = (ChannelInstruction)channelAssembly[i];
                        instruction.address = channelAssemblyInterval.Allocate(instruction.getSize());
                    }
                }
            }

            List<SongSheet> pureSongSheets = new List<SongSheet>();
            foreach (Song song in songList.songs) {
                foreach (SongInstruction instruction in song.instructions) {
                    if (instruction.isPlay()) {
                        // Two sheets are the same when every channel slot pair is either the same
                        // object (both null included) or both non-null with equal addresses.
                        SongSheet existingSheet = pureSongSheets.Find(sheet => sheet.sheets.Zip(instruction.sheet.sheets, (a, b) => a == b || a != null && b != null && a.address == b.address).All(v => v));
                        if (existingSheet != null) {
                            // A duplicate play instruction points at the first matching sheet and
                            // gets no space of its own.
                            instruction.duplicate = existingSheet;
                        } else {
                            pureSongSheets.Add(instruction.sheet);
                            instruction.duplicate = null;
                        }
                    }
                }
            }

            // Unique sheets are placed after all song instructions, and channel data is placed
            // after them in the loop below.
            foreach (SongSheet sheet in pureSongSheets) {
                sheet.address = dataSegmentInterval.Allocate(sheet.getSize());
            }

            for (int i = 0; i < channelAssembly.Count; i++) {
                if (i == channelAssembly.Count - 1 && channelAssembly[i] == null) {
                    break;
                }
                if (channelAssembly[i] is ChannelEntryPoint) {
                    ((ChannelEntryPoint)channelAssembly[i]).address = dataSegmentInterval.GetStart();
                } else {
                    ChannelInstruction instruction = (ChannelInstruction)channelAssembly[i];
                    instruction.address = dataSegmentInterval.Allocate(instruction.getSize());
                }
            }
            
            // Length is the next free address minus the segment start, e.g. start 0x5828 and next
            // free 0x5A00 gives 0x1D8.
            ushort segmentLength = (ushort)(dataSegmentInterval.GetStart().GetAddressPC() - musicCollectionSegment.targetARAMaddress);

            // A copy of the segment gets the new bytes; the original stays in the collection until
            // the replacement at the end of this method.
            musicCollectionSegment = new MusicCollectionSegment(musicCollectionSegment);
            musicCollectionSegment.segmentData = new byte[segmentLength];
            musicCollectionSegment.segmentLength = segmentLength;

            // Each writeToSegment call writes the object's bytes at the address assigned above, in
            // the same order as the layout.
            songList.writeToSegment(musicCollectionSegment);

            foreach (Song song in songList.songs) {
                song.writeToSegment(musicCollectionSegment);
            }

            foreach (SongSheet sheet in pureSongSheets) {
                sheet.writeToSegment(musicCollectionSegment);
            }

            for (int i = 0; i < channelAssembly.Count; i++) {
                if (i == channelAssembly.Count - 1 && channelAssembly[i] == null) {
                    break;
                }
                if (!(channelAssembly[i] is ChannelEntryPoint)) {
                    ((ChannelInstruction)channelAssembly[i]).writeToSegment(musicCollectionSegment);
                }
            }

            // Swaps the rebuilt segment into the collection at the same index.
            musicCollections.BGM[musicCollectionListBox.SelectedIndex].dataSegments[segmentIndices[segmentListBox.SelectedIndex]] = musicCollectionSegment;
        }

        /// <summary>
        /// Saves according to the open tab; on the Not Supported tab nothing happens.
        /// </summary>
        private void saveSegmentButton_Click(object sender, EventArgs e) {
            if (segmentEditorTabContianer.SelectedTab == noteDataEditorTab) {
                saveSongNoteData();
            } else if (segmentEditorTabContianer.SelectedTab == instrumentEditorTab) {
                // Unlike the note editor, the instrument save overwrites the existing segment's
                // data and length in place.
                MusicCollectionSegment musicCollectionSegment = musicCollections.BGM[musicCollectionListBox.SelectedIndex].dataSegments[segmentIndices[segmentListBox.SelectedIndex]];

                // The table is rebuilt from the list box, so the saved order is the order shown
                // and deleted items are gone.
                InstrumentList instrumentList = new InstrumentList();
                foreach (object instrument in instrumentDefinitionListBox.Items) {
                    instrumentList.instruments.Add((Instrument)instrument);
                }

                // Bounded by 0x6CFF, the end of the Instrument area in the memory map.
                Interval<ARAMAddress> dataSegmentInterval = new Interval<ARAMAddress>(
                    new ARAMAddress(musicCollectionSegment.targetARAMaddress),
                    new ARAMAddress(0x6CFF)
                );
                ushort segmentLength = instrumentList.getSize();
                instrumentList.address = dataSegmentInterval.Allocate(segmentLength);

                musicCollectionSegment.segmentData = new byte[segmentLength];
                musicCollectionSegment.segmentLength = segmentLength;

                instrumentList.writeToSegment(musicCollectionSegment);

            } else if (segmentEditorTabContianer.SelectedTab == sampleEditorTab) {
                // Both sample segments are found by area, whichever of the two was selected, and
                // both are rewritten.
                MusicCollectionSegment sampleDefSegment = musicCollections.BGM[musicCollectionListBox.SelectedIndex].dataSegments.Where<MusicCollectionSegment>(s => {
                    List<SegmentAreas> areas = getSegmentAreas(s);
                    return areas.Count == 1 && areas[0] == SegmentAreas.SampleDef;
                }).Last();

                MusicCollectionSegment sampleDataSegment = musicCollections.BGM[musicCollectionListBox.SelectedIndex].dataSegments.Where<MusicCollectionSegment>(s => {
                    List<SegmentAreas> areas = getSegmentAreas(s);
                    return areas.Count == 1 && areas[0] == SegmentAreas.SampleData;
                }).Last();

                Interval<ARAMAddress> sampleDefDataSegmentInterval = new Interval<ARAMAddress>(
                    new ARAMAddress(sampleDefSegment.targetARAMaddress),
                    new ARAMAddress(0x6DFF)
                );

                Interval<ARAMAddress> sampleDataSegmentInterval = new Interval<ARAMAddress>(
                    new ARAMAddress(sampleDataSegment.targetARAMaddress),
                    new ARAMAddress(0xFFFF)
                );

                SampleList sampleList = new SampleList();
                foreach (object sample in sampleListBox.Items) {
                    sampleList.samples.Add((SampleDef)sample);
                }

                // Only samples that carry data take part, sorted longest first by Length.
                List<SampleDef> sampleDataBrrs = new List<SampleDef>(sampleList.samples.Where(s => s.sampleData != null));
                sampleDataBrrs.Sort((a, b) => { return -(a.Length.CompareTo(b.Length)); });

                Dictionary<SampleDef, SampleDef> sampleDataMap = new Dictionary<SampleDef, SampleDef>();

                // For each sample, from the shortest up, the first longer sample whose data ends
                // with its data is recorded in sampleDataMap, so the shorter one can share those
                // trailing bytes.
                for (int i = sampleDataBrrs.Count - 1; i >= 0; i--) {
                    for (int z = 0; z < i; z++) {
                        if (sampleDataBrrs[z].endsWith(sampleDataBrrs[i])) {
                            sampleDataMap[sampleDataBrrs[i]] = sampleDataBrrs[z];
                            break;
                        }
                    }
                }

                // Every sample not in the map gets its own space in the data segment, in list
                // order.
                foreach (SampleDef sample in sampleList.samples) {
                    if (sample.sampleData != null && !sampleDataMap.ContainsKey(sample)) {
                        sample.sampleData.address = sampleDataSegmentInterval.Allocate(sample.sampleData.getSize());
                    }
                }
                foreach (SampleDef sample in sampleList.samples) {
                    if (sample.sampleData != null && sampleDataMap.ContainsKey(sample)) {
                        int sizeDifference = sampleDataMap[sample].getSize() - sample.getSize();
                        // A mapped sample points into its longer match, offset by the size
                        // difference: if the longer one's getSize is 90 and this one's is 36, it
                        // starts 54 bytes into the longer sample's data.
                        sample.sampleData.address = sampleDataMap[sample].sampleData.address + sizeDifference;
                    }
                }

                // The definition table is written from the start of the definition segment,
                // bounded by 0x6DFF.
                sampleList.address = sampleDefDataSegmentInterval.Allocate(sampleList.getSize());

                ushort sampleDefSegmentLength = sampleList.getSize();

                sampleDefSegment.segmentData = new byte[sampleDefSegmentLength];
                sampleDefSegment.segmentLength = sampleDefSegmentLength;

                sampleList.writeToSegment(sampleDefSegment);

                // Data length is how far the data cursor moved from the segment start.
                ushort sampleDataSegmentLength = (ushort)(sampleDataSegmentInterval.GetStart().GetAddressPC() - sampleDataSegment.targetARAMaddress);

                sampleDataSegment.segmentData = new byte[sampleDataSegmentLength];
                sampleDataSegment.segmentLength = sampleDataSegmentLength;

                foreach (SampleDef sample in sampleList.samples) {
                    // Mapped samples write nothing, since their bytes already lie inside the
                    // longer sample they were matched to.
                    if (sample.sampleData != null && !sampleDataMap.ContainsKey(sample)) {
                        sample.sampleData.writeToSegment(sampleDataSegment);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new list of the entry points currently shown in the entry list, including
        /// custom ones added in this session.
        /// </summary>
        public List<ChannelEntryPoint> ChannelEntryPoints {
            get {
                return entryPointList.Items.Cast<ChannelEntryPoint>().ToList();
            }
        }

        /// <summary>
        /// Moves the selected row, entry rows included, one place up by removing it and inserting
        /// the same row object; the top row is left alone.
        /// </summary>
        private void moveChannelInstructionUpButton_Click(object sender, EventArgs e) {
            if (channelAssemblyGridView.SelectedRows.Count == 1 && channelAssemblyGridView.SelectedRows[0].Index > 0) {
                var row = channelAssemblyGridView.SelectedRows[0];
                int rowIndex = row.Index;
                channelAssemblyGridView.Rows.RemoveAt(rowIndex);
                channelAssemblyGridView.Rows.Insert(rowIndex - 1, row);
                row.Selected = true;
            }
        }

        /// <summary>
        /// Mirror of moving up; the last row is left alone.
        /// </summary>
        private void moveChannelInstructionDownButton_Click(object sender, EventArgs e) {
            if (channelAssemblyGridView.SelectedRows.Count == 1 && channelAssemblyGridView.SelectedRows[0].Index < channelAssemblyGridView.RowCount - 1) {
                var row = channelAssemblyGridView.SelectedRows[0];
                int rowIndex = row.Index;
                channelAssemblyGridView.Rows.RemoveAt(rowIndex);
                channelAssemblyGridView.Rows.Insert(rowIndex + 1, row);
                row.Selected = true;
            }
        }

        /// <summary>
        /// Only instruction rows can be copied; copying while an entry row is selected empties the
        /// buffer, which also turns paste into a no-op.
        /// </summary>
        private void copyChannelInstructionButton_Click(object sender, EventArgs e) {
            if (channelAssemblyGridView.SelectedRows.Count == 1 && channelAssemblyGridView.SelectedRows[0].Cells[INSTRUCTION_GRID_CELL_INDEX].Value is ChannelInstruction) {
                // The buffer holds the result of ChannelInstruction.of on the selected
                // instruction, not the grid cell's object.
                copyChannelInstruction = ChannelInstruction.of((ChannelInstruction)channelAssemblyGridView.SelectedRows[0].Cells[INSTRUCTION_GRID_CELL_INDEX].Value);
            } else {
                copyChannelInstruction = null;
            }
        }

        /// <summary>
        /// Copy buffer used by paste; resetEditors clears it on every segment change.
        /// </summary>
        private ChannelInstruction copyChannelInstruction;

        /// <summary>
        /// Inserts above the selected row, or appends when nothing is selected, and selects the new
        /// row. Index and Address stay blank until the segment is loaded again.
        /// </summary>
        private void pasteChannelInstructionButton_Click(object sender, EventArgs e) {
            if (copyChannelInstruction != null) {
                if (channelAssemblyGridView.SelectedRows.Count == 1) {
                    int rowIndex = channelAssemblyGridView.SelectedRows[0].Index;
                    // Each paste inserts the result of ChannelInstruction.of on the buffer, as
                    // copy does, rather than the buffer itself.
                    channelAssemblyGridView.Rows.Insert(rowIndex, "", "", ChannelInstruction.of(copyChannelInstruction));
                    channelAssemblyGridView.Rows[rowIndex].Selected = true;
                } else {
                    channelAssemblyGridView.Rows.Add("", "", ChannelInstruction.of(copyChannelInstruction));
                    channelAssemblyGridView.Rows[channelAssemblyGridView.RowCount - 1].Selected = true;
                }
            }
        }

        /// <summary>
        /// Only instruction rows can be deleted; entry rows stay. The row that moves up into the
        /// freed index is then selected.
        /// </summary>
        private void deleteChannelInstructionButton_Click(object sender, EventArgs e) {
            if (channelAssemblyGridView.SelectedRows.Count == 1 && channelAssemblyGridView.SelectedRows[0].Cells[INSTRUCTION_GRID_CELL_INDEX].Value is ChannelInstruction) {
                int rowIndex = channelAssemblyGridView.SelectedRows[0].Index;
                channelAssemblyGridView.Rows.RemoveAt(rowIndex);
                if (channelAssemblyGridView.RowCount > 0) {
                    channelAssemblyGridView.Rows[rowIndex].Selected = true;
                }
            }
        }

        /// <summary>
        /// The combo index doubles as an index into ChannelInstruction.types, relying on the order
        /// set in initData.
        /// </summary>
        private void newChannelInstructionButton_Click(object sender, EventArgs e) {
            if (newChannelInstructionComboBox.SelectedIndex != -1) {
                ChannelInstruction instruction = ChannelInstruction.of(ChannelInstruction.types[newChannelInstructionComboBox.SelectedIndex]);

                // A new subroutine call targets the last entry in entryPointList; the Target can
                // then be changed in the property grid.
                if (instruction is ExecuteSubroutineLoopChannelInstruction) {
                    ((ExecuteSubroutineLoopChannelInstruction)instruction).Target = (ChannelEntryPoint)entryPointList.Items[entryPointList.Items.Count - 1];
                }

                // Insertion follows the same rules as paste: above the selection, or at the end.
                if (channelAssemblyGridView.SelectedRows.Count == 1) {
                    int rowIndex = channelAssemblyGridView.SelectedRows[0].Index;
                    channelAssemblyGridView.Rows.Insert(rowIndex, "", "", instruction);
                    channelAssemblyGridView.Rows[rowIndex].Selected = true;
                } else {
                    channelAssemblyGridView.Rows.Add("", "", instruction);
                    channelAssemblyGridView.Rows[channelAssemblyGridView.RowCount - 1].Selected = true;
                }
            }
        }

        /// <summary>
        /// Static, so the number keeps counting across segments and across MusicEditor instances,
        /// and custom labels are not reused.
        /// </summary>
        private static int customEntrypointNumber;

        /// <summary>
        /// Adds a "Custom Target n" entry row with a default address; saveSongNoteData gives it the
        /// address of the instruction that follows it.
        /// </summary>
        private void newEntryPointChannelInstructionButton_Click(object sender, EventArgs e) {
            ChannelEntryPoint entrypoint = new ChannelEntryPoint(new ARAMAddress(), string.Format("Custom Target {0}", customEntrypointNumber));
            customEntrypointNumber++;

            if (channelAssemblyGridView.SelectedRows.Count == 1) {
                int rowIndex = channelAssemblyGridView.SelectedRows[0].Index;
                insertEntrypointToGrid(rowIndex, entrypoint);
                channelAssemblyGridView.Rows[rowIndex].Selected = true;
            } else {
                addEntrypointToGrid(entrypoint);
                channelAssemblyGridView.Rows[channelAssemblyGridView.RowCount - 1].Selected = true;
            }

            // Also listed in entryPointList, so jumping to it works and new subroutine calls
            // target it by default.
            entryPointList.Items.Add(entrypoint);
        }

        /// <summary>
        /// A play instruction shows its sheet in the property grid; any other node, or no node,
        /// clears it.
        /// </summary>
        private void songStructureTreeView_AfterSelect(object sender, TreeViewEventArgs e) {
            if(e.Node != null && ((SongInstruction)e.Node.Tag).isPlay()) {
                songSheetProperties.SelectedObject = ((SongInstruction)e.Node.Tag).sheet;
            } else {
                songSheetProperties.SelectedObject = new object();
            }
        }

        /// <summary>
        /// Enter fires before the user picks another song, so the tree is written back to the song
        /// that is still selected before it is rebuilt for the new one.
        /// </summary>
        private void songListBox_Enter(object sender, EventArgs e) {
            updateInstructionsFromTree();
        }

        /// <summary>
        /// A top-level non-loop node moving down onto a loop becomes that loop's first child. A
        /// loop's last child moving down leaves the loop and sits just after it. Otherwise the node
        /// swaps with its next sibling.
        /// </summary>
        private void moveSongInstructionDownButton_Click(object sender, EventArgs e) {
            if (songStructureTreeView.SelectedNode != null) {
                TreeNode node = songStructureTreeView.SelectedNode;
                if (node.Level == 0) {
                    if (node.NextNode != null) {
                        int index = node.Index;

                        if (((SongInstruction)node.NextNode.Tag).isLoop() && !((SongInstruction)node.Tag).isLoop()) {
                            TreeNode nextNode = node.NextNode;
                            songStructureTreeView.Nodes.RemoveAt(index);
                            nextNode.Nodes.Insert(0, node);
                        } else {
                            songStructureTreeView.Nodes.RemoveAt(index);
                            songStructureTreeView.Nodes.Insert(index + 1, node);
                        }
                    }
                } else {
                    int index = node.Index;
                    TreeNode parent = node.Parent;

                    if (index < parent.Nodes.Count - 1) {
                        parent.Nodes.RemoveAt(index);
                        parent.Nodes.Insert(index + 1, node);
                    } else {
                        int parentIndex = parent.Index;
                        parent.Nodes.RemoveAt(index);
                        songStructureTreeView.Nodes.Insert(parentIndex + 1, node);
                    }
                }

                songStructureTreeView.SelectedNode = node;
            }

            updateInstructionsFromTree();
        }

        /// <summary>
        /// Mirror of moving down: a top-level node moving up into a loop becomes its last child,
        /// and a loop's first child moving up leaves the loop and sits just before it.
        /// </summary>
        private void moveSongInstructionUpButton_Click(object sender, EventArgs e) {
            if (songStructureTreeView.SelectedNode != null) {
                TreeNode node = songStructureTreeView.SelectedNode;
                if (node.Level == 0) {
                    if (node.PrevNode != null) {
                        int index = node.Index;

                        if (((SongInstruction)node.PrevNode.Tag).isLoop() && !((SongInstruction)node.Tag).isLoop()) {
                            TreeNode prevNode = node.PrevNode;
                            songStructureTreeView.Nodes.RemoveAt(index);
                            prevNode.Nodes.Insert(prevNode.Nodes.Count, node);
                        } else {
                            songStructureTreeView.Nodes.RemoveAt(index);
                            songStructureTreeView.Nodes.Insert(index - 1, node);
                        }
                    }
                } else {
                    int index = node.Index;
                    TreeNode parent = node.Parent;

                    if (index > 0) {
                        parent.Nodes.RemoveAt(index);
                        parent.Nodes.Insert(index - 1, node);
                    } else {
                        int parentIndex = parent.Index;
                        parent.Nodes.RemoveAt(index);
                        songStructureTreeView.Nodes.Insert(parentIndex, node);
                    }
                }

                songStructureTreeView.SelectedNode = node;
            }

            updateInstructionsFromTree();
        }

        /// <summary>
        /// Adds a stop instruction, first argument 0x00.
        /// </summary>
        private void stopToolStripMenuItem_Click(object sender, EventArgs e) {
            SongInstruction instruction = new SongInstruction(0x00, new ARAMAddress());
            addSongInstructionToTree(instruction);
        }

        /// <summary>
        /// Adds a play instruction with first argument 0x8000 and a new empty SongSheet for the
        /// property grid to edit.
        /// </summary>
        private void playSheetToolStripMenuItem_Click(object sender, EventArgs e) {
            SongInstruction instruction = new SongInstruction(0x8000, new ARAMAddress());
            instruction.sheet = new SongSheet();
            addSongInstructionToTree(instruction);
        }

        /// <summary>
        /// Inserts before the selected node at that node's level, or appends at the top level when
        /// nothing is selected. An append lands after the existing stop, so
        /// updateInstructionsFromTree then adds another stop.
        /// </summary>
        private void addSongInstructionToTree(SongInstruction instruction) {
            TreeNode treeNode;
            if (songStructureTreeView.SelectedNode != null) {
                if (songStructureTreeView.SelectedNode.Level == 0) {
                    treeNode = songStructureTreeView.Nodes.Insert(songStructureTreeView.SelectedNode.Index, instruction.ToString());
                    treeNode.Tag = instruction;
                } else {
                    treeNode = songStructureTreeView.SelectedNode.Parent.Nodes.Insert(songStructureTreeView.SelectedNode.Index, instruction.ToString());
                    treeNode.Tag = instruction;
                }
            } else {
                treeNode = songStructureTreeView.Nodes.Add(instruction.ToString());
            }
            treeNode.Tag = instruction;
            songStructureTreeView.SelectedNode = treeNode;
            updateInstructionsFromTree();
        }

        /// <summary>
        /// Refuses to delete a top-level loop node, which would lose its children. Deleting a
        /// loop's last child leaves an empty loop node, which updateInstructionsFromTree leaves out
        /// of the list.
        /// </summary>
        private void deleteSongInstructionButton_Click(object sender, EventArgs e) {
            if (songStructureTreeView.SelectedNode != null) {
                if (songStructureTreeView.SelectedNode.Level == 0) {
                    if (((SongInstruction)songStructureTreeView.SelectedNode.Tag).isLoop()) {
                        return;
                    }
                    songStructureTreeView.Nodes.RemoveAt(songStructureTreeView.SelectedNode.Index);
                } else {
                    songStructureTreeView.SelectedNode.Parent.Nodes.RemoveAt(songStructureTreeView.SelectedNode.Index);
                }
                updateInstructionsFromTree();
            }
        }

        /// <summary>
        /// On a plain top-level node, wraps it in a new loop of type 0xFF; on a loop node or any of
        /// its children, raises that loop's count instead.
        /// </summary>
        private void loopUpToolStripMenuItem_Click(object sender, EventArgs e) {
            if (songStructureTreeView.SelectedNode != null) {
                if (songStructureTreeView.SelectedNode.Level == 0) {
                    SongInstruction instruction = (SongInstruction)songStructureTreeView.SelectedNode.Tag;
                    if (instruction.isLoop()) {
                        songLoopUp(songStructureTreeView.SelectedNode);
                    } else {
                        SongInstruction newLoop = new SongInstruction(0xFF, new ARAMAddress());
                        newLoop.target = instruction;

                        TreeNode selectedNode = songStructureTreeView.SelectedNode;
                        int index = selectedNode.Index;
                        songStructureTreeView.Nodes.RemoveAt(index);
                        TreeNode newLoopNode = songStructureTreeView.Nodes.Insert(index, newLoop.ToString());
                        newLoopNode.Tag = newLoop;
                        newLoopNode.Nodes.Add(selectedNode);
                        songStructureTreeView.SelectedNode = selectedNode;
                    }
                } else {
                    songLoopUp(songStructureTreeView.SelectedNode.Parent);
                }
                updateInstructionsFromTree();
            }
        }

        /// <summary>
        /// A type with the high bit set, such as 0xFF, becomes 0x01; otherwise the type goes up by
        /// one until it reaches 0x7F, e.g. 0x01 → 0x02 and 0x7F stays 0x7F.
        /// </summary>
        private void songLoopUp(TreeNode loop) {
            SongInstruction instruction = (SongInstruction)loop.Tag;
            if ((instruction.type & 0x80) != 0) {
                instruction.type = 0x01;
            } else if (instruction.type < 0x7F) {
                instruction.type++;
            }
            loop.Text = instruction.ToString();
        }

        /// <summary>
        /// Has no effect on top-level nodes that are not loops.
        /// </summary>
        private void loopDownToolStripMenuItem_Click(object sender, EventArgs e) {
            if (songStructureTreeView.SelectedNode != null) {
                if (songStructureTreeView.SelectedNode.Level == 0) {
                    if (((SongInstruction)songStructureTreeView.SelectedNode.Tag).isLoop()) {
                        songLoopDown(songStructureTreeView.SelectedNode);
                    } else {
                        return;
                    }
                } else {
                    songLoopDown(songStructureTreeView.SelectedNode.Parent);
                }
                updateInstructionsFromTree();
            }
        }

        /// <summary>
        /// Reverses songLoopUp: a type above 0x01 goes down by one, 0x01 becomes 0xFF, and a
        /// high-bit type unwraps the loop. So 0x02 → 0x01 → 0xFF → unwrapped.
        /// </summary>
        private void songLoopDown(TreeNode loop) {
            SongInstruction instruction = (SongInstruction)loop.Tag;
            if ((instruction.type & 0x80) != 0) {
                int index = loop.Index;
                songStructureTreeView.Nodes.RemoveAt(index);
                // Walks the children backwards while inserting each at the loop's old index, so
                // they end up in their original order.
                for (int i = loop.Nodes.Count - 1; i >= 0; i--) {
                    songStructureTreeView.Nodes.Insert(index, loop.Nodes[i]);
                }
            } else if (instruction.type == 0x01) {
                instruction.type = 0xFF;
                loop.Text = instruction.ToString();
            } else if (instruction.type > 0x01) {
                instruction.type--;
                loop.Text = instruction.ToString();
            }
        }

        /// <summary>
        /// The grid edits the Instrument object in the list itself; the bytes change only when Save
        /// Segment rebuilds the table.
        /// </summary>
        private void instrumentDefinitionListBox_SelectedIndexChanged(object sender, EventArgs e) {
            if (instrumentDefinitionListBox.SelectedIndex == -1) {
                instrumentDefinitionPropertyGrid.SelectedObject = new object();
            } else {
                instrumentDefinitionPropertyGrid.SelectedObject = instrumentDefinitionListBox.SelectedItem;
            }
        }

        /// <summary>
        /// Moves the same item object up one place and keeps it selected; the first item is left
        /// alone.
        /// </summary>
        private void moveInstrumentDefinitionUpButton_Click(object sender, EventArgs e) {
            if (instrumentDefinitionListBox.SelectedIndex > 0) {
                object node = instrumentDefinitionListBox.SelectedItem;
                int index = instrumentDefinitionListBox.SelectedIndex;
                instrumentDefinitionListBox.Items.RemoveAt(index);
                instrumentDefinitionListBox.Items.Insert(index - 1, node);
                instrumentDefinitionListBox.SelectedIndex = index - 1;
            }
        }

        /// <summary>
        /// Mirror of moving up; needs a selection and leaves the last item alone.
        /// </summary>
        private void moveInstrumentDefinitionDownButton_Click(object sender, EventArgs e) {
            if (instrumentDefinitionListBox.SelectedIndex != -1 && instrumentDefinitionListBox.SelectedIndex < instrumentDefinitionListBox.Items.Count - 1) {
                object node = instrumentDefinitionListBox.SelectedItem;
                int index = instrumentDefinitionListBox.SelectedIndex;
                instrumentDefinitionListBox.Items.RemoveAt(index);
                instrumentDefinitionListBox.Items.Insert(index + 1, node);
                instrumentDefinitionListBox.SelectedIndex = index + 1;
            }
        }

        /// <summary>
        /// Inserts a default Instrument above the selection, or at the end, and selects it.
        /// </summary>
        private void newInstrumentDefinitionButton_Click(object sender, EventArgs e) {
            Instrument instrument = new Instrument();
            if (instrumentDefinitionListBox.SelectedIndex != -1) {
                int index = instrumentDefinitionListBox.SelectedIndex;
                instrumentDefinitionListBox.Items.Insert(index, instrument);
                instrumentDefinitionListBox.SelectedIndex = index;
            } else {
                instrumentDefinitionListBox.Items.Add(instrument);
                instrumentDefinitionListBox.SelectedIndex = instrumentDefinitionListBox.Items.Count - 1;
            }
        }

        /// <summary>
        /// Removes the selected instrument; it is dropped from the data on the next save.
        /// </summary>
        private void deleteInstrumentDefinitionButton_Click(object sender, EventArgs e) {
            if (instrumentDefinitionListBox.SelectedIndex != -1) {
                int index = instrumentDefinitionListBox.SelectedIndex;
                instrumentDefinitionListBox.Items.RemoveAt(index);
            }
        }

        /// <summary>
        /// The grid edits the SampleDef itself; the sample segments are rewritten only on save.
        /// </summary>
        private void sampleListBox_SelectedIndexChanged(object sender, EventArgs e) {
            if (sampleListBox.SelectedIndex != -1) {
                samplePropertyGrid.SelectedObject = sampleListBox.SelectedItem;
            } else {
                samplePropertyGrid.SelectedObject = new object();
            }
        }

        /// <summary>
        /// Same reordering as the instrument list; the saved definition order follows the list
        /// order.
        /// </summary>
        private void moveSampleUp_Click(object sender, EventArgs e) {
            if (sampleListBox.SelectedIndex > 0) {
                object node = sampleListBox.SelectedItem;
                int index = sampleListBox.SelectedIndex;
                sampleListBox.Items.RemoveAt(index);
                sampleListBox.Items.Insert(index - 1, node);
                sampleListBox.SelectedIndex = index - 1;
            }
        }

        /// <summary>
        /// Mirror of moving up; needs a selection and leaves the last item alone.
        /// </summary>
        private void moveSampleDownButton_Click(object sender, EventArgs e) {
            if (sampleListBox.SelectedIndex != -1 && sampleListBox.SelectedIndex < sampleListBox.Items.Count - 1) {
                object node = sampleListBox.SelectedItem;
                int index = sampleListBox.SelectedIndex;
                sampleListBox.Items.RemoveAt(index);
                sampleListBox.Items.Insert(index + 1, node);
                sampleListBox.SelectedIndex = index + 1;
            }
        }

        /// <summary>
        /// Removes the selected sample; on save its data is no longer allocated.
        /// </summary>
        private void deleteSampleButton_Click(object sender, EventArgs e) {
            if (sampleListBox.SelectedIndex != -1) {
                int index = sampleListBox.SelectedIndex;
                sampleListBox.Items.RemoveAt(index);
            }
        }

        /// <summary>
        /// Only a sample that carries data can be exported; the dialog defaults to a .brr file.
        /// </summary>
        private void exportSampleButton_Click(object sender, EventArgs e) {
            if (sampleListBox.SelectedIndex != -1) {
                SampleDef sample = (SampleDef)sampleListBox.SelectedItem;
                if (sample.sampleData != null && sampleExportFileDialog.ShowDialog() == DialogResult.OK) {
                    sample.writeToFile(sampleExportFileDialog.FileName);
                }
            }
        }

        /// <summary>
        /// Builds a SampleDef from the chosen file and inserts it above the selection, or at the
        /// end, then selects it.
        /// </summary>
        private void importSampleButton_Click(object sender, EventArgs e) {
            if (importSampleFileDialog.ShowDialog() != DialogResult.OK){
                return;
            }

            SampleDef sample = new SampleDef(importSampleFileDialog.FileName);
            if (sampleListBox.SelectedIndex != -1) {
                int index = sampleListBox.SelectedIndex;
                sampleListBox.Items.Insert(index, sample);
                sampleListBox.SelectedIndex = index;
            } else {
                sampleListBox.Items.Add(sample);
                sampleListBox.SelectedIndex = sampleListBox.Items.Count - 1;
            }
        }
    }
}
