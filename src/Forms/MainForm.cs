using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using SuperMetroidAutoRepointTool.Forms.Logger;

namespace SuperMetroidAutoRepointTool
{
    /// <summary>
    /// The main window: menus for each job, the room tree, the property grid and the log.
    /// </summary>
    public partial class MainForm : Form
    {
        public static SMARTConfig config;
        public static bool HEX = true;
        public static RoomGraph roomgraph;
        public static bool consoleout = false;

        /// <summary>
        /// The program's settings file, beside the program.
        /// </summary>
        public static string SettingsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SMARTconfig.xml");

        public MainForm()
        {
            InitializeComponent();
            Logger.LogTextBox = txtLog;
        }

        public void Form1_Load(object sender, EventArgs e)
        {
            config = new SMARTConfig();
            if (File.Exists(SettingsFile))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(SettingsFile);
                config.Projectdir = doc.DocumentElement["Projectdir"]?.InnerText ?? "";
                config.Assembler = doc.DocumentElement["Assembler"]?.InnerText ?? "";
                config.SMILEexe = doc.DocumentElement["SMILEexe"]?.InnerText ?? "";
            }
            config.projectConfig = new ProjectConfig(config.Projectdir);
        }

        public void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("SMARTConfig");
            doc.AppendChild(root);
            root.AppendChild(doc.CreateElement("Projectdir")).InnerText = config.Projectdir;
            root.AppendChild(doc.CreateElement("Assembler")).InnerText = config.Assembler;
            root.AppendChild(doc.CreateElement("SMILEexe")).InnerText = config.SMILEexe;
            doc.Save(SettingsFile);
            config.projectConfig.SaveConfig(config.Projectdir);
        }

        private string ProjectPath(string folder)
        {
            return Path.Combine(config.Projectdir, folder);
        }

        private void SettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ConfigForm form = new ConfigForm(config);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                config = form.config;
                // saves the settings file and <Projectdir>/config.xml
                MainForm_FormClosing(null, null);
            }
        }

        public void FromROMToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ROM rom = new ROM(config.projectConfig.ROMfile);
                roomgraph = new RoomGraph(rom);
                roomgraph.LoadRoomNames(rom);
                rom.CloseROM();
                RefreshTree();
            }
            catch (Exception ex)
            {
                Logger.error("Could not load the ROM.", ex);
            }
        }

        public void ToXMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string roomdir = ProjectPath("Rooms");
                Directory.CreateDirectory(roomdir);
                foreach (Room room in roomgraph.rooms)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.AppendChild(room.GetXML(doc));
                    doc.Save(Path.Combine(roomdir, room.name + ".xml"));
                }
                for (int i = 0; i < roomgraph.tilesets.CRE.Count; i++)
                    SaveTileset(roomgraph.tilesets.CRE[i], Path.Combine(ProjectPath("Tilesets"), "CRE", i.ToString("X2")));
                for (int i = 0; i < roomgraph.tilesets.SCE.Count; i++)
                    SaveTileset(roomgraph.tilesets.SCE[i], Path.Combine(ProjectPath("Tilesets"), "SCE", i.ToString("X2")));
                DirectoryInfo mapdir = Directory.CreateDirectory(ProjectPath("Maps"));
                foreach (AreaMap map in roomgraph.areamaps)
                    if (map != null)
                        map.SaveMapFile(mapdir);
                string bgmdir = ProjectPath("Music");
                Directory.CreateDirectory(bgmdir);
                for (int i = 0; i < roomgraph.musicCollections.BGM.Count; i++)
                    File.WriteAllBytes(Path.Combine(bgmdir, i.ToString("X2") + ".bin"), roomgraph.musicCollections.BGM[i].getRawData());
                roomgraph.titleDemos.exportToXML(ProjectPath("Demos"));
                Logger.info(roomgraph.rooms.Count + " rooms written to " + config.Projectdir);
            }
            catch (Exception ex)
            {
                Logger.error("Could not write the project.", ex);
            }
        }

        private static void SaveTileset(GFX.Tileset tileset, string dir)
        {
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, "tileset.gfx"), tileset.GFXtable.GetUncompressedData());
            File.WriteAllBytes(Path.Combine(dir, "tileset.ttb"), tileset.tiletable.GetUncompressedData());
            if (tileset.palette != null)
                File.WriteAllBytes(Path.Combine(dir, "tileset.tpl"), tileset.palette.GetTPLData());
        }

        public void FromXMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string[] roomfiles = Directory.GetFiles(ProjectPath("Rooms"), "*.xml");
                roomgraph = new RoomGraph(roomfiles, ProjectPath("Tilesets"), ProjectPath("Maps"), ProjectPath("Music"), ProjectPath("Demos"));
                RefreshTree();
            }
            catch (Exception ex)
            {
                Logger.error("Could not read the project.", ex);
            }
        }

        public void ToROMToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ProjectConfig project = config.projectConfig;
                ROM rom = new ROM(project.ROMfile);
                roomgraph.ExportToROM(rom);
                if (project.saveNames)
                    roomgraph.SaveRoomNames(rom);
                if (config.SMILEexe != "")
                {
                    string data = Path.Combine(Path.GetDirectoryName(config.SMILEexe), "Files", "Data");
                    roomgraph.SaveRoomEntries(Path.Combine(data, "mdb.txt"));
                    roomgraph.SaveDataEntries(Path.Combine(data, "level_entries.txt"), project.leveldataspace.GetEnd());
                    if (project.patchQuickmet)
                        roomgraph.tilesets.PatchQuickmet(Path.Combine(Path.GetDirectoryName(config.SMILEexe), "Files", "quickmet.exe"));
                }
                rom.SaveROM(project.ROMfile);
                rom.CloseROM();
                Logger.info("ROM written: " + project.ROMfile);
            }
            catch (Exception ex)
            {
                Logger.error("Could not write the ROM.", ex);
            }
        }

        /// <summary>
        /// Rebuilds the room tree from roomgraph.
        /// </summary>
        public void RefreshTree()
        {
            if (consoleout)
                return;
            treeRooms.BeginUpdate();
            treeRooms.Nodes.Clear();
            foreach (Room room in roomgraph.rooms)
                treeRooms.Nodes.Add(new TreeNode(room.ToString()) { Tag = room });
            treeRooms.EndUpdate();
        }

        private void TreeRooms_AfterSelect(object sender, TreeViewEventArgs e)
        {
            gridProperties.SelectedObject = e.Node.Tag;
        }

        private void HexToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HEX = hexToolStripMenuItem.Checked;
            gridProperties.Refresh();
        }

        private void ExitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
