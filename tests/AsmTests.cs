using System;
using System.IO;
using SuperMetroidAutoRepointTool;
using Xunit;

public class AsmTests
{
    // An empty project whose Assembly/ASM holds two overlapping .asm files and the given .ips; To ROM's log is returned.
    private static string ToRom(string dir, byte[] ips, string assembler = "xkas.exe")
    {
        string asmdir = Path.Combine(dir, "Assembly", "ASM");
        // asmdir is rooted, so Path.Combine returns it unchanged.
        foreach (string sub in new[] { "Rooms", "Tilesets/CRE/00", "Tilesets/SCE", "Music", "Demos/Default", "Demos/Unlockable", asmdir })
            Directory.CreateDirectory(Path.Combine(dir, sub));
        // To ROM writes the first CRE tileset and music collection: one tile, one tile table entry, a bare terminator.
        File.WriteAllBytes(Path.Combine(dir, "Tilesets/CRE/00/tileset.gfx"), new byte[32]);
        File.WriteAllBytes(Path.Combine(dir, "Tilesets/CRE/00/tileset.ttb"), new byte[8]);
        File.WriteAllBytes(Path.Combine(dir, "Music/00.bin"), new byte[4]); // a music collection that is only its terminator
        File.WriteAllText(Path.Combine(asmdir, "a.asm"), "org $8F8000\ndw $1234, $5678\n");
        // a.asm's two words fill $8F8000 to $8F8003, so this byte overlaps them and the conflict
        // is logged.
        File.WriteAllText(Path.Combine(asmdir, "b.asm"), "org $8F8003 ; overlaps a.asm\ndb $AB\n");
        File.WriteAllBytes(Path.Combine(asmdir, "c.ips"), ips);
        File.WriteAllBytes(Path.Combine(dir, "test.smc"), new byte[0x400000]);
        MainForm.config = new SMARTConfig { Projectdir = dir, Assembler = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, assembler) };
        MainForm.config.projectConfig = new ProjectConfig(dir) { ROMfile = Path.Combine(dir, "test.smc") };
        MainForm.roomgraph = new RoomGraph(new string[0], Path.Combine(dir, "Tilesets"), Path.Combine(dir, "Maps"), Path.Combine(dir, "Music"), Path.Combine(dir, "Demos"));
        // The console is put back in finally, so a throwing click cannot leave later tests writing
        // into this log.
        TextWriter stdout = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            new MainForm().ToROMToolStripMenuItem_Click(null, null);
        }
        finally
        {
            Console.SetOut(stdout);
        }
        return log.ToString();
    }

    [Fact]
    public void ToRomAppliesProjectAssembly()
    {
        // A fresh folder per test keeps runs from sharing files. It is deleted only when every
        // assert passes.
        string dir = Path.Combine(Path.GetTempPath(), "smart-asm-" + Guid.NewGuid());
        // IPS: 2 bytes at PC 0x78010 ($8F8010), then EOF.
        string log = ToRom(dir, new byte[] { 0x50, 0x41, 0x54, 0x43, 0x48, 0x07, 0x80, 0x10, 0x00, 0x02, 0xEE, 0xEE, 0x45, 0x4F, 0x46 });
        Assert.Contains("Conflict between b.asm and a.asm at:", log);
        Assert.Contains("ROM written", log);
        // The assembly and the patch were kept out of allocation: the tilesets no longer start the room space at $8F8000.
        Interval<Address> used = MainForm.roomgraph.asmspace;
        // $8F8011 is the patch's last byte: $8F8010 plus 2 bytes, minus 1.
        Assert.True(used.Contains(new Address(0x8F8000)) && used.Contains(new Address(0x8F8011)));
        Assert.False(used.Contains(MainForm.roomgraph.tilesets.address));
        byte[] rom = File.ReadAllBytes(Path.Combine(dir, "test.smc"));
        // dw is little-endian: $1234 gives 34 12 and $5678 starts with 78. The fourth byte is left
        // out because both files write it.
        Assert.Equal(new byte[] { 0x34, 0x12, 0x78 }, new ArraySegment<byte>(rom, 0x78000, 3));
        Directory.Delete(dir, true);
    }

    [Fact]
    public void ToRomRefusesWhatIsNotAnIpsPatch()
    {
        string dir = Path.Combine(Path.GetTempPath(), "smart-asm-" + Guid.NewGuid());
        string log = ToRom(dir, new byte[] { 0x4E, 0x4F, 0x54, 0x20, 0x49, 0x50, 0x53 });
        Assert.Contains("Not a valid IPS file.", log);
        // A refused patch leaves the ROM file untouched: even the assembled bytes are missing.
        Assert.Equal(0, File.ReadAllBytes(Path.Combine(dir, "test.smc"))[0x78000]);
        Directory.Delete(dir, true);
    }

    [Fact]
    public void ToRomStopsWhenTheAssemblerCannotRun()
    {
        string dir = Path.Combine(Path.GetTempPath(), "smart-asm-" + Guid.NewGuid());
        // A header followed directly by EOF is an empty but valid patch, so only the missing
        // assembler stops the write.
        string log = ToRom(dir, new byte[] { 0x50, 0x41, 0x54, 0x43, 0x48, 0x45, 0x4F, 0x46 }, "no-such-assembler.exe");
        Assert.Contains("Could not write the ROM.", log);
        Assert.Contains(".asm could not be assembled", log);
        Assert.Equal(0, File.ReadAllBytes(Path.Combine(dir, "test.smc"))[0x7FDC]); // not saved: no checksum
        Directory.Delete(dir, true);
    }
}
