/*
 * Models two fixed-layout ROM records: RoomState, the 26-byte state header of a room, and
 * SaveRoom, the 14-byte save-station entry. Each can be built from ROM bytes at an address, from
 * an XML element, as a copy of another instance, or with default values. GetROMdata writes a
 * record back at the same offsets the ROM constructor reads, and GetXML writes an element that the
 * XML constructor parses again. RoomState turns its 16-bit pointers into full addresses by pairing
 * them with fixed banks and loads the pointed-to sub-objects. SaveRoom fills in its entrance door
 * when needed by searching MainForm.roomgraph, so a room graph must be loaded before it is written
 * out.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace SuperMetroidAutoRepointTool
{
    /// <summary>
    /// ExpandableObjectConverter lets a property grid expand a RoomState in place to show its
    /// attributed properties.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(ExpandableObjectConverter))]
    public class RoomState : ROMObject
    {
        /// <summary>
        /// Byte at offset 0x3, which comes right after the three-byte level data pointer.
        /// </summary>
        [Category("Graphics")]
        [Description("Graphic Set ID to use.")]
        [TypeConverter(typeof(TypeConverterHex))]
        public byte GFXset { get; set; }

        /// <summary>
        /// 16-bit value at offset 0x4, written to XML as four hex digits.
        /// </summary>
        [Category("Music")]
        [Description("Music Set and Track to play.")]
        [TypeConverter(typeof(TypeConverterHex))]
        public ushort music { get; set; }

        /// <summary>
        /// Public fields are not shown in a property grid the way the attributed properties are;
        /// each of these sub-objects reads and writes its own data, and this record keeps only
        /// their addresses.
        /// </summary>
        public LevelData leveldata;
        /// <summary>
        /// Pointer at offset 0x6, read as a short with bank 0x83.
        /// </summary>
        public FX1List FX1list;
        /// <summary>
        /// Pointer at offset 0x8, read with bank 0xA1.
        /// </summary>
        public EnemyList enemylist;
        /// <summary>
        /// Pointer at offset 0xA, read with bank 0xB4.
        /// </summary>
        public EnemyTypes enemytypes;
        [Category("Graphics")]
        [Description("Bitflag for the layer scrolls.")]
        [TypeConverter(typeof(TypeConverterHex))]
        public ushort layer2scroll { get; set; }

        /// <summary>
        /// Pointer at offset 0xE in bank 0x8F; GetROMdata may write a constant in this slot instead
        /// of the pointer.
        /// </summary>
        public ScrollData scrolldata;
        [Category("Unused")]
        [Description("Unused room variable.")]
        [TypeConverter(typeof(TypeConverterHex))]
        public ushort roomvar { get; set; }

        [Category("Code")]
        [Description("Code pointer that generally runs FX2.")]
        [TypeConverter(typeof(TypeConverterAddress<UInt16>))]
        public Address FX2 { get; set; }

        /// <summary>
        /// Pointer at offset 0x14 in bank 0x8F.
        /// </summary>
        public PLMlist plmlist;
        [Category("Graphics")]
        [Description("Pointer to background data.")]
        [TypeConverter(typeof(TypeConverterAddress<UInt16>))]
        public Address BGdata { get; set; }

        [Category("Code")]
        [Description("Code pointer for Layer 1/2 initialization.")]
        [TypeConverter(typeof(TypeConverterAddress<UInt16>))]
        public Address layer1_2 { get; set; }

        /// <summary>
        /// Reads the header at address field by field, adding each field's offset to the base
        /// address. Short pointers only hold the low 16 bits, so each one is paired with the bank
        /// its data lives in. Width and height give the room size that the scroll data and level
        /// data are read with.
        /// </summary>
        public RoomState(ROM rom, Address address, byte width, byte height)
            : base(address)
        {
            this.GFXset = rom.ReadByte(address, 0x3);
            this.music = rom.ReadShort(address, 0x4);
            this.FX1list = new FX1List(rom, new Address(rom.ReadShort(address, 0x6), 0x83));
            this.enemylist = new EnemyList(rom, new Address(rom.ReadShort(address, 0x8), 0xA1));
            this.enemytypes = new EnemyTypes(rom, new Address(rom.ReadShort(address, 0xA), 0xB4));
            this.layer2scroll = rom.ReadShort(address, 0xC);
            // Scroll data is sized from the room's width and height, so the same dimensions must
            // be passed here as for the level data.
            this.scrolldata = new ScrollData(rom, new Address(rom.ReadShort(address, 0xE), 0x8F), width, height);
            this.roomvar = rom.ReadShort(address, 0x10);
            this.FX2 = new Address(rom.ReadShort(address, 0x12), 0x8F);
            this.plmlist = new PLMlist(rom, new Address(rom.ReadShort(address, 0x14), 0x8F));
            this.BGdata = new Address(rom.ReadShort(address, 0x16), 0x8F);
            // BGdata has to be set before the level data is loaded below, because the level data
            // constructor is passed !BGdata.Valid() as a flag.
            this.layer1_2 = new Address(rom.ReadShort(address, 0x18), 0x8F);

            //load the level data
            this.leveldata = new LevelData(rom, new Address(rom.ReadLong(address, 0x0)), width, height, !BGdata.Valid());
        }

        /// <summary>
        /// Builds a state from its XML element, matching child elements by name. Unknown names are
        /// skipped, and a missing element leaves its field at null or zero. Hex values are parsed
        /// with Convert, which throws on text that is not hex or does not fit the target type.
        /// </summary>
        public RoomState(XmlElement node) : base(0x8F)
        {
            foreach (XmlElement element in node.ChildNodes)
            {
                switch (element.Name)
                {
                    // These element names must match the names that the sub-objects' own GetXML
                    // methods produce, or the data is silently skipped.
                    case "LevelData":
                        this.leveldata = new LevelData(element);
                        break;
                    case "GFXset":
                        this.GFXset = Convert.ToByte(element.InnerText, 16);
                        break;
                    case "music":
                        this.music = Convert.ToUInt16(element.InnerText, 16);
                        break;
                    case "FX1s":
                        this.FX1list = new FX1List(element);
                        break;
                    case "Enemies":
                        this.enemylist = new EnemyList(element);
                        break;
                    case "EnemyTypes":
                        this.enemytypes = new EnemyTypes(element);
                        break;
                    case "layer2scroll":
                        this.layer2scroll = Convert.ToUInt16(element.InnerText, 16);
                        break;
                    case "ScrollData":
                        this.scrolldata = new ScrollData(element);
                        break;
                    case "roomvar":
                        this.roomvar = Convert.ToUInt16(element.InnerText, 16);
                        break;
                    case "FX2":
                        // XML holds only the 16-bit part of the pointer, so the 0x8F bank is
                        // restored here; the same holds for BGdata and layer1_2.
                        this.FX2 = new Address(Convert.ToUInt16(element.InnerText, 16), 0x8F);
                        break;
                    case "PLMs":
                        this.plmlist = new PLMlist(element);
                        break;
                    case "BGdata":
                        this.BGdata = new Address(Convert.ToUInt16(element.InnerText, 16), 0x8F);
                        break;
                    case "layer1_2":
                        this.layer1_2 = new Address(Convert.ToUInt16(element.InnerText, 16), 0x8F);
                        break;
                }
            }
        }
        /// <summary>
        /// Deep copy: each sub-object and each address is rebuilt through its copy constructor, so
        /// changing the copy does not touch copyData's lists or addresses.
        /// </summary>
        public RoomState(RoomState copyData) : base(copyData.address)
        {
            this.leveldata = new LevelData(copyData.leveldata);
            this.GFXset = copyData.GFXset;
            this.music = copyData.music;
            this.FX1list = new FX1List(copyData.FX1list);
            this.enemylist = new EnemyList(copyData.enemylist);
            this.enemytypes = new EnemyTypes(copyData.enemytypes);
            this.layer2scroll = copyData.layer2scroll;
            this.scrolldata = new ScrollData(copyData.scrolldata);
            this.roomvar = copyData.roomvar;
            this.FX2 = new Address(copyData.FX2);
            this.plmlist = new PLMlist(copyData.plmlist);
            this.BGdata = new Address(copyData.BGdata);
            this.layer1_2 = new Address(copyData.layer1_2);
        }
        /// <summary>
        /// Blank state for a new room: 1x1 level and scroll data, empty lists, and FX2 and BGdata
        /// at offset zero of bank 0x8F.
        /// </summary>
        public RoomState() : base(0x8F)
        {
            this.leveldata = new LevelData(1, 1);
            this.GFXset = 0x00;
            this.music = 0x0000;
            this.FX1list = new FX1List();
            this.enemylist = new EnemyList();
            this.enemytypes = new EnemyTypes();
            this.layer2scroll = 0x0000;
            this.scrolldata = new ScrollData(1, 1);
            this.roomvar = 0x0000;
            this.FX2 = new Address(0x8F0000);
            this.plmlist = new PLMlist();
            this.BGdata = new Address(0x8F0000);
            this.layer1_2 = new Address(0x91D3, 0x8F);
        }

        /// <summary>
        /// Equality compares content only; the record's own address is not part of the comparison.
        /// </summary>
        public override bool Equals(Object o)
        {
            if(o == null)
            {
                return false;
            }

            if (!(o is RoomState))
            {
                return false;
            }
            RoomState other = (RoomState)o;

            // Evaluation stops at the first field that differs. Every sub-object on this side is
            // dereferenced, so all of them must be non-null, including for a state loaded from
            // XML.
            return
                this.leveldata.Equals(other.leveldata) &&
                this.GFXset == other.GFXset &&
                this.music == other.music &&
                this.FX1list.Equals(other.FX1list) &&
                this.enemylist.Equals(other.enemylist) &&
                this.enemytypes.Equals(other.enemytypes) &&
                this.layer2scroll == other.layer2scroll &&
                this.scrolldata.Equals(other.scrolldata) &&
                this.roomvar == other.roomvar &&
                this.FX2.Equals(other.FX2) &&
                this.plmlist.Equals(other.plmlist) &&
                this.BGdata.Equals(other.BGdata) &&
                this.layer1_2.Equals(other.layer1_2);
        }
        /// <summary>
        /// Writes the 26-byte header at data[index] in the same layout the ROM constructor reads.
        /// Sub-objects add only their current address, not their contents, so their addresses need
        /// to be final before this runs.
        /// </summary>
        public override void GetROMdata(byte[] data, ushort index)
        {
            // A three-byte long pointer at offset 0x0; GFXset then takes offset 0x3.
            ROM.LongAddressToArray(data, index, this.leveldata.address);
            ROM.ByteToArray(data, (UInt16)(index + 0x3), this.GFXset);
            ROM.ShortToArray(data, (UInt16)(index + 0x4), this.music);
            ROM.ShortAddressToArray(data, (UInt16)(index + 0x6), this.FX1list.address);
            ROM.ShortAddressToArray(data, (UInt16)(index + 0x8), this.enemylist.address);
            ROM.ShortAddressToArray(data, (UInt16)(index + 0xA), this.enemytypes.address);
            ROM.ShortToArray(data, (UInt16)(index + 0xC), this.layer2scroll);

            // 0xFFFF marks "no constant", and in that case the pointer is written. Otherwise the
            // constant goes into the pointer slot itself: for example, dataconst 0x0000 writes 00
            // 00 at offset 0xE.
            if (this.scrolldata.dataconst == 0xFFFF)   //if there's a const value for this, place that instead
            {
                ROM.ShortAddressToArray(data, (UInt16)(index + 0xE), this.scrolldata.address);
            }
            else
            {
                ROM.ShortToArray(data, (UInt16)(index + 0xE), this.scrolldata.dataconst);
            }

            ROM.ShortToArray(data, (UInt16)(index + 0x10), this.roomvar);
            ROM.ShortAddressToArray(data, (UInt16)(index + 0x12), this.FX2);
            ROM.ShortAddressToArray(data, (UInt16)(index + 0x14), this.plmlist.address);
            ROM.ShortAddressToArray(data, (UInt16)(index + 0x16), this.BGdata);
            ROM.ShortAddressToArray(data, (UInt16)(index + 0x18), this.layer1_2);

        }

        /// <summary>
        /// The last field is two bytes at offset 0x18, so the record ends at 0x18 + 2 = 0x1A = 26.
        /// </summary>
        public override UInt16 GetROMsize ()
        {
            return 26;
        }

        /// <summary>
        /// Builds a "State" element with children in record order. Sub-objects add their own
        /// elements; the three code and background pointers are stored as unchecked 16-bit SNES
        /// addresses, and the XML constructor adds the bank back.
        /// </summary>
        public override System.Xml.XmlElement GetXML(System.Xml.XmlDocument doc)
        {
            XmlElement node = doc.CreateElement("State");

            node.AppendChild(this.leveldata.GetXML(doc));

            XmlElement element;
            element = doc.CreateElement("GFXset");
            element.InnerText = String.Format("{0:X2}", this.GFXset);
            node.AppendChild(element);

            element = doc.CreateElement("music");
            element.InnerText = String.Format("{0:X4}", this.music);
            node.AppendChild(element);

            node.AppendChild(this.FX1list.GetXML(doc));
            node.AppendChild(this.enemylist.GetXML(doc));
            node.AppendChild(this.enemytypes.GetXML(doc));

            element = doc.CreateElement("layer2scroll");
            element.InnerText = String.Format("{0:X4}", this.layer2scroll);
            node.AppendChild(element);

            node.AppendChild(this.scrolldata.GetXML(doc));

            element = doc.CreateElement("roomvar");
            element.InnerText = String.Format("{0:X4}", this.roomvar);
            node.AppendChild(element);

            element = doc.CreateElement("FX2");
            element.InnerText = String.Format("{0:X4}", this.FX2.GetShortAddressSNESUnchecked());
            node.AppendChild(element);

            node.AppendChild(this.plmlist.GetXML(doc));

            element = doc.CreateElement("BGdata");
            element.InnerText = String.Format("{0:X4}", this.BGdata.GetShortAddressSNESUnchecked());
            node.AppendChild(element);

            element = doc.CreateElement("layer1_2");
            element.InnerText = String.Format("{0:X4}", this.layer1_2.GetShortAddressSNESUnchecked());
            node.AppendChild(element);

            return node;
        }

        /// <summary>
        /// Scroll data needs both the old and new size to remap its entries, while level data is
        /// only given the new size.
        /// </summary>
        public void ResizeRoom(byte oldx, byte oldy, byte newx, byte newy)
        {
            this.scrolldata.ResizeRoom(oldx, oldy, newx, newy);
            this.leveldata.ResizeRoom(newx, newy);
        }
        /// <summary>
        /// The level data address is used as the state's display label.
        /// </summary>
        public override string ToString()
        {
            return leveldata.address.ToString();
        }
        /// <summary>
        /// Empty, so the context menu is left as it was when a state is selected.
        /// </summary>
        public override void OpenMenu(ContextMenuStrip menu)
        {
        }
    }

    /// <summary>
    /// Save-station record of seven 16-bit fields. The room and entrance door are kept as raw
    /// addresses after a ROM load, or as area/room/door indexes after an XML load.
    /// </summary>
    public class SaveRoom : ROMObject
    {
        [Category("ID")]
        [Description("Save Index for the area. Each Save must have a unique area+index combination.")]
        [TypeConverter(typeof(TypeConverterHex))]
        public byte saveindex { get; set; }
        /// <summary>
        /// Door pointer from offset 2 in bank 0x83; the ROM constructor stores only this and leaves
        /// indoor null.
        /// </summary>
        public Address indooraddress;
        /// <summary>
        /// Index of the entrance door within its source room's door list, taken from the XML
        /// doorindex attribute.
        /// </summary>
        public byte indoorindex;
        /// <summary>
        /// Null means "pick any door", which GetROMdata and GetXML fill in through getAnyIndoor
        /// before writing.
        /// </summary>
        [Category("Misc")]
        [Description("The door used to load the room. Usually any door to the room works. Setting to 'None' will automatically select a door.")]
        [TypeConverter(typeof(TypeConverterDoor))]
        public Door indoor { get; set; }    //determines the entrance vector of the door (used when entering a save room)
        [Category("Misc")]
        [Description("Unused variable.")]
        [TypeConverter(typeof(TypeConverterHex))]
        public ushort unused { get; set; }

        /// <summary>
        /// Room pointer from offset 0 in bank 0x8F; Equals compares it when thisroom is not set.
        /// </summary>
        public Address thisroomaddress;
        public Room thisroom;
        [Category("Location")]
        [Description("Screen X that the save room will load in.")]
        [TypeConverter(typeof(TypeConverterHex))]
        public ushort screenx { get; set; }
        [Category("Location")]
        [Description("Screen Y that the save room will load in.")]
        [TypeConverter(typeof(TypeConverterHex))]
        public ushort screeny { get; set; }
        [Category("Location")]
        [Description("X position of Samus will load in the save room.")]
        [TypeConverter(typeof(TypeConverterHex))]
        public ushort samusx { get; set; }
        [Category("Location")]
        [Description("Y position of Samus will load in the save room.")]
        [TypeConverter(typeof(TypeConverterHex))]
        public ushort samusy { get; set; }

        //the rooms it is in
        public byte inroomarea = 0xFF;
        /// <summary>
        /// Stays 0xFF unless an XML "indoor" element gives the room area and index.
        /// </summary>
        public byte inroomindex = 0xFF;
        

        /// <summary>
        /// Reads the seven fields in ROM order. Samus Y comes before X (offset 10, then 12), and
        /// saveindex is not part of the record, so it stays 0.
        /// </summary>
        public SaveRoom(ROM rom, Address address) : base(address)
        {
            indoor = null;
            this.indooraddress = new Address(rom.ReadShort(address, 2), 0x83);
            this.thisroomaddress = new Address(rom.ReadShort(address, 0), 0x8F);
            this.unused = rom.ReadShort(address, 4);
            this.screenx = rom.ReadShort(address, 6);
            this.screeny = rom.ReadShort(address, 8);
            this.samusy = rom.ReadShort(address, 10);
            this.samusx = rom.ReadShort(address, 12);
        }
        /// <summary>
        /// Fields follow the XML child names; unknown names are skipped, and the door is recorded
        /// only as three indexes, so indoor stays null.
        /// </summary>
        public SaveRoom(XmlElement node) : base(0x80)
        {
            indoor = null;
            foreach (XmlElement element in node.ChildNodes)
            {
                switch(element.Name)
                {
                    case "saveindex":
                        this.saveindex = Convert.ToByte(element.InnerText, 16);
                        break;
                    // The three attributes name the source room by area and index, plus the door's
                    // position in that room's door list, which is the same triple GetXML writes.
                    case "indoor":
                        this.inroomarea = Convert.ToByte(element.GetAttribute("roomarea"), 16);
                        this.inroomindex = Convert.ToByte(element.GetAttribute("roomindex"), 16);
                        this.indoorindex = Convert.ToByte(element.GetAttribute("doorindex"), 16);
                        break;
                    case "unused":
                        this.unused = Convert.ToUInt16(element.InnerText, 16);
                        break;
                    case "screenx":
                        this.screenx = Convert.ToUInt16(element.InnerText, 16);
                        break;
                    case "screeny":
                        this.screeny = Convert.ToUInt16(element.InnerText, 16);
                        break;
                    case "samusx":
                        this.samusx = Convert.ToUInt16(element.InnerText, 16);
                        break;
                    case "samusy":
                        this.samusy = Convert.ToUInt16(element.InnerText, 16);
                        break;
                }
            }
        }
        /// <summary>
        /// Shallow copy: indoor and thisroom are shared references. The raw address fields and XML
        /// indexes are not copied, so they keep their defaults (null and 0xFF).
        /// </summary>
        public SaveRoom(SaveRoom copyData) : base(copyData.address)
        {
            this.saveindex = copyData.saveindex;
            this.indoor = copyData.indoor;
            this.thisroom = copyData.thisroom;
            this.unused = copyData.unused;
            this.screenx = copyData.screenx;
            this.screeny = copyData.screeny;
            this.samusx = copyData.samusx;
            this.samusy = copyData.samusy;
        }
        /// <summary>
        /// New save for room, with indoor set to the first door found that leads into room. It goes
        /// through each door leading out of room and, in the room that door leads to, looks for a
        /// door whose toroom equals room. For example, if A has a door to B and B has a door back
        /// to A, B's door becomes the indoor of a save in A. If no such door exists, indoor stays
        /// null and is chosen later.
        /// </summary>
        public SaveRoom(Room room) : base(0x80)
        {
            this.saveindex = 0x00;
            this.indoor = null;
            bool found = false;
            foreach(Door d in room.doorlist.doors)
            {
                foreach(Door d2 in d.toroom.doorlist.doors)
                {
                    if(d2.toroom.Equals(room))
                    {
                        this.indoor = d2;
                        found = true;
                        break;
                    }
                }
                // The inner break only leaves the inner loop, so this stops the outer loop once a
                // match is found.
                if (found == true)
                    break;
            }
            this.thisroom = room;
            this.unused = 0x0000;
            this.screenx = 0x0000;
            this.screeny = 0x0000;
            this.samusx = 0xFF20;
            this.samusy = 0x0098;
        }

        /// <summary>
        /// The room is compared by reference when thisroom is set, and by raw address only when
        /// both sides lack a room object. The entrance door is not compared.
        /// </summary>
        public override bool Equals(Object o)
        {
            if(o == null)
            {
                return false;
            }

            if (!(o is SaveRoom))
            {
                return false;
            }
            SaveRoom other = (SaveRoom)o;

            if (this.thisroom == null)
            {

                if (other.thisroom != null)
                    return false;

                if (this.thisroomaddress == null)
                {
                    if (other.thisroomaddress != null)
                        return false;
                }
                else if(!this.thisroomaddress.Equals(other.thisroomaddress))
                {
                    return false;
                }
            }
            else if(!Object.ReferenceEquals(this.thisroom, other.thisroom))
            {
                return false;
            }

            return
                this.saveindex == other.saveindex &&
                this.unused == other.unused &&
                this.screenx == other.screenx &&
                this.screeny == other.screeny &&
                this.samusx == other.samusx &&
                this.samusy == other.samusy;
        }
        /// <summary>
        /// MainForm.HEX picks the number format: saveindex 10 shows as "Save 0x0A" in hex mode and
        /// "Save 10" otherwise.
        /// </summary>
        public override string ToString()
        {
            if(MainForm.HEX == true)
            {
                return string.Format("Save 0x{0:X2}", saveindex);
            }
            else
            {
                return string.Format("Save {0}", saveindex);
            }
        }
        /// <summary>
        /// Seven 2-byte fields at offsets 0 to 12 give 14 bytes.
        /// </summary>
        public override UInt16 GetROMsize()
        {
            return 14;
        }
        /// <summary>
        /// Goes through every room in MainForm.roomgraph in list order and returns the first
        /// non-elevator door whose target is this exact room object (compared by reference).
        /// Returns null when no such door exists, for example when thisroom is null.
        /// </summary>
        Door getAnyIndoor()
        {
            foreach (Room room in MainForm.roomgraph.rooms)
            {
                foreach (Door door in room.doorlist.doors)
                {
                    if (door.elevator == false)
                    {
                        if (Object.ReferenceEquals(door.toroom, this.thisroom))
                        {
                            return door;
                        }
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// First fills in indoor, so writing can change the object. thisroom and indoor must both
        /// be non-null when their addresses are read, and the ROM constructor sets neither of them.
        /// </summary>
        public override void GetROMdata(byte[] data, ushort index)
        {
            if(this.indoor == null)
            {
                this.indoor = getAnyIndoor();
            }
            ROM.ShortAddressToArray(data, index, this.thisroom.address);
            ROM.ShortAddressToArray(data, (UInt16)(index + 2), this.indoor.address);
            ROM.ShortToArray(data, (UInt16)(index + 4), this.unused);
            ROM.ShortToArray(data, (UInt16)(index + 6), this.screenx);
            ROM.ShortToArray(data, (UInt16)(index + 8), this.screeny);
            // Samus Y goes before X, matching the order the ROM constructor reads.
            ROM.ShortToArray(data, (UInt16)(index + 10), this.samusy);
            ROM.ShortToArray(data, (UInt16)(index + 12), this.samusx);
        }

        /// <summary>
        /// Like GetROMdata, this sets indoor if it is null. The door is written by reference to its
        /// source room and its position found by reference in that room's door list, because
        /// indexes are what the XML constructor reads back.
        /// </summary>
        public override System.Xml.XmlElement GetXML(System.Xml.XmlDocument doc)
        {
            if (this.indoor == null)
            {
                this.indoor = getAnyIndoor();
            }
            System.Xml.XmlElement node = doc.CreateElement("SaveRoom");
            System.Xml.XmlElement element;

            element = doc.CreateElement("saveindex"); element.InnerText = String.Format("{0:X2}", this.saveindex); node.AppendChild(element);
            element = doc.CreateElement("indoor");
            element.SetAttribute("roomarea", String.Format("{0:X2}", indoor.fromroom.area));
            element.SetAttribute("roomindex", String.Format("{0:X2}", indoor.fromroom.index));
            element.SetAttribute("doorindex", String.Format("{0:X2}", indoor.fromroom.doorlist.doors
                .FindIndex(delegate(Door d) {return Object.ReferenceEquals(d, indoor);})));
            node.AppendChild(element);

            element = doc.CreateElement("unused");
            element.InnerText = string.Format("{0:X4}", this.unused);
            node.AppendChild(element);

            element = doc.CreateElement("unused");
            element.InnerText = string.Format("{0:X4}", this.unused);
            node.AppendChild(element);

            element = doc.CreateElement("screenx");
            element.InnerText = string.Format("{0:X4}", this.screenx);
            node.AppendChild(element);

            element = doc.CreateElement("screeny");
            element.InnerText = string.Format("{0:X4}", this.screeny);
            node.AppendChild(element);

            element = doc.CreateElement("samusx");
            element.InnerText = string.Format("{0:X4}", this.samusx);
            node.AppendChild(element);

            element = doc.CreateElement("samusy");
            element.InnerText = string.Format("{0:X4}", this.samusy);
            node.AppendChild(element);
            
            return node;
        }


        /// <summary>
        /// Looks up the shared context-menu items by name and sets them up for a save. Add, copy,
        /// paste and remove are shown, and the add and remove labels are changed. Move up and move
        /// down are hidden. First() throws if an item with that name is missing from the menu.
        /// </summary>
        public override void OpenMenu(ContextMenuStrip menu)
        {
            var btnAdd = menu.Items.Find("btnAdd", false).First();
            btnAdd.Visible = true;
            btnAdd.Text = "Add Save";

            var btnCopy = menu.Items.Find("btnCopy", false).First();
            btnCopy.Visible = true;

            var btnPaste = menu.Items.Find("btnPaste", false).First();
            btnPaste.Visible = true;

            var btnRemove = menu.Items.Find("btnRemove", false).First();
            btnRemove.Visible = true;
            btnRemove.Text = "Remove Save";


            var btnUp = menu.Items.Find("btnMoveUp", false).First();
            btnUp.Visible = false;

            var btnDown = menu.Items.Find("btnMoveDown", false).First();
            btnDown.Visible = false;
        }
    }
}
