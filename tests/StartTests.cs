using System.Linq;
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
            Assert.Equal(6, form.contextMenu.Items.Count);
        }
    }
}
