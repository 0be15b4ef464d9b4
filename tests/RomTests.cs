using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using SuperMetroidAutoRepointTool;
using Xunit;

public class RomTests
{
    /// <summary>
    /// Runs Program.Main as `SMART.exe word`, with the settings file written for the given project (into its folder, or settingsdir).
    /// </summary>
    public static int RunConsole(string word, string projectdir, string settingsdir = null)
    {
        string settings = MainForm.SettingsFile;
        // The settings file is static. It is swapped for this run and put back in finally so other
        // tests keep theirs.
        MainForm.SettingsFile = Path.Combine(settingsdir ?? projectdir, "SMARTconfig.xml");
        // The folder must exist for this write, which is why a missing project folder needs
        // settingsdir.
        File.WriteAllText(MainForm.SettingsFile, "<SMARTConfig><Projectdir>" + projectdir + "</Projectdir><Assembler /><SMILEexe /></SMARTConfig>");
        MethodInfo main = typeof(MainForm).Assembly.GetType("SuperMetroidAutoRepointTool.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
        try
        {
            // The one word is the whole command line, and Main's return value is the exit code.
            return (int)main.Invoke(null, new object[] { new[] { word } });
        }
        finally
        {
            MainForm.SettingsFile = settings;
            // Reset so a later test that shows windows does not run in console mode.
            MainForm.consoleout = false;
        }
    }

    [Fact]
    public void ImportThenExportGivesTheSameRooms()
    {
        string dir = TestProject.Make();
        Assert.Equal(0, RunConsole("import", dir));
        // Both rooms are removed before export, and the file-name comparison below shows export
        // writes them back from the image.
        File.Delete(Path.Combine(dir, "Rooms", "LANDING SITE.xml"));
        File.Delete(Path.Combine(dir, "Rooms", "SAVE ROOM.xml"));
        Assert.Equal(0, RunConsole("export", dir));

        string[] names = Directory.GetFiles(Path.Combine(TestProject.Source, "Rooms")).Select(Path.GetFileName).OrderBy(n => n).ToArray();
        Assert.Equal(names, Directory.GetFiles(Path.Combine(dir, "Rooms")).Select(Path.GetFileName).OrderBy(n => n).ToArray());
        foreach (string name in names)
        {
            XmlDocument before = new XmlDocument(), after = new XmlDocument();
            before.Load(Path.Combine(TestProject.Source, "Rooms", name));
            after.Load(Path.Combine(dir, "Rooms", name));
            Assert.Equal(before.OuterXml, after.OuterXml);
        }
        Assert.Equal(File.ReadAllBytes(Path.Combine(TestProject.Source, "Music", "00.bin")), File.ReadAllBytes(Path.Combine(dir, "Music", "00.bin")));
        Assert.Equal(File.ReadAllBytes(Path.Combine(TestProject.Source, "Tilesets", "SCE", "00", "tileset.gfx")), File.ReadAllBytes(Path.Combine(dir, "Tilesets", "SCE", "00", "tileset.gfx")));

        // Area 7's name and map station pointers lead nowhere: its map is written without them.
        byte[] image = File.ReadAllBytes(Path.Combine(dir, "test.smc"));
        // Each pointer is two bytes. 0x82A00E = 0x82A000 + 7 × 2, area 7's entry in the name table
        // MakeImage fills.
        foreach (uint pointer in new uint[] { 0x82A00E, 0x82972D })
            image[new Address(pointer).GetAddressPC()] = image[new Address(pointer).GetAddressPC() + 1] = 0;
        File.WriteAllBytes(Path.Combine(dir, "test.smc"), image);
        Assert.Equal(0, RunConsole("export", dir));
        XmlDocument map = new XmlDocument();
        map.Load(Path.Combine(dir, "Maps", "areamap.7.xml"));
        // An area name read through a zero pointer comes out empty.
        Assert.Equal("", map["Map"]["AreaName"].InnerText.Trim());

        // Two doors with the same door ASM: the code is allocated once, both doors point at it.
        XmlDocument room = new XmlDocument();
        room.Load(Path.Combine(dir, "Rooms", "LANDING SITE.xml"));
        XmlNode doors = room.SelectSingleNode("/Room/Doors");
        // The clone has the same door ASM as the first door.
        doors.AppendChild(doors.FirstChild.CloneNode(true));
        room.Save(Path.Combine(dir, "Rooms", "LANDING SITE.xml"));
        Assert.Equal(0, RunConsole("import", dir));
        Assert.Single(MainForm.roomgraph.ASMlist);
        Assert.Single(MainForm.roomgraph.rooms.First(r => r.name == "LANDING SITE").doorlist.doors.Select(d => d.doorcode).Distinct());
        Directory.Delete(dir, true);
    }

    [Fact]
    public void UnknownWordExits1AndMissingProjectFolderIsMade()
    {
        // A unique temp folder per run, so parallel or leftover runs don't collide.
        string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "smart-" + Guid.NewGuid().ToString("N"))).FullName;
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured for the asserts after finally and restored even when an
        // assert fails.
        Console.SetOut(output);
        try
        {
            Assert.Equal(1, RunConsole("frobnicate", dir));
            // a project folder that isn't there: made with its config.xml, the rooms' absence logged, no exception
            Assert.Equal(0, RunConsole("import", Path.Combine(dir, "moved"), dir));
            Assert.True(File.Exists(Path.Combine(dir, "moved", "config.xml")));
        }
        finally
        {
            Console.SetOut(console);
            Directory.Delete(dir, true);
        }
        Assert.Contains("Use parameter [export] or [import].", output.ToString());
        Assert.Contains("Could not read the project.", output.ToString());
        // The project folder was set, only missing, so this message must not appear.
        Assert.DoesNotContain("Project Directory not set.", output.ToString());
    }

    [Fact]
    public void DoorAsmIsReadToItsEndOrRefused()
    {
        byte[] image = TestProject.MakeImage();
        // Writes bytes at the file offset of a SNES address.
        Action<uint, byte[]> put = (snes, bytes) => bytes.CopyTo(image, new Address(snes).GetAddressPC());
        // 8F:9000 LDA #$0001, RTS; entry 8F:9004 SEP #$20, LDA #$05, REP #$20, BRA 9000
        put(0x8F9000, new byte[] { 0xA9, 0x01, 0x00, 0x60, 0xE2, 0x20, 0xA9, 0x05, 0xC2, 0x20, 0x80, 0xF4 });
        put(0x8F9300, new byte[] { 0x20, 0x00, 0x93, 0x60 }); // JSR $9300: a fixed address the moved code can't keep
        // Three doors to room 8F:91F8 whose code is at 9004, at 9200 (zeros: BRK) and at 9300.
        foreach (uint door in new uint[] { 0x839100, 0x839110, 0x839120 })
            put(door, new byte[] { 0xF8, 0x91, 0, 0, 0, 0, 0, 0, 0, 0x80, 0x04, 0x90 });
        // Offset 10 of the second and third doors, pointing them at 0x9200 and 0x9300.
        put(0x83911A, new byte[] { 0x00, 0x92 });
        put(0x83912A, new byte[] { 0x00, 0x93 });
        string file = Path.GetTempFileName();
        File.WriteAllBytes(file, image);
        MainForm.config = new SMARTConfig();
        ROM rom = new ROM(file);
        Door moved = new Door(rom, new Address(0x839100)), bad = new Door(rom, new Address(0x839110)), fixedcode = new Door(rom, new Address(0x839120));
        // The doors have read everything they need, so the image can be closed and deleted before
        // the asserts.
        rom.CloseROM();
        File.Delete(file);
        // The log is static; it is cleared so these doors' entries don't carry into other tests.
        RoomGraph.errorlog.Clear();

        // The block starts at 0x9000, the BRA target, and the entry sits 4 bytes in, 0x9004 −
        // 0x9000.
        Assert.Equal(new byte[] { 0xA9, 0x01, 0x00, 0x60, 0xE2, 0x20, 0xA9, 0x05, 0xC2, 0x20, 0x80, 0xF4 }, moved.doorASM.code);
        Assert.Equal(4, moved.doorASM.startOffset);
        moved.toroom = new Room();
        // After a move to 8F:A000 the door pointer must follow: 0xA000 + 4 = 0xA004.
        moved.doorASM.address = new Address(0xA000, 0x8F);
        byte[] data = new byte[12];
        moved.GetROMdata(data, 0);
        Assert.Equal(0xA004, ROM.ShortFromArray(data, 10)); // the door points at the entry inside the moved block

        Assert.Null(bad.doorASM);
        // The zero pointer is read unchecked.
        Assert.Equal(0, bad.doorcode.GetShortAddressSNESUnchecked()); // bad code: the pointer is dropped
        Assert.Null(fixedcode.doorASM);
        Assert.Equal(0x9300, fixedcode.doorcode.GetShortAddressSNES()); // too complex: kept where it is
    }

    [Fact]
    public void FreeSpaceIsGivenOutOnceAndReservedSpaceNever()
    {
        // A factory, because Allocate consumes space. Each case starts from the same two pieces,
        // 0x10 bytes at 8F:8000 and 0x100 bytes at 8F:9000.
        Func<Interval<Address>> free = () => new Interval<Address>(new System.Collections.Generic.List<Address[]> {
            new[] { new Address(0x8F8000), new Address(0x8F800F) }, new[] { new Address(0x8F9000), new Address(0x8F90FF) } });
        // the last piece allocated whole, then the first: nothing is left
        Interval<Address> space = free();
        // Only the second piece can hold 0x100 bytes.
        Assert.Equal(new Address(0x8F9000), space.Allocate(0x100));
        Assert.Equal(new Address(0x8F800F), space.GetEnd());
        Assert.Equal(new Address(0x8F8000), space.Allocate(0x10));
        // Thrown when no piece left is large enough.
        Assert.Throws<OutOfMemoryException>(() => space.Allocate(0x100));
        // ASM's space reserved over the whole last piece is never allocated
        space = free();
        // Reserving a whole piece removes it from the free space, as its end shows.
        space.RemoveInterval(new Interval<Address>(new Address(0x8F9000), new Address(0x8F90FF)));
        Assert.Equal(new Address(0x8F800F), space.GetEnd());
        Assert.Equal(new Address(0x8F8000), space.Allocate(0x10));
        Assert.Throws<OutOfMemoryException>(() => space.Allocate(0x100));
    }
}
