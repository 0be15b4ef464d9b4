using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace SuperMetroidAutoRepointTool.Demo
{
    /// <summary>Represents a demo movie data block.</summary>
    /// <see cref="DemoMovieDataCollection.cs"/>
    public class DemoMovieData : ROMObject
    {
        /// <summary>
        /// The block is 16 bytes: seven 16-bit words at offsets 0 through 12, then a 16-bit pointer
        /// at 14 to the movie instruction header. The constructor, GetROMdata and GetROMsize must
        /// all agree on this layout.
        /// </summary>
        public ushort EquipmentFlags { get; set; }
        public ushort MissileCount { get; set; }
        public ushort SuperMissileCount { get; set; }
        public ushort PowerBombCount { get; set; }
        public ushort HealthCount { get; set; }
        public ushort CollectedBeamFlags { get; set; }
        public ushort EquippedBeamFlags { get; set; }
        public MovieInstructionHeader movieInstructionHeader;

        #region Constructors (3)

        /// <summary>General demo movie data constructor.</summary>
        public DemoMovieData()
            : base(0x91)
        {
        }

        /// <summary>Constructs the demo movie data block.</summary>
        /// <param name="rom">The ROM to get the data from.</param>
        /// <param name="address">The address of the block.</param>
        public DemoMovieData(ROM rom, Address address, DemoRoomData demoRoomData)
            : base(address)
        {
            EquipmentFlags = rom.ReadShort(address, 0);
            MissileCount = rom.ReadShort(address, 2);
            SuperMissileCount = rom.ReadShort(address, 4);
            PowerBombCount = rom.ReadShort(address, 6);
            HealthCount = rom.ReadShort(address, 8);
            CollectedBeamFlags = rom.ReadShort(address, 10);
            EquippedBeamFlags = rom.ReadShort(address, 12);
            // The stored pointer is only the 16-bit offset. The bank is always taken as 0x91, so
            // the header has to live in that bank.
            movieInstructionHeader = new MovieInstructionHeader(rom, new Address(rom.ReadShort(address, 14), 0x91));
        }

        /// <summary>Constructs a demo movie data block from another one.</summary>
        /// <param name="copyData">The demo move data block to copy.</param>
        public DemoMovieData(DemoMovieData copyData)
            : base(copyData.address)
        {
            EquipmentFlags = copyData.EquipmentFlags;
            MissileCount = copyData.MissileCount;
            SuperMissileCount = copyData.SuperMissileCount;
            PowerBombCount = copyData.PowerBombCount;
            HealthCount = copyData.HealthCount;
            CollectedBeamFlags = copyData.CollectedBeamFlags;
            EquippedBeamFlags = copyData.EquippedBeamFlags;
            // The header is built anew through its copy constructor rather than shared, so the
            // instruction list of the copy is a separate list object.
            movieInstructionHeader = new MovieInstructionHeader(copyData.movieInstructionHeader);
        }

        #endregion

        /// <summary>Determines whether the two specified objects have the same value.</summary>
        /// <param name="o">An object to compare to this instance.</param>
        /// <returns>true if o is a DemoMovieData and its value is the same as this instance; otherwise, false.</returns>
        public override bool Equals(object o)
        {
            if (o == null)
                return false;
            if (!(o is DemoMovieData))
                return false;
            var b = (DemoMovieData)o;
            // The block's own ROM address is not part of equality. Two blocks with the same
            // contents at different locations compare equal.
            return EquipmentFlags == b.EquipmentFlags &&
                MissileCount == b.MissileCount &&
                SuperMissileCount == b.SuperMissileCount &&
                PowerBombCount == b.PowerBombCount &&
                HealthCount == b.HealthCount &&
                CollectedBeamFlags == b.CollectedBeamFlags &&
                EquippedBeamFlags == b.EquippedBeamFlags &&
                movieInstructionHeader == b.movieInstructionHeader;
        }

        /// <summary>Returns the hash code for this instance.</summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // The ushort operands are promoted to int before shifting. Bits pushed past bit 31 are
            // lost, so PowerBombCount << 24 contributes only its low byte.
            return EquipmentFlags ^
                (MissileCount << 8) ^ (SuperMissileCount << 16) ^ (PowerBombCount << 24) ^
                HealthCount ^ (CollectedBeamFlags << 8) ^ (EquipmentFlags << 16) ^
                movieInstructionHeader.GetHashCode();
        }

        /// <summary>Gets this class's data in a byte array.</summary>
        /// <param name="data">The byte array to add the data to.</param>
        /// <param name="index">The starting index (inclusive).</param>
        public override void GetROMdata(byte[] data, ushort index)
        {
            ROM.ShortToArray(data, index, EquipmentFlags);
            ROM.ShortToArray(data, (ushort)(index + 2), MissileCount);
            ROM.ShortToArray(data, (ushort)(index + 4), SuperMissileCount);
            ROM.ShortToArray(data, (ushort)(index + 6), PowerBombCount);
            ROM.ShortToArray(data, (ushort)(index + 8), HealthCount);
            ROM.ShortToArray(data, (ushort)(index + 10), CollectedBeamFlags);
            ROM.ShortToArray(data, (ushort)(index + 12), EquippedBeamFlags);
            // Only the header's 16-bit offset is written, so its address must already be final and
            // in bank 0x91 when this runs.
            ROM.ShortAddressToArray(data, (ushort)(index + 14), movieInstructionHeader.address);
        }

        /// <summary>
        /// 14 bytes of words plus the 2-byte header pointer.
        /// </summary>
        public override ushort GetROMsize()
        {
            return 16;
        }

        #region Methods (2)
        /// <summary>Loads an XML element of demo data.</summary>
        /// <param name="node">The element to load.</param>
        public DemoMovieData(XmlElement node)
            : base(0x91)
        {
            // Every child node is cast to XmlElement, so a non-element child such as a comment
            // throws. Unknown element names are ignored. A missing field stays 0, and a missing
            // MovieInstructions element leaves the header null.
            foreach (XmlElement element in node.ChildNodes)
            {
                switch (element.Name)
                {
                    case "EquipmentFlags":
                        // The text is read as hex without a prefix, which matches the X4 output of
                        // GetXML. Text that is not hex or is above FFFF makes Convert throw.
                        EquipmentFlags = Convert.ToUInt16(element.InnerText, 16);
                        break;
                    case "MissileCount":
                        MissileCount = Convert.ToUInt16(element.InnerText, 16);
                        break;
                    case "SuperMissileCount":
                        SuperMissileCount = Convert.ToUInt16(element.InnerText, 16);
                        break;
                    case "PowerBombCount":
                        PowerBombCount = Convert.ToUInt16(element.InnerText, 16);
                        break;
                    case "HealthCount":
                        HealthCount = Convert.ToUInt16(element.InnerText, 16);
                        break;
                    case "CollectedBeamFlags":
                        CollectedBeamFlags = Convert.ToUInt16(element.InnerText, 16);
                        break;
                    case "EquippedBeamFlags":
                        EquippedBeamFlags = Convert.ToUInt16(element.InnerText, 16);
                        break;
                    case "MovieInstructions":
                        movieInstructionHeader = new MovieInstructionHeader(element);
                        break;
                }
            }
        }

        /// <summary>Returns this object in XML element form.</summary>
        /// <param name="doc">The XmlDocument to create the XmlElement from. This is used to create the XmlElement.</param>
        /// <returns>This object in XML element form.</returns>
        public override XmlElement GetXML(XmlDocument doc)
        {
            // Element names here must match the cases in the XML constructor, or a round trip
            // silently drops the field.
            XmlElement element = doc.CreateElement("MovieData");
            XmlElement temp = doc.CreateElement("EquipmentFlags");
            // X4 pads to four hex digits, so a missile count of 100 is written as "0064".
            temp.InnerText = string.Format("{0:X4}", EquipmentFlags);
            element.AppendChild(temp);
            temp = doc.CreateElement("MissileCount");
            temp.InnerText = string.Format("{0:X4}", MissileCount);
            element.AppendChild(temp);
            temp = doc.CreateElement("SuperMissileCount");
            temp.InnerText = string.Format("{0:X4}", SuperMissileCount);
            element.AppendChild(temp);
            temp = doc.CreateElement("PowerBombCount");
            temp.InnerText = string.Format("{0:X4}", PowerBombCount);
            element.AppendChild(temp);
            temp = doc.CreateElement("HealthCount");
            temp.InnerText = string.Format("{0:X4}", HealthCount);
            element.AppendChild(temp);
            temp = doc.CreateElement("CollectedBeamFlags");
            temp.InnerText = string.Format("{0:X4}", CollectedBeamFlags);
            element.AppendChild(temp);
            temp = doc.CreateElement("EquippedBeamFlags");
            temp.InnerText = string.Format("{0:X4}", EquippedBeamFlags);
            element.AppendChild(temp);

            // The header supplies its own element; the XML constructor expects it under the name
            // MovieInstructions.
            element.AppendChild(movieInstructionHeader.GetXML(doc));
            return element;
        }
        #endregion
    }
}
