/*
 * Holds a room name laid out in ROM as one length byte followed by that many one-byte characters.
 * It is either read from a ROM address or built from a string, and written back in the same
 * layout.
 */
using System;

namespace SuperMetroidAutoRepointTool {
    class RoomName : ROMObject {
        public string name = "";

        public RoomName(ROM rom, Address address) : base(address) {
            // Example: bytes 03 41 42 43 give "ABC"; a length of 0 leaves the name empty, which
            // becomes null below.
            byte length = rom.ReadByte(address, 0);
            short index = 1;
            for (int i = 0; i < length; i++) {
                name += ((char)rom.ReadByte(address, index)).ToString();
                index++;
            }
            if (name.Length == 0)
                name = null;
        }

        public override bool Equals(Object o) {
            if (o == null) return false;
            if (!(o is RoomName)) return false;

            RoomName p = (RoomName)o;
            // Equality looks only at the name text, so two names at different addresses can be
            // equal.
            return ((name == null && p.name == null) || (name != null && name.Equals(p.name)));
        }

        /// <summary>
        /// New names are stored upper-cased.
        /// </summary>
        public RoomName(string newname = "") : base(0x80) { name = newname.ToUpper(); }
        /// <summary>
        /// One length byte plus one byte per character, so "ABC" takes 4 bytes.
        /// </summary>
        public override ushort GetROMsize() { return (ushort)(name == null ? 1 : name.Length + 1); }
        public override void GetROMdata(byte[] data, ushort index) {
            if (name != null) {
                ROM.ByteToArray(data, index, (byte)name.Length);
                ushort pos = (ushort)(index + 1);
                foreach (char ch in name) {
                    ROM.ByteToArray(data, pos, (byte)ch);
                    pos++;
                }
            }
        }
    }
}
