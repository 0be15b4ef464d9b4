/*
 * Reads, builds and writes one room state condition: a 16-bit test code pointer, an argument whose
 * length (0, 1 or 2 bytes) the arglength table gives per test code, and a 16-bit pointer to the
 * state. Test code 0xE5E6 is the default condition and has neither an argument nor a pointer.
 * GetROMsize and GetROMdata write the same layout the ROM constructor reads.
 * UnknownStateConditionException reports test codes missing from the table.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;

namespace SuperMetroidAutoRepointTool
{
    public class UnknownStateConditionException : Exception
    {
        public UnknownStateConditionException(string s) : base(s) { }
    }
    /// <summary>
    /// ExpandableObjectConverter lets a property grid show the members below as nested, editable
    /// entries.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class StateCondition : ROMObject
    {
        #region Members
        [Category("Code"),
        Description("Code pointer to test if this state should be used."),
        TypeConverter(typeof(TypeConverterAddress<UInt16>))]
        public Address testcode { get; set; }

        [Category("Code"),
        Description("Argument to use with the testcode."),
        TypeConverter(typeof(TypeConverterHex))]
        public ushort argument { get; set; }

        public Address stateaddress;

        /// <summary>
        /// Maps each known test code in bank 0x8F to its argument length in bytes. Any other test
        /// code makes the ROM constructor throw and makes the XML constructor's indexer raise
        /// KeyNotFoundException.
        /// </summary>
        public static Dictionary<Address, byte> arglength;
        #endregion

        static StateCondition()
        {
            arglength = new Dictionary<Address, byte>
            {
                {new Address(0xE5E6,0x8F),0x0},
                {new Address(0xE5EB,0x8F),0x2},
                {new Address(0xE5FF,0x8F),0x0},
                {new Address(0xE612,0x8F),0x1},
                {new Address(0xE629,0x8F),0x1},
                {new Address(0xE640,0x8F),0x0},
                {new Address(0xE652,0x8F),0x0},
                {new Address(0xE669,0x8F),0x0},
                {new Address(0xE678,0x8F),0x0},
            };
        }
        #region Constructors
        /// <summary>
        /// The state pointer follows the argument, so it is read at offset 2, 3 or 4 for an
        /// argument of 0, 1 or 2 bytes. For 0xE5E6 only the test code is read, and stateaddress is
        /// set to 0x8F0000.
        /// </summary>
        public StateCondition(ROM rom, Address address) : base(address)
        {
            argument = 0;
            testcode = new Address(rom.ReadShort(address, 0),0x8F);
            if (!arglength.ContainsKey(testcode))
            {
                throw (new UnknownStateConditionException("[Error] Unknown State Condition " + string.Format("0x{0:X4}",testcode.GetShortAddressSNES())));
            }
            if (arglength[testcode] == 0)
            {
                if (testcode.GetShortAddressSNES() == 0xE5E6)
                {
                    stateaddress = new Address(0x8f0000);
                    return;
                }
                stateaddress = new Address(rom.ReadShort(address, 2), 0x8F);
            }
            else if (arglength[testcode] == 1)
            {
                argument = rom.ReadByte(address, 2);
                stateaddress = new Address(rom.ReadShort(address, 3), 0x8F);
            }
            else if (arglength[testcode] == 2)
            {
                argument = rom.ReadShort(address, 2);
                stateaddress = new Address(rom.ReadShort(address, 4), 0x8F);
            }
        }
        /// <summary>
        /// "default" selects 0xE5E6. Otherwise condition is the test code in hex, and conditionval
        /// is read as the argument only when the table gives a length of 1 or 2. The state pointer
        /// is always set to 0x8F0000 here.
        /// </summary>
        public StateCondition(XmlElement node)
            : base(0x8F)
        {
            argument = 0;
            string condition = node.GetAttribute("condition");
            if (condition.Equals("default"))
            {
                testcode = new Address(0xE5E6, 0x8F);
                stateaddress = new Address(0x8f0000);
                return;
            }
            testcode = new Address(Convert.ToUInt16(condition, 16), 0x8F);
            if (arglength[testcode] == 0)
            {
                stateaddress = new Address(0x8f0000);
            }
            else if (arglength[testcode] == 1)
            {
                argument = Convert.ToByte(node.GetAttribute("conditionval"), 16);
                stateaddress = new Address(0x8f0000);
            }
            else if (arglength[testcode] == 2)
            {
                argument = Convert.ToUInt16(node.GetAttribute("conditionval"), 16);
                stateaddress = new Address(0x8f0000);
            }
        }
        public StateCondition(StateCondition copyData)  : base(copyData.address)
        {
            testcode = new Address(copyData.testcode);
            argument = copyData.argument;
            stateaddress = new Address(copyData.stateaddress);
        }
        /// <summary>
        /// Makes a defaultstate, or a state with testcode: $E612 and argument 0x0000.
        /// </summary>
        public StateCondition(bool defaultState = false) : base(0x8F)
        {
            if (defaultState)
                testcode = new Address(0xE5E6,0x8F);
            else
                testcode = new Address(0xE612, 0x8F);
            argument = 0;
            stateaddress = new Address(0x8f0000);
        }
        #endregion

        #region Manipulation Functions
        /// <summary>
        /// Compares the test code, the argument and the state pointer; the object's own address is
        /// not compared.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o == null) return false;
            if (!(o is StateCondition)) return false;
            StateCondition c = (StateCondition)o;
            return (testcode.Equals(c.testcode)) && (argument == c.argument) && (stateaddress.Equals(c.stateaddress));
        }
        /// <summary>
        /// Example: 0xE612 takes a one-byte argument, so it needs 2 + 1 + 2 = 5 bytes; 0xE5EB takes
        /// 6 bytes, and the default takes only its 2-byte test code.
        /// </summary>
        public override ushort GetROMsize()
        {
            if (testcode.GetShortAddressSNES() == 0xE5E6)
                return 0x02;
            return (ushort)(0x04 + StateCondition.arglength[testcode]);
        }
        /// <summary>
        /// Writes the layout the ROM constructor reads; a one-byte argument keeps only its low 8
        /// bits.
        /// </summary>
        public override void GetROMdata(byte[] data, ushort index)
        {
            ROM.ShortAddressToArray(data, index, testcode);
            if (StateCondition.arglength[testcode] == 0)
            {
                if (testcode.GetShortAddressSNES() == 0xE5E6) return;
                ROM.ShortAddressToArray(data, (ushort)(index + 2), stateaddress);
            }
            else if (StateCondition.arglength[testcode] == 1)
            {
                ROM.ByteToArray(data, (ushort)(index + 2), (byte)(argument & 0xFF));
                ROM.ShortAddressToArray(data, (ushort)(index + 3), stateaddress);
            }
            else if (StateCondition.arglength[testcode] == 2)
            {
                ROM.ShortToArray(data, (ushort)(index + 2), argument);
                ROM.ShortAddressToArray(data, (ushort)(index + 4), stateaddress);
            }
        }

        public override XmlElement GetXML(XmlDocument doc)
        {
            throw new NotSupportedException();
        }
        public override string ToString()
        {
            return address.ToString();
        }

        #endregion
        public override void OpenMenu(ContextMenuStrip menu)
        {
            throw new NotSupportedException();
        }
    }
}
