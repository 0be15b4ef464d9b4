using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SuperMetroidAutoRepointTool.Demo
{
    /// <summary>Represents a collection of demo movie data blocks.</summary>
    /// <see cref="DemoMovieData.cs"/>
    public class DemoMovieDataCollection : ROMObject
    {
        public List<DemoMovieData> demoMovieDataList;

        #region Constructors (2)

        /// <summary>Constructs the demo movie data block with no rooms or doors loaded.</summary>
        public DemoMovieDataCollection()
            : base(0x91)
        {
            demoMovieDataList = new List<DemoMovieData>();
        }

        /// <summary>Constructs the demo movie data block.</summary>
        /// <param name="demoRoomDataCollection">The collection of demo room data for this movie collection.</param>
        public DemoMovieDataCollection(ROM rom, Address address, DemoRoomDataCollection demoRoomDataCollection)
            : base(address)
        {
            // One movie entry is read per room entry, so both lists stay index-aligned. An empty
            // room collection gives an empty movie list.
            demoMovieDataList = new List<DemoMovieData>(demoRoomDataCollection.demoRoomDataList.Count);
            for (int i = 0; i < demoRoomDataCollection.demoRoomDataList.Count; i++)
            {
                demoMovieDataList.Add(new DemoMovieData(rom, address, demoRoomDataCollection.demoRoomDataList[i]));
                // Entries are read at a fixed 16-byte stride from the start address.
                address = address + 16;
            }
        }

        #endregion

        /// <summary>Determines whether the two specified objects have the same value.</summary>
        /// <param name="o">An object to compare to this instance.</param>
        /// <returns>true if o is a DemoMovieDataCollection and its value is the same as this instance; otherwise, false.</returns>
        public override bool Equals(object o)
        {
            if (o == null)
                return false;
            if (!(o is DemoMovieDataCollection))
                return false;
            var b = (DemoMovieDataCollection)o;
            // Order and count both matter. The collection's own address is not compared.
            return demoMovieDataList.SequenceEqual(b.demoMovieDataList);
        }

        /// <summary>Returns the hash code for this instance.</summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // The seed is an int, so a.GetHashCode() is the running value itself. XOR-folding
            // element hashes gives equal lists equal hashes.
            return demoMovieDataList.Aggregate(0, (a, b) => a.GetHashCode() ^ b.GetHashCode());
        }

        /// <summary>Gets this class's data in a byte array.</summary>
        /// <param name="data">The byte array to add the data to.</param>
        /// <param name="index">The starting index (inclusive).</param>
        public override void GetROMdata(byte[] data, ushort index)
        {
            foreach (var demoMovieData in demoMovieDataList)
            {
                // Entries are written back to back, each one starting where the previous entry's
                // GetROMsize ends.
                demoMovieData.GetROMdata(data, index);
                index += demoMovieData.GetROMsize();
            }
        }

        public override ushort GetROMsize()
        {
            // The sum is truncated to 16 bits, matching the ushort index used when writing.
            return (ushort)demoMovieDataList.Sum(data => data.GetROMsize());
        }
    }
}
