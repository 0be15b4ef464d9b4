/*
 * Holds two kinds of position value: DoubleAsInt keeps a fraction as a whole count of 1/96 steps,
 * and Address keeps a 24-bit SNES address together with its byte offset in the ROM file. Each
 * Address works out both forms once, when it is built from either side, using a mapping where each
 * bank from 0x80 up holds 0x8000 bytes in its upper half. Equality and hashing use the SNES form.
 * Ordering, Add, Diff and the operators work in file offsets, so stepping past the end of one bank
 * lands at the start of the next. Getters call Validate first and throw InvalidAddressException
 * for addresses outside the mapped area.
 */
using System;

namespace SuperMetroidAutoRepointTool
{
    /// <summary>
    /// The value is kept as an int count of 1/96 steps, so 1.5 is stored as 144 and every
    /// conversion goes through that factor.
    /// </summary>
    public class DoubleAsInt : IComparable<DoubleAsInt>, IIntAddition<DoubleAsInt>
    {
        private int i;

        public DoubleAsInt(int i)
        {
            this.i = i;
        }

        public static implicit operator int(DoubleAsInt I)
        {
            return I.i;
        }

        public static implicit operator DoubleAsInt(int i)
        {
            return new DoubleAsInt(i);
        }

        public static implicit operator double(DoubleAsInt I)
        {
            // Dividing by 96d keeps the fraction, so a stored 144 reads back as 1.5.
            return I.i / 96d;
        }

        public static implicit operator DoubleAsInt(double i)
        {
            // The cast truncates toward zero, so anything finer than 1/96 is lost: 0.01 * 96 =
            // 0.96 becomes 0.
            return new DoubleAsInt((int)(i * 96));
        }

        public DoubleAsInt Add(int offset)
        {
            // The sum is taken on the raw int, so Add(96) raises the double value by exactly 1.0.
            return this + offset;
        }

        public int Diff(DoubleAsInt other)
        {
            return this - other;
        }

        public int CompareTo(DoubleAsInt other)
        {
            // Only the sign of the raw difference matters for ordering; 144 against 96 gives 48,
            // so 1.5 sorts after 1.0.
            return this - other;
        }

        public override string ToString()
        {
            return ((double)this).ToString();
        }
    }
    public class InvalidAddressException : Exception
    {
        public InvalidAddressException(string e)
            : base(e)
        {
        }
    }

    public class Address : IComparable<Address>, IIntAddition<Address>
    {
        readonly private uint adrSNES;
        readonly private uint adrPC;

        /// <summary>
        /// Banks that each kind of structure lives in.
        /// </summary>
        public static class AddressType
        {
            public const byte DEMO_ROOM = 0x82;
            public const byte DOOR = 0x83;
            public const byte ROOM_HEADER = 0x8F;
            public const byte MUSIC = 0xCF;
        }

        private void Validate()
        {
            if (!Valid())
                throw new InvalidAddressException("Invalid Address " + ToString());
        }

        /// <summary>
        /// Keeps the low 15 bits and turns the bank into a multiple of 0x8000 counted from bank
        /// 0x80, so 0x8F8000 gives 0x0F * 0x8000 = 0x78000. Bit 15 is dropped and banks below 0x80
        /// wrap around in uint, which is why Valid must pass before any getter hands out the PC
        /// offset.
        /// </summary>
        static private uint ConvertSNEStoPC(uint SNES)
        {
            uint small = SNES & 0x7FFF;
            uint big = ((SNES & 0xFF0000) - 0x800000);
            return (big >> 1) + small;
        }

        public Address(Address copyAddress) : this(copyAddress.adrSNES)
        {
        }

        public Address(ushort shortAdrSNES, byte bankSNES)
        {
            adrSNES = (uint)(bankSNES << 16) + shortAdrSNES;
            adrPC = ConvertSNEStoPC(adrSNES);
        }

        public Address(byte loByte, byte hiByte)
        {
            // The bank is fixed at 0x80 here; only the two low bytes come from the caller.
            adrSNES = (uint)0x800000 + (uint)(hiByte << 8) + loByte;
            adrPC = ConvertSNEStoPC(adrSNES);
        }

        public Address(byte loByte, byte hiByte, byte bank)
        {
            adrSNES = (uint)(bank << 16) + (uint)(hiByte << 8) + loByte;
            adrPC = ConvertSNEStoPC(adrSNES);
        }

        public Address(uint longAdrSNES)
        {
            adrSNES = longAdrSNES;
            adrPC = ConvertSNEStoPC(adrSNES);
        }

        public Address(ushort shortAdrSNES)
        {
            adrSNES = (uint)0x800000 + shortAdrSNES;
            adrPC = ConvertSNEStoPC(adrSNES);
        }

        /// <summary>
        /// With PC set, adr is a file offset; for example 0x78000 gives small 0x8000 and big
        /// 0x8F0000, so the SNES address is 0x8F8000, the inverse of ConvertSNEStoPC. Offset bits
        /// above 0x7FFFFF are cut off by the mask.
        /// </summary>
        public Address(uint adr, bool PC = false)
        {
            if (PC)
            {
                // put the address into the address map. Adding 0x8000 leaves the lower 15 bits untouched, so all we need to
                // do now is to add in the mapped upper 9 bits.
                uint small = (adr & 0x7FFF) + 0x8000;
                uint big = ((adr & 0x7F8000) << 1) + 0x800000;
                adrSNES = small + big;
                adrPC = adr;
            }
            else
            {
                adrSNES = adr;
                adrPC = ConvertSNEStoPC(adrSNES);
            }
        }

        public uint GetLongAddressSNES()
        {
            Validate();
            return adrSNES;
        }

        public ushort GetShortAddressSNES()
        {
            Validate();
            return GetShortAddressSNESUnchecked();
        }

        /// <summary>
        /// Shortcut around Validate. Only for cases where we already know it's valid.
        /// </summary>
        public ushort GetShortAddressSNESUnchecked()
        {
            return (ushort)(adrSNES & 0xFFFF);
        }

        public byte GetBankSNES()
        {
            Validate();
            return (byte)((adrSNES & 0xFF0000) >> 16);
        }

        public byte GetHiByteSNES()
        {
            Validate();
            return (byte)((adrSNES & 0xFF00) >> 8);
        }

        public byte GetLoByteSNES()
        {
            Validate();
            return (byte)(adrSNES & 0xFF);
        }

        public uint GetAddressPC()
        {
            Validate();
            return adrPC;
        }

        public bool Valid()
        {
            // An address is only valid in the upper half of a bank (low 16 bits at least 0x8000)
            // and in banks 0x80 and up, the area ConvertSNEStoPC maps.
            return ((adrSNES & 0xFFFF) >= 0x8000 && (adrSNES & 0xFF0000) >= 0x800000);
        }

        public override bool Equals(object o)
        {
            if (o == null)
                return false;
            if (!(o is Address))
                return false;
            Address a = (Address)o;
            // Two addresses are equal only when their SNES forms match; GetHashCode uses the same
            // value, so equal addresses hash alike.
            return adrSNES == a.adrSNES;
        }

        public override int GetHashCode()
        {
            return (int)adrSNES;
        }

        public override string ToString()
        {
            return String.Format("0x{0:X6}", adrSNES);
        }

        static public bool operator >(Address adr1, Address adr2)
        {
            // The comparisons go through GetAddressPC, so both sides must be valid or Validate
            // throws.
            return adr1.GetAddressPC() > adr2.GetAddressPC();
        }

        static public bool operator <(Address adr1, Address adr2)
        {
            return adr1.GetAddressPC() < adr2.GetAddressPC();
        }

        static public bool operator >=(Address adr1, Address adr2)
        {
            return adr1.GetAddressPC() >= adr2.GetAddressPC();
        }

        static public bool operator <=(Address adr1, Address adr2)
        {
            return adr1.GetAddressPC() <= adr2.GetAddressPC();
        }


        /// <summary>
        /// Returns the address moved by the given number of bytes in PC space.
        /// </summary>
        public Address Add(int offset)
        {
            // The offset is applied to the file offset, so banks are crossed without gaps:
            // 0x8FFFFF is offset 0x7FFFF, adding 1 gives 0x80000, which maps back to 0x908000.
            if ((long)GetAddressPC() + (long)offset < 0)
            {
                throw new InvalidAddressException("Negative Address is not valid.");
            }
            return new Address((uint)((long)GetAddressPC() + (long)offset), true);
        }

        public int Diff(Address other)
        {
            // A positive result means this address lies after other in the file; 0x8F8010 against
            // 0x8F8000 gives 16.
            return (int)(GetAddressPC() - other.GetAddressPC());
        }

        static public Address operator +(Address adr, int offset)
        {
            return adr.Add(offset);
        }

        static public Address operator +(int offset, Address adr)
        {
            return adr + offset;
        }

        static public Address operator -(Address adr, int offset)
        {
            return adr + (-offset);
        }

        static public Address operator -(int offset, Address adr)
        {
            // Builds the address whose file offset is offset minus adr's offset: 0x80000 -
            // 0x8F8000 (offset 0x78000) gives offset 0x8000, SNES 0x818000; a negative result
            // makes Add throw.
            return new Address(0u, true) + (offset - (int)adr.GetAddressPC());
        }

        static public Address Max(Address adr1, Address adr2)
        {
            // On a tie the first argument is returned; Min does the same.
            if (adr1 >= adr2)
                return adr1;
            return adr2;
        }

        static public Address Min(Address adr1, Address adr2)
        {
            if (adr1 <= adr2)
                return adr1;
            return adr2;
        }

        public int CompareTo(Address other)
        {
            // Compares file offsets; the sign of the difference gives the order.
            return (int)GetAddressPC() - (int)other.GetAddressPC();
        }
    }
}
