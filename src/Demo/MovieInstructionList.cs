using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace SuperMetroidAutoRepointTool.Demo
{
    /// <summary>Represents a list of movie instructions.</summary>
    /// <see cref="DemoMovieData.cs"/>
    public class MovieInstructionList : ROMObject
    {
        /// <summary>
        /// Holds only the instructions. The 0x8427 end marker is never stored here; GetROMdata
        /// appends it.
        /// </summary>
        public List<MovieInstruction> movieInstructions;

        #region Constructors

        /// <summary>Generic movie instruction list constructor.</summary>
        public MovieInstructionList()
            : base(0x91)
        {
            movieInstructions = new List<MovieInstruction>();
        }

        /// <summary>Reads a movie instruction block from an address and then creates a block out of it.</summary>
        /// <param name="rom">The ROM to read the data from.</param>
        /// <param name="address">The address to read the data from.</param>
        public MovieInstructionList(ROM rom, Address address)
            : base(address)
        {
            movieInstructions = new List<MovieInstruction>();
            // Reading stops at the 0x8427 marker or when the short address reaches 0xFFFF. In the
            // second case the list keeps what was read, and writing still adds the marker.
            while (address.GetShortAddressSNES() < 0xFFFF)
            {
                if (rom.ReadShort(address, 0) == 0x8427)
                    return;
                var movieInstruction = new MovieInstruction(rom, address);
                movieInstructions.Add(movieInstruction);
                // Each instruction reports its own size, so the next one starts directly after it.
                address = address + movieInstruction.GetROMsize();
            }
        }

        /// <summary>Creates a new movie instruction object from an existing one.</summary>
        /// <param name="copyData">The movie instruction to copy.</param>
        public MovieInstructionList(MovieInstructionList copyData)
            : base(copyData.address)
        {
            // Each instruction is rebuilt through its copy constructor rather than shared with the
            // source list.
            movieInstructions = new List<MovieInstruction>(copyData.movieInstructions.Count);
            foreach (var movieInstruction in copyData.movieInstructions)
                movieInstructions.Add(new MovieInstruction(movieInstruction));
        }

        #endregion

        /// <summary>Determines whether the two specified objects have the same value.</summary>
        /// <param name="o">An object to compare to this instance.</param>
        /// <returns>true if o is a MovieInstructionList and its value is the same as this instance; otherwise, false.</returns>
        public override bool Equals(object o)
        {
            if (o == null)
                return false;
            if (!(o is MovieInstructionList))
                return false;
            var b = (MovieInstructionList)o;
            return movieInstructions.SequenceEqual(b.movieInstructions);

        }

        /// <summary>Returns the hash code for this instance.</summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // XOR of element hashes. Equal lists give equal hashes, and an empty list hashes to 0.
            return movieInstructions.Aggregate(0, (a, b) => a.GetHashCode() ^ b.GetHashCode());
        }

        /// <summary>Writes the block's data to the byte array provided.</summary>
        /// <param name="data">The byte array to add the data to.</param>
        /// <param name="index">The insertion index.</param>
        public override void GetROMdata(byte[] data, ushort index)
        {
            foreach (var movieInstruction in movieInstructions)
            {
                movieInstruction.GetROMdata(data, index);
                index += movieInstruction.GetROMsize();
            }
            // The terminator goes after the last instruction, which is why GetROMsize adds 2.
            ROM.ShortToArray(data, index, 0x8427);
        }

        public override ushort GetROMsize()
        {
            // Example: instructions totalling 12 bytes give 14, counting the 2-byte terminator.
            return (ushort)(movieInstructions.Sum(data => data.GetROMsize()) + 2);
        }

        #region Methods (2)
        /// <summary>Loads movie instruction list data from an XmlElement.</summary>
        /// <param name="node">The XmlElement to load the data from.</param>
        public MovieInstructionList(XmlElement node)
            : base(0x91)
        {
            movieInstructions = new List<MovieInstruction>();
            foreach (XmlElement element in node.ChildNodes)
            {
                // Children with any other name are skipped.
                switch (element.Name)
                {
                    case "MovieInstruction":
                        movieInstructions.Add(new MovieInstruction(element));
                        break;
                }
            }
        }

        /// <summary>Returns this object in XML element form.</summary>
        /// <param name="doc">The XmlDocument to create the XmlElement from. This is used to create the XmlElement.</param>
        /// <returns>This object in XML element form.</returns>
        public override XmlElement GetXML(XmlDocument doc)
        {
            XmlElement element = doc.CreateElement("MovieInstructions");
            foreach (MovieInstruction movieInstruction in movieInstructions)
                element.AppendChild(movieInstruction.GetXML(doc));
            return element;
        }
        #endregion
    }
}
