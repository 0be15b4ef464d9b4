/*
 * Holds the FX1 records of one list in order and converts the whole list between ROM bytes, XML
 * and copies, handing each record to FX1Data. Records are read and written back to back, 16 bytes
 * apart. An empty list is stored as the single word 0xFFFF. When the inherited duplicate field is
 * not 0xFF, GetXML writes only that value and no records.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Linq;
using System;

namespace SuperMetroidAutoRepointTool
{
    public class FX1List : ROMObject
    {

        /// <summary>
        /// The order here is the order written back to ROM and XML.
        /// </summary>
        public List<FX1Data> list = new List<FX1Data>();

        //constructor
        public FX1List(ROM rom, Address address)
            : base(address)
        {
            FX1Data fx1set;
            short offset = 0;
            // A first word of 0xFFFF marks an empty list, and nothing is read.
            if (rom.ReadShort(address, 0) != 0xFFFF)
                do
                {
                    // Each record sits 0x10 bytes after the previous one. For example, the third
                    // is read at the list address plus 0x20.
                    fx1set = new FX1Data(rom, new Address((ushort)(address.GetShortAddressSNES() + offset), 0x83));
                    list.Add(fx1set);
                    // The loop stops after a record whose door address is not Valid or equals
                    // 0xFFFF. That record is still added, so it ends the list.
                    offset += 0x10;
                }
                while (fx1set.fromdooraddress.Valid() && fx1set.fromdooraddress.GetShortAddressSNES() != 0xFFFF);
        }

        public FX1List(XmlElement node)
            : base(0x83)
        {
            // The duplicate value is read in hex, and any child records are still parsed.
            if (node.HasAttribute("duplicate"))
                duplicate = Convert.ToByte(node.GetAttribute("duplicate"), 16);
            foreach (XmlElement n in node.ChildNodes)
                list.Add(new FX1Data(n));
        }

        //copy constructor
        public FX1List(FX1List copyData)
            : base(copyData.address)
        {
            foreach (FX1Data item in copyData.list)
                list.Add(new FX1Data(item));
            duplicate = copyData.duplicate;
        }

        /// <summary>
        /// A new list starts with one default FX1 record.
        /// </summary>
        public FX1List()
            : base(0x83)
        {
            list.Add(new FX1Data());
        }

        public override bool Equals(Object o)
        {
            if (o == null)
                return false;
            if (!(o is FX1List))
                return false;

            FX1List fx1list = (FX1List)o;
            // Lists match when they hold the same number of records and each pair is Equal in
            // order.
            return list.SequenceEqual(fx1list.list);
        }

        public override ushort GetROMsize()
        {
            ushort size = 0;
            foreach (FX1Data item in list)
                size += item.GetROMsize();
            // The result is never below 2, so an empty list has room for its 0xFFFF word. Three
            // records give 0x30, none give 2.
            return Math.Max((ushort)2, size);
        }

        public override void GetROMdata(byte[] data, ushort index)
        {
            // An empty list writes 0xFFFF, which the ROM constructor reads back as no records.
            // Otherwise records are written back to back with nothing appended.
            if (list.Count == 0)
            {
                data[index] = 0xFF;
                data[index + 1] = 0xFF;
                return;
            }
            ushort subindex = index;
            foreach (FX1Data item in list)
            {
                item.GetROMdata(data, subindex);
                subindex += item.GetROMsize();
            }
        }

        public override XmlElement GetXML(XmlDocument doc)
        {
            XmlElement fx1listnode = doc.CreateElement("FX1s");
            if (duplicate != 0xFF)
            {
                fx1listnode.SetAttribute("duplicate", string.Format("{0:X2}", duplicate));
                return fx1listnode;
            }
            foreach (FX1Data item in list)
                fx1listnode.AppendChild(item.GetXML(doc));
            return fx1listnode;
        }

        /// <summary>
        /// For the list node, only add and paste are shown. Copy, remove and both move buttons are
        /// hidden, and the move buttons are also disabled.
        /// </summary>
        public override void OpenMenu(ContextMenuStrip menu)
        {
            ToolStripItem add = menu.Items.Find("btnAdd", false).First<ToolStripItem>();
            add.Visible = true;
            add.Text = "Add FX1";
            menu.Items.Find("btnCopy", false).First<ToolStripItem>().Visible = false;
            menu.Items.Find("btnPaste", false).First<ToolStripItem>().Visible = true;
            menu.Items.Find("btnRemove", false).First<ToolStripItem>().Visible = false;
            ToolStripItem moveup = menu.Items.Find("btnMoveUp", false).First<ToolStripItem>();
            moveup.Visible = false;
            moveup.Enabled = false;
            ToolStripItem movedown = menu.Items.Find("btnMoveDown", false).First<ToolStripItem>();
            movedown.Visible = false;
            movedown.Enabled = false;
        }
    }
}
