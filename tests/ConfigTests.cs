using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SuperMetroidAutoRepointTool;
using Xunit;

public class ConfigTests
{
    // Runs action on the first shown form of type T from inside the modal loop that shows it.
    private static Timer WhenShown<T>(Action<T> action) where T : Form
    {
        Timer timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
            if (form != null)
            {
                // Stopped before the action, so a tick that lands while the action shows or closes
                // a form does not run it twice.
                timer.Stop();
                action(form);
            }
        };
        timer.Start();
        // Returned for a using block: disposing it after the modal call ends the polling even if
        // the form never showed.
        return timer;
    }

    private static string TempDir()
    {
        // A fresh folder per test keeps tests from reading each other's config files; each test
        // deletes it in finally.
        string dir = Path.Combine(Path.GetTempPath(), "smart-config-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    private static DataGridView Grid(Form form, string name)
    {
        // Searches nested containers too. A missing name throws IndexOutOfRangeException and fails
        // the test.
        return (DataGridView)form.Controls.Find(name, true)[0];
    }

    [Fact]
    public void SettingsMenuSavesEditedRangesToConfigXml()
    {
        string dir = TempDir();
        string project = Path.Combine(dir, "project");
        string rom = Path.Combine(dir, "roms", "test.sfc");
        // SettingsFile and HEX are static, so both are saved here and restored in finally for
        // later tests. The real settings file is never written.
        string settings = MainForm.SettingsFile;
        MainForm.SettingsFile = Path.Combine(dir, "SMARTconfig.xml");
        bool hex = MainForm.HEX;
        MainForm.HEX = false;
        try
        {
            using (MainForm main = new MainForm())
            {
                // Called directly because the form is never shown.
                main.Form1_Load(null, null);
                Directory.CreateDirectory(project);
                MainForm.config.Projectdir = project;
                MainForm.config.projectConfig = new ProjectConfig(project);
                MainForm.config.projectConfig.ROMfile = rom;

                // Hex display off: the user types a room range without "0x"; the other rows stay as the dialog filled them.
                string refused = null;
                // The message-box hook comes first, so a refusal raised by the accept click is
                // captured instead of blocking the modal loop.
                using (WhenShown<MessageBoxInstance>(m => { refused = m.Controls.OfType<Label>().First().Text; m.Close(); }))
                using (WhenShown<ConfigForm>(f =>
                {
                    Grid(f, "gridRoom").Rows[0].Cells[0].Value = "8F8100";
                    Grid(f, "gridASM").Rows.Add("0xC08000", "0xC0FFFF");
                    f.AcceptButton.PerformClick();
                    // A refused accept leaves the dialog open. Closing it lets the Settings call
                    // return, so the null check below reports the refusal.
                    if (f.DialogResult != DialogResult.OK)
                        f.Close();
                }))
                {
                    ToolStripMenuItem tools = (ToolStripMenuItem)main.MainMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == "Tools");
                    tools.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "Settings").PerformClick();
                }
                // No message box means the edited ranges were accepted.
                Assert.Null(refused);

                ProjectConfig saved = MainForm.config.projectConfig;
                Assert.Equal(new Address(0x8F8100), saved.roomspace.GetStart());
                Assert.Equal(new Interval<Address>(new Address(0xC08000), new Address(0xC0FFFF)), saved.asmusedspace);

                // A new ProjectConfig reads config.xml from disk, so these checks test what was
                // written, not what is held in memory.
                ProjectConfig read = new ProjectConfig(project);
                Assert.Equal(saved.roomspace, read.roomspace);
                Assert.Equal(saved.leveldataspace, read.leveldataspace);
                Assert.Equal(saved.asmusedspace, read.asmusedspace);
                Assert.Equal(rom, read.ROMfile);
                string xml = File.ReadAllText(Path.Combine(project, "config.xml"));
                // ROMfile is stored relative to the project folder: from project/ to roms/test.sfc
                // is ../roms/test.sfc with the platform separator.
                Assert.Contains("<ROMfile>" + Path.Combine("..", "roms", "test.sfc") + "</ROMfile>", xml);
                // Projectdir goes into the settings file as the full path.
                Assert.Contains("<Projectdir>" + project + "</Projectdir>", File.ReadAllText(MainForm.SettingsFile));
            }
        }
        finally
        {
            MainForm.HEX = hex;
            MainForm.SettingsFile = settings;
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void HandWrittenConfigXmlIsReadOrKept()
    {
        string dir = TempDir();
        try
        {
            // A declaration and comments, as an editor leaves them: the settings are read.
            string config = Path.Combine(dir, "config.xml");
            File.WriteAllText(config, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Config><!-- the ROM --><ROMfile>test.smc</ROMfile>"
                + "<RoomDataSpaceBank8F><!-- bank 8F --><Space start=\"8100\" end=\"81FF\" /></RoomDataSpaceBank8F></Config>");
            ProjectConfig read = new ProjectConfig(dir);
            // A relative ROMfile is resolved against the project folder.
            Assert.Equal(Path.Combine(dir, "test.smc"), read.ROMfile);
            // Bank 8F ranges hold only the offset within the bank, so 8100 and 81FF read as
            // 0x8F8100 and 0x8F81FF.
            Assert.Equal(new Interval<Address>(new Address(0x8F8100), new Address(0x8F81FF)), read.roomspace);

            // A file that does not parse is kept beside the generated one.
            string broken = "<Config><ROMfile>test.smc</ROMfile><SaveNames>false</SaveName></Config>";
            File.WriteAllText(config, broken);
            // Loading does not throw on the broken file; its text is kept unchanged as
            // config.xml.bak.
            new ProjectConfig(dir);
            Assert.Equal(broken, File.ReadAllText(config + ".bak"));
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void InvalidRangeIsRefusedAndConfigKept()
    {
        string dir = TempDir();
        try
        {
            SMARTConfig config = new SMARTConfig { Projectdir = dir };
            config.projectConfig = new ProjectConfig(dir);
            using (ConfigForm form = new ConfigForm(config))
            {
                // A copy, so a change made to the live interval cannot also change the value
                // compared below.
                Interval<Address> before = new Interval<Address>(form.config.projectConfig.roomspace);
                Grid(form, "gridRoom").Rows[0].Cells[0].Value = "0x8F7000"; // below 0x8000: not a ROM address
                string message = null;
                // The handler is private and shows its message box inside this call, which the
                // hook closes.
                using (WhenShown<MessageBoxInstance>(m => { message = m.Controls.OfType<Label>().First().Text; m.Close(); }))
                    typeof(ConfigForm).GetMethod("BtnAcceptChanges_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(form, new object[] { null, EventArgs.Empty });

                Assert.Equal("Can't save changes: Invalid free space ranges found.", message);
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
                // A refused accept leaves the project's ranges as they were.
                Assert.Equal(before, form.config.projectConfig.roomspace);
            }
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void ResetProjectConfigDropsRangesSetBefore()
    {
        string dir = TempDir();
        try
        {
            SMARTConfig config = new SMARTConfig { Projectdir = dir };
            config.projectConfig = new ProjectConfig(dir);
            config.projectConfig.asmusedspace.AddInterval(new Address(0xC08000), new Address(0xC0FFFF));
            config.projectConfig.roomspace.AddInterval(new Address(0x8F9194), new Address(0x8F91F7));
            using (ConfigForm form = new ConfigForm(config))
            {
                // Confirms the reset prompt.
                using (WhenShown<MessageBoxInstance>(m => m.AcceptButton.PerformClick()))
                    typeof(ConfigForm).GetMethod("button2_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(form, new object[] { null, EventArgs.Empty });

                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.True(form.config.projectConfig.asmusedspace.IsEmpty());
                // The room range equals a new ProjectConfig's for the same folder, so the range
                // added above is gone.
                Assert.Equal(new ProjectConfig(dir).roomspace, form.config.projectConfig.roomspace);
            }
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void RestoreMDBWritesSMILEDataFiles()
    {
        string dir = TempDir();
        try
        {
            // The restore writes under Files\Data beside the SMILEexe path; the folder is made
            // beforehand.
            Directory.CreateDirectory(Path.Combine(dir, "Files", "Data"));
            SMARTConfig config = new SMARTConfig { SMILEexe = Path.Combine(dir, "SMILE.exe") };
            using (ConfigForm form = new ConfigForm(config))
            {
                string message = null;
                using (WhenShown<MessageBoxInstance>(m => { message = m.Controls.OfType<Label>().First().Text; m.Close(); }))
                    typeof(ConfigForm).GetMethod("BtnRestoreMDB_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(form, new object[] { null, EventArgs.Empty });

                Assert.Equal("SMILE's MDB files were restored to their original contents.", message);
                // Only the start of each file is compared.
                Assert.StartsWith("'Crateria'\n791F8", File.ReadAllText(Path.Combine(dir, "Files", "Data", "mdb.txt")));
                Assert.StartsWith("2142BB\n", File.ReadAllText(Path.Combine(dir, "Files", "Data", "level_entries.txt")));
            }
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }
}
