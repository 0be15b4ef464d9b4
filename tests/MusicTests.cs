/*
 * Feeds hand-built music segments to the music editor and checks what the editor shows and what it
 * saves. The helpers reach the editor's private controls and click handlers by reflection, so a
 * renamed field or handler fails here at run time, not at compile time. Each test calls initData
 * and then Show before it touches any control. After a save, each test compares getRawData of the
 * collection with the bytes from before the save, so loading and saving without edits must give
 * back every byte. NoteData and Collections are public because the import tests build on the same
 * collection list.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SuperMetroidAutoRepointTool;
using SuperMetroidAutoRepointTool.BGM;
using SuperMetroidAutoRepointTool.Forms;
using Xunit;

public class MusicTests
{
    /// <summary>
    /// Reads a private instance field by its name. GetField returns null for a missing or renamed
    /// field, and that ends here as a NullReferenceException rather than as a clear assertion
    /// failure.
    /// </summary>
    static T Field<T>(object o, string name)
    {
        return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }

    /// <summary>
    /// Invokes a private instance method with two null arguments, the sender and the event
    /// arguments of a click handler, so the handler runs with no sender and no event data.
    /// </summary>
    static void Call(object o, string name)
    {
        o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { null, null });
    }

    /// <summary>
    /// Builds a segment whose length comes from its data. A null array gives length 0, which is
    /// what the closing segment in these lists uses.
    /// </summary>
    static MusicCollectionSegment Segment(ushort target, byte[] data)
    {
        return new MusicCollectionSegment { targetARAMaddress = target, segmentLength = (ushort)(data == null ? 0 : data.Length), segmentData = data };
    }

    // Song and note data at 5828, laid out as the editor saves it: song list, song, song sheet, channel data.
    public static byte[] NoteData()
    {
        // The header is 26 bytes, so channel 0 starts at 5828 + 26 = 5842, the address the sheet
        // names. The sheet's second slot is left at 0 and is filled once channel 1's place is
        // known.
        List<byte> d = new List<byte> { 0x2A, 0x58,                          // song list: one song at 582A
            0x32, 0x58, 0xFF, 0x00, 0x2A, 0x58, 0x00, 0x00,                  // song: play sheet 5832, loop forever to 582A, stop
            0x42, 0x58, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,                  // sheet: channel 0 at 5842, channel 1 patched below
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        byte[] channel0 = { 0xE5, 0xF0, 0xE7, 0x2F, 0xE9, 0x00, 0xF5, 0x03, 0x20, 0x20, 0xF7, 0x02, 0x40, 0x00,
            0xE0, 0x18, 0xE1, 0x0A, 0xED, 0xC0, 0xE3, 0x10, 0x20, 0x30, 0x18, 0x7F, 0xA4, 0xC8, 0xC9,
            0xEF, 0x00, 0x00, 0x02, 0xCA, 0xE4, 0xF6, 0xF9, 0x00, 0x04, 0xA6, 0xFA, 0x01, 0x00 };
        // This is the index of the first EF byte in channel 0, offset by the 26 header bytes. The
        // two bytes after it get the subroutine's address below. With EF at index 29 of channel 0,
        // this comes to 55.
        int ef = d.Count + System.Array.IndexOf(channel0, (byte)0xEF);
        d.AddRange(channel0);
        // The subroutine starts right after channel 0's 43 bytes, at 5828 + 69 = 586D, and that
        // address is stored low byte first into bytes 56 and 57.
        int subroutine = 0x5828 + d.Count;
        d[ef + 1] = (byte)subroutine;
        d[ef + 2] = (byte)(subroutine >> 8);
        d.AddRange(new byte[] { 0xA7, 0xA9, 0x00 });                      // subroutine
        // Channel 1 follows the 3-byte subroutine, at 5828 + 72 = 5870. Its address goes into the
        // sheet's second slot, at bytes 12 and 13: 2 bytes for the list and 8 for the song come
        // before the sheet.
        int channel1 = 0x5828 + d.Count;
        d[12] = (byte)channel1;
        d[13] = (byte)(channel1 >> 8);
        d.AddRange(new byte[] { 0xE0, 0x19, 0x30, 0xB0, 0xC9, 0x00 });
        return d.ToArray();
    }

    /// <summary>
    /// Returns two collections. The first has note data at 5828, a 12-byte instrument list at 6C90
    /// and a zero-length closing segment; the second is made by passing the first to
    /// MusicCollection's constructor. Each call builds new objects, so a test that edits the list
    /// leaves other tests unaffected.
    /// </summary>
    public static MusicCollectionList Collections()
    {
        MusicCollection collection = new MusicCollection();
        collection.dataSegments = new List<MusicCollectionSegment> {
            Segment(0x5828, NoteData()),
            Segment(0x6C90, new byte[] { 0x00, 0x8F, 0xE0, 0x00, 0x03, 0x00, 0x01, 0xFF, 0xE0, 0xB8, 0x04, 0x80 }),
            Segment(0x0000, null) };
        MusicCollectionList list = new MusicCollectionList();
        list.BGM.Add(collection);
        list.BGM.Add(new MusicCollection(collection));
        return list;
    }

    [Fact]
    public void EditorReadsChannelInstructionsAndSavesThemBack()
    {
        MusicCollectionList list = Collections();
        // These are the bytes from before any editing, the reference that an unchanged save must
        // reproduce.
        byte[] raw = list.BGM[0].getRawData();
        using (MusicEditor editor = new MusicEditor())
        {
            editor.initData(list);
            editor.Show();
            DataGridView grid = Field<DataGridView>(editor, "channelAssemblyGridView");
            // Column 2 holds the instruction objects themselves. Their ToString is what the grid
            // shows, and the same objects are cast and edited through TypeDescriptor further down.
            List<object> rows = grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[2].Value).ToList();
            // The rows are channel 0's instructions, then a label row and the subroutine's
            // instructions, then channel 1's. The indexes used below follow this order: 7 is Pan,
            // 12 is the first note and 23 is the subroutine's first instruction.
            Assert.Equal(new[] { "🎶5, §0, 🔊0", "Song volume 240", "Song speed 47", "Transpose song 0 steps up", "Echo on 3, 32, 32",
                "Echo parameters 2, 64, 0", "Use instrument 24", "Pan 10", "Volume 192", "Vibrato on 16, 32, 48", "Length/volume 18",
                "Length/volume 7F", "Play C♮4", "Hold note", "Rest", "Execute 'Subroutine 0' 2 times", "Play sound source 0",
                "Vibrato off", "Echo off", "Slur to D♮4", "Instruction FA [01]", "Return",
                "Subroutine 0", "Play D♯4", "Play F♮4", "Return",
                "🎶5, §0, 🔊1", "Use instrument 25", "Length/volume 30", "Play C♮5", "Rest", "Return" },
                rows.Select(r => r.ToString()));

            // Save segment writes the same bytes, into the collection that To XML writes out.
            Call(editor, "saveSegmentButton_Click");
            Assert.Equal(raw, list.BGM[0].getRawData());

            // An instruction edited as the property grid edits it comes out in the saved segment.
            TypeDescriptor.GetProperties(rows[7])["Pan"].SetValue(rows[7], (byte)0x05);
            TypeDescriptor.GetProperties(rows[12])["Note"].SetValue(rows[12], TypeDescriptor.GetProperties(rows[12])["Note"].Converter.ConvertFrom("A♯1"));
            Call(editor, "saveSegmentButton_Click");
            byte[] edited = list.BGM[0].getRawData();
            // Raw data begins with a 4-byte header holding the length and the address, so ARAM
            // address x sits at index 4 + x - 5828. Pan's value is the byte after its opcode,
            // while the note is the opcode byte itself. For example, the byte after an instruction
            // at 5852 is at 4 + 0x2A + 1 = 47.
            int pan = 4 + ((ChannelInstruction)rows[7]).address.GetAddressPC() + 1 - 0x5828, note = 4 + ((ChannelInstruction)rows[12]).address.GetAddressPC() - 0x5828;
            // Exactly these two bytes differ, so the save rewrote nothing else.
            Assert.Equal(new[] { pan, note }, Enumerable.Range(0, raw.Length).Where(i => raw[i] != edited[i]));
            // 0x8A is the byte the converter gives for A♯1, as the last test checks.
            Assert.Equal(new byte[] { 0x05, 0x8A }, new[] { edited[pan], edited[note] });

            // A song sheet's channel is chosen among the entry points, or none.
            object songList = Field<object>(editor, "songList");
            SongSheet sheet = ((List<Song>)songList.GetType().GetField("songs").GetValue(songList))[0].instructions[0].sheet;
            PropertyDescriptor channel1 = TypeDescriptor.GetProperties(sheet)["Channel1"];
            // The choices here are None, the two channel entry points and the subroutine, in the
            // order the grid lists them.
            Assert.Equal(new[] { "None", "🎶5, §0, 🔊0", "🎶5, §0, 🔊1", "Subroutine 0" },
                channel1.Converter.GetStandardValues(null).Cast<object>().Select(v => channel1.Converter.ConvertToString(v)));
            channel1.SetValue(sheet, channel1.Converter.ConvertFrom("Subroutine 0"));
            // The None value comes from channel 1's converter and is set on Channel0 as well.
            TypeDescriptor.GetProperties(sheet)["Channel0"].SetValue(sheet, channel1.Converter.ConvertFrom("None"));
            Call(editor, "saveSegmentButton_Click");
            // The sheet at 5832 sits at raw index 4 + 0x0A. Channel0 is now 0000, Channel1 holds
            // the low byte of the subroutine's first instruction (row 23) followed by 58, and the
            // third slot stays 0000.
            Assert.Equal(new byte[] { 0x00, 0x00, (byte)((ChannelInstruction)rows[23]).address.GetAddressPC(), 0x58, 0x00, 0x00 },
                list.BGM[0].getRawData().Skip(4 + 0x5832 - 0x5828).Take(6));

            // The instrument list is read and written back too.
            Field<ListBox>(editor, "segmentListBox").SelectedIndex = 1;
            Assert.Equal(2, Field<ListBox>(editor, "instrumentDefinitionListBox").Items.Count);
            Call(editor, "saveSegmentButton_Click");
            // The last 20 bytes are that segment's 4-byte header and its 12 bytes, plus the
            // closing segment's 4-byte header. An instrument save without edits must leave them as
            // they were.
            Assert.Equal(raw.Skip(raw.Length - 20), list.BGM[0].getRawData().Skip(raw.Length - 20));

            // An instrument's decay and sustain mode are edited apart.
            object instrument = Field<ListBox>(editor, "instrumentDefinitionListBox").Items[0];
            PropertyDescriptorCollection adsr = TypeDescriptor.GetProperties(instrument);
            // Each of Decay and SustainMode is set while the other is checked to be unchanged.
            adsr["Decay"].SetValue(instrument, (byte)7);
            Assert.Equal(Instrument.ADSRSustainType.LinearDecreasing, adsr["SustainMode"].GetValue(instrument));
            adsr["SustainMode"].SetValue(instrument, Instrument.ADSRSustainType.ExponentiallyDecreasing);
            Assert.Equal((byte)7, adsr["Decay"].GetValue(instrument));
        }
    }

    [Fact]
    public void EditorSavesSheetsOfOtherChannelsAndChannelDataRightAfterTheSong()
    {
        // Song plays sheet 5834 (channels 0, 1) then sheet 5844 (channel 0 only); its channel data follows it directly.
        byte[] data = new byte[44];
        // The 44 bytes hold the list, a 6-byte song, 4 bytes of channel data at 5830 and 5832, and
        // two 16-byte sheets at 5834 and 5844.
        new byte[] { 0x2A, 0x58, 0x34, 0x58, 0x44, 0x58, 0x00, 0x00, 0xA4, 0x00, 0xC9, 0x00, 0x30, 0x58, 0x32, 0x58 }.CopyTo(data, 0);
        new byte[] { 0x30, 0x58 }.CopyTo(data, 28);
        MusicCollection collection = new MusicCollection();
        collection.dataSegments = new List<MusicCollectionSegment> { Segment(0x5828, data), Segment(0x0000, null) };
        MusicCollectionList list = new MusicCollectionList();
        list.BGM.Add(collection);
        using (MusicEditor editor = new MusicEditor())
        {
            editor.initData(list);
            editor.Show();
            DataGridView grid = Field<DataGridView>(editor, "channelAssemblyGridView");
            grid.ClearSelection();
            // With only row 6 selected, the new instruction goes in at row 6, which is the row
            // read back after the click.
            grid.Rows[6].Selected = true;
            ToolStripComboBox newInstruction = Field<ToolStripComboBox>(editor, "newChannelInstructionComboBox");
            // The instruction type is picked by its item text, so renaming that item breaks this
            // lookup.
            newInstruction.SelectedIndex = newInstruction.Items.IndexOf("Slur Note");
            Call(editor, "newChannelInstructionButton_Click");
            object slur = grid.Rows[6].Cells[2].Value;
            // A newly added slur starts at C♮1.
            Assert.Equal("Slur to C♮1", slur.ToString());
            PropertyDescriptor note = TypeDescriptor.GetProperties(slur)["Note"];
            note.SetValue(slur, note.Converter.ConvertFrom("D♮4"));
            Call(editor, "saveSegmentButton_Click");
            // Laid out as the editor saves: list, song, sheets, channel data with the slur before the last Return.
            byte[] saved = new byte[4 + 48];
            // In the header, 48, 0 is the data length and 28 58 is the target. The song, now at
            // 582A, plays sheets 5830 and 5840, so the sheets follow the song with no gap, and the
            // channels follow at 5850 and 5852.
            new byte[] { 48, 0, 0x28, 0x58, 0x2A, 0x58, 0x30, 0x58, 0x40, 0x58, 0x00, 0x00, 0x50, 0x58, 0x52, 0x58 }.CopyTo(saved, 0);
            new byte[] { 0x50, 0x58 }.CopyTo(saved, 4 + 24);
            // Channel data starts at 5850, which is raw index 4 + 0x28 = 44; its 8 bytes end the
            // 48-byte segment.
            new byte[] { 0xA4, 0x00, 0xC9, 0xF9, 0x00, 0x00, 0xA6, 0x00 }.CopyTo(saved, 4 + 40);
            Assert.Equal(saved, list.BGM[0].getRawData().Take(saved.Length));

            // A copied instruction pasted twice gives two instructions, each edited on its own.
            grid.ClearSelection();
            grid.Rows[6].Selected = true;
            // The instruction is copied once and then pasted twice at the same row.
            Call(editor, "copyChannelInstructionButton_Click");
            for (int i = 0; i < 2; i++)
            {
                grid.ClearSelection();
                grid.Rows[6].Selected = true;
                Call(editor, "pasteChannelInstructionButton_Click");
            }
            // Editing the first pasted slur leaves the second one as it was pasted, so each paste
            // is a separate object.
            note.SetValue(grid.Rows[6].Cells[2].Value, note.Converter.ConvertFrom("E♮4"));
            Assert.Equal("Slur to D♮4", grid.Rows[7].Cells[2].Value.ToString());

            // Loop up on the song's first sheet loops it where it stands; deleting every instruction leaves the song a stop.
            TreeView tree = Field<TreeView>(editor, "songStructureTreeView");
            object songList = Field<object>(editor, "songList");
            Song song = ((List<Song>)songList.GetType().GetField("songs").GetValue(songList))[0];
            SongInstruction first = song.instructions[0];
            tree.SelectedNode = tree.Nodes[0];
            Call(editor, "loopUpToolStripMenuItem_Click");
            Assert.Equal(new[] { SongInstructionType.Play, SongInstructionType.Loop, SongInstructionType.Play, SongInstructionType.Stop },
                song.instructions.Select(i => i.getInstructionType()).ToArray());
            Assert.Same(first, song.instructions[0]);
            // The nodes are picked before the first delete runs, so the later picks don't depend
            // on how a delete redraws the tree.
            foreach (TreeNode node in new[] { tree.Nodes[0].Nodes[0], tree.Nodes[1], tree.Nodes[2] })
            {
                tree.SelectedNode = node;
                Call(editor, "deleteSongInstructionButton_Click");
            }
            Assert.Equal(new[] { SongInstructionType.Stop }, song.instructions.Select(i => i.getInstructionType()).ToArray());
        }
    }

    [Fact]
    public void SampleEditorSavesASampleThatEndsAnotherAsItsTail()
    {
        // A zero-length segment (an instrument list saved empty) is not listed; sample 1 is the last chunk of sample 0.
        MusicCollection collection = new MusicCollection();
        // The listing gives two samples from the 8 bytes at 6D60, over the 18 bytes at B516, which
        // are two 9-byte chunks.
        collection.dataSegments = new List<MusicCollectionSegment> {
            Segment(0x6C90, null),
            Segment(0x6D60, new byte[] { 0x16, 0xB5, 0x16, 0xB5, 0x1F, 0xB5, 0x1F, 0xB5 }),
            Segment(0xB516, new byte[] { 0xB0, 1, 2, 3, 4, 5, 6, 7, 8, 0xB3, 9, 10, 11, 12, 13, 14, 15, 16 }),
            Segment(0x0000, null) };
        MusicCollectionList list = new MusicCollectionList();
        list.BGM.Add(collection);
        byte[] raw = collection.getRawData();
        using (MusicEditor editor = new MusicEditor())
        {
            editor.initData(list);
            editor.Show();
            // Two samples are listed; the empty segment at 6C90 adds none.
            Assert.Equal(2, Field<ListBox>(editor, "sampleListBox").Items.Count);
            Call(editor, "saveSegmentButton_Click");
            // A sample that is the tail of another must save without changing any byte.
            Assert.Equal(raw, collection.getRawData());
        }

        // A sample file that stops short of a whole chunk is read to its end, the last chunk filled out.
        string file = System.IO.Path.GetTempFileName();
        // The 11 bytes are one 9-byte chunk plus 2 more bytes; the second chunk is filled out,
        // giving 18.
        System.IO.File.WriteAllBytes(file, new byte[] { 0xB0, 1, 2, 3, 4, 5, 6, 7, 8, 0xB0, 9 });
        Assert.Equal(18, new SampleDef(file).Length);
        System.IO.File.Delete(file);
    }

    [Fact]
    public void NoteNamesConvertToBytesAndBack()
    {
        // Notes take one byte per semitone: C♮4 is A4, and A♯1, 26 semitones lower, is 8A. The
        // 0x48 = 72 entries span six octaves, from C♮1 at 0x80 (A4 - 36) up to B♮6 at 0x80 + 71 =
        // C7.
        TypeConverterNote converter = new TypeConverterNote();
        Assert.Equal((byte)0xA4, converter.ConvertFrom("C♮4"));
        Assert.Equal("A♯1", converter.ConvertToString((byte)0x8A));
        Assert.Equal(0x48, TypeConverterNote.notesToBytes.Count);
        Assert.Equal("B♮6", TypeConverterNote.byteToNotes[0xC7]);
    }
}
