/*
 * Reads and writes an 18-byte table: a 16-bit checksum followed by eight 16-bit pointers, each to
 * a RoomNameList in the table's own bank. The constructor uses the pointers only when their XOR
 * matches the stored checksum; otherwise it starts eight empty lists. GetROMdata recomputes the
 * checksum from the lists' current addresses, so the checksum stays consistent after the lists
 * move. Rooms are routed to a list by their area number.
 */
#region Using Directives

using System;
using System.Linq;
using System.Windows.Forms;

#endregion

namespace SuperMetroidAutoRepointTool
{
    class AreaNameList: ROMObject
    {
        /// <summary>
        /// One list per area index 0 to 7. AddRoom and GetName index it by room.area, so any other
        /// area value throws IndexOutOfRangeException.
        /// </summary>
        public RoomNameList[] lists = new RoomNameList[8];

        public AreaNameList(ROM rom, Address address): base(address)
        {
            Address[] addresses = new Address[8];
            ushort checksum = rom.ReadShort(address, 0);
            for (int i = 0; i < 8; i++)
                addresses[i] = new Address(rom.ReadShort(new Address(address.GetLongAddressSNES() + (uint)(i + 1) * 2), 0), this.address.GetBankSNES());
            if (checksum == this.GetChecksum(addresses))
                for (int i = 0; i < 8; i++)
                    lists[i] = new RoomNameList(rom, addresses[i]); 
            else
                for (int i = 0; i < 8; i++)
                    lists[i] = new RoomNameList();
        }

        public AreaNameList() : base(128)
        {
            for (int i = 0; i < 8; i++)
                lists[i] = new RoomNameList();
        }

        public override bool Equals(object o)
        {
            if (o == null)
                return false;
            if (!(o is AreaNameList))
                return false;
            AreaNameList l = (AreaNameList)o;
            return lists.SequenceEqual(l.lists);
        }

        public override ushort GetROMsize() { return 18; }

        public override void GetROMdata(byte[] data, ushort index)
        {
            Address[] addresses = new Address[8];
            for (int i = 0; i < 8; i++)
                addresses[i] = lists[i].address;
            ushort checksum = GetChecksum(addresses);
            ushort offset = index;
            ROM.ShortToArray(data, offset, checksum);
            offset += 2;
            for (int i = 0; i < 8; i++)
            {
                ROM.ShortAddressToArray(data, offset, addresses[i]);
                offset += 2;
            }
        }

        public void AddRoom(Room room)
        {
            lists[room.area].AddRoom(room);
        }

        public string GetName(Room room)
        {
            return lists[room.area].GetName(room);
        }

        /// <summary>
        /// XORs the 16-bit short addresses together. Pointers 0x1234 and 0x00FF give 0x12CB, and an
        /// empty array gives 0.
        /// </summary>
        private ushort GetChecksum(Address[] pointers)
        {
            ushort result = 0;
            foreach (Address p in pointers)
                result = (ushort)(result ^ p.GetShortAddressSNES());
            return result;
        }
    }
}
