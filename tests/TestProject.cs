using System;
using System.IO;
using System.Linq;
using System.Text;
using SuperMetroidAutoRepointTool;

/// <summary>
/// Makes a working copy of the small project in tests/Project with a blank 4 MiB ROM image beside it.
/// </summary>
public static class TestProject
{
    /// <summary>
    /// The project files are expected under the test binaries' folder.
    /// </summary>
    public static readonly string Source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Project");

    /// <summary>
    /// A blank image holding only the fixed pointer tables that To ROM does not write itself:
    /// the area name, area label and map station tables that AreaMap reads and writes through.
    /// </summary>
    public static byte[] MakeImage()
    {
        // 0x400000 bytes, 4 MiB.
        byte[] rom = new byte[0x400000];
        // Little-endian, low byte first.
        Action<uint, ushort> put = (snes, value) => { uint pc = new Address(snes).GetAddressPC(); rom[pc] = (byte)value; rom[pc + 1] = (byte)(value >> 8); };
        // Bank 82 pointers, so 0xA000 and 0xA010 lead to 82:A000 and 82:A010, where the loop below
        // writes.
        put(0x829631, 0xA000); // -> 8 area name pointers
        put(0x82BB4C, 0xA010); // -> 8 area label list pointers
        for (ushort a = 0; a < 8; a++)
        {
            // Area 3's name is at 0xA020 + 3 × 24 = 0xA068. Eight names end at 0xA0DF, before the
            // station data at 0xA100–0xA8FF.
            put(0x82A000u + a * 2u, (ushort)(0xA020 + a * 24));   // 24-byte area names
            put(0x829717u + a * 2u, (ushort)(0xA100 + a * 0x100)); // 0x100-byte map station data
        }
        return rom;
    }

    /// <summary>
    /// Copies the project to a new temp folder, adds its eight area maps and the image, and points config.xml at it.
    /// </summary>
    public static string Make()
    {
        string dir = Path.Combine(Path.GetTempPath(), "smart-" + Guid.NewGuid().ToString("N"));
        foreach (string file in Directory.GetFiles(Source, "*", SearchOption.AllDirectories))
        {
            // The path below Source, kept the same under the new folder.
            string to = dir + file.Substring(Source.Length);
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(file, to);
        }
        // Created even when Source has no such folder.
        foreach (string sub in new[] { "Maps", "Demos/Unlockable" })
            Directory.CreateDirectory(Path.Combine(dir, sub));
        for (int a = 0; a < 8; a++)
        {
            // 0x1000 tile bytes, nonzero only where i % 97 equals the area. Area 2, for example,
            // has 0x22 at 0, 99, 196… wait, at 2, 99, 196 and so on, so every area's map differs.
            string bytes = string.Join(" ", Enumerable.Range(0, 0x1000).Select(i => (i % 97 == a ? 0x20 + a : 0).ToString("X2")));
            // 24 name bytes and 0x100 station bytes, the same strides MakeImage gives each area.
            File.WriteAllText(Path.Combine(dir, "Maps", "areamap." + a + ".xml"), "<Map><TileData>" + bytes + "</TileData><AreaName>"
                + string.Join(" ", Enumerable.Repeat("4" + a, 24)) + "</AreaName><MapStationData>" + string.Join(" ", Enumerable.Repeat("0" + a, 0x100))
                + "</MapStationData><AreaLabels><Label><X>0010</X><Y>0020</Y><GFX>0059</GFX></Label></AreaLabels>"
                + "<BossIcons /><MissileIcons /><EnergyIcons /><MapIcons /><SaveIcons><Icon><X>0030</X><Y>0040</Y></Icon></SaveIcons></Map>");
        }
        File.WriteAllBytes(Path.Combine(dir, "test.smc"), MakeImage());
        File.WriteAllText(Path.Combine(dir, "config.xml"), "<Config><ROMfile>test.smc</ROMfile><SaveNames>true</SaveNames></Config>");
        return dir;
    }
}
