/*
 * Holds one 16-byte FX1 record and moves it between raw ROM bytes, an XML element, a default set
 * of values and a copy of another record. The ROM constructor and GetROMdata use the same field
 * offsets, 0 through 15. GetXML writes the same element and attribute names that the XML
 * constructor reads back. The trigger door is kept two ways. fromdoor is a Door object, which
 * ToString, GetROMdata and GetXML rely on. fromdooraddress and the room and door indices are raw
 * values that the constructors fill while leaving fromdoor null.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Linq;
using System;

namespace SuperMetroidAutoRepointTool
{

    public class FX1Data : ROMObject
    {

        /// <summary>
        /// Door pointer taken from the first word of the ROM record. It is only copied and compared
        /// here. GetROMdata never writes it back and takes the door word from fromdoor instead.
        /// </summary>
        public Address fromdooraddress;
        /// <summary>
        /// Area, room index and door index parsed in hex from a non-default XML element. Otherwise
        /// the area stays 0 and both indices stay 0xFF.
        /// </summary>
        public byte fromroomarea;
        public byte fromroomindex = 0xFF;
        public byte fromdoorindex = 0xFF;

        /// <summary>
        /// When this is null the record counts as the default FX1. ToString then says so,
        /// GetROMdata writes 0x0000 as its door word, and GetXML marks it with a default attribute.
        /// </summary>
        [CategoryAttribute("Trigger"), Description("The door to enter from to trigger this FX1."), TypeConverter(typeof(TypeConverterDoor))]
        public Door fromdoor { get; set; }
        [CategoryAttribute("Liquid"), Description("Height to start liquids at."), TypeConverter(typeof(TypeConverterHex))]
        public ushort surfacestart { get; set; }
        [CategoryAttribute("Liquid"), Description("Height to move the liquid to."), TypeConverter(typeof(TypeConverterHex))]
        public ushort surfacenew { get; set; }
        [CategoryAttribute("Liquid"), Description("Speed to move the liquid."), TypeConverter(typeof(TypeConverterHex))]
        public ushort surfacespeed { get; set; }
        [CategoryAttribute("Liquid"), Description("Delay before moving the liquid."), TypeConverter(typeof(TypeConverterHex))]
        public byte surfacedelay { get; set; }
        [CategoryAttribute("Type"), Description("Type of the FX1."), TypeConverter(typeof(TypeConverterHex))]
        public byte type { get; set; }
        [CategoryAttribute("Transparency"), Description("First transparency property. Also known at Flags A."), TypeConverter(typeof(TypeConverterHex))]
        public byte transparency1_A { get; set; }
        [CategoryAttribute("Transparency"), Description("Second transparency property. Also known as Flags B."), TypeConverter(typeof(TypeConverterHex))]
        public byte transparency2_B { get; set; }
        [CategoryAttribute("Bitflags"), Description("Bitflag for liquid properties. Also known as Flags C."), TypeConverter(typeof(TypeConverterHex))]
        public byte liquidflags_C { get; set; }
        [CategoryAttribute("Bitflags"), Description("Bitflag for pallete properties."), TypeConverter(typeof(TypeConverterHex))]
        public byte paletteflags { get; set; }
        [CategoryAttribute("Bitflags"), Description("Bitflags for animation properties."), TypeConverter(typeof(TypeConverterHex))]
        public byte animationflags { get; set; }
        [CategoryAttribute("Transparency"), Description("Color to blend the Layer 3 effect with."), TypeConverter(typeof(TypeConverterHex))]
        public byte paletteblend { get; set; }

        //constructor
        public FX1Data(ROM rom, Address address)
            : base(address)
        {
            // Only the raw pointer is read below, so nothing in this class links the record to a
            // Door object.
            fromdoor = null;
            // The first word is the door pointer, and every later field follows at a fixed offset.
            // GetROMdata writes to the same offsets.
            fromdooraddress = new Address(rom.ReadShort(address, 0), 0x83);
            surfacestart = rom.ReadShort(address, 2);
            surfacenew = rom.ReadShort(address, 4);
            surfacespeed = rom.ReadShort(address, 6);
            // Bytes 8 to 15 are single bytes after four words, so a record is 4×2 + 8 = 16 bytes,
            // matching GetROMsize.
            surfacedelay = rom.ReadByte(address, 8);
            type = rom.ReadByte(address, 9);
            transparency1_A = rom.ReadByte(address, 10);
            transparency2_B = rom.ReadByte(address, 11);
            liquidflags_C = rom.ReadByte(address, 12);
            paletteflags = rom.ReadByte(address, 13);
            animationflags = rom.ReadByte(address, 14);
            paletteblend = rom.ReadByte(address, 15);
        }

        public FX1Data(XmlElement node)
            : base(0x83)
        {
            fromdoor = null;
            // Every child must be an element, since foreach casts each node to XmlElement. Element
            // names not listed in the switch are ignored.
            foreach (XmlElement n in node.ChildNodes)
            {
                // These attributes belong to the parent node, so each pass through the loop sets
                // the same values. With no child elements they are never read, which leaves
                // fromdooraddress null.
                if (node.HasAttribute("default"))
                    fromdooraddress = new Address(0, 0x83);
                else
                {
                    // The three attributes are parsed as hex bytes, matching the X2 format GetXML
                    // writes them in.
                    fromroomarea = Convert.ToByte(node.GetAttribute("roomarea"), 16);
                    fromroomindex = Convert.ToByte(node.GetAttribute("roomindex"), 16);
                    fromdoorindex = Convert.ToByte(node.GetAttribute("fromdoor"), 16);
                }
                switch (n.Name)
                {
                    // Values are hex without a prefix. Convert throws on text that is not hex or
                    // that does not fit the field's width, such as "100" for a byte.
                    case "surfacestart": surfacestart = Convert.ToUInt16(n.InnerText, 16); break;
                    case "surfacenew": surfacenew = Convert.ToUInt16(n.InnerText, 16); break;
                    case "surfacespeed": surfacespeed = Convert.ToUInt16(n.InnerText, 16); break;
                    case "surfacedelay": surfacedelay = Convert.ToByte(n.InnerText, 16); break;
                    case "type": type = Convert.ToByte(n.InnerText, 16); break;
                    case "transparency1_A": transparency1_A = Convert.ToByte(n.InnerText, 16); break;
                    case "transparency2_B": transparency2_B = Convert.ToByte(n.InnerText, 16); break;
                    case "liquidflags_C": liquidflags_C = Convert.ToByte(n.InnerText, 16); break;
                    case "paletteflags": paletteflags = Convert.ToByte(n.InnerText, 16); break;
                    case "animationflags": animationflags = Convert.ToByte(n.InnerText, 16); break;
                    case "paletteblend": paletteblend = Convert.ToByte(n.InnerText, 16); break;
                }
            }
        }

        /// <summary>
        /// Default record: no door, surfacestart and surfacenew at 0xFFFF, both transparency bytes
        /// at 0x02, and every other field zero.
        /// </summary>
        public FX1Data()
            : base(0x83)
        {
            fromdoor = null;
            surfacestart = 0xFFFF;
            surfacenew = 0xFFFF;
            surfacespeed = 0x0000;
            surfacedelay = 0x00;
            type = 0x00;
            transparency1_A = 0x02;
            transparency2_B = 0x02;
            liquidflags_C = 0x00;
            paletteflags = 0x00;
            animationflags = 0x00;
            paletteblend = 0x00;

        }

        /// <summary>
        /// fromdooraddress gets its own Address through the Address copy constructor, while
        /// fromdoor is shared with the source record.
        /// </summary>
        public FX1Data(FX1Data copyData) : base(copyData.address)
        {
            fromdooraddress = copyData.fromdooraddress == null ? null : new Address(copyData.fromdooraddress);
            fromroomarea = copyData.fromroomarea;
            fromroomindex = copyData.fromroomindex;
            fromdoorindex = copyData.fromdoorindex;
            fromdoor = copyData.fromdoor;
            surfacestart = copyData.surfacestart;
            surfacenew = copyData.surfacenew;
            surfacespeed = copyData.surfacespeed;
            surfacedelay = copyData.surfacedelay;
            type = copyData.type;
            transparency1_A = copyData.transparency1_A;
            transparency2_B = copyData.transparency2_B;
            liquidflags_C = copyData.liquidflags_C;
            paletteflags = copyData.paletteflags;
            animationflags = copyData.animationflags;
            paletteblend = copyData.paletteblend;
        }

        /// <summary>
        /// Two records match when their trigger doors match and all eleven liquid, type,
        /// transparency, flag and blend fields are equal.
        /// </summary>
        public override bool Equals(Object o)
        {
            if (o == null)
                return false;
            if (!(o is FX1Data))
                return false;

            FX1Data fx1 = (FX1Data)o;
            // Doors match in one of two ways. Either both fromdoor values are null and the raw
            // fields agree: the addresses are both null or Equal, and area, room index and door
            // index are the same. Or this fromdoor is non-null and Equals the other's.
            return (((fromdoor == null && fx1.fromdoor == null && ((fromdooraddress != null && fromdooraddress.Equals(fx1.fromdooraddress)) || (fromdooraddress == null && fx1.fromdooraddress == null)) && fromroomarea == fx1.fromroomarea && fromroomindex == fx1.fromroomindex && fromdoorindex == fx1.fromdoorindex) ||
                    (fromdoor != null && fromdoor.Equals(fx1.fromdoor))) &&
                surfacestart == fx1.surfacestart &&
                surfacenew == fx1.surfacenew &&
                surfacespeed == fx1.surfacespeed &&
                surfacedelay == fx1.surfacedelay &&
                type == fx1.type &&
                transparency1_A == fx1.transparency1_A &&
                transparency2_B == fx1.transparency2_B &&
                liquidflags_C == fx1.liquidflags_C &&
                paletteflags == fx1.paletteflags &&
                animationflags == fx1.animationflags &&
                paletteblend == fx1.paletteblend);
        }

        public override string ToString()
        {
            // A record with no door object is labelled as the default one.
            if (fromdoor == null)
                return "Default FX1";
            // The door number is the position of fromdoor in its room's door list, found by
            // IndexOf. IndexOf compares with Equals and gives -1 when no entry matches.
            return "FX1 From " + fromdoor.fromroom.name + " [Door #" + fromdoor.fromroom.doorlist.doors.IndexOf(fromdoor) + "]";
        }

        public override ushort GetROMsize()      
          { return 0x10; }

        /// <summary>
        /// Writes the 16-byte layout the ROM constructor reads, starting at index, so the caller
        /// must leave 0x10 bytes free there.
        /// </summary>
        public override void GetROMdata(byte[] data, ushort index)
        {
            // A default record writes 0x0000 as its door word. Otherwise the door's own address is
            // written as a short pointer.
            if (fromdoor == null)
                ROM.ShortToArray(data, index, 0x0000);
            else ROM.ShortAddressToArray(data, index, fromdoor.address);
            ROM.ShortToArray(data, (ushort)(index + 2), surfacestart);
            ROM.ShortToArray(data, (ushort)(index + 4), surfacenew);
            ROM.ShortToArray(data, (ushort)(index + 6), surfacespeed);
            ROM.ByteToArray(data, (ushort)(index + 8), surfacedelay);
            ROM.ByteToArray(data, (ushort)(index + 9), type);
            ROM.ByteToArray(data, (ushort)(index + 10), transparency1_A);
            ROM.ByteToArray(data, (ushort)(index + 11), transparency2_B);
            ROM.ByteToArray(data, (ushort)(index + 12), liquidflags_C);
            ROM.ByteToArray(data, (ushort)(index + 13), paletteflags);
            ROM.ByteToArray(data, (ushort)(index + 14), animationflags);
            ROM.ByteToArray(data, (ushort)(index + 15), paletteblend);
        }

        public override XmlElement GetXML(XmlDocument doc)
        {
            // Door data goes in attributes on the FX1 element. Each field becomes one child
            // element in hex: four digits for the words and two for the bytes.
            XmlElement fx1node = doc.CreateElement("FX1");
            // With a door, its room's area and index and its place in the door list are stored.
            // Without one, only default="true" is written, which the XML constructor turns into a
            // zero door address.
            if (fromdoor != null)
            {
                fx1node.SetAttribute("roomarea", string.Format("{0:X2}", fromdoor.fromroom.area));
                fx1node.SetAttribute("roomindex", string.Format("{0:X2}", fromdoor.fromroom.index));
                // The index is found by reference, unlike ToString's IndexOf, so it is -1 unless
                // fromdoor is that exact object in the list.
                fx1node.SetAttribute("fromdoor", string.Format("{0:X2}", fromdoor.fromroom.doorlist.doors.FindIndex(x => (object)x == (object)fromdoor)));
            }
            else
                fx1node.SetAttribute("default", "true");
            XmlElement node = doc.CreateElement("surfacestart");
            node.InnerText = string.Format("{0:X4}", surfacestart);
            fx1node.AppendChild(node);
            node = doc.CreateElement("surfacenew");
            node.InnerText = string.Format("{0:X4}", surfacenew);
            fx1node.AppendChild(node);
            node = doc.CreateElement("surfacespeed");
            node.InnerText = string.Format("{0:X4}", surfacespeed);
            fx1node.AppendChild(node);
            node = doc.CreateElement("surfacedelay");
            node.InnerText = string.Format("{0:X2}", surfacedelay);
            fx1node.AppendChild(node);
            node = doc.CreateElement("type");
            node.InnerText = string.Format("{0:X2}", type);
            fx1node.AppendChild(node);
            node = doc.CreateElement("transparency1_A");
            node.InnerText = string.Format("{0:X2}", transparency1_A);
            fx1node.AppendChild(node);
            node = doc.CreateElement("transparency2_B");
            node.InnerText = string.Format("{0:X2}", transparency2_B);
            fx1node.AppendChild(node);
            node = doc.CreateElement("liquidflags_C");
            node.InnerText = string.Format("{0:X2}", liquidflags_C);
            fx1node.AppendChild(node);
            node = doc.CreateElement("paletteflags");
            node.InnerText = string.Format("{0:X2}", paletteflags);
            fx1node.AppendChild(node);
            node = doc.CreateElement("animationflags");
            node.InnerText = string.Format("{0:X2}", animationflags);
            fx1node.AppendChild(node);
            node = doc.CreateElement("paletteblend");
            node.InnerText = string.Format("{0:X2}", paletteblend);
            fx1node.AppendChild(node);
            return fx1node;
        }

        public override void OpenMenu(ContextMenuStrip menu)
        {
            // Buttons are looked up by name among the menu's top-level items only, and First
            // throws if one is missing. A single FX1 shows every button, with add and remove
            // labelled for FX1s and both move buttons enabled.
            ToolStripItem add = menu.Items.Find("btnAdd", false).First<ToolStripItem>();
            add.Visible = true;
            add.Text = "Add FX1";
            menu.Items.Find("btnCopy", false).First<ToolStripItem>().Visible = true;
            menu.Items.Find("btnPaste", false).First<ToolStripItem>().Visible = true;
            ToolStripItem remove = menu.Items.Find("btnRemove", false).First<ToolStripItem>();
            remove.Visible = true;
            remove.Text = "Remove FX1";
            ToolStripItem moveup = menu.Items.Find("btnMoveUp", false).First<ToolStripItem>();
            moveup.Visible = true;
            moveup.Enabled = true;
            ToolStripItem movedown = menu.Items.Find("btnMoveDown", false).First<ToolStripItem>();
            movedown.Visible = true;
            movedown.Enabled = true;
        }
    }
}
