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
    /// Runs Program.Main as `SMART.exe word`, with the settings file written for the given project.
    /// </summary>
    public static int RunConsole(string word, string projectdir)
    {
        MainForm.SettingsFile = Path.Combine(projectdir, "SMARTconfig.xml");
        File.WriteAllText(MainForm.SettingsFile, "<SMARTConfig><Projectdir>" + projectdir + "</Projectdir><Assembler /><SMILEexe /></SMARTConfig>");
        MainForm.consoleout = false;
        MethodInfo main = typeof(MainForm).Assembly.GetType("SuperMetroidAutoRepointTool.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
        return (int)main.Invoke(null, new object[] { new[] { word } });
    }

    [Fact]
    public void ImportThenExportGivesTheSameRooms()
    {
        string dir = TestProject.Make();
        Assert.Equal(0, RunConsole("import", dir));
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
        Directory.Delete(dir, true);
    }
}
