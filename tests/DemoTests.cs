/*
 * Tests for the title demo editor, which drive its private handlers and fields by reflection
 * against a throwaway project folder of two rooms and two demo files. Each test writes the demo
 * XML, loads it into a hand-built MainForm.roomgraph, opens a TitleDemosEditor on it and clicks
 * buttons. The first test also imports a synthetic Snes9x movie through the form's open dialog. It
 * then saves with exportToXML and reads the folder back with a fresh TitleDemos to check what was
 * written. The room graph is shared static state, so each test replaces it and Dispose clears it
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;
using SuperMetroidAutoRepointTool;
using SuperMetroidAutoRepointTool.Demo;
using SuperMetroidAutoRepointTool.Forms;
using Xunit;

public class DemoTests : IDisposable
{
    // The tests load their own small set into MainForm.roomgraph; leave none behind for other tests.
    public void Dispose()
    {
        // xUnit disposes the class after each test, so no loaded graph carries into the next one.
        MainForm.roomgraph = null;
    }

    // Two rooms of area 0 (index 0 and 1), each with one door into the other.
    static Room[] MakeRooms()
    {
        Room a = new Room { name = "RoomA", index = 0 }, b = new Room { name = "RoomB", index = 1 };
        // Each door names both rooms, so room A's door 0 is the only door into room B, and room
        // B's door 0 the only door into room A.
        a.doorlist.doors.Add(new Door { fromroom = a, toroom = b });
        b.doorlist.doors.Add(new Door { fromroom = b, toroom = a });
        return new[] { a, b };
    }

    static string DemoXml(string room, string fromRoom, string frames)
    {
        // frames is hex and goes into both the room data and the single movie instruction, so
        // "0010" makes a 16-frame demo whose input covers it exactly.
        return "<DemoData><RoomData><Room Area=\"00\" Id=\"" + room + "\"/><Door Area=\"00\" Id=\"" + fromRoom + "\" DoorIndex=\"00\"/>" +
            "<Frames>" + frames + "</Frames></RoomData><MovieData><MovieInstructions InitCode=\"83BF\" PreInstructionCode=\"8A9B\">" +
            "<MovieInstruction Frames=\"" + frames + "\" CurrentInput=\"0000\" NewInput=\"0000\"/></MovieInstructions></MovieData></DemoData>";
    }

    // A project with one default collection of two demos (room A, then room B), loaded as From XML loads it.
    static Room[] LoadProject(string dir)
    {
        Directory.CreateDirectory(Path.Combine(dir, "Demos", "Default", "00"));
        Directory.CreateDirectory(Path.Combine(dir, "Demos", "Unlockable"));
        File.WriteAllText(Path.Combine(dir, "Demos", "Default", "00", "00.xml"), DemoXml("00", "01", "0010"));
        File.WriteAllText(Path.Combine(dir, "Demos", "Default", "00", "01.xml"), DemoXml("01", "00", "0020"));
        Room[] rooms = MakeRooms();
        // Built without running the RoomGraph constructor, so no ROM or project folders are read.
        // Only rooms and titleDemos are filled in.
        MainForm.roomgraph = (RoomGraph)FormatterServices.GetUninitializedObject(typeof(RoomGraph));
        MainForm.roomgraph.rooms = rooms.ToList();
        // Reads 00.xml and 01.xml from Default/00, giving one collection of two demos in file
        // order.
        MainForm.roomgraph.titleDemos = new TitleDemos(Path.Combine(dir, "Demos"), rooms);
        return rooms;
    }

    // A Snes9x .smv: header, gzip save state (a NAM block, then RAM with room 1 of area 0 entered by door 0), 5 frames of input.
    static string WriteSmv(string dir, byte options)
    {
        byte[] ram = new byte[0xC00];
        ram[0x79D] = 1;        // room index
        ram[0x79F] = 0;        // area
        ram[0x78F] = 0;        // door index
        // Little-endian: bytes 0x20 and 0x01 make screen X 0x120.
        ram[0x911] = 0x20; ram[0x912] = 0x01; // screen X 0x120
        ram[0xB04] = 0x80;     // Samus X
        ram[0xB06] = 0xB0;     // Samus Y + 0x80
        ram[0x9C2] = 0x63;     // health
        MemoryStream state = new MemoryStream();
        // leaveOpen keeps the MemoryStream usable after the gzip stream is disposed. Disposing
        // writes the gzip trailer, so state.Length below counts the whole compressed state.
        using (GZipStream zip = new GZipStream(state, CompressionMode.Compress, true))
        {
            // The RAM block length 003072 is 0xC00, the size of ram written right after it.
            byte[] head = Encoding.ASCII.GetBytes("#!s9xsnp:0011\nNAM:000004:testRAM:003072:");
            zip.Write(head, 0, head.Length);
            zip.Write(ram, 0, ram.Length);
        }
        ushort[] inputs = { 0x0000, 0x0100, 0x0100, 0x0180, 0x0000 };
        string path = Path.Combine(dir, "demo.smv");
        using (BinaryWriter w = new BinaryWriter(File.Create(path)))
        {
            w.Write(Encoding.ASCII.GetBytes("SMV\x1a"));
            w.Write(4); w.Write(0); w.Write(0u); w.Write((uint)inputs.Length);
            // options comes from the caller: with 0 the import accepts the movie; 1 is the
            // start-from-reset case that ImportRefusesMovieWithoutSaveState expects to be refused.
            w.Write((byte)1); w.Write(options); w.Write((ushort)0);
            // The fixed header is 32 bytes (4+4+4+4+4+1+1+2+4+4), so the save state starts at 0x20
            // and the input data follows it.
            w.Write(0x20); w.Write(0x20 + (int)state.Length);
            w.Write(state.ToArray());
            foreach (ushort input in inputs)
                w.Write(input);
        }
        return path;
    }

    static object Field(TitleDemosEditor editor, string name)
    {
        return typeof(TitleDemosEditor).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor);
    }

    static void Click(TitleDemosEditor editor, string handler)
    {
        try
        {
            typeof(TitleDemosEditor).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { null, EventArgs.Empty });
        }
        catch (TargetInvocationException e)
        {
            // Unwrapping the reflection wrapper lets callers such as Assert.Throws see the
            // handler's own exception type.
            throw e.InnerException;
        }
    }

    static IEnumerable<Control> Controls(Control parent)
    {
        // Depth first: each child, then all of its descendants, so buttons nested inside panels
        // are found too.
        foreach (Control c in parent.Controls)
            foreach (Control d in new[] { c }.Concat(Controls(c)))
                yield return d;
    }

    // Import through the form's open dialog: the test names the file and presses the dialog's Open button once it shows.
    static void Import(TitleDemosEditor editor, string smv)
    {
        OpenFileDialog dialog = (OpenFileDialog)Field(editor, "openSmvFileDialog");
        dialog.FileName = smv;
        Timer timer = new Timer { Interval = 50 };
        // The handler blocks while the dialog is modal. This Windows Forms timer still ticks on
        // the UI thread and polls every 50 ms for a modal form other than the editor.
        timer.Tick += (s, e) =>
        {
            Form shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f != editor);
            if (shown == null)
                return;
            // Stopped before the click so that Open is pressed only once.
            timer.Stop();
            Controls(shown).OfType<Button>().First(b => b.Text == "Open").PerformClick();
        };
        timer.Start();
        try
        {
            Click(editor, "importDemoButton_Click");
        }
        finally
        {
            // Disposed even when the handler throws, so no tick can reach a later dialog.
            timer.Dispose();
        }
    }

    [Fact]
    public void EditorAddsMovesAndImportsDemosThatToXMLWrites()
    {
        string dir = Path.Combine(Path.GetTempPath(), "smart-demos-" + Guid.NewGuid().ToString("N"));
        Room[] rooms = LoadProject(dir);
        TitleDemos demos = MainForm.roomgraph.titleDemos;
        using (TitleDemosEditor editor = new TitleDemosEditor(demos))
        {
            editor.Show();
            ListBox collections = (ListBox)Field(editor, "demoCollectionListBox"), list = (ListBox)Field(editor, "demoListBox");
            Assert.Equal(2, list.Items.Count);
            Assert.Same(rooms[0], demos.demoRoomData.demoRoomDataCollectionList[0].demoRoomDataList[0].Room); // files in their order

            // Move the first demo down, and add a collection after it.
            list.SelectedIndex = 0;
            Click(editor, "moveDemoDownButton_Click");
            // Moving down swaps the first two demos, giving 0x20 frames, then 0x10.
            Assert.Equal(new ushort[] { 0x20, 0x10 }, demos.demoRoomData.demoRoomDataCollectionList[0].demoRoomDataList.Select(d => d.Frames));
            // The movie list is reordered with the room list, so index 1 now holds the 16-frame
            // movie.
            Assert.Equal(0x10, demos.demoMovieData.demoMovieDataCollectionList[0].demoMovieDataList[1].movieInstructionHeader.movieInstructionList.movieInstructions[0].frameCount);
            Click(editor, "copyDemoButton_Click");
            Click(editor, "newDemoCollectionButton_Click");
            Assert.Equal(2, demos.numCollections);

            // Paste and delete a demo in the new collection: the new collection stays selected.
            collections.SelectedIndex = 1;
            Click(editor, "pasteDemoButton_Click");
            list.SelectedIndex = 0;
            Click(editor, "deleteDemoButton_Click");
            // Deleting the only demo of collection 1 leaves that collection selected, so the
            // import below goes into it.
            Assert.Equal(1, collections.SelectedIndex);
            Assert.Empty(demos.demoRoomData.demoRoomDataCollectionList[1].demoRoomDataList);

            Import(editor, WriteSmv(dir, 0));
            DemoRoomData room = demos.demoRoomData.demoRoomDataCollectionList[1].demoRoomDataList.Single();
            DemoMovieData movie = demos.demoMovieData.demoMovieDataCollectionList[1].demoMovieDataList.Single();
            Assert.Same(rooms[1], room.Room);
            // The RAM names room B entered by door 0, and the demo's Door is room A's door 0, the
            // one leading into room B.
            Assert.Same(rooms[0].doorlist.doors[0], room.Door);
            // Samus Y is 0xB0 less 0x80, which is 0x30, and Frames is the movie's five input
            // frames.
            Assert.Equal(new ushort[] { 0x120, 0, 0x80, 0x30, 5 }, new[] { room.ScreenPixelsX, room.ScreenPixelsY, room.SamusX, room.SamusY, room.Frames });
            Assert.Equal(0x63, movie.HealthCount);
            Assert.Equal(5, movie.movieInstructionHeader.movieInstructionList.movieInstructions.Sum(i => i.frameCount));

            // Choosing another room in the grid offers the doors into that room.
            list.SelectedIndex = 0;
            PropertyGrid grid = (PropertyGrid)Field(editor, "demoPropertyGrid");
            grid.SelectedObject.GetType().GetProperty("Room").SetValue(grid.SelectedObject, rooms[0]);
            // After Room is set to room A, the converter lists only room B's door, which leads
            // into A, and the demo's Door has become that door.
            Assert.Equal(new[] { rooms[1].doorlist.doors[0] }, new TypeConverterDoorForDialog().GetStandardValues().Cast<Door>());
            Assert.Same(rooms[1].doorlist.doors[0], room.Door);

            // Delete the first demo of the first collection.
            collections.SelectedIndex = 0;
            list.SelectedIndex = 0;
            // After the move collection 0 holds 0x20, then 0x10; deleting index 0 leaves the
            // 16-frame demo that the reload checks.
            Click(editor, "deleteDemoButton_Click");
        }

        // To XML writes what the editor left over the project it was loaded from, and From XML reads just that back.
        demos.exportToXML(Path.Combine(dir, "Demos"));
        TitleDemos back = new TitleDemos(Path.Combine(dir, "Demos"), rooms);
        Assert.Equal(2, back.numCollections);
        Assert.Equal(0x10, back.demoRoomData.demoRoomDataCollectionList[0].demoRoomDataList.Single().Frames);
        Assert.Equal(5, back.demoRoomData.demoRoomDataCollectionList[1].demoRoomDataList.Single().Frames);
        Directory.Delete(dir, true);
    }

    [Fact]
    public void DeletingTheLastCollectionLeavesNoneAndTheEditorOpensAgain()
    {
        string dir = Path.Combine(Path.GetTempPath(), "smart-demos-" + Guid.NewGuid().ToString("N"));
        LoadProject(dir);
        TitleDemos demos = MainForm.roomgraph.titleDemos;
        using (TitleDemosEditor editor = new TitleDemosEditor(demos))
        {
            editor.Show();
            // Deleting the only collection leaves nothing selected and an empty demo list.
            Click(editor, "deleteDemoCollectionButton_Click");
            Assert.Equal(-1, ((ListBox)Field(editor, "demoCollectionListBox")).SelectedIndex);
            Assert.Empty(((ListBox)Field(editor, "demoListBox")).Items);
        }
        demos.exportToXML(Path.Combine(dir, "Demos"));
        TitleDemos back = new TitleDemos(Path.Combine(dir, "Demos"), MainForm.roomgraph.rooms);
        Assert.Equal(0, back.numCollections);
        // A project with no collections must open without error and show an empty collection list.
        using (TitleDemosEditor editor = new TitleDemosEditor(back)) // as Tools -> Title Demos opens it on a project without demos
            Assert.Empty(((ListBox)Field(editor, "demoCollectionListBox")).Items);
        Directory.Delete(dir, true);
    }

    [Fact]
    public void ImportRefusesMovieWithoutSaveState()
    {
        string dir = Path.Combine(Path.GetTempPath(), "smart-demos-" + Guid.NewGuid().ToString("N"));
        LoadProject(dir);
        using (TitleDemosEditor editor = new TitleDemosEditor(MainForm.roomgraph.titleDemos))
        {
            editor.Show();
            // Options 1 makes a movie that starts from reset, with no save state to read the room
            // or the position from.
            InvalidDataException e = Assert.Throws<InvalidDataException>(() => Import(editor, WriteSmv(dir, 1))); // starts from reset
            Assert.Equal("SMV with an embedded save state is required.", e.Message);
            // The refused import adds nothing: the first collection keeps both of its demos.
            Assert.Equal(2, MainForm.roomgraph.titleDemos.demoRoomData.demoRoomDataCollectionList[0].demoRoomDataList.Count);
        }
        Directory.Delete(dir, true);
    }
}
