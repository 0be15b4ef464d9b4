/*
 * Represents one 16-byte enemy record made of eight 16-bit fields, with attributes that label them
 * and format them as hex for property display. A record can be read from the ROM at an address,
 * parsed from XML, copied from another enemy, or created with fixed defaults. It writes back in
 * the same field order and at the same offsets it reads. GetXML produces element names that the
 * XML constructor reads back. Equality and display depend only on the fields.
 */
#region Using Directives

using System;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;

#endregion

namespace SuperMetroidAutoRepointTool
{
    public class Enemy: ROMObject
    {
        #region Properties
        /// <summary>
        /// Each property is grouped by category and shown through TypeConverterHex, so editors see
        /// and enter values in hex.
        /// </summary>
        [CategoryAttribute("Type"),
        DescriptionAttribute("Type ID of enemy."),
        TypeConverter(typeof(TypeConverterHex))]
        public ushort ID { get; set; }

        [CategoryAttribute("Location"),
        DescriptionAttribute("X location of enemy."),
        TypeConverter(typeof(TypeConverterHex))]
        public ushort X { get; set; }
        [CategoryAttribute("Location"),
        DescriptionAttribute("Y location of enemy."),
        TypeConverter(typeof(TypeConverterHex))]
        public ushort Y { get; set; }
        [CategoryAttribute("Graphics"),
        DescriptionAttribute("Tilemap pointer."),
        TypeConverter(typeof(TypeConverterHex))]
        public ushort tilemap { get; set; }
        [CategoryAttribute("Graphics"),
        DescriptionAttribute("Special graphics flag."),
        TypeConverter(typeof(TypeConverterHex))]
        public ushort special { get; set;}
        [CategoryAttribute("Graphics"),
        DescriptionAttribute("Graphics pointer."),
        TypeConverter(typeof(TypeConverterHex))]
        public ushort gfx { get; set; }
        [CategoryAttribute("Speed"),
        DescriptionAttribute("Property 1, usually controls primary speed value."),
        TypeConverter(typeof(TypeConverterHex))]
        public ushort speed { get; set; }
        [CategoryAttribute("Speed"),
        DescriptionAttribute("Property 2, usually controls secondary speed value."),
        TypeConverter(typeof(TypeConverterHex))]
        public ushort speed2 { get; set; }
        #endregion
        #region Constructors

        /// <summary>
        /// Reads field offsets 0, 2, 4 and on to 14, in the same order and at the same offsets
        /// GetROMdata writes.
        /// </summary>
        public Enemy(ROM rom, Address address) : base(address)
        {
            ID = rom.ReadShort(address, 0);
            X = rom.ReadShort(address, 2);
            Y = rom.ReadShort(address, 4);
            tilemap = rom.ReadShort(address, 6);
            special = rom.ReadShort(address, 8);
            gfx = rom.ReadShort(address, 10);
            speed = rom.ReadShort(address, 12);
            speed2 = rom.ReadShort(address, 14);
        }

        /// <summary>
        /// Child elements are matched by name. Unknown names are skipped, and missing ones leave
        /// the field at 0. Text is parsed as hex, so "00FF" gives 255. Non-hex text throws
        /// FormatException, and values above FFFF throw OverflowException.
        /// </summary>
        public Enemy(XmlElement node): base(161)
        {
            foreach (XmlElement childNode in node.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case "ID":
                        ID = Convert.ToUInt16(childNode.InnerText, 0x10);
                        break;
                    case "X":
                        X = Convert.ToUInt16(childNode.InnerText, 0x10);
                        break;
                    case "Y":
                        Y = Convert.ToUInt16(childNode.InnerText, 0x10);
                        break;
                    case "tilemap":
                        tilemap = Convert.ToUInt16(childNode.InnerText, 0x10);
                        break;
                    case "special":
                        special = Convert.ToUInt16(childNode.InnerText, 0x10);
                        break;
                    case "gfx":
                        gfx = Convert.ToUInt16(childNode.InnerText, 0x10);
                        break;
                    case "speed":
                        speed = Convert.ToUInt16(childNode.InnerText, 0x10);
                        break;
                    case "speed2":
                        speed2 = Convert.ToUInt16(childNode.InnerText, 0x10);
                        break;
                }
            }
        }

        /// <summary>
        /// Copies every field and the address, so the copy exports the same bytes and XML as the
        /// source.
        /// </summary>
        public Enemy(Enemy copyData) : base(copyData.address)
        {
            this.ID = copyData.ID;
            this.X = copyData.X;
            this.Y = copyData.Y;
            this.tilemap = copyData.tilemap;
            this.special = copyData.special;
            this.gfx = copyData.gfx;
            this.speed = copyData.speed;
            this.speed2 = copyData.speed2;
        }

        /// <summary>
        /// Unlike the XML constructor, where absent fields stay 0, a new enemy starts with nonzero
        /// ID and special values.
        /// </summary>
        public Enemy() : base(161)
        {
            this.ID = 0xCEBF;
            this.X = 0;
            this.Y = 0;
            this.tilemap = 0;
            this.special = 0x2000;
            this.gfx = 0;
            this.speed = 0;
            this.speed2 = 0;
        }
        #endregion
        #region Methods

        /// <summary>
        /// Address is not compared, so two enemies at different ROM locations with equal fields are
        /// equal. EnemyList.Equals depends on this through SequenceEqual.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o == null)
                return false;
            if (!(o is Enemy))
                return false;
            Enemy e = (Enemy)o;
            return this.ID == e.ID &&
                this.X == e.X &&
                this.Y == e.Y &&
                this.tilemap == e.tilemap &&
                this.special == e.special &&
                this.gfx == e.gfx &&
                this.speed == e.speed &&
                this.speed2 == e.speed2;
        }

        /// <summary>
        /// MainForm.HEX chooses the number base for the ID. ID 255 shows as "Enemy 0x00FF" in hex
        /// mode and as "Enemy 255" otherwise.
        /// </summary>
        public override string ToString()
        {
            if (MainForm.HEX)
                return String.Format("Enemy 0x{0:X4}", this.ID);
            return String.Format("Enemy {0}", this.ID);
        }

        #region Export
        /// <summary>
        /// Eight 16-bit fields of 2 bytes each. EnemyList sums this value per enemy and uses it to
        /// step between records.
        /// </summary>
        public override ushort GetROMsize()
        {
            return 16;
        }

        /// <summary>
        /// Writes at index, index + 2 and on up to index + 14, so the caller must leave 16 bytes
        /// free from index. The offsets are cast back to ushort, so an index near 65535 wraps
        /// around to the start of the array.
        /// </summary>
        public override void GetROMdata(byte[] data, ushort index)
        {
            ROM.ShortToArray(data, index, ID);
            ROM.ShortToArray(data, (ushort)(index+2), this.X);
            ROM.ShortToArray(data, (ushort)(index + 4), this.Y);
            ROM.ShortToArray(data, (ushort)(index + 6), this.tilemap);
            ROM.ShortToArray(data, (ushort)(index + 8), this.special);
            ROM.ShortToArray(data, (ushort)(index + 10), this.gfx);
            ROM.ShortToArray(data, (ushort)(index + 12), this.speed);
            ROM.ShortToArray(data, (ushort)(index + 14), this.speed2);
        }

        /// <summary>
        /// Every field is written as four uppercase hex digits, the form the XML constructor
        /// parses. For example, X = 10 becomes "000A".
        /// </summary>
        public override XmlElement GetXML(XmlDocument doc)
        {
            XmlElement result = doc.CreateElement("Enemy");

            XmlElement item = doc.CreateElement("ID");
            item.InnerText = string.Format("{0:X4}", this.ID);
            result.AppendChild(item);

            item = doc.CreateElement("X");
            item.InnerText = string.Format("{0:X4}", this.X);
            result.AppendChild(item);

            item = doc.CreateElement("Y");
            item.InnerText = string.Format("{0:X4}", this.Y);
            result.AppendChild(item);

            item = doc.CreateElement("tilemap");
            item.InnerText = string.Format("{0:X4}", this.tilemap);
            result.AppendChild(item);

            item = doc.CreateElement("special");
            item.InnerText = string.Format("{0:X4}", this.special);
            result.AppendChild(item);

            item = doc.CreateElement("gfx");
            item.InnerText = string.Format("{0:X4}", this.gfx);
            result.AppendChild(item);

            item = doc.CreateElement("speed");
            item.InnerText = string.Format("{0:X4}", this.speed);
            result.AppendChild(item);

            item = doc.CreateElement("speed2");
            item.InnerText = string.Format("{0:X4}", this.speed2);
            result.AppendChild(item);

            return result;
        }
		#endregion

        /// <summary>
        /// For a single enemy, all six items are shown and both move items are enabled, so it can
        /// be copied, removed and reordered.
        /// </summary>
        public override void OpenMenu(ContextMenuStrip menu)
        {
            ToolStripItem addEnemy = menu.Items.Find("btnAdd", false).First();
            addEnemy.Visible = true;
            addEnemy.Text = "Add Enemy";
            ToolStripItem copyEnemy = menu.Items.Find("btnCopy", false).First();
            copyEnemy.Visible = true;
            ToolStripItem pasteEnemy = menu.Items.Find("btnPaste", false).First();
            pasteEnemy.Visible = true;
            ToolStripItem removeEnemy = menu.Items.Find("btnRemove", false).First();
            removeEnemy.Visible = true;
            removeEnemy.Text = "Remove Enemy";
            ToolStripItem moveUpEnemy = menu.Items.Find("btnMoveUp", false).First();
            moveUpEnemy.Visible = true;
            moveUpEnemy.Enabled = true;
            ToolStripItem moveDownEnemy = menu.Items.Find("btnMoveDown", false).First();
            moveDownEnemy.Visible = true;
            moveDownEnemy.Enabled = true;
        }
        #endregion
    }
}
