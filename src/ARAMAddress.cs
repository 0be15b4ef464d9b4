/*
 * Wraps a 16-bit sound ARAM address so it can be compared, offset and split into bytes. All
 * arithmetic goes through Add, which rejects results below zero and returns a new instance, so an
 * existing address is never changed in place. Comparison operators, CompareTo, Equals and
 * GetHashCode all work on the same raw ushort, which keeps ordering and equality consistent.
 */
using System;
namespace SuperMetroidAutoRepointTool
{
    /// <summary>
    /// Representation of a sound ARAM address.
    /// </summary>
    public class ARAMAddress : IComparable<ARAMAddress>, IIntAddition<ARAMAddress>
    {
        /// <summary>
        /// Raw 16-bit value, set only in the constructors.
        /// </summary>
        private ushort address;
        public ARAMAddress()
        {
            address = 0;
        }
        public ARAMAddress(ushort shortAdr)
        {
            address = shortAdr;
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (!(obj is ARAMAddress))
                return false;
            return (address == (obj as ARAMAddress).address);
        }
        public override int GetHashCode()
        {
            // The hash is the raw value, which matches Equals comparing only that value.
            return address;
        }
        /// <summary>
        /// Gets the high byte.
        /// </summary>
        public byte GetHiByteSNES()
        {
            // Example: 0x1234 gives 0x12 here and 0x34 from GetLoByteSNES.
            return ((byte)((address & 0xff00) >> 8));
        }
        /// <summary>
        /// Gets the low byte.
        /// </summary>
        public byte GetLoByteSNES()
        {
            return ((byte)(address & 0xff));
        }
        public bool Valid()
        {
            return true;
        }
        public ushort GetAddressPC()
        {
            return address;
        }
        public static bool operator >(ARAMAddress adr1, ARAMAddress adr2)
        {
            return (adr1.address > adr2.address);
        }
        public static bool operator <(ARAMAddress adr1, ARAMAddress adr2)
        {
            return (adr1.address < adr2.address);
        }
        public static bool operator >=(ARAMAddress adr1, ARAMAddress adr2)
        {
            return (adr1.address >= adr2.address);
        }
        public static bool operator <=(ARAMAddress adr1, ARAMAddress adr2)
        {
            return (adr1.address <= adr2.address);
        }
        public ARAMAddress Add(int offset)
        {
            // The sum is computed as an int, so negatives are caught before the cast; sums above
            // 0xFFFF are truncated to 16 bits, e.g. 0xFFF0 + 0x20 gives 0x0010.
            if (address + offset < 0)
                throw new InvalidAddressException("Negative Address is not valid.");
            return new ARAMAddress((ushort)(address + offset));
        }
        public int Diff(ARAMAddress other)
        {
            // Signed distance, e.g. 0x1000 minus 0x0800 gives 2048.
            return address - other.address;
        }
        public static ARAMAddress operator +(ARAMAddress adr, int offset)
        {
            return adr.Add(offset);
        }
        public static ARAMAddress operator +(int offset, ARAMAddress adr)
        {
            return adr + offset;
        }
        public static ARAMAddress operator -(ARAMAddress adr, int offset)
        {
            // Negating the offset routes subtraction through Add's negative check.
            return adr + -offset;
        }
        public static ARAMAddress operator -(int offset, ARAMAddress adr)
        {
            // Adds offset minus the address to a zero address, e.g. 0x100 - 0x40 gives 0xC0; an
            // address larger than offset throws.
            return new ARAMAddress() + (offset - adr.address);
        }
        public static ARAMAddress Max(ARAMAddress adr1, ARAMAddress adr2)
        {
            // On a tie this returns adr1, and Min does the same.
            if (adr1 >= adr2)
                return adr1;
            else
                return adr2;
        }
        public static ARAMAddress Min(ARAMAddress adr1, ARAMAddress adr2)
        {
            if (adr1 <= adr2)
                return adr1;
            else
                return adr2;
        }
        public int CompareTo(ARAMAddress other)
        {
            // Both operands are ushort, so this int subtraction cannot overflow.
            return address - other.address;
        }
        public override string ToString()
        {
            // Always four uppercase hex digits, e.g. 0x00A0 prints as 00A0.
            return string.Format("{0:X4}", address);
        }
    }
}
