/*
 * Holds one 6-byte PLM entry: a type word, x and y bytes and an argument word. It converts between
 * ROM, XML, a default entry and copies. The type setter ties scrolldata to the type. An entry of
 * type 0xB703 owns a PLMScrollData whose address replaces arg when written to ROM, and leaving
 * that type drops it. isItem and isDoor classify the entry by scanning ROM code reached through
 * the type word.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Linq;
using System;

namespace SuperMetroidAutoRepointTool
{
    public class PLM : ROMObject
    {

        /// <summary>
        /// Entries of this type carry scroll data in place of a plain argument.
        /// </summary>
        private const ushort scrollType = 0xB703;
        private ushort _type;
        public PLMScrollData scrolldata;

        [CategoryAttribute("Type"), Description("Type ID of the PLM."), TypeConverter(typeof(TypeConverterHex))]
        public ushort type
        {
            get
            {
                return _type;
            }
            set
            {
                // Setting the same value does nothing, so an existing scrolldata is kept.
                if (_type == value)
                    return;

                // Leaving the scroll type discards scrolldata. Entering it creates an empty
                // PLMScrollData and clears arg, since ROM output then takes the argument word from
                // scrolldata's address.
                if (_type == scrollType)
                    scrolldata = null;
                else if (value == scrollType)
                {
                    scrolldata = new PLMScrollData();
                    arg = 0;
                }

                _type = value;
            }
        }

        [CategoryAttribute("Location"), Description("X Location of the PLM."), TypeConverter(typeof(TypeConverterHex))]
        public byte x { get; set; }
        [CategoryAttribute("Location"), Description("Y Location of the PLM."), TypeConverter(typeof(TypeConverterHex))]
        public byte y { get; set; }
        [CategoryAttribute("Misc"), Description("Special Argument for the PLM."), TypeConverter(typeof(TypeConverterHex))]
        public ushort arg { get; set; }

        //constructor
        public PLM(ROM rom, Address address)
            : base(address)
        {
            // type is set before arg because the setter zeroes arg for type 0xB703. The arg read
            // next replaces that zero.
            type = rom.ReadShort(address, 0);
            x = rom.ReadByte(address, 2);
            y = rom.ReadByte(address, 3);
            arg = rom.ReadShort(address, 4);
            // For the scroll type, arg is used as a pointer, and the scroll data read there
            // replaces the empty one the setter made.
            if (type == scrollType)
            {
                scrolldata = new PLMScrollData(rom, new Address(arg, 0x8F));
            }
        }

        public PLM(XmlElement node)
            : base(0x8F)
        {
            // Children are applied in document order, so ScrollData must follow type. Otherwise
            // setting type 0xB703 afterwards would swap the parsed scroll data for an empty one.
            // GetXML writes type first.
            foreach (XmlElement n in node.ChildNodes)
            {
                switch (n.Name)
                {
                    case "type": type = Convert.ToUInt16(n.InnerText, 16); break;
                    case "x": x = Convert.ToByte(n.InnerText, 16); break;
                    case "y": y = Convert.ToByte(n.InnerText, 16); break;
                    case "arg": arg = Convert.ToUInt16(n.InnerText, 16); break;
                    case "ScrollData": scrolldata = new PLMScrollData(n); break;
                }
            }
        }

        /// <summary>
        /// Copying type first lets the setter run before arg and scrolldata overwrite what it
        /// created. scrolldata gets its own copy.
        /// </summary>
        public PLM(PLM copyData) : base(copyData.address)
        {
            type = copyData.type;
            x = copyData.x;
            y = copyData.y;
            arg = copyData.arg;
            scrolldata = copyData.scrolldata == null ? null : new PLMScrollData(copyData.scrolldata);
        }

        //populates PLM with demonstration data
        public PLM()
            : base(0x8F)
        {
            // 0xB63B is not the scroll type, so the setter leaves scrolldata null.
            type = 0xB63B;
            x = 0x00;
            y = 0x00;
            arg = 0x8000;
            scrolldata = null;
        }

        public override bool Equals(Object o)
        {
            if (o == null)
                return false;
            if (!(o is PLM))
                return false;

            PLM plm = (PLM)o;
            // arg is compared even for scroll entries. scrolldata matches when both are null, or
            // when both exist and are Equal.
            return
                type == plm.type &&
                x == plm.x &&
                y == plm.y &&
                arg == plm.arg &&
                (scrolldata == null && plm.scrolldata == null || (scrolldata != null && plm.scrolldata != null) && scrolldata.Equals(plm.scrolldata));
        }

        public override string ToString()
        {
            // MainForm.HEX chooses between a hex and a decimal type label.
            if (MainForm.HEX)
                return string.Format("Type 0x{0:X4}", type);
            return string.Format("Type {0}", type);
        }

        public override ushort GetROMsize()
            { return 0x06; }

        public override void GetROMdata(byte[] data, ushort index)
        {
            ROM.ShortToArray(data, index, type);
            ROM.ByteToArray(data, (ushort)(index + 2), x);
            ROM.ByteToArray(data, (ushort)(index + 3), y);
            // With scroll data present, its address is written as the argument word and arg is
            // ignored.
            if (scrolldata == null)
            {
                ROM.ShortToArray(data, (ushort)(index + 4), arg);
            }
            else
            {
                ROM.ShortAddressToArray(data, (ushort)(index + 4), scrolldata.address);
            }
        }

        public override XmlElement GetXML(XmlDocument doc)
        {
            XmlElement plmnode = doc.CreateElement("PLM");
            XmlElement node = doc.CreateElement("type");
            node.InnerText = string.Format("{0:X4}", type);
            plmnode.AppendChild(node);
            node = doc.CreateElement("x");
            node.InnerText = string.Format("{0:X2}", x);
            plmnode.AppendChild(node);
            node = doc.CreateElement("y");
            node.InnerText = string.Format("{0:X2}", y);
            plmnode.AppendChild(node);
            // Scroll entries leave out arg, because ROM output uses scrolldata's address. The XML
            // constructor then keeps the zero the setter gave arg.
            if (type != scrollType)
            {
                node = doc.CreateElement("arg");
                node.InnerText = string.Format("{0:X4}", arg);
                plmnode.AppendChild(node);
            }
            if (scrolldata != null)
                plmnode.AppendChild(scrolldata.GetXML(doc));
            return plmnode;
        }

        public override void OpenMenu(ContextMenuStrip menu)
        {
            ToolStripItem add = Enumerable.First<ToolStripItem>(menu.Items.Find("btnAdd", false));
            add.Visible = true;
            add.Text = "Add PLM";
            Enumerable.First<ToolStripItem>(menu.Items.Find("btnCopy", false)).Visible = true;
            Enumerable.First<ToolStripItem>(menu.Items.Find("btnPaste", false)).Visible = true;
            ToolStripItem remove = Enumerable.First<ToolStripItem>(menu.Items.Find("btnRemove", false));
            remove.Visible = true;
            remove.Text = "Remove PLM";
            ToolStripItem moveup = Enumerable.First<ToolStripItem>(menu.Items.Find("btnMoveUp", false));
            moveup.Visible = true;
            moveup.Enabled = true;
            ToolStripItem movedown = Enumerable.First<ToolStripItem>(menu.Items.Find("btnMoveDown", false));
            movedown.Visible = true;
            movedown.Enabled = true;
        }

        public bool isItem(ROM rom)
        {
            // The type word doubles as an address, given 0x84 as the second argument. If that
            // address is not Valid, the entry is not an item.
            Address plmset = new Address(type, 0x84);
            if (!plmset.Valid())
                return false;
            // The word at offset 2 there points to the code that is scanned.
            Address code = new Address(rom.ReadShort(plmset, 0x02), 0x84);
            short offset = 0;
            // Checks at most five words. 0x887C means item. Other values only set how far to move:
            // 0xC for 0x8764, 4 for 0x8A24, 0x8A2E and anything below 0x8000, and 2 otherwise.
            for (int i = 0; i <= 4; i++)
            {
                ushort opcode = rom.ReadShort(code, offset);
                if (opcode == 0x8764)
                    offset += 0xC;
                else if (opcode == 0x887C)
                    return true;
                else if (opcode == 0x8A24 || opcode == 0x8A2E)
                    offset += 0x4;
                else if (opcode < 0x8000)
                    offset += 0x4;
                else offset += 0x2;
            }
            return false;
        }

        /// <summary>
        /// Same scan as isItem with its own rules: 0x8A72 within five steps means door. 0x8A24 and
        /// values below 0x8000 advance 4, and anything else advances 2, so 0x8764 and 0x8A2E move
        /// only 2 here.
        /// </summary>
        public bool isDoor(ROM rom)
        {
            Address plmset = new Address(type, 0x84);
            if (!plmset.Valid())
                return false;
            Address code = new Address(rom.ReadShort(plmset, 0x02), 0x84);
            short offset = 0;
            for (int i = 0; i <= 4; i++)
            {
                ushort opcode = rom.ReadShort(code, offset);
                if (opcode == 0x8A24)
                    offset += 0x4;
                else if (opcode == 0x8A72)
                    return true;
                else if (opcode < 0x8000)
                    offset += 0x4;
                else offset += 0x2;
            }
            return false;
        }

    }
}
