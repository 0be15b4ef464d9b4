/*
 * Holds up to 256 room-name slots indexed by room index, stored in ROM as a table of two-byte
 * pointers into the list's own bank. Reading follows pointers until an end marker, and empty slots
 * keep their position. The table is written back as one pointer or empty marker per slot up to
 * maxindex, then a terminating zero.
 */
using System;
using System.Linq;

namespace SuperMetroidAutoRepointTool {

    class RoomNameList : ROMObject {
        public RoomName[] names = new RoomName[256];
        /// <summary>
        /// Highest slot index in use; -1 means no slots.
        /// </summary>
        public short maxindex = -1;

        public RoomNameList(ROM rom, Address address) : base(address) {
            for (int i = 0; i < 256; i++)
                names[i] = null;
            // A missing or 0xffff list address leaves every slot empty and maxindex at -1.
            if (!address.Valid() || address.GetShortAddressSNES() == 0xffff)
                return;

            byte pos = 0;
            bool end;
            do {
                Address pointer = new Address((uint)(address.GetLongAddressSNES() + pos * 2));
                // The pointer gives only the low 16 bits; the bank is taken from this list's
                // address.
                Address name    = new Address(rom.ReadShort(pointer, 0), this.address.GetBankSNES());
                end = !name.Valid() || name.GetShortAddressSNES() == 0xffff;
                if (!end) {
                    // 0xfffe marks an unused slot: it is stepped over but still counted, so later
                    // names keep their indices.
                    if (name.GetShortAddressSNES() == 0xfffe) {
                        pos++;
                        maxindex++;
                        continue;
                    }
                    names[pos] = new RoomName(rom, name);
                    pos++;
                    maxindex++;
                }
            } while (!end);
        }

        public RoomNameList() : base(0x80) {
            for (int i = 0; i < 256; i++)
                names[i] = null;
        }

        public override bool Equals(Object o) {
            if (o == null) return false;
            if (!(o is RoomNameList)) return false;

            RoomNameList p = (RoomNameList)o;

            return names.SequenceEqual(p.names);
        }

        public override ushort GetROMsize() {
            // One two-byte entry per slot plus a terminator, so maxindex 2 gives 8 bytes and an
            // empty list 2.
            return (ushort)((maxindex + 1) * 2 + 2);
        }
        public override void GetROMdata(byte[] data, ushort index) {
            ushort pos = index;
            for (int i = 0; i <= maxindex; i++) {
                if (names[i] != null)
                    ROM.ShortAddressToArray(data, pos, names[i].address);
                else
                    ROM.ShortToArray(data, pos, 0xfffe);
                pos += 2;
            }
            ROM.ShortToArray(data, pos, 0x0000);
        }

        public void AddRoom(Room room) {
            names[room.index] = new RoomName(room.name);
            // Slots skipped between earlier rooms and this index stay null and are written as
            // 0xfffe.
            maxindex = Math.Max(maxindex, (short)room.index);
        }

        public string GetName(Room room) {
            // Indices past maxindex and empty slots both give null.
            return room.index > maxindex || names[room.index] == null ? null : names[room.index].name;
        }
    }
}
