using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SuperMetroidAutoRepointTool.Demo
{
    /// <summary>Represents a demo room data list.
    /// Allows demos to start in an arbitrary room.</summary>
    public class DemoRoomDataCollection : ROMObject
    {
        public List<DemoRoomData> demoRoomDataList;

        #region Constructors (2)

        /// <summary>An empty constructor for the demo room data list.</summary>
        public DemoRoomDataCollection()
            : base(Address.AddressType.DEMO_ROOM)
        {
            demoRoomDataList = new List<DemoRoomData>();
        }

        /// <summary>Reads a DemoRoomData from the specified address and then creates a block out of it.</summary>
        /// <param name="rom">The ROM to read the data from.</param>
        /// <param name="address">The address to read the data from.</param>
        public DemoRoomDataCollection(ROM rom, Address address, IEnumerable<Room> rooms)
            : base(address)
        {
            demoRoomDataList = new List<DemoRoomData>();
            // Entries follow one another until a word of 0xFFFF starts an entry. The loop also
            // stops once the address's 16-bit offset reaches FFFF.
            while (address.GetShortAddressSNES() < 0xFFFF)
            {
                if (rom.ReadShort(address, 0) == 0xFFFF)
                    return;
                var demoRoomData = new DemoRoomData(rom, address, rooms);
                demoRoomDataList.Add(demoRoomData);
                // Each entry is 18 bytes, so the next one starts right after it.
                address = address + demoRoomData.GetROMsize();
            }
        }

        #endregion

        /// <summary>Determines whether the two specified objects have the same value.</summary>
        /// <param name="o">An object to compare to this instance.</param>
        /// <returns>true if o is a DemoRoomDataCollection and its value is the same as this instance; otherwise, false.</returns>
        public override bool Equals(object o)
        {
            if (o == null)
                return false;
            if (!(o is DemoRoomDataCollection))
                return false;
            var b = (DemoRoomDataCollection)o;
            return demoRoomDataList.SequenceEqual(b.demoRoomDataList);
        }

        /// <summary>Returns the hash code for this instance.</summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            return demoRoomDataList.Aggregate(0, (a, b) => a.GetHashCode() ^ b.GetHashCode());
        }

        /// <summary>Gets this class's data in a byte array.</summary>
        /// <param name="data">The byte array to add the data to.</param>
        /// <param name="index">The starting index (inclusive).</param>
        public override void GetROMdata(byte[] data, ushort index)
        {
            foreach (var demoRoomData in demoRoomDataList)
            {
                demoRoomData.GetROMdata(data, index);
                index += demoRoomData.GetROMsize();
            }
            // The 0xFFFF terminator follows the last entry. Without it, the reading constructor
            // would run past the list.
            ROM.ShortToArray(data, index, 0xFFFF);
        }

        public override ushort GetROMsize()
        {
            // Entries plus the 2-byte terminator, e.g. 3 entries give 3 × 18 + 2 = 56.
            return (ushort)(demoRoomDataList.Sum(data => data.GetROMsize()) + 2);
        }
    }
}
