/*
 * Pairs one room-state condition with the room state it selects, for editing in a property grid
 * and a context menu. Equals compares both parts, while the hash uses only the state. ROM size,
 * ROM data and XML are not produced here; StateList writes conditions and states itself, in
 * separate regions. The menu handler keeps the entry whose test code is at 0xE5E6 from being
 * removed or moved.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;

namespace SuperMetroidAutoRepointTool
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class StateContainer : ROMObject
    {
        #region Members
        [Category("State"),
        Description("Condition to test if this state should be used.")]
        public StateCondition condition { get; set; }

        [Category("State"),
        Description("Room State object.")]
        public RoomState state { get; set; }
        #endregion

        #region Constructors
        public StateContainer(StateCondition newcondition, RoomState newstate) : base(0x80)
        {
            condition = newcondition;
            state = newstate;
        }
        /// <summary>
        /// Builds new StateCondition and RoomState objects from copyData's parts instead of sharing
        /// copyData's instances.
        /// </summary>
        public StateContainer(StateContainer copyData) : base(0x80)
        {
            condition = new StateCondition(copyData.condition);
            state = new RoomState(copyData.state);
        }
        /// <summary>
        /// Makes a blank state.
        /// </summary>
        public StateContainer(bool defaultState = false) : base(0x80)
        {
            condition = new StateCondition(defaultState);
            state = new RoomState();
        }
        #endregion

        #region Manipulation Functions
        public override bool Equals(object o)
        {
            if (o == null) return false;
            if (!(o is StateContainer)) return false;
            StateContainer c = (StateContainer)o;
            return condition.Equals(c.condition) && state.Equals(c.state);
        }
        /// <summary>
        /// Only the state is hashed. Equal containers have equal states, so this agrees with Equals
        /// as long as RoomState's hash agrees with its own Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return state.GetHashCode();
        }
        /// <summary>
        /// A container has no ROM layout of its own, because StateList writes all conditions first
        /// and all states after them.
        /// </summary>
        public override ushort GetROMsize()
        {
            throw new NotSupportedException();
        }

        public override void GetROMdata(byte[] data, ushort index)
        {
            throw new NotSupportedException();
        }

        public override XmlElement GetXML(XmlDocument doc)
        {
            throw new NotSupportedException();
        }
        #endregion
        /// <summary>
        /// Each button must exist under its exact name, since First throws
        /// InvalidOperationException on an empty result. Remove and move are disabled when there is
        /// no condition or its test code is at 0xE5E6, the code StateList.GetXML labels "default".
        /// </summary>
        public override void OpenMenu(ContextMenuStrip menu)
        {
            ToolStripItem itemAdd = menu.Items.Find("btnAdd", false).First();
            itemAdd.Visible = true;
            itemAdd.Text = "Add State";
            ToolStripItem itemCopy = menu.Items.Find("btnCopy", false).First();
            itemCopy.Visible = true;
            ToolStripItem itemPaste = menu.Items.Find("btnPaste", false).First();
            itemPaste.Visible = true;
            ToolStripItem itemRemove = menu.Items.Find("btnRemove", false).First();
            itemRemove.Visible = true;
            itemRemove.Enabled = (condition != null) && (condition.testcode.GetShortAddressSNES() != 0xE5E6);
            itemRemove.Text = "Remove State";
            ToolStripItem itemMoveUp = menu.Items.Find("btnMoveUp", false).First();
            itemMoveUp.Visible = true;
            itemMoveUp.Enabled = (condition != null) && (condition.testcode.GetShortAddressSNES() != 0xE5E6);
            ToolStripItem itemMoveDown = menu.Items.Find("btnMoveDown", false).First();
            itemMoveDown.Visible = true;
            itemMoveDown.Enabled = (condition != null) && (condition.testcode.GetShortAddressSNES() != 0xE5E6);
        }
    }
}
