/*
 * Holds the PLM entries of one list and converts them between ROM, XML and copies, handing each
 * entry to PLM. In ROM the list is a run of 6-byte entries closed by a zero word. The ROM
 * constructor reads up to that word, and GetROMsize and GetROMdata add it back. When the inherited
 * duplicate field is not 0xFF, GetXML writes only that value.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Linq;
using System;

namespace SuperMetroidAutoRepointTool
{

    public class PLMlist : ROMObject
    {

        public List<PLM> PLMs = new List<PLM>();

        //constructor
        public PLMlist(ROM rom, Address address)
            : base(address)
        {
            short offset = 0;
            Address ad;
            bool stop = false;

            do
            {
                ad = new Address((ushort)(address.GetShortAddressSNES() + offset), 0x8F);
                // A zero type word ends the list and is not added. A zero at the start gives an
                // empty list. Each entry read moves the address on by 6 bytes.
                stop = (rom.ReadShort(ad, 0) == 0);
                if (!stop)
                {
                    PLMs.Add(new PLM(rom, ad));
                    offset += 0x6;
                }
            }
            while (!stop);

        }

        public PLMlist(XmlElement node)
            : base(0x8F)
        {
            // The duplicate value is read in hex, and any child PLM elements are still parsed.
            if (node.HasAttribute("duplicate"))
                duplicate = Convert.ToByte(node.GetAttribute("duplicate"), 16);
            foreach (XmlElement n in node.ChildNodes)
                PLMs.Add(new PLM(n));
        }

        //copy constructor
        public PLMlist(PLMlist copyData) : base(copyData.address)
        {
            foreach (PLM item in copyData.PLMs)
                PLMs.Add(new PLM(item));
            duplicate = copyData.duplicate;
        }

        //data-less constructor
        public PLMlist()
            : base(0x8F)
        {
        }

        public override bool Equals(Object o)
        {
            if (o == null)
                return false;
            if (!(o is PLMlist))
                return false;

            PLMlist plmlist = (PLMlist)o;
            // Lists match when they have the same count and each pair of entries is Equal in
            // order.
            return PLMs.SequenceEqual(plmlist.PLMs);
        }

        /// <summary>
        /// Each entry adds 6 bytes, plus 2 for the terminator. Three PLMs give 0x14, and an empty
        /// list gives 2.
        /// </summary>
        public override ushort GetROMsize()
        {
            ushort size = 0x00;
            foreach (PLM item in PLMs)
                size += item.GetROMsize();
            size += 0x02; //for 0 terminator
            return size;
        }

        /// <summary>
        /// Writes entries back to back from index in list order, then the zero word, filling
        /// exactly GetROMsize bytes.
        /// </summary>
        public override void GetROMdata(byte[] data, ushort index)
        {
            ushort subindex = index;
            foreach (PLM item in PLMs)
            {
                item.GetROMdata(data, subindex);
                subindex += item.GetROMsize();
            }
            ROM.ShortToArray(data, subindex, 0x0000); //write 0 terminator
        }

        public override XmlElement GetXML(XmlDocument doc)
        {
            XmlElement plmlistnode = doc.CreateElement("PLMs");
            if (duplicate != 0xFF)
            {
                plmlistnode.SetAttribute("duplicate", string.Format("{0:X2}", duplicate));
                return plmlistnode;
            }
            foreach (PLM item in PLMs)
                plmlistnode.AppendChild(item.GetXML(doc));
            return plmlistnode;
        }

        /// <summary>
        /// For the list node, only add and paste are shown. Copy, remove and both move buttons are
        /// hidden, and moving is disabled.
        /// </summary>
        public override void OpenMenu(ContextMenuStrip menu)
        {
            ToolStripItem add = menu.Items.Find("btnAdd", false).First<ToolStripItem>();
            add.Visible = true;
            add.Text = "Add PLM";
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
