using System;
using System.Windows.Forms;
using System.Xml;

namespace SuperMetroidAutoRepointTool.Demo
{
    /// <summary>General class that holds all other movie instruction data.</summary>
    /// <see cref="DemoMovieData.cs"/>
    public class MovieInstructionHeader : ROMObject
    {
        /// <summary>
        /// A six-byte header of three 16-bit pointers, all resolved in bank 0x91: init code,
        /// pre-instruction code and the instruction list.
        /// </summary>
        public Address initCode;
        public Address preInstructionCode;
        public MovieInstructionList movieInstructionList;

        /// <summary>Constructs a movie instruction header with the default code addresses.</summary>
        public MovieInstructionHeader()
            : base(0x91)
        {
            // No instruction list is created here. GetROMdata, GetHashCode and GetXML dereference
            // it, so it must be assigned before any of them is called.
            initCode = new Address(0x9183BF);
            preInstructionCode = new Address(0x918A9B);
        }

        /// <summary>Constructs the specified movie instruction header.</summary>
        /// <param name="rom">The ROM to read the information from.</param>
        /// <param name="address">The address to read the data from.</param>
        public MovieInstructionHeader(ROM rom, Address address)
            : base(address)
        {
            // Each pointer is only a 16-bit offset; the bank is always taken as 0x91.
            initCode = new Address(rom.ReadShort(address, 0), 0x91);
            preInstructionCode = new Address(rom.ReadShort(address, 2), 0x91);
            movieInstructionList = new MovieInstructionList(rom, new Address(rom.ReadShort(address, 4), 0x91));
        }

        /// <summary>Constructs a movie instruction header from another one.</summary>
        /// <param name="copyData">The movie instruction header to copy.</param>
        public MovieInstructionHeader(MovieInstructionHeader copyData)
            : base(copyData.address)
        {
            initCode = copyData.initCode;
            preInstructionCode = copyData.preInstructionCode;
            // The list is rebuilt through its copy constructor rather than shared with copyData.
            movieInstructionList = new MovieInstructionList(copyData.movieInstructionList);
        }

        /// <summary>Determines whether the two specified objects have the same value.</summary>
        /// <param name="o">An object to compare to this instance.</param>
        /// <returns>true if o is a MovieInstructionHeader and its value is the same as this instance; otherwise, false.</returns>
        public override bool Equals(object o)
        {
            if (o == null)
                return false;
            if (!(o is MovieInstructionHeader))
                return false;
            var b = (MovieInstructionHeader)o;
            // The header's own address is not compared.
            return initCode == b.initCode &&
                preInstructionCode == b.preInstructionCode &&
                movieInstructionList == b.movieInstructionList;
        }

        /// <summary>Returns the hash code for this instance.</summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // Only the 16-bit offsets feed the hash. The bank is left out, since every pointer
            // here is taken as bank 0x91.
            return (initCode.GetShortAddressSNES() | (preInstructionCode.GetShortAddressSNES() << 16)) ^
                movieInstructionList.GetHashCode();
        }

        /// <summary>Gets this class's data in a byte array.</summary>
        /// <param name="data">The byte array to write data to.</param>
        /// <param name="index">The index to write at.</param>
        public override void GetROMdata(byte[] data, ushort index)
        {
            ROM.ShortAddressToArray(data, index, initCode);
            ROM.ShortAddressToArray(data, (ushort)(index + 2), preInstructionCode);
            // The list's address must already be final in bank 0x91, because only its offset is
            // stored.
            ROM.ShortAddressToArray(data, (ushort)(index + 4), movieInstructionList.address);
        }

        /// <summary>
        /// Three 2-byte pointers.
        /// </summary>
        public override ushort GetROMsize()
        {
            return 6;
        }

        /// <summary>Creates a movie instruction header from XML data.</summary>
        /// <param name="node">The element to load.</param>
        public MovieInstructionHeader(XmlElement node)
            : base(0x91)
        {
            // The header's attributes sit on the same element as the instructions, because GetXML
            // adds them to the list's element.
            initCode = new Address(Convert.ToUInt16(node.GetAttribute("InitCode"), 16), 0x91);
            preInstructionCode = new Address(Convert.ToUInt16(node.GetAttribute("PreInstructionCode"), 16), 0x91);
            movieInstructionList = new MovieInstructionList(node);
        }

        /// <summary>Gets the XML element describing this data.</summary>
        /// <param name="doc">The document the XML element is meant for.</param>
        /// <returns>The XML element describing this data.</returns>
        public override XmlElement GetXML(XmlDocument doc)
        {
            // The header has no element of its own; its code addresses become attributes on the
            // list's element.
            var result = movieInstructionList.GetXML(doc);
            result.SetAttribute("InitCode", string.Format("{0:X4}", initCode.GetShortAddressSNES()));
            result.SetAttribute("PreInstructionCode", string.Format("{0:X4}", preInstructionCode.GetShortAddressSNES()));
            return result;
        }
    }
}
