/*
 * Keeps the ordered list of EnemyType entries. Reading walks 4-byte entries from the list address
 * until one starts with 0xFFFF. Export writes the entries followed by that 0xFFFF marker. When
 * duplicate is not 255, the XML form carries only that attribute and no entries.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

#endregion

namespace SuperMetroidAutoRepointTool
{
    public class EnemyTypes: ROMObject
    {
        public List<EnemyType> enemies = new List<EnemyType>();

        public EnemyTypes(ROM rom, Address address) : base(address)
        {
            short offset = 0;
            Address enemy;
            bool done = false;
            do
            {
                // Offset grows by 4 per entry, so the third entry is read at +8. The address pairs
                // the list's 16-bit address with the fixed second argument 180.
                enemy = new Address((ushort)(address.GetShortAddressSNES() + offset), 180);
                done = rom.ReadShort(enemy, 0) == 0xffff;
                if (!done)
                {
                    this.enemies.Add(new EnemyType(rom, enemy));
                    offset += 4;
                }
            } while (!done);
        }

        /// <summary>
        /// An absent duplicate attribute keeps the base constructor's value. Children are parsed
        /// whether or not it is present.
        /// </summary>
        public EnemyTypes(XmlElement node) : base(180)
        {
            if (node.HasAttribute("duplicate"))
                this.duplicate = Convert.ToByte(node.GetAttribute("duplicate"), 16);
            
            foreach (XmlElement childNode in node.ChildNodes)
                this.enemies.Add(new EnemyType(childNode));
        }

        /// <summary>
        /// Builds a new EnemyType from each source entry and carries over duplicate.
        /// </summary>
        public EnemyTypes(EnemyTypes copyData) : base(copyData.address) 
        {
            foreach (EnemyType e in copyData.enemies)
                this.enemies.Add(new EnemyType(e));
            this.duplicate = copyData.duplicate;
        }

        public EnemyTypes() : base(180) { }

        public override bool Equals(object o)
        {
            if (o == null)
                return false;
            if (!(o is EnemyTypes))
                return false;
            EnemyTypes l = (EnemyTypes)o;
            // Only the entries are compared; duplicate and address are ignored.
            return this.enemies.SequenceEqual(l.enemies);
        }

        public override ushort GetROMsize()
        {
            ushort result = 0;
            foreach (EnemyType e in this.enemies)
                result += e.GetROMsize();
            // Four bytes per entry plus the 2-byte marker. For example, three entries give 14.
            return (ushort)(result + 2);
        }

        /// <summary>
        /// The caller must reserve GetROMsize bytes from index. The marker lands directly after the
        /// last entry, so no kill count byte follows as it does in EnemyList.
        /// </summary>
        public override void GetROMdata(byte[] data, ushort index)
        {
            ushort offset = index;
            foreach (EnemyType e in this.enemies)
            {
                e.GetROMdata(data, offset);
                offset += e.GetROMsize();
            }
            ROM.ShortToArray(data, offset, 0xffff);
        }

        public override XmlElement GetXML(XmlDocument doc)
        {
            XmlElement result = doc.CreateElement("EnemyTypes");
            // With a duplicate set, the attribute alone stands for the list and no entries are
            // emitted.
            if (this.duplicate != 255)
            {
                result.SetAttribute("duplicate", String.Format("{0:X2}", this.duplicate));
                return result;
            }
            foreach (EnemyType e in this.enemies)
                result.AppendChild(e.GetXML(doc));
            return result;
        }

        /// <summary>
        /// Only Add, labelled for enemy types, and Paste are shown for the list itself.
        /// </summary>
        public override void OpenMenu(ContextMenuStrip menu)
        {
            ToolStripItem addEnemy = menu.Items.Find("btnAdd", false).First();
            addEnemy.Visible = true;
            addEnemy.Text = "Add Enemy Type";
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
