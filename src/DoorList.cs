/*
 * Keeps an ordered list of door pointers. The ROM constructor reads 16-bit pointers one after
 * another until it meets an invalid address or 0xFFFF, and it builds a Door from each pointer. The
 * XML and copy constructors build Doors from child elements or from another list instead. Export
 * writes each door's own address as a 16-bit pointer, followed by padzero zero bytes.
 */
#region Using Directives

using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Linq;

#endregion

namespace SuperMetroidAutoRepointTool
{
    public class DoorList: ROMObject
    {
        public List<Door> doors = new List<Door>();
        /// <summary>
        /// Number of zero bytes appended after the pointers on export. It counts toward GetROMsize
        /// and is ignored by Equals.
        /// </summary>
        public byte padzero;

        public DoorList(ROM rom, Address address) : base(address)
        {
            Address a = null;
            short offset = 0;
            a = new Address(rom.ReadShort(address, offset), 0x83);
            // The stopping entry is neither added nor counted, so doors holds only real pointers.
            while (a.Valid() && a.GetShortAddressSNES() != 0xFFFF)
            {
                doors.Add(new Door(rom, a));
                offset += 2;
                a = new Address(rom.ReadShort(address, offset), 0x83);
            }
        }

        public DoorList(XmlElement node) : base(0x8F)
        {
            foreach (XmlElement childNode in node.ChildNodes)
                doors.Add(new Door(childNode));
        }

        /// <summary>
        /// Builds a new Door from each source door, so adding or removing entries in the copy
        /// leaves the source list unchanged.
        /// </summary>
        public DoorList(DoorList copyData) : base(copyData.address) 
        {
            foreach (Door d in copyData.doors)
                doors.Add(new Door(d));
            this.padzero = copyData.padzero;
        }

        public DoorList() : base(0x8F) { }

        public override bool Equals(object o)
        {
            if (o == null)
                return false;
            if (!(o is DoorList))
                return false;
            DoorList l = (DoorList)o;
            // Only the door sequence is compared; address and padzero play no part.
            return this.doors.SequenceEqual(l.doors);
        }

        public override ushort GetROMsize()
        {
            // Two bytes per door plus the padding. For example, 3 doors and padzero 1 give 7
            // bytes.
            return (ushort)(this.doors.Count * 2 + this.padzero);
        }

        public override void GetROMdata(byte[] data, ushort index)
        {
            ushort offset = index;
            foreach (Door d in this.doors)
            {
                ROM.ShortAddressToArray(data, offset, d.address);
                offset += 2;
            }
            for (int i = 0; i < this.padzero; i++)
            {
                ROM.ByteToArray(data, offset, 0);
                offset++;
            }
        }

        public override XmlElement GetXML(XmlDocument doc)
        {
            XmlElement result = doc.CreateElement("Doors");
            foreach (Door d in this.doors)
                result.AppendChild(d.GetXML(doc));
            return result;
        }

        /// <summary>
        /// Sets up the shared context menu for a door list: only Add, labelled for doors, and Paste
        /// are shown. First throws InvalidOperationException if a named item is absent from the
        /// menu.
        /// </summary>
        public override void OpenMenu(ContextMenuStrip menu)
        {
            ToolStripItem addDoor = menu.Items.Find("btnAdd", false).First();
            addDoor.Visible = true;
            addDoor.Text = "Add Door";
            ToolStripItem copyDoor = menu.Items.Find("btnCopy", false).First();
            copyDoor.Visible = false;
            ToolStripItem pasteDoor = menu.Items.Find("btnPaste", false).First();
            pasteDoor.Visible = true;
            ToolStripItem removeDoor = menu.Items.Find("btnRemove", false).First();
            removeDoor.Visible = false;
            ToolStripItem moveUpDoor = menu.Items.Find("btnMoveUp", false).First();
            moveUpDoor.Visible = false;
            moveUpDoor.Enabled = false;
            ToolStripItem moveDownDoor = menu.Items.Find("btnMoveDown", false).First();
            moveDownDoor.Visible = false;
            moveDownDoor.Enabled = false;
        }
    }
}
