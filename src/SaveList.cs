/*
 * Keeps an ordered list of SaveRoom entries stored back to back. There is no ROM-reading
 * constructor: the list starts empty, is filled from XML, or is copied from another list. Export
 * writes each entry at the next free index, and the list's size is the sum of the entries' sizes.
 * No count or terminator is written.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Forms;

#endregion

namespace SuperMetroidAutoRepointTool
{
    public class SaveList: ROMObject
    {
        public List<SaveRoom> saves = new List<SaveRoom>();

        public SaveList(): base(new Address(0x0000, 131)) {}

        public SaveList(XmlElement node) : base(131)
        {
            foreach (XmlElement childNode in node.ChildNodes)
                saves.Add(new SaveRoom(childNode));
        }

        /// <summary>
        /// Builds a new SaveRoom from each source entry and keeps the source address.
        /// </summary>
        public SaveList(SaveList copyData) : base(copyData.address)
        {
            foreach (SaveRoom s in copyData.saves)
                saves.Add(new SaveRoom(s));
        }

        public override bool Equals(object o)
        {
            if (o == null)
                return false;
            if (!(o is SaveList))
                return false;
            SaveList l = (SaveList)o;
            // Compares entries in order; address is ignored.
            return this.saves.SequenceEqual(l.saves);
        }

        public override ushort GetROMsize()
        {
            // Adds the entry sizes, so entries of 10 and 12 bytes give 22. The total is cast back
            // to ushort.
            return (ushort)saves.Sum(s => s.GetROMsize());
        }

        /// <summary>
        /// index is a parameter copy, so advancing it does not affect the caller. Each entry starts
        /// where the previous one ended.
        /// </summary>
        public override void GetROMdata(byte[] data, ushort index)
        {
            foreach (SaveRoom s in saves)
            {
                s.GetROMdata(data, index);
                index += s.GetROMsize();
            }
        }

        public override XmlElement GetXML(XmlDocument doc)
        {
            XmlElement result = doc.CreateElement("Saves");
            foreach (SaveRoom s in saves)
                result.AppendChild(s.GetXML(doc));
            return result;
        }

        /// <summary>
        /// Only Add, labelled for saves, and Paste are shown; copy, remove and both move items are
        /// hidden and disabled.
        /// </summary>
        public override void OpenMenu(ContextMenuStrip menu)
        {
            ToolStripItem addSave = menu.Items.Find("btnAdd", false).First();
            addSave.Visible = true;
            addSave.Text = "Add Save";
            ToolStripItem copySave = menu.Items.Find("btnCopy", false).First();
            copySave.Visible = false;
            ToolStripItem pasteSave = menu.Items.Find("btnPaste", false).First();
            pasteSave.Visible = true;
            ToolStripItem removeSave = menu.Items.Find("btnRemove", false).First();
            removeSave.Visible = false;
            ToolStripItem moveUpSave = menu.Items.Find("btnMoveUp", false).First();
            moveUpSave.Visible = false;
            moveUpSave.Enabled = false;
            ToolStripItem moveDownSave = menu.Items.Find("btnMoveDown", false).First();
            moveDownSave.Visible = false;
            moveDownSave.Enabled = false;
        }
    }
}
