using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml;
using SuperMetroidAutoRepointTool;
using SuperMetroidAutoRepointTool.Demo;
using Xunit;

public class TreeTests
{
    // Two rooms: A (1x1) with two PLMs and a door to B (2x1), whose FX1, save room and title demo point at that door; B has a door back.
    private static RoomGraph SmallGraph(out Room a, out Room b, out Door door, out DemoRoomData demo)
    {
        // Built without its constructor, so only the fields set here hold values.
        RoomGraph graph = (RoomGraph)FormatterServices.GetUninitializedObject(typeof(RoomGraph));
        a = new Room() { name = "A" };
        b = new Room() { name = "B", index = 1, width = 2 };
        // B's states are resized after its width is set, so its scroll data matches 2x1.
        b.ResizeRoom(1, 1);
        door = new Door() { fromroom = a, toroom = b };
        a.doorlist.doors.Add(door);
        a.statelist.states[0].state.plmlist.PLMs.AddRange(new[] { new PLM() { type = 1 }, new PLM() { type = 2 } });
        b.statelist.states[0].state.FX1list.list.Insert(0, new FX1Data() { fromdoor = door }); // before the default FX1
        b.saverooms.saves.Add(new SaveRoom(b) { indoor = door });
        b.doorlist.doors.Add(new Door() { fromroom = b, toroom = a });
        demo = new DemoRoomData() { Room = b, Door = door };
        graph.rooms = new List<Room> { a, b };
        graph.titleDemos = (TitleDemos)FormatterServices.GetUninitializedObject(typeof(TitleDemos));
        graph.titleDemos.demoRoomData = new DemoRoomDataCollectionList();
        graph.titleDemos.demoRoomData.demoRoomDataCollectionList.Add(new DemoRoomDataCollection() { demoRoomDataList = { demo } });
        return graph;
    }

    // Right-click on the node of tag, then the menu item; false when the menu did not open.
    private static bool Click(MainForm form, object tag, ToolStripMenuItem item)
    {
        // Tags are matched by reference.
        form.treeRooms.SelectedNode = Nodes(form.treeRooms.Nodes).First(n => n.Tag == tag);
        CancelEventArgs opening = new CancelEventArgs();
        // The Opening handler is called directly; it cancels when the node has no menu, and then
        // nothing is clicked.
        form.ContextMenu_Opening(form.contextMenu, opening);
        if (!opening.Cancel)
            item.PerformClick();
        return !opening.Cancel;
    }

    private static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
    {
        // Every node, each before its children.
        return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));
    }

    [Fact]
    public void ContextMenuEditsReachRoomGraph()
    {
        using (MainForm form = new MainForm())
        {
            MainForm.roomgraph = SmallGraph(out Room a, out Room b, out Door door, out DemoRoomData demo);
            form.Show();
            form.RefreshTree();
            // The first room node's first child holds its doors.
            Assert.Equal(new[] { "Door to B" }, form.treeRooms.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));

            // Add a room: a new name and a free index; add a door: it belongs to its room.
            Click(form, a, form.btnAdd);
            // The new room is put first in the list.
            Room added = MainForm.roomgraph.rooms[0];
            Assert.Equal(3, MainForm.roomgraph.rooms.Count);
            Assert.Equal("NEW ROOM 1", added.name);
            // 0 and 1 are taken by A and B.
            Assert.Equal(2, added.index);
            Assert.Same(added, form.treeRooms.SelectedNode.Tag);
            Click(form, a.doorlist, form.btnAdd);
            Assert.Equal(2, a.doorlist.doors.Count);
            Assert.Same(a, a.doorlist.doors[1].fromroom);
            // A new door leads back into its own room.
            Assert.Same(a, a.doorlist.doors[1].toroom);

            // Copy A's default state, paste into B: a second state before B's default, resized to B's 2x1.
            StateContainer source = a.statelist.states[0];
            Click(form, source, form.btnCopy);
            Assert.False(Click(form, b.statelist, form.btnPaste)); // the state list has no menu
            // Pasting onto a state puts the copy before it.
            Click(form, b.statelist.states[0], form.btnPaste);
            Assert.Equal(2, b.statelist.states.Count);
            StateContainer pasted = b.statelist.states[0];
            Assert.NotSame(source.state.plmlist, pasted.state.plmlist);
            Assert.Equal(2, pasted.state.plmlist.PLMs.Count);
            Assert.Equal(0xE612, pasted.condition.testcode.GetShortAddressSNES());
            Assert.Equal(2, pasted.state.scrolldata.data.Length);

            // The default state stays last: its Remove is disabled and does nothing; nothing moves below it.
            Click(form, b.statelist.states[1], form.btnRemove);
            // This would put the pasted state below the default.
            Click(form, pasted, form.btnMoveDown);
            Assert.Same(pasted, b.statelist.states[0]);

            // Move a PLM up, in the pasted state only.
            PLM second = pasted.state.plmlist.PLMs[1];
            Click(form, second, form.btnMoveUp);
            Assert.Equal(new ushort[] { 2, 1 }, pasted.state.plmlist.PLMs.Select(p => p.type));
            // A's own list is unchanged, so the paste copied the PLMs.
            Assert.Equal(new ushort[] { 1, 2 }, source.state.plmlist.PLMs.Select(p => p.type));
            Assert.Equal("PLMs", form.treeRooms.SelectedNode.Parent.Text);

            // Remove the door to B: B's FX1 for it goes, its save room picks another door, its demo takes the other door into B.
            a.doorlist.doors[1].toroom = b;
            Click(form, door, form.btnRemove);
            Assert.DoesNotContain(a.doorlist.doors, d => d == door); // Equals compares contents: the other door now reads the same
            Assert.Equal(new[] { "Default FX1" }, b.statelist.states[1].state.FX1list.list.Select(f => f.ToString()));
            Assert.Null(b.saverooms.saves[0].indoor);
            Assert.Same(a.doorlist.doors[0], form.treeRooms.SelectedNode.Tag);
            Assert.Same(a.doorlist.doors[0], demo.Door);

            // B stays while A's door and the demo lead into it; a new FX1 goes before the default FX1, which stays last.
            Click(form, b, form.btnRemove);
            Assert.Contains(b, MainForm.roomgraph.rooms);
            Assert.Contains("Could not remove B; these lead into it: doors of A, title demo #0 of collection #0.", form.Controls.Find("txtLog", true)[0].Text);
            FX1List fx1 = b.statelist.states[1].state.FX1list;
            // The FX1 for the removed door is gone, so the default is first here.
            FX1Data defaultFX1 = fx1.list[0];
            // The new FX1 is added at the head; neither move may leave the default anywhere but
            // last.
            Click(form, fx1, form.btnAdd);
            Click(form, fx1.list[0], form.btnMoveDown);
            Click(form, defaultFX1, form.btnMoveUp);
            Assert.Same(defaultFX1, fx1.list[1]);

            // A wider room resizes its states; a rename shows in the room's and the doors' nodes.
            source.state.scrolldata.data[0] = 5;
            form.gridProperties.SelectedObject = a;
            a.width = 3;
            a.name = "C";
            // Writing fields directly raises no grid event, so the handler is called by hand.
            form.GridProperties_PropertyValueChanged(form.gridProperties, new PropertyValueChangedEventArgs(form.gridProperties.SelectedGridItem, a.width));
            Assert.Equal(new byte[] { 5, 0, 0 }, source.state.scrolldata.data);
            Assert.Contains(Nodes(form.treeRooms.Nodes), n => n.Text == "Door to C");

            // A new tree (From XML, From ROM) leaves nothing of the old graph in the grid.
            form.RefreshTree();
            Assert.Null(form.gridProperties.SelectedObject);
        }
    }

    [Fact]
    public void RemovedDoorsLeaveTitleDemosAnotherDoorIntoTheirRoomOrAreRefused()
    {
        using (MainForm form = new MainForm())
        {
            MainForm.roomgraph = SmallGraph(out Room a, out Room b, out Door door, out DemoRoomData demo);
            Room c = new Room() { name = "C", index = 2 };
            Door fromC = new Door() { fromroom = c, toroom = b };
            c.doorlist.doors.Add(fromC);
            MainForm.roomgraph.rooms.Add(c);
            form.Show();
            form.RefreshTree();

            // B's own door leads to A, which has no other door into B: the demo takes C's door.
            Click(form, door, form.btnRemove);
            Assert.Same(fromC, demo.Door);

            // C's door, alone or with room C, is the last door into B: refused, the log names the demo.
            Click(form, fromC, form.btnRemove);
            Click(form, c, form.btnRemove);
            Assert.Same(fromC, c.doorlist.doors.Single());
            Assert.Contains(c, MainForm.roomgraph.rooms);
            Assert.Contains("Could not remove C; no other door leads into the room of title demo #0 of collection #0.", form.Controls.Find("txtLog", true)[0].Text);
        }
    }

    [Fact]
    public void ToXMLWritesEditedAndPastedStatesWhoseListsEqualAnotherStates()
    {
        string dir = TestProject.Make();
        using (MainForm form = new MainForm())
        {
            form.Show();
            // The config points at the temp project, so From XML and To XML read and write there.
            MainForm.config = new SMARTConfig { Projectdir = dir };
            MainForm.config.projectConfig = new ProjectConfig(dir);
            form.FromXMLToolStripMenuItem_Click(null, null);
            // A copy of LANDING SITE's state before it: read back, the default state's lists equal the copy's.
            StateContainer state = MainForm.roomgraph.rooms.First(r => r.name == "LANDING SITE").statelist.states[0];
            int plms = state.state.plmlist.PLMs.Count;
            Click(form, state, form.btnCopy);
            // Pasting a state onto itself puts a copy before it, so the original moves to index 1.
            Click(form, state, form.btnPaste);
            form.ToXMLToolStripMenuItem_Click(null, null);
            form.FromXMLToolStripMenuItem_Click(null, null);

            // A PLM added to the default state, which is then pasted into SAVE ROOM, comes back in both rooms.
            state = MainForm.roomgraph.rooms.First(r => r.name == "LANDING SITE").statelist.states[1];
            Click(form, state.state.plmlist, form.btnAdd);
            Click(form, state, form.btnCopy);
            Click(form, MainForm.roomgraph.rooms.First(r => r.name == "SAVE ROOM").statelist.states[0], form.btnPaste);
            form.ToXMLToolStripMenuItem_Click(null, null);
            form.FromXMLToolStripMenuItem_Click(null, null);
            Assert.Equal(plms + 1, MainForm.roomgraph.rooms.First(r => r.name == "LANDING SITE").statelist.states[1].state.plmlist.PLMs.Count);
            Assert.Equal(plms + 1, MainForm.roomgraph.rooms.First(r => r.name == "SAVE ROOM").statelist.states[0].state.plmlist.PLMs.Count);
            Assert.DoesNotContain("Could not", form.Controls.Find("txtLog", true)[0].Text);

            // A wider room widens every state, those marked as duplicates too.
            Room room = MainForm.roomgraph.rooms.First(r => r.name == "LANDING SITE");
            form.gridProperties.SelectedObject = room;
            room.width++;
            form.GridProperties_PropertyValueChanged(form.gridProperties, new PropertyValueChangedEventArgs(form.gridProperties.SelectedGridItem, room.width));
            form.ToXMLToolStripMenuItem_Click(null, null);
            form.FromXMLToolStripMenuItem_Click(null, null);
            room = MainForm.roomgraph.rooms.First(r => r.name == "LANDING SITE");
            // Width is written in hex without padding.
            Assert.All(room.statelist.states, s => Assert.Equal(((byte)room.width).ToString("X"), s.state.leveldata.GetXML(new XmlDocument()).GetAttribute("Width")));
            Assert.All(room.statelist.states, s => Assert.Equal(room.width * room.height, s.state.scrolldata.data.Length));

            // Read back where the rooms don't fit (logged): the door ASM has no address yet; Add Save still finds a door in.
            MainForm.config.projectConfig.roomspace = new Interval<Address>();
            MainForm.consoleout = true; // logs the warning in place of its message box, and leaves the tree
            form.FromXMLToolStripMenuItem_Click(null, null);
            MainForm.consoleout = false;
            // The tree is rebuilt because the console-mode read leaves it as it was.
            form.RefreshTree();
            room = MainForm.roomgraph.rooms.First(r => r.name == "LANDING SITE");
            Click(form, room.saverooms, form.btnAdd);
            Assert.NotNull(room.saverooms.saves.Single().indoor);
        }
        Directory.Delete(dir, true);
    }

    // The context that a PropertyGrid gives a converter: the object and the property.
    private class Context : ITypeDescriptorContext
    {
        public Context(object instance, string name)
        {
            Instance = instance;
            PropertyDescriptor = TypeDescriptor.GetProperties(instance)[name];
        }
        public object Instance { get; }
        public PropertyDescriptor PropertyDescriptor { get; }
        /// <summary>
        /// Only Instance and PropertyDescriptor are filled; the other members are stubs.
        /// </summary>
        public IContainer Container => null;
        public object GetService(Type serviceType) => null;
        public bool OnComponentChanging() => true;
        public void OnComponentChanged() { }
    }

    private static void Refused(object owner, string name, string text)
    {
        Context context = new Context(owner, name);
        // Any exception type counts as a refusal.
        Assert.ThrowsAny<Exception>(() => context.PropertyDescriptor.Converter.ConvertFromString(context, text));
    }

    [Fact]
    public void HexPropertiesReadBackWhatTheyShow()
    {
        Room room = new Room() { x = 200, width = 10 };
        Door door = new Door();
        StateContainer state = new StateContainer();
        // Hex is shown with 0x and upper case, unpadded; decimal as plain digits.
        var cases = new (object owner, string name, string hex, string dec)[]
        {
            (room, "x", "0xC8", "200"), (room, "width", "0xA", "10"), (door, "distance", "0x8000", "32768"),
            (state.state, "layer1_2", "0x91D3", "37331"),
        };
        bool hex = MainForm.HEX;
        try
        {
            foreach (bool mode in new[] { true, false })
            {
                MainForm.HEX = mode;
                foreach (var c in cases)
                {
                    Context context = new Context(c.owner, c.name);
                    TypeConverter converter = context.PropertyDescriptor.Converter;
                    object value = context.PropertyDescriptor.GetValue(c.owner);
                    string shown = converter.ConvertToString(context, value);
                    Assert.Equal(mode ? c.hex : c.dec, shown);
                    // What is shown must parse back to the same value in both modes.
                    Assert.Equal(value, converter.ConvertFromString(context, shown));
                }
                Refused(room, "x", "0xZZ");
                // 0x1C8 is 456, which x does not take; width likewise refuses 0x10, which is 16.
                Refused(room, "x", "0x1C8");
                Refused(room, "width", "0x10");
            }
            MainForm.HEX = false;
            // Without the 0x prefix in decimal mode, C8 is not a number.
            Refused(room, "x", "C8");
        }
        finally
        {
            // HEX is static; it is restored for other tests.
            MainForm.HEX = hex;
        }
    }
}
