/*
 * Represents one 4-byte enemy graphics entry: a 16-bit GFX type ID followed by a 16-bit palette
 * value. Like Enemy, it can be read from the ROM, parsed from hex XML, copied or created with
 * defaults. It writes the two fields back at offsets 0 and 2. Equality and display use only these
 * two fields, never the address.
 */
#region Using Directives

using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;

#endregion

namespace SuperMetroidAutoRepointTool
{
    public class EnemyType: ROMObject
    {
        #region Properties
        /// <summary>
        /// The property is labelled and shown through TypeConverterHex, so it is edited in hex.
        /// </summary>
        [CategoryAttribute("Graphics"),
        DescriptionAttribute("Type ID of the enemies to load graphics for."),
        TypeConverter(typeof(TypeConverterHex))]
        public ushort GFX { get; set; }
        [CategoryAttribute("Graphics"),
        DescriptionAttribute("The pallet used for these enemies."),
        TypeConverter(typeof(TypeConverterHex))]
        public ushort palette { get; set; }
        #endregion
        #region Constructors
        /// <summary>
        /// GFX is read from offset 0 and palette from offset 2, matching GetROMdata.
        /// </summary>
        public EnemyType(ROM rom, Address address) : base(address)
        {
            this.GFX = rom.ReadShort(address, 0);
            this.palette = rom.ReadShort(address, 2);
        }

        /// <summary>
        /// Children named GFX and palette are parsed as hex. Other names are ignored, missing ones
        /// stay 0, and bad text throws the same conversion exceptions as Enemy's XML constructor.
        /// </summary>
        public EnemyType(XmlElement node) : base(180)
        {
            foreach (XmlElement childNode in node.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case "GFX":
                        this.GFX = Convert.ToUInt16(childNode.InnerText, 0x10);
                        break;
                    case "palette":
                        this.palette = Convert.ToUInt16(childNode.InnerText, 0x10);
                        break;
                }
            }
        }

        /// <summary>
        /// Copies both fields and the address, so the copy exports the same bytes as the source.
        /// </summary>
        public EnemyType(EnemyType copyData) : base(copyData.address)
        {
            this.GFX = copyData.GFX;
            this.palette = copyData.palette;
        }

        /// <summary>
        /// A new entry starts with GFX 0xCEBF, the same value a new Enemy uses for its ID, and
        /// palette 1.
        /// </summary>
        public EnemyType() : base(180) 
        {
            this.GFX = 0xCEBF;
            this.palette = 1;
        }
        #endregion
        #region Methods

        /// <summary>
        /// Address is not compared, so EnemyTypes.Equals matches lists by content alone.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o == null)
                return false;
            if (!(o is EnemyType))
                return false;
            EnemyType e = (EnemyType)o;
            return this.GFX == e.GFX && this.palette == e.palette;
        }

        /// <summary>
        /// Uses the same base choice as Enemy: GFX 255 shows as "Type 0x00FF" in hex mode and as
        /// "Type 255" otherwise.
        /// </summary>
        public override string ToString()
        {
            if (MainForm.HEX)
                return string.Format("Type 0x{0:X4}", this.GFX);
            return string.Format("Type {0}", this.GFX);
        }

        public override ushort GetROMsize()
        {
            return 4;
        }

        /// <summary>
        /// The caller must leave 4 bytes free from index.
        /// </summary>
        public override void GetROMdata(byte[] data, ushort index)
        {
            ROM.ShortToArray(data, index, this.GFX);
            ROM.ShortToArray(data, (ushort)(index + 2), this.palette);
        }

        /// <summary>
        /// The element is named "Enemy", the same name Enemy.GetXML uses. The EnemyType XML
        /// constructor does not check the name, so the enclosing element decides which type parses
        /// it. EnemyTypes builds an EnemyType from each of its children.
        /// </summary>
        public override XmlElement GetXML(XmlDocument doc)
        {
            XmlElement result = doc.CreateElement("Enemy");

            XmlElement item = doc.CreateElement("GFX");
            item.InnerText = string.Format("{0:X4}", this.GFX);
            result.AppendChild(item);

            item = doc.CreateElement("palette");
            item.InnerText = string.Format("{0:X4}", this.palette);
            result.AppendChild(item);
            return result;
        }

        /// <summary>
        /// For a single entry, all six items are shown and the move items are enabled.
        /// </summary>
        public override void OpenMenu(ContextMenuStrip menu)
        {
            ToolStripItem addEnemy = menu.Items.Find("btnAdd", false).First();
            addEnemy.Visible = true;
            addEnemy.Text = "Add Enemy Type";
            ToolStripItem copyEnemy = menu.Items.Find("btnCopy", false).First();
            copyEnemy.Visible = true;
            ToolStripItem pasteEnemy = menu.Items.Find("btnPaste", false).First();
            pasteEnemy.Visible = true;
            ToolStripItem removeEnemy = menu.Items.Find("btnRemove", false).First();
            removeEnemy.Visible = true;
            removeEnemy.Text = "Remove Enemy Type";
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
