/*
 * Starts the real main window twice: once by calling its Load handler directly, and once through
 * Program.Main with its message loop. The first test checks the menus and the room tree. The
 * second checks that an exception thrown into the loop is shown in an error box while the program
 * keeps running.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SuperMetroidAutoRepointTool;
using Xunit;

public class StartTests
{
    [Fact]
    public void MainWindowShowsMenusAndRoomTree()
    {
        using (MainForm form = new MainForm())
        {
            form.Form1_Load(null, null);
            form.Show();
            Assert.NotNull(MainForm.config);
            string[] menus = form.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
            Assert.Equal(new[] { "File", "Tools", "View" }, menus);
            Assert.True(form.treeRooms.Visible);
            // The room tree's context menu has six items.
            Assert.Equal(6, form.contextMenu.Items.Count);
        }
    }

    [Fact]
    public void ExceptionEscapingAHandlerIsShownAndTheProgramGoesOn()
    {
        string settings = MainForm.SettingsFile;
        // Main reads its settings from a fresh, empty temp file, and the old path is restored in
        // the finally block.
        MainForm.SettingsFile = Path.GetTempFileName();
        bool thrown = false, shown = false;
        // A Windows Forms timer ticks on the thread that runs Main's message loop. The first tick
        // with the main window visible throws into the loop. A later tick closes the Error box.
        // Because shown is set only after the branches, the tick after that stops the timer and
        // closes the main window, so Main returns.
        Timer timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            MainForm main = Application.OpenForms.OfType<MainForm>().FirstOrDefault(f => f.Visible);
            Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == "Error");
            if (main == null)
                return;
            if (!thrown)
                main.BeginInvoke(new Action(() => throw new InvalidDataException("SMV with an embedded save state is required.")));
            else if (box != null)
                box.Close(); // the message box, over the main window that is still open
            else if (shown)
            {
                timer.Stop();
                main.Close();
            }
            thrown = true;
            shown |= box != null;
        };
        timer.Start();
        try
        {
            MethodInfo start = typeof(MainForm).Assembly.GetType("SuperMetroidAutoRepointTool.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            // Main returns 0 even though the handler threw.
            Assert.Equal(0, start.Invoke(null, new object[] { new string[0] }));
            Assert.True(shown);
        }
        finally
        {
            timer.Dispose();
            File.Delete(MainForm.SettingsFile);
            MainForm.SettingsFile = settings;
        }
    }
}
