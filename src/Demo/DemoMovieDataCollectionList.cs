using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SuperMetroidAutoRepointTool.Demo
{
    /// <summary>Represents a list of all, possible demo movie data blocks.</summary>
    /// <see cref="DemoMovieDataCollection.cs"/>
    public class DemoMovieDataCollectionList : ROMObject
    {
        public List<DemoMovieDataCollection> demoMovieDataCollectionList;

        #region Constructors (2)

        /// <summary>Constructs the demo movie data block with no rooms or doors loaded.</summary>
        public DemoMovieDataCollectionList()
            : base(0x91)
        {
            demoMovieDataCollectionList = new List<DemoMovieDataCollection>();
        }

        public DemoMovieDataCollectionList(ROM rom, Address address, DemoRoomDataCollectionList roomData)
            : base(address)
        {
            demoMovieDataCollectionList = new List<DemoMovieDataCollection>(roomData.demoRoomDataCollectionList.Count);
            // i is a byte offset into the pointer table at two bytes per entry. i / 2 is the
            // matching room collection index.
            for (short i = 0; i < roomData.demoRoomDataCollectionList.Count * 2; i += 2)
            {
                // Each 16-bit table entry is paired with 0x91 to form a collection's full address.
                var dataAddress = new Address(rom.ReadShort(address, i), 0x91);
                demoMovieDataCollectionList.Add(new DemoMovieDataCollection(rom, dataAddress, roomData.demoRoomDataCollectionList[i / 2]));
            }
        }

        #endregion

        /// <summary>Determines whether the two specified objects have the same value.</summary>
        /// <param name="o">An object to compare to this instance.</param>
        /// <returns>true if o is a DemoMovieDataCollectionList and its value is the same as this instance; otherwise, false.</returns>
        public override bool Equals(object o)
        {
            if (o == null)
                return false;
            if (!(o is DemoMovieDataCollectionList))
                return false;
            var b = (DemoMovieDataCollectionList)o;
            // DemoMovieDataCollection.Equals ignores addresses, so differing pointers alone never
            // make two lists unequal.
            return demoMovieDataCollectionList.SequenceEqual(b.demoMovieDataCollectionList);
        }

        /// <summary>Gets this class's data in a byte array.</summary>
        /// <param name="data">The byte array to add the data to.</param>
        /// <param name="index">The starting index (inclusive).</param>
        public override void GetROMdata(byte[] data, ushort index)
        {
            // Only the pointer table is written here, not the collections. Each collection's
            // address must therefore be final before this runs.
            foreach (var demoMovieCollection in demoMovieDataCollectionList)
            {
                ROM.ShortAddressToArray(data, index, demoMovieCollection.address);
                index += 2;
            }
        }

        public override ushort GetROMsize()
        {
            // Each pointer takes two bytes, so 6 collections take 12 bytes.
            return (ushort)(2 * demoMovieDataCollectionList.Count);
        }
    }
}
