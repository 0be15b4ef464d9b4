/*
 * Models one 12-byte door entry, which can be read from ROM, loaded from project XML, copied from
 * another door or created blank, and can be written back as ROM bytes or XML. A destination
 * pointer that fails validation marks the entry as an elevator, which takes no ROM space and saves
 * as an empty Elevator element. Door code pointers other than 0000 and FFFF are parsed into an
 * ASMrom, and parse failures are added to the shared RoomGraph.errorlog once per distinct message.
 * For non-elevator doors, toroom must be assigned before calling ToString, GetROMdata or GetXML,
 * because each of them dereferences it.
 */
using System;
using System.Linq;

using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;

namespace SuperMetroidAutoRepointTool
{
    public class Door : ROMObject
    {
        //Destination
        [Category("Destination"), Description("Room that this door will go to."), TypeConverter(typeof(TypeConverterRoom))]
        public Room toroom { get; set; }
        /// <summary>
        /// Raw destination pointer read in bank 0x8F by the ROM constructor; its validity alone
        /// decides whether the entry is an elevator.
        /// </summary>
        public Address toroomadress;

        //Text Adresses
        public Room fromroom;
        /// <summary>
        /// Bank 0x8F pointer to the door code; it is written out only when doorASM is null.
        /// </summary>
        public Address doorcode;
        /// <summary>
        /// Parsed door code; when it is set, GetROMdata and GetXML use it in place of doorcode.
        /// </summary>
        public ASMrom doorASM;

        [Category("Misc"), Description("Door Type, such as morph or standing door."), TypeConverter(typeof(TypeConverterHex))]
        public byte bitflag { get; set; }
        [Category("Misc"), Description("Direction the door will exit."), TypeConverter(typeof(TypeConverterHex))]
        public byte direction { get; set; }
        [Category("Misc"), Description("Door shell X position in tiles of screen"), TypeConverter(typeof(TypeConverterHex))]
        public Nibble tilex { get; set; }
        [Category("Misc"), Description("Door shell Y position in tiles of screen"), TypeConverter(typeof(TypeConverterHex))]
        public Nibble tiley { get; set; }
        [Category("Destination"), Description("Screen X in the destination room."), TypeConverter(typeof(TypeConverterHex))]
        public byte screenx { get; set; }
        [Category("Destination"), Description("Screen Y in the destination room."), TypeConverter(typeof(TypeConverterHex))]
        public byte screeny { get; set; }
        [Category("Misc"), Description("Distance away from door Samus appears. 0x8000 is default."), TypeConverter(typeof(TypeConverterHex))]
        public UInt16 distance { get; set; }
        [Category("Misc"), Description("Sets if this is an elevator activator instead of a door link.")]
        public bool elevator { get; set; }

        /// <summary>
        /// Destination identified by area and index as read from XML; both stay 0xFF on every other
        /// construction path, and Equals compares them when toroom is null.
        /// </summary>
        public byte toroomarea = 0xFF;
        public byte toroomindex = 0xFF;

        /// <summary>
        /// Reads the record at address: bytes 0-1 destination pointer, 2 bitflag, 3 direction, 4
        /// and 5 tile nibbles, 6 and 7 screen, 8-9 distance, 10-11 door code pointer.
        /// </summary>
        public Door(ROM rom, Address address)
            : base(address)
        {
            toroom = null;
            doorcode = null;
            elevator = false;
            toroomadress = new Address(rom.ReadShort(address, 0), 0x8F);
            if (!toroomadress.Valid())
            {
                elevator = true;
                // An elevator gets the fixed address 0xFFFE in bank 0x83 and returns early, so its
                // remaining fields keep their defaults.
                this.address = new Address(0xFFFE, 0x83);
                return;
            }
            bitflag = rom.ReadByte(address, 2);
            direction = rom.ReadByte(address, 3);
            // For example, a ROM byte of 0x25 gives tilex 5; the dropped 2 is rebuilt from screenx
            // when the door is written.
            tilex = (byte)(rom.ReadByte(address, 4) & 0x0F);
            tiley = (byte)(rom.ReadByte(address, 5) & 0x0F);
            screenx = rom.ReadByte(address, 6);
            screeny = rom.ReadByte(address, 7);
            distance = rom.ReadShort(address, 8);
            doorcode = new Address(rom.ReadShort(address, 10), 0x8F);
            //if asm is valid, parse it
            if (doorcode.Valid())
            {
                // 0000 and FFFF both mean the door has no code, so no parse is attempted.
                if (doorcode.GetShortAddressSNES() != 0x0000 && doorcode.GetShortAddressSNES() != 0xFFFF)
                {
                    try
                    {
                        doorASM = new ASMrom(rom, new Address(doorcode.GetShortAddressSNES(), 0x8F));
                    }
                    catch (ASMParseException e)
                    {
                        doorASM = null;
                        // After a parse failure doorcode is reset to offset 0 in bank 0x8F, so the
                        // door is later saved with a 0000 code pointer.
                        doorcode = new Address(0x8F0000); //reset doorcode
                        if (!RoomGraph.errorlog.Exists(et => { return (e.Message.Equals(et.Message)); }))
                        {
                            RoomGraph.errorlog.Add(e);
                        }
                    }
                    catch (ASMComplexityException e)
                    {
                        // Unlike a parse failure, the original doorcode is kept here. The error is
                        // logged only when the allocator built from the configured room space
                        // reports that address as free.
                        doorASM = null;
                        if (!RoomGraph.errorlog.Exists(et => { return (e.Message.Equals(et.Message)); }))
                        {
                            if (new ROMAllocator(MainForm.config.projectConfig.roomspace).IsFree(doorcode))
                            {
                                RoomGraph.errorlog.Add(e);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts with bank 0x83 and fills fields from hex child elements. Unknown element names
        /// are ignored, missing ones leave defaults, and malformed hex makes Convert throw.
        /// </summary>
        public Door(XmlElement node)
            : base(0x83)
        {
            toroom = null;
            doorcode = null;
            elevator = false;
            if (node.Name.Equals("Elevator"))
            {
                elevator = true;
                address = new Address(0xFFFE, 0x83);
                return;
            }
            foreach (XmlElement element in node.ChildNodes)
            {
                switch (element.Name)
                {
                    // The destination is stored only as area and index here; no Room object is
                    // looked up.
                    case "toroom": toroomarea = Convert.ToByte(element.GetAttribute("area"), 16); toroomindex = Convert.ToByte(element.GetAttribute("index"), 16); break;
                    case "bitflag": bitflag = Convert.ToByte(element.InnerText, 16); break;
                    case "direction": direction = Convert.ToByte(element.InnerText, 16); break;
                    case "tilex": tilex = Convert.ToByte(element.InnerText, 16); break;
                    case "tiley": tiley = Convert.ToByte(element.InnerText, 16); break;
                    case "screenx": screenx = Convert.ToByte(element.InnerText, 16); break;
                    case "screeny": screeny = Convert.ToByte(element.InnerText, 16); break;
                    case "distance": distance = Convert.ToUInt16(element.InnerText, 16); break;
                    case "doorcode":
                        // A doorcode whose first child is named Code holds embedded ASM with a hex
                        // StartOffset; otherwise its text is a bare short pointer in bank 0x8F.
                        if (element.FirstChild.Name.Equals("Code"))
                        {
                            Int16 xmlOffset = Convert.ToInt16(element.GetAttribute("StartOffset"),16);
                            doorASM = new ASMrom(element, xmlOffset);
                        }
                        else
                        {
                            doorcode = new Address(Convert.ToUInt16(element.InnerText,16),0x8F);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// toroom and fromroom are shared references, while doorcode and doorASM are rebuilt as new
        /// objects for the copy.
        /// </summary>
        public Door(Door copyData)
            : base(copyData.address)
        {
            toroom = copyData.toroom;
            fromroom = copyData.fromroom;
            doorcode = copyData.doorcode == null ? null : new Address(copyData.doorcode);
            elevator = copyData.elevator;
            bitflag = copyData.bitflag;
            direction = copyData.direction;
            tilex = copyData.tilex;
            tiley = copyData.tiley;
            screenx = copyData.screenx;
            screeny = copyData.screeny;
            distance = copyData.distance;

            doorASM = copyData.doorASM == null ? null : new ASMrom(copyData.doorASM);
        }

        /// <summary>
        /// A blank door has zeroed fields, the default distance 0x8000 and a door code pointer of
        /// 0000 in bank 0x8F.
        /// </summary>
        public Door()
            : base(0x83)
        {
            toroom = null;
            fromroom = null;
            doorcode = new Address(0x8F0000);
            elevator = false;
            bitflag = 0x00;
            direction = 0x00;
            tilex = 0x00;
            tiley = 0x00;
            screenx = 0x00;
            screeny = 0x00;
            distance = 0x8000;
            doorcode = new Address(0x8F0000);
            doorASM = null;
        }

        /// <summary>
        /// Two elevators are equal, and an elevator never equals a normal door.
        /// </summary>
        public override bool Equals(Object o)
        {
            if (o == null) { return false; }
            if (!(o is Door)) { return false; }
            Door comp = (Door)o;

            if (elevator || comp.elevator)
            {
                return elevator == comp.elevator;
            }
            // The destination matches when both toroom are null and the stored pointer plus area
            // and index agree, or when both toroom values are non-null and compare equal with ==.
            // doorASM is compared only when this door has one.
            if (((this.toroom == null && comp.toroom == null) && ((toroomadress != null && toroomadress.Equals(comp.toroomadress)) || toroomadress == null && comp.toroomadress == null) && (toroomarea == comp.toroomarea && toroomindex == comp.toroomindex)
                  || this.toroom != null && this.toroom == comp.toroom)
                && this.bitflag == comp.bitflag && this.direction == comp.direction && (byte)this.tilex == (byte)comp.tilex && (byte)this.tiley == (byte)comp.tiley && this.screenx == comp.screenx
                && this.screeny == comp.screeny && this.distance == comp.distance && (doorcode != null && doorcode.Equals(comp.doorcode) || doorcode == null && comp.doorcode == null)
                && (doorASM == null || doorASM.Equals(comp.doorASM)))
            {
                return true;
            }
            return false;
        }

        public override string ToString()
        {
            // Any non-elevator door whose toroom is null throws here.
            if(elevator)
            { return "Elevator"; }
            else
            { return "Door to " + this.toroom.ToString(); }
        }

        /// <summary>
        /// Returns 12, matching the layout the ROM constructor reads, or 0 for elevators, which
        /// write nothing.
        /// </summary>
        public override UInt16 GetROMsize()
        {
            if (elevator)
            {
                return 0;
            }
            return 12;
        }

        public override void GetROMdata(byte[] data, UInt16 index)
        {
            if (elevator) { return; }

            // The destination is taken from toroom.address, not from toroomadress.
            ROM.ShortAddressToArray(data, index, this.toroom.address);
            ROM.ByteToArray(data, (UInt16)(index + 2), bitflag);
            ROM.ByteToArray(data, (UInt16)(index + 3), direction);
            // The screen value is shifted into the high nibble, so screenx 2 and tilex 5 give
            // 0x25; a screenx above 0x0F loses its high bits in the byte cast.
            ROM.ByteToArray(data, (UInt16)(index + 4), (byte)((this.screenx << 4) | (byte)this.tilex));
            ROM.ByteToArray(data, (UInt16)(index + 5), (byte)((this.screeny << 4) | (byte)this.tiley));
            ROM.ByteToArray(data, (UInt16)(index + 6), screenx);
            ROM.ByteToArray(data, (UInt16)(index + 7), screeny);
            ROM.ShortToArray(data, (UInt16)(index + 8), distance);
            if (doorASM == null)
            {
                ROM.ShortAddressToArray(data, (UInt16)(index + 10), doorcode);
            }
            else
            {
                // Points at the ASM block's long address plus its startOffset; for example, a
                // block at 0x8F1000 with startOffset 4 is written as the short address of
                // 0x8F1004.
                ROM.ShortAddressToArray(data, (UInt16)(index + 10), new Address((UInt32)(doorASM.address.GetLongAddressSNES() + doorASM.startOffset)));
            }
        }

        public override XmlElement GetXML(XmlDocument doc)
        {
            if (elevator)
            {
                return doc.CreateElement("Elevator");
            }

            // The order of the child elements does not matter when reading, because the XML
            // constructor switches on element names.
            XmlElement node = doc.CreateElement("Door");
            XmlElement attr;

            //toroom
            attr = doc.CreateElement("toroom");
            // Area and index are taken from toroom, which must be set.
            attr.SetAttribute("area", string.Format("{0:X2}", toroom.area));
            attr.SetAttribute("index", string.Format("{0:X2}", toroom.index));
            node.AppendChild(attr);

            //bitflag
            attr = doc.CreateElement("bitflag");
            attr.InnerText = string.Format("{0:X2}", bitflag);
            node.AppendChild(attr);

            //direction
            attr = doc.CreateElement("direction");
            attr.InnerText = string.Format("{0:X2}", direction);
            node.AppendChild(attr);

            //tilex
            attr = doc.CreateElement("tilex");
            // Tile values are written as a single hex digit, matching their four-bit range.
            attr.InnerText = string.Format("{0:X1}", tilex);
            node.AppendChild(attr);

            //tiley
            attr = doc.CreateElement("tiley");
            attr.InnerText = string.Format("{0:X1}", tiley);
            node.AppendChild(attr);

            //screenx
            attr = doc.CreateElement("screenx");
            attr.InnerText = string.Format("{0:X2}", screenx);
            node.AppendChild(attr);

            //screeny
            attr = doc.CreateElement("screeny");
            attr.InnerText = string.Format("{0:X2}", screeny);
            node.AppendChild(attr);

            //distance
            attr = doc.CreateElement("distance");
            attr.InnerText = string.Format("{0:X4}", distance);
            node.AppendChild(attr);

            //doorcode
            if(doorASM == null)
            {
                //doorcode
                attr = doc.CreateElement("doorcode");
                // The unchecked getter is used so that a pointer is still saved even when it would
                // not pass validation.
                attr.InnerText = string.Format("{0:X4}", doorcode.GetShortAddressSNESUnchecked());
                node.AppendChild(attr);
            }
            else
            {
                // The ASM block builds its own XML element, and it replaces the plain doorcode
                // element.
                node.AppendChild(doorASM.GetXML(doc));
            }

            return node;
        }

        /// <summary>
        /// Shows the add, copy, paste, remove and move buttons for a door. Find searches only the
        /// menu's top-level items, and First throws if any named button is missing.
        /// </summary>
        public override void OpenMenu(ContextMenuStrip menu)
        {
            ToolStripItem button = menu.Items.Find("btnAdd", false).First();
            button.Visible = true;
            button.Text = "Add Door";

            button = menu.Items.Find("btnCopy", false).First();
            button.Visible = true;

            button = menu.Items.Find("btnPaste", false).First();
            button.Visible = true;

            button = menu.Items.Find("btnRemove", false).First();
            button.Visible = true;
            button.Text = "Remove Door";

            button = menu.Items.Find("btnMoveUp", false).First();
            button.Visible = true;
            button.Enabled = true;

            button = menu.Items.Find("btnMoveDown", false).First();
            button.Visible = true;
            button.Enabled = true;
        }
    }
}
