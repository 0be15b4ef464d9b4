/*
 * Keeps a room's ordered list of condition/state pairs, built from ROM, from XML, as a copy, or as
 * a single default entry. Reading walks condition headers until it meets one without a valid state
 * address, and that entry's state data begins right after the headers. Writing emits every
 * condition in list order, then every state in reverse order, so the last (default) state lands
 * right after the headers where the reader looks for it. XML stores each state element with its
 * condition in attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace SuperMetroidAutoRepointTool
{
    public class StateList : ROMObject
    {
        #region Members
        public List<StateContainer> states = new List<StateContainer>();
        #endregion

        #region Constructors
        public StateList(ROM rom, Address address, byte width, byte height) : base(address)
        {
            this.address = address;
            StateCondition sc;
            RoomState rs;
            bool defaultfound = false;
            ushort stateoffset = 0;
            do
            {
                // Each header is read from bank 0x8F at address plus the bytes consumed so far.
                // Example: with headers of 6 and 2 bytes at 0x8000, the second header is read at
                // 0x8006 and the offset ends at 8.
                sc = new StateCondition(rom, new Address((ushort)(address.GetShortAddressSNES() + stateoffset),0x8F));
                stateoffset += sc.GetROMsize();
                // An invalid state address marks the default entry, which ends the loop. Its state
                // is read at the current offset, 0x8008 in the example above.
                if (!sc.stateaddress.Valid())
                {
                    sc.stateaddress = new Address((ushort)(address.GetShortAddressSNES() + stateoffset), 0x8F);
                    defaultfound = true; /* The default state is always listed last */
                }
                rs = new RoomState(rom,sc.stateaddress, width, height);
                states.Add(new StateContainer(sc, rs));
            } while (!defaultfound);
        }
        public StateList(XmlElement node)
            : base(0x8F)
        {
            // Condition and state are both parsed from the same child element, matching how GetXML
            // puts the condition attributes on the state element.
            foreach (XmlElement ele in node.ChildNodes)
            {
                states.Add(new StateContainer(new StateCondition(ele), new RoomState(ele)));
            }
            
        }
        public StateList(StateList copyData)
            : base(copyData.address)
        {
            foreach (StateContainer s in copyData.states)
                states.Add(new StateContainer(s));
        }
        public StateList() : base(0x8f)
        {
            states.Add(new StateContainer(true));
        }
        #endregion

        #region Manipulation Functions
        public override bool Equals(Object o)
        {
            if (o == null) return false;
            if (!(o is StateList)) return false;
            StateList c = (StateList)o;
            // Order matters: entries are compared pairwise with StateContainer.Equals.
            return Enumerable.SequenceEqual(states, c.states);
        }
        public override ushort GetROMsize()
        {
            ushort length = 0;
            foreach (StateContainer s in states)
            {
                // Sums header and state sizes; the ushort total wraps silently if it passes 65535.
                length += (ushort)(s.condition.GetROMsize() + s.state.GetROMsize());
            }
            return length;
        }
        public override void GetROMdata(byte[] data, ushort index)
        {
            ushort offset = index;
            for (int i = 0; i < states.Count; i++)
            {
                StateCondition sc = states.ElementAt(i).condition;
                sc.GetROMdata(data, offset);
                offset += sc.GetROMsize();
            }
            // States are written in reverse, so the default state, last in the list, comes first
            // after the headers.
            for (var i = states.Count-1; i >= 0; i--)
            {
                RoomState rs = states.ElementAt(i).state;
                rs.GetROMdata(data, offset);
                offset += rs.GetROMsize();
            }
        }
        public override XmlElement GetXML(XmlDocument doc)
        {
            XmlElement output = doc.CreateElement("States");
            
            foreach (StateContainer sc in states)
            {
                XmlElement element = sc.state.GetXML(doc);

                // The default entry is written with no argument; other entries get the test code
                // as four hex digits plus the argument.
                if (sc.condition.testcode.GetShortAddressSNES() == 0xE5E6)
                {
                    element.SetAttribute("condition", "default");
                }
                else
                {
                    element.SetAttribute("condition", string.Format("{0:X4}", sc.condition.testcode.GetShortAddressSNES()));

                    // The width is two hex digits per argument byte. For example, arglength 1
                    // gives "{0:X2}", so an argument of 5 is written as "05".
                    string s = "{0:X" + StateCondition.arglength[sc.condition.testcode] * 2 + "}";
                    element.SetAttribute("conditionval", string.Format(s, sc.condition.argument));
                }
                output.AppendChild(element);
            }

            return output;
        }
        public void ResizeRoom(byte oldx, byte oldy, byte newx, byte newy)
        {
            foreach (StateContainer s in states)
                s.state.ResizeRoom(oldx, oldy, newx, newy);
        }
        #endregion
        public override void OpenMenu(ContextMenuStrip menu)
        {
            // The list itself has no context menu; menus come from the individual StateContainer
            // entries.
            throw new NotSupportedException();
        }
    }
}
