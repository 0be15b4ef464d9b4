using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SuperMetroidAutoRepointTool.Demo
{
    /// <summary>Represents a list of DemoRoomDataCollection.
    /// Each one represents a demo and allow that demo to start in an arbitrary room.</summary>
    /// <see cref="DemoRoomDataCollection.cs"/>
    public class DemoRoomDataCollectionList : ROMObject
    {
        /// <summary>
        /// A table of 16-bit pointers, one for each demo's room data collection.
        /// </summary>
        public List<DemoRoomDataCollection> demoRoomDataCollectionList;

        #region Constructors (2)

        public DemoRoomDataCollectionList()
            : base(Address.AddressType.DEMO_ROOM)
        {
            demoRoomDataCollectionList = new List<DemoRoomDataCollection>();
        }

        public DemoRoomDataCollectionList(ROM rom, Address address, ushort length, IEnumerable<Room> rooms)
            : base(address)
        {
            demoRoomDataCollectionList = new List<DemoRoomDataCollection>(length);
            // length counts pointers, not bytes, so length 4 reads offsets 0, 2, 4 and 6.
            for (short i = 0; i < length * 2; i += 2)
            {
                // Only the offset is stored in the table; the bank comes from the DEMO_ROOM
                // address type.
                var dataAddress = new Address(rom.ReadShort(address, i), Address.AddressType.DEMO_ROOM);
                demoRoomDataCollectionList.Add(new DemoRoomDataCollection(rom, dataAddress, rooms));
            }
        }

        #endregion

        /// <summary>Determines whether the two specified objects have the same value.</summary>
        /// <param name="o">An object to compare to this instance.</param>
        /// <returns>true if o is a DemoRoomDataCollectionList and its value is the same as this instance; otherwise, false.</returns>
        public override bool Equals(object o)
        {
            if (o == null)
                return false;
            if (!(o is DemoRoomDataCollectionList))
                return false;
            var b = (DemoRoomDataCollectionList)o;
            return demoRoomDataCollectionList.SequenceEqual(b.demoRoomDataCollectionList);
        }

        /// <summary>Gets this class's data in a byte array.</summary>
        /// <param name="data">The byte array to add the data to.</param>
        /// <param name="index">The starting index (inclusive).</param>
        public override void GetROMdata(byte[] data, ushort index)
        {
            foreach (var demoRoomCollection in demoRoomDataCollectionList)
            {
                // Only the pointers are written here. Each collection's address must be final
                // before this runs, and the collections themselves are written by their own
                // GetROMdata.
                ROM.ShortAddressToArray(data, index, demoRoomCollection.address);
                index += 2;
            }
        }

        public override ushort GetROMsize()
        {
            // Two bytes per pointer, e.g. 4 collections give 8 bytes.
            return (ushort)(2 * demoRoomDataCollectionList.Count);
        }
    }
}
