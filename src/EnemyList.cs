/*
 * Keeps a list of enemy records plus a kill count. Reading walks 16-byte Enemy records from the
 * list address until a record starts with 0xFFFF, then takes killcount from the byte two past that
 * marker. Export writes the records, the 0xFFFF marker and the killcount byte in the same layout.
 * In XML, a duplicate value other than 255 replaces the enemy children, so only the attributes are
 * written.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;

#endregion

namespace SuperMetroidAutoRepointTool
{
    public class EnemyList: ROMObject
    {
        [CategoryAttribute("Misc"),
        DescriptionAttribute("Number of enemies to kill to set the 'Enemies Cleared' event."),
        TypeConverter(typeof(TypeConverterHex))]
        public byte killcount { get; set; }
        /// <summary>
        /// Export keeps this order, and each entry takes 16 bytes.
        /// </summary>
        public List<Enemy> enemies = new List<Enemy>();

        public EnemyList(ROM rom, Address address) : base(address)
        {
            killcount = 0;
            short offset = 0;
            Address enemy;
            bool done = false;
            do
            {
                // Each record address is the list's 16-bit address plus offset, paired with the
                // fixed second argument 161. Offset grows by 16 per enemy, so the third record is
                // read at +32.
                enemy = new Address((ushort)(address.GetShortAddressSNES() + offset), 161);
                done = rom.ReadShort(enemy, 0) == 0xffff;
                if (!done)
                {
                    this.enemies.Add(new Enemy(rom, enemy));
                    offset += 16;
                }
            } while (!done);
            // After the loop, enemy points at the 0xFFFF marker. With two enemies the marker is at
            // +32 and killcount is read from +34.
            this.killcount = rom.ReadByte(enemy, 2);
        }

        /// <summary>
        /// The duplicate and killcount attributes are hex. An absent duplicate keeps the value the
        /// base constructor set, and the child elements are read either way.
        /// </summary>
        public EnemyList(XmlElement node) : base(161)
        {
            killcount = 0;
            if (node.HasAttribute("duplicate"))
                this.duplicate = Convert.ToByte(node.GetAttribute("duplicate"), 16);
            if (node.HasAttribute("killcount"))
                killcount = Convert.ToByte(node.GetAttribute("killcount"), 16);

            foreach (XmlElement childNode in node.ChildNodes)
                this.enemies.Add(new Enemy(childNode));
        }

        public EnemyList(EnemyList copyData) : base(copyData.address)
        {
            foreach (Enemy e in copyData.enemies)
                this.enemies.Add(new Enemy(e));
            this.killcount = copyData.killcount;
            this.duplicate = copyData.duplicate;
        }

        public EnemyList() : base(161) 
        {
            killcount = 0;
        }

        public override bool Equals(object o)
        {
            if (o == null)
                return false;
            if (!(o is EnemyList))
                return false;
            EnemyList l = (EnemyList)o;
            // Compares the enemy records in order and the kill count; address and duplicate are
            // ignored.
            return this.enemies.SequenceEqual(l.enemies) && this.killcount == l.killcount;
        }

        public override ushort GetROMsize()
        {
            ushort result = 0;
            foreach (Enemy e in this.enemies)
                result += e.GetROMsize();
            // Enemy sizes plus 2 bytes of marker and 1 byte of kill count. For example, two
            // enemies give 32 + 3 = 35.
            return (ushort)(result + 3);
        }

        /// <summary>
        /// The caller must reserve GetROMsize bytes from index. Each record's position advances by
        /// that enemy's own size.
        /// </summary>
        public override void GetROMdata(byte[] data, ushort index)
        {
            ushort offset = index;
            foreach (Enemy e in this.enemies)
            {
                e.GetROMdata(data, offset);
                offset += e.GetROMsize();
            }
            ROM.ShortToArray(data, offset, 0xffff);
            offset += 2;
            ROM.ByteToArray(data, offset, killcount);
        }

        public override XmlElement GetXML(XmlDocument doc)
        {
            XmlElement result = doc.CreateElement("Enemies");
            result.SetAttribute("killcount", String.Format("{0:X2}", killcount));
            // With a duplicate set, the attributes alone stand for the list and no Enemy children
            // are emitted.
            if (this.duplicate != 255)
            {
                result.SetAttribute("duplicate", String.Format("{0:X2}", this.duplicate));
                return result;
            }
            foreach (Enemy e in this.enemies)
                result.AppendChild(e.GetXML(doc));
            return result;
        }

        /// <summary>
        /// As with DoorList, only Add, labelled for enemies, and Paste are shown for the list
        /// itself.
        /// </summary>
        public override void OpenMenu(ContextMenuStrip menu)
        {
            ToolStripItem addEnemy = menu.Items.Find("btnAdd", false).First();
            addEnemy.Visible = true;
            addEnemy.Text = "Add Enemy";
            ToolStripItem copyEnemy = menu.Items.Find("btnCopy", false).First();
            copyEnemy.Visible = false;
            ToolStripItem pasteEnemy = menu.Items.Find("btnPaste", false).First();
            pasteEnemy.Visible = true;
            ToolStripItem removeEnemy = menu.Items.Find("btnRemove", false).First();
            removeEnemy.Visible = false;
            ToolStripItem moveUpEnemy = menu.Items.Find("btnMoveUp", false).First();
            moveUpEnemy.Visible = false;
            moveUpEnemy.Enabled = false;
            ToolStripItem moveDownEnemy = menu.Items.Find("btnMoveDown", false).First();
            moveDownEnemy.Visible = false;
            moveDownEnemy.Enabled = false;
        }
    }
}
