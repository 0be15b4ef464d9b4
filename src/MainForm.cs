using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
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
        /// <summary>
        /// This is null until From ROM or From XML succeeds. Menu handlers that use it before then
        /// throw, and the throw is logged.
        /// </summary>
        public static RoomGraph roomgraph;
        public static bool consoleout = false;

        /// <summary>
        /// The program's settings file, beside the program.
        /// </summary>
        public static string SettingsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SMARTconfig.xml");

        public MainForm()
        {
            InitializeComponent();
            // txtLog exists only after InitializeComponent, so the logger is pointed at it
            // afterwards.
            Logger.LogTextBox = txtLog;
        }

        private void AsmToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Open("Could not open the ASM form.", () => new Forms.ASMForm().Show());
        }

        public void Form1_Load(object sender, EventArgs e)
        {
            // Handlers read config only after Load has created it.
            config = new SMARTConfig();
        }

        public void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("SMARTConfig");
            doc.AppendChild(root);
            root.AppendChild(doc.CreateElement("Projectdir")).InnerText = config.Projectdir;
            root.AppendChild(doc.CreateElement("Assembler")).InnerText = config.Assembler;
            root.AppendChild(doc.CreateElement("SMILEexe")).InnerText = config.SMILEexe;
            // The settings file is rewritten on every close and on every OK from Settings.
            doc.Save(SettingsFile);
            config.projectConfig.SaveConfig(config.Projectdir);
        }

        /// <summary>
        /// Opens a tool window; what keeps it from opening goes to the log.
        /// </summary>
        private static void Open(string failure, Action open)
        {
            try
            {
                // Throws from building the form and from showing it, including a modal ShowDialog,
                // are logged instead of ending the program.
                open();
            }
            catch (Exception ex)
            {
                Logger.error(failure, ex);
            }
        }

        private string ProjectPath(string folder)
        {
            // Projectdir must be set; Path.Combine throws on null.
            return Path.Combine(config.Projectdir, folder);
        }

        private void SettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ConfigForm form = new ConfigForm(config);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                // The settings are replaced and saved only when the dialog returns OK.
                config = form.config;
                // saves the settings file and <Projectdir>/config.xml
                MainForm_FormClosing(null, null);
            }
        }

        public void FromROMToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ROM rom = null;
            try
            {
                rom = new ROM(config.projectConfig.ROMfile);
                roomgraph = new RoomGraph(rom);
                roomgraph.LoadRoomNames(rom);
                // The ROM is closed as soon as the graph and the names are read, before the tree
                // is built.
                rom.CloseROM();
                RefreshTree();
            }
            catch (Exception ex)
            {
                // rom is null when the ROM constructor itself threw.
                rom?.CloseROM();
                Logger.error("Could not load the ROM.", ex);
            }
        }

        public void ToXMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                roomgraph.DiscoverRoomDuplicates(); // the marks that GetXML writes, as To ROM finds them
                foreach (string folder in new[] { "Rooms", "Tilesets", "Music" }) // what was removed since the last write must not load again
                    if (Directory.Exists(ProjectPath(folder)))
                        Directory.Delete(ProjectPath(folder), true);
                string roomdir = ProjectPath("Rooms");
                Directory.CreateDirectory(roomdir);
                foreach (Room room in roomgraph.rooms)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.AppendChild(room.GetXML(doc));
                    // Room files are named after room.name, so two rooms with one name would write
                    // one file. Insert keeps names unique.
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
            // The graphics and tile table are written uncompressed. The palette is written only
            // when the tileset has one.
            File.WriteAllBytes(Path.Combine(dir, "tileset.gfx"), tileset.GFXtable.GetUncompressedData());
            File.WriteAllBytes(Path.Combine(dir, "tileset.ttb"), tileset.tiletable.GetUncompressedData());
            if (tileset.palette != null)
                File.WriteAllBytes(Path.Combine(dir, "tileset.tpl"), tileset.palette.GetTPLData());
        }

        private void TilesetGraphicsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Open("Could not show the tileset.", () =>
            {
                // The selected room state's tileset, or the first SCE tileset
                object selected = treeRooms.SelectedNode?.Tag;
                // A state node carries a StateContainer; other nodes give no state.
                RoomState state = selected as RoomState ?? (selected as StateContainer)?.state;
                // With no state selected, SCE tileset 0 is shown.
                new Forms.GFXTestForm(roomgraph.tilesets.SCE[state?.GFXset ?? 0]).Show();
            });
        }

        private void TilesetOrderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Open("Could not open the tileset order editor.", () => new Forms.TilesetOrderEditor(roomgraph.tilesets, roomgraph.rooms).Show());
        }

        public void FromXMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Room order follows Directory.GetFiles, which the platform does not sort. A
                // missing Rooms folder throws and is logged.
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
            ROM rom = null;
            try
            {
                ProjectConfig project = config.projectConfig;
                rom = new ROM(project.ROMfile);
                // The project's assembly: its space is kept out of allocation, its bytes are written last.
                ASMcollection asm = null;
                string asmdir = Path.Combine(ProjectPath("Assembly"), "ASM");
                // Assembly is used only when an assembler is set and the ASM folder exists.
                if (config.Assembler != "" && Directory.Exists(asmdir))
                {
                    asm = new ASMcollection(config.Assembler, asmdir);
                    asm.FindCollisions();
                }
                // This is set before ExportToROM so that allocation avoids the assembly's space.
                // Without assembly it is an empty interval.
                roomgraph.asmspace = asm?.GetROMUsed() ?? new Interval<Address>();
                roomgraph.ExportToROM(rom);
                if (project.saveNames)
                    roomgraph.SaveRoomNames(rom);
                if (config.SMILEexe != "")
                {
                    string files = Path.Combine(Path.GetDirectoryName(config.SMILEexe), "Files");
                    roomgraph.SaveRoomEntries(Path.Combine(files, "Data", "mdb.txt"));
                    // The level entries take the end of the project's level data space.
                    roomgraph.SaveDataEntries(Path.Combine(files, "Data", "level_entries.txt"), project.leveldataspace.GetEnd());
                    if (project.patchQuickmet)
                        roomgraph.tilesets.PatchQuickmet(Path.Combine(files, "quickmet.exe"));
                }
                asm?.ASM.ForEach(file => file.SaveToRom(rom));
                rom.SaveROM(project.ROMfile);
                rom.CloseROM();
                Logger.info("ROM written: " + project.ROMfile);
            }
            catch (Exception ex)
            {
                // rom is null when the ROM constructor itself threw.
                rom?.CloseROM();
                Logger.error("Could not write the ROM.", ex);
            }
        }

        /// <summary>
        /// Rebuilds the room tree from roomgraph.
        /// </summary>
        public void RefreshTree()
        {
            // When running without the window there is no tree to fill.
            if (consoleout)
                return;
            treeRooms.BeginUpdate();
            try
            {
                treeRooms.Nodes.Clear();
                gridProperties.SelectedObject = null; // its object may belong to a discarded room graph
                foreach (Room room in roomgraph.rooms)
                {
                    TreeNode roomnode = AddNode(treeRooms.Nodes, room.ToString(), room);
                    AddList(roomnode, "Doors", room.doorlist, room.doorlist.doors);
                    TreeNode statesnode = AddNode(roomnode.Nodes, "States", room.statelist);
                    for (int i = 0; i < room.statelist.states.Count; i++)
                    {
                        StateContainer container = room.statelist.states[i];
                        RoomState state = container.state;
                        // The label follows the state's position, and the default is found by its
                        // test code.
                        TreeNode statenode = AddNode(statesnode.Nodes, IsDefault(container) ? "Default State" : "State " + i, container);
                        AddNode(statenode.Nodes, "Level Data", state.leveldata);
                        AddList(statenode, "Enemies", state.enemylist, state.enemylist.enemies);
                        AddList(statenode, "Enemy Types", state.enemytypes, state.enemytypes.enemies);
                        AddList(statenode, "PLMs", state.plmlist, state.plmlist.PLMs);
                        AddList(statenode, "FX1", state.FX1list, state.FX1list.list);
                        AddNode(statenode.Nodes, "Scroll Data", state.scrolldata);
                    }
                    AddList(roomnode, "Saves", room.saverooms, room.saverooms.saves);
                }
            }
            finally
            {
                treeRooms.EndUpdate();
            }
        }

        private static TreeNode AddNode(TreeNodeCollection nodes, string text, object tag)
        {
            TreeNode node = new TreeNode(text) { Tag = tag };
            nodes.Add(node);
            return node;
        }

        private static void AddList(TreeNode parent, string text, object list, IEnumerable items)
        {
            TreeNode node = AddNode(parent.Nodes, text, list);
            foreach (object item in items)
                AddNode(node.Nodes, item.ToString(), item);
        }

        private void TreeRooms_AfterSelect(object sender, TreeViewEventArgs e)
        {
            gridProperties.SelectedObject = e.Node.Tag;
        }

        /// <summary>
        /// A right click selects the node before the context menu opens, so that the menu acts on it.
        /// </summary>
        private void TreeRooms_MouseDown(object sender, MouseEventArgs e)
        {
            // GetNodeAt is null over empty space. Other buttons keep the TreeView's own handling.
            TreeNode node = treeRooms.GetNodeAt(e.Location);
            if (e.Button == MouseButtons.Right && node != null)
                treeRooms.SelectedNode = node;
        }

        /// <summary>
        /// The selected node's object shows, names and hides the menu items; objects without a menu throw NotSupportedException.
        /// </summary>
        public void ContextMenu_Opening(object sender, CancelEventArgs e)
        {
            TreeNode node = treeRooms.SelectedNode;
            if (node == null)
            {
                // A right click on empty space selects nothing, so no menu opens.
                e.Cancel = true;
                return;
            }
            foreach (ToolStripItem item in contextMenu.Items)
                item.Enabled = true;
            try
            {
                ((ROMObject)node.Tag).OpenMenu(contextMenu);
            }
            catch (NotSupportedException)
            {
                // An object without a menu shows none, rather than a stale or empty one.
                e.Cancel = true;
            }
        }

        private object clipboard;
        private Room clipboardRoom;

        public void BtnAdd_Click(object sender, EventArgs e)
        {
            if (!Acts(btnAdd))
                return;
            TreeNode node = treeRooms.SelectedNode;
            IList list = HolderOf(node);
            Room room = RoomOf(node);
            object item;
            // This compares references, so only the top-level room list makes a new Room.
            if (list == roomgraph.rooms)
                item = new Room();
            else if (list is List<Door>)
                item = new Door() { toroom = room }; // leads back into its own room until its toroom is chosen
            else if (list is List<StateContainer>)
                item = new StateContainer();
            else if (list is List<SaveRoom>)
                item = new SaveRoom(room);
            else
                item = Activator.CreateInstance(ElementType(list));
            Insert(node, list, item, new Room()); // new states are one screen, as a new room
        }

        public void BtnCopy_Click(object sender, EventArgs e)
        {
            if (!Acts(btnCopy))
                return;
            // This keeps a reference to the live object, not a snapshot.
            clipboard = treeRooms.SelectedNode.Tag;
            // This is the room the copied object was sized for. Insert resizes pasted states from
            // it to the target room.
            clipboardRoom = RoomOf(treeRooms.SelectedNode);
        }

        public void BtnPaste_Click(object sender, EventArgs e)
        {
            TreeNode node = treeRooms.SelectedNode;
            // The clipboard type must equal the list's element type exactly; a subclass does not
            // match.
            if (!Acts(btnPaste) || clipboard == null || clipboard.GetType() != ElementType(HolderOf(node)))
                return;
            // The copy is made here, not at Copy, so edits made after Copy show in every paste.
            // Each pasteable type needs a constructor taking an object of its own type; otherwise
            // Activator throws MissingMethodException.
            object copy = Activator.CreateInstance(clipboard.GetType(), clipboard);
            if (copy is StateContainer && IsDefault((StateContainer)copy))
                ((StateContainer)copy).condition = new StateCondition(); // a room has one default state
            Insert(node, HolderOf(node), copy, clipboardRoom);
        }

        public void BtnRemove_Click(object sender, EventArgs e)
        {
            if (!Acts(btnRemove))
                return;
            TreeNode node = treeRooms.SelectedNode;
            // The doors to unlink are all of a room's doors, the one door selected, or none for
            // other objects.
            List<Door> doors = node.Tag is Room ? ((Room)node.Tag).doorlist.doors : node.Tag is Door ? new List<Door> { (Door)node.Tag } : new List<Door>();
            // Both checks run before anything changes, so a refused removal leaves the graph as it
            // was.
            if ((node.Tag is Room && LedInto((Room)node.Tag)) || Strands(node.Text, doors))
                return;
            IList list = HolderOf(node);
            int i = IndexOf(list, node.Tag);
            // The object must leave its list before Unlink runs. Otherwise DoorInto could hand a
            // title demo one of the removed doors again.
            list.RemoveAt(i);
            // For a room these are its own doors, which went out of roomgraph with it.
            doors.ForEach(Unlink);
            // The node now at the same index is selected, or the new last node, or the parent when
            // the list is empty. For example, removing index 2 of 3 selects index 1.
            RebuildTree(list.Count > 0 ? list[Math.Min(i, list.Count - 1)] : node.Parent?.Tag);
        }

        public void BtnMoveUp_Click(object sender, EventArgs e)
        {
            if (Acts(btnMoveUp))
                Move(-1);
        }

        public void BtnMoveDown_Click(object sender, EventArgs e)
        {
            if (Acts(btnMoveDown))
                Move(1);
        }

        private byte shownWidth, shownHeight;

        /// <summary>
        /// Keeps the size of the room shown: Mono's PropertyValueChangedEventArgs.OldValue holds the new value.
        /// </summary>
        private void GridProperties_SelectedObjectsChanged(object sender, EventArgs e)
        {
            // Only Room selections record a size; the check below ignores other objects.
            Room room = gridProperties.SelectedObject as Room;
            if (room != null)
            {
                shownWidth = room.width;
                shownHeight = room.height;
            }
        }

        /// <summary>
        /// A width or height change resizes the room's level and scroll data; node texts follow renames.
        /// </summary>
        public void GridProperties_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            Room room = gridProperties.SelectedObject as Room;
            if (room != null && (room.width != shownWidth || room.height != shownHeight))
            {
                // The room already holds the new size, so the size it was shown with is passed as
                // the old one.
                room.ResizeRoom(shownWidth, shownHeight);
                // This records the new size, so a later edit compares against it and not the first
                // size.
                GridProperties_SelectedObjectsChanged(s, e);
            }
            treeRooms.BeginUpdate();
            // All nodes are checked, not only the selected one.
            RenameNodes(treeRooms.Nodes);
            treeRooms.EndUpdate();
        }

        /// <summary>
        /// Only the items that OpenMenu leaves visible and enabled act.
        /// </summary>
        private static bool Acts(ToolStripItem item)
        {
            // Visible reads false once the menu has closed, which it has by the time a click runs;
            // Available keeps the value that OpenMenu set.
            return item.Available && item.Enabled;
        }

        private static bool IsDefault(StateContainer state)
        {
            // Insert, Move and Paste treat the state with this test code as the one that stays
            // last.
            return state.condition.testcode.GetShortAddressSNES() == 0xE5E6;
        }

        /// <summary>
        /// The list that a list object (Doors, States, PLMs, ...) holds, or null for other objects.
        /// </summary>
        private static IList ListOf(object tag)
        {
            if (tag is DoorList) return ((DoorList)tag).doors;
            if (tag is StateList) return ((StateList)tag).states;
            if (tag is SaveList) return ((SaveList)tag).saves;
            if (tag is EnemyList) return ((EnemyList)tag).enemies;
            if (tag is EnemyTypes) return ((EnemyTypes)tag).enemies;
            if (tag is PLMlist) return ((PLMlist)tag).PLMs;
            if (tag is FX1List) return ((FX1List)tag).list;
            return null;
        }

        /// <summary>
        /// The list that the node's object is (a list node), or that holds it (rooms are held by roomgraph.rooms).
        /// </summary>
        private static IList HolderOf(TreeNode node)
        {
            // A node below a non-list node, such as Level Data under a state, gives null.
            return ListOf(node.Tag) ?? (node.Parent == null ? roomgraph.rooms : ListOf(node.Parent.Tag));
        }

        private static Type ElementType(IList list)
        {
            // The holder must be a generic list; its first type argument is the element type.
            return list.GetType().GetGenericArguments()[0];
        }

        private static Room RoomOf(TreeNode node)
        {
            // Root nodes always carry a Room, as RefreshTree builds them.
            while (node.Parent != null)
                node = node.Parent;
            return (Room)node.Tag;
        }

        /// <summary>
        /// The index of this very object: the objects' Equals compares contents.
        /// </summary>
        private static int IndexOf(IList list, object item)
        {
            for (int i = 0; i < list.Count; i++)
                if (list[i] == item)
                    return i;
            return -1;
        }

        /// <summary>
        /// Puts a new or pasted object before the selected one (so that the default state stays last), or at the end of a
        /// selected list (before its default state or FX1), fitted to the room it goes into; from is the room it was made for.
        /// </summary>
        private void Insert(TreeNode node, IList list, object item, Room from)
        {
            Room room = RoomOf(node);
            if (item is Room)
            {
                Room newroom = (Room)item;
                string stem = newroom.name.TrimEnd("0123456789 ".ToCharArray());
                // A taken name gets the first free number on its trimmed stem. For example, a copy
                // of "Room 3" is tried as "Room 2", then "Room 3", and so on.
                for (int n = 2; roomgraph.rooms.Exists(r => r.name == newroom.name); n++)
                    newroom.name = stem + " " + n;
                // An index already used in the same area is stepped past until it is free.
                while (roomgraph.rooms.Exists(r => r.area == newroom.area && r.index == newroom.index))
                    newroom.index++;
                // A pasted room's doors would otherwise still leave from the room it was copied
                // from.
                newroom.doorlist.doors.ForEach(d => d.fromroom = newroom);
            }
            if (item is Door)
                ((Door)item).fromroom = room;
            if (item is SaveRoom)
                ((SaveRoom)item).thisroom = room;
            if (item is StateContainer)
                ((StateContainer)item).state.ResizeRoom(from.width, from.height, room.width, room.height);
            // On a list node the item goes at the end. On an element it goes at that element's
            // index, so it lands before the element.
            int at = list == ListOf(node.Tag) ? list.Count : IndexOf(list, node.Tag);
            // This only applies when appending to a non-empty list. For example, with states [S0,
            // Default], at goes from 2 to 1, giving [S0, New, Default]. In an empty list the item
            // goes in at 0.
            if (at == list.Count && at > 0 && (item is StateContainer || item is FX1Data))
                at--; // the default state and the default FX1 end their lists
            list.Insert(at, item);
            RebuildTree(item);
        }

        /// <summary>
        /// Swaps the selected object with its neighbour; the default state and the default FX1 stay last.
        /// </summary>
        private void Move(int step)
        {
            TreeNode node = treeRooms.SelectedNode;
            IList list = HolderOf(node);
            int i = IndexOf(list, node.Tag);
            int j = i + step;
            // A move into the default state's place is refused. For FX1 lists, any swap touching
            // the last index is refused, so the default FX1 keeps the end.
            if (j < 0 || j >= list.Count || (list[j] is StateContainer && IsDefault((StateContainer)list[j])) || (list[j] is FX1Data && Math.Max(i, j) == list.Count - 1))
                return;
            // list[i] is overwritten first, so the second half of the swap takes node.Tag, not
            // list[i].
            list[i] = list[j];
            list[j] = node.Tag;
            RebuildTree(node.Tag);
        }

        /// <summary>
        /// A removed door triggers no FX1 and enters no save room (which then picks a door itself); a title demo that
        /// entered by it takes the first door of any room into its room.
        /// </summary>
        private static void Unlink(Door door)
        {
            foreach (Room room in roomgraph.rooms)
            {
                foreach (StateContainer state in room.statelist.states)
                    state.state.FX1list.list.RemoveAll(fx => fx.fromdoor == door);
                foreach (SaveRoom save in room.saverooms.saves)
                    if (save.indoor == door)
                        save.indoor = null;
            }
            foreach (Demo.DemoRoomDataCollection demos in roomgraph.titleDemos.demoRoomData.demoRoomDataCollectionList)
                foreach (Demo.DemoRoomData demo in demos.demoRoomDataList)
                    if (demo.Door == door)
                        demo.Door = DoorInto(demo.Room, new List<Door>());
        }

        /// <summary>
        /// The first door of any room that leads into the room, other than the doors given; null when none.
        /// </summary>
        private static Door DoorInto(Room room, List<Door> doors)
        {
            return roomgraph.rooms.SelectMany(r => r.doorlist.doors).FirstOrDefault(d => d.toroom == room && !doors.Exists(x => x == d));
        }

        /// <summary>
        /// Whether removing the doors would leave a title demo with no door into its room; the log names the demos.
        /// </summary>
        private static bool Strands(string name, List<Door> doors)
        {
            // This matches demos entering by a removed door that have no other door into their
            // room. The removed doors are left out of the search.
            List<string> demos = DemosWhere(demo => doors.Exists(x => x == demo.Door) && DoorInto(demo.Room, doors) == null).ToList();
            if (demos.Count > 0)
                Logger.error("Could not remove " + name + "; no other door leads into the room of " + string.Join(", ", demos) + ".");
            return demos.Count > 0;
        }

        /// <summary>
        /// Whether other rooms' doors or title demos lead into the room, which then can't be removed; the log names them.
        /// </summary>
        private static bool LedInto(Room room)
        {
            // A room's doors into itself don't block its removal.
            List<string> into = roomgraph.rooms.Where(r => r != room && r.doorlist.doors.Exists(d => d.toroom == room)).Select(r => "doors of " + r.name)
                .Concat(DemosWhere(demo => demo.Room == room)).ToList();
            if (into.Count > 0)
                Logger.error("Could not remove " + room.name + "; these lead into it: " + string.Join(", ", into) + ".");
            return into.Count > 0;
        }

        /// <summary>
        /// The title demos that match, named for the log.
        /// </summary>
        private static IEnumerable<string> DemosWhere(Func<Demo.DemoRoomData, bool> match)
        {
            List<Demo.DemoRoomDataCollection> collections = roomgraph.titleDemos.demoRoomData.demoRoomDataCollectionList;
            for (int i = 0; i < collections.Count; i++)
                for (int j = 0; j < collections[i].demoRoomDataList.Count; j++)
                    if (match(collections[i].demoRoomDataList[j]))
                        yield return "title demo #" + j + " of collection #" + i;
        }

        private static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                // Nodes come in pre-order: each parent before its children.
                yield return node;
                foreach (TreeNode child in AllNodes(node.Nodes))
                    yield return child;
            }
        }

        /// <summary>
        /// Rebuilds the tree after an edit, keeping open nodes open, and selects the node of select.
        /// </summary>
        private void RebuildTree(object select)
        {
            // Open nodes are remembered by their model objects, which outlive RefreshTree and are
            // compared by reference.
            List<object> open = AllNodes(treeRooms.Nodes).Where(n => n.IsExpanded).Select(n => n.Tag).ToList();
            RefreshTree();
            foreach (TreeNode node in AllNodes(treeRooms.Nodes).ToList())
            {
                if (open.Exists(tag => tag == node.Tag))
                    node.Expand();
                if (node.Tag == select)
                    treeRooms.SelectedNode = node;
            }
            // When select is not found, the selection and the grid are left empty.
            gridProperties.SelectedObject = treeRooms.SelectedNode == null ? null : treeRooms.SelectedNode.Tag;
        }

        /// <summary>
        /// Rooms and the elements of lists show their own names.
        /// </summary>
        private static void RenameNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                // State nodes keep "State i" or "Default State", which come from their place and
                // not from ToString. List group nodes keep their fixed labels.
                if ((node.Parent == null || ListOf(node.Parent.Tag) != null) && !(node.Tag is StateContainer) && node.Text != node.Tag.ToString())
                    node.Text = node.Tag.ToString();
                RenameNodes(node.Nodes);
            }
        }

        private void HexToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HEX = hexToolStripMenuItem.Checked;
            gridProperties.Refresh();
            RenameNodes(treeRooms.Nodes);
        }

        private void MusicEditorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The editor works on roomgraph's own collections: what it saves is what To XML and To ROM write.
            Open("Could not open the music editor.", () =>
            {
                Forms.MusicEditor editor = new Forms.MusicEditor();
                editor.initData(roomgraph.musicCollections);
                editor.Show();
            });
        }

        private void ImportMusicToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The form asks for the MusicXML file when it loads and adds the new collection to roomgraph's list.
            Open("Could not import the music.", () =>
            {
                Forms.ImportMusicForm import = new Forms.ImportMusicForm();
                import.initData(roomgraph.musicCollections);
                import.ShowDialog();
            });
        }

        private void ExitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void TitleDemosToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The editor changes roomgraph.titleDemos in place: To XML and To ROM write what it leaves.
            Open("Could not open the title demos editor.", () => new Forms.TitleDemosEditor(roomgraph.titleDemos).ShowDialog(this));
        }
    }
}
