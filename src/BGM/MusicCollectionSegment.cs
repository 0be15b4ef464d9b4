/*
 * Represents one BGM segment: a 4-byte header holding the data length and the ARAM address where
 * the data belongs, followed by that many data bytes. A length of zero marks the terminator, which
 * has no data array and serializes to just its header. Segments load from ROM or from a byte
 * buffer. The ARAM-addressed helpers read and write bytes or shorts inside the data only after
 * checking that the address lies within the segment's ARAM range.
 */
using System.Collections.Generic;
using System;

using System.Linq;
using System.Windows.Forms;
using SuperMetroidAutoRepointTool.Forms.Logger;

namespace SuperMetroidAutoRepointTool.BGM
{
    /// A BGM is made up of a sequence of segments
    public class MusicCollectionSegment : ROMObject
    {
        /// <summary>
        /// ARAM address that the first data byte maps to; the helpers translate ARAM addresses into
        /// data offsets relative to it.
        /// </summary>
        public ushort targetARAMaddress;
        public ushort segmentLength;
        public byte[] segmentData;

        public MusicCollectionSegment() : base (Address.AddressType.MUSIC)
        {
        }

        public MusicCollectionSegment(MusicCollectionSegment copyData) : base(copyData.address)
        {
            this.targetARAMaddress = copyData.targetARAMaddress;
            this.segmentLength = copyData.segmentLength;
            // A terminator has null data, so the array is cloned only when present; the copy never
            // shares the source's array.
            if (copyData.segmentData != null)
                this.segmentData = (byte[])copyData.segmentData.Clone();
        }

        // Load from ROM
        public MusicCollectionSegment (ROM rom, Address address): base(address)
        {
            segmentLength = rom.ReadShort(address, 0x0000); //in bytes
            targetARAMaddress = rom.ReadShort(address, 0x0002);

            if (segmentLength == 0)
                return; // terminator

            // Data follows the 4-byte header, which is why it starts at offset 0x0004.
            segmentData = rom.ReadByteArray(address, 0x0004, segmentLength);
        }
        
        // Load from .bin file
        public MusicCollectionSegment(byte[] data, ushort offset) : base (Address.AddressType.MUSIC)
        {
            segmentLength = ROM.ShortFromArray(data, offset);
            targetARAMaddress = ROM.ShortFromArray(data, (ushort)(offset + 0x0002));

            if (segmentLength == 0)
                return; // terminator

            segmentData = new byte[segmentLength];
            // Copies segmentLength bytes starting 4 past the header; e.g. a header at offset 0x10
            // with length 0x20 copies file bytes 0x14 through 0x33.
            Array.Copy(data, offset + 0x0004, segmentData, 0, segmentLength);
        }

        public override bool Equals(Object o)
        {
            if (o == null)
                return false;
            if (!(o is MusicCollectionSegment))
                return false;
            MusicCollectionSegment other = (MusicCollectionSegment) o;
            // segmentData is compared only when the length is nonzero, because terminators have no
            // array; the ROM address is not compared.
            return targetARAMaddress == other.targetARAMaddress && segmentLength == other.segmentLength && (segmentLength == 0 || segmentData.SequenceEqual(other.segmentData));
        }

        public override void GetROMdata(byte[] data, ushort index)
        {
            ROM.ShortToArray(data, index, segmentLength);
            ROM.ShortToArray(data, (ushort)(index + 0x0002), targetARAMaddress);
            if (segmentLength != 0)
                segmentData.CopyTo(data, index + 4);
        }

        public override ushort GetROMsize()
        {
            if (segmentLength == 0)
                return 4;

            return (ushort)(4 + segmentLength);
        }
        
        #region Helper functions
        private ushort getOffset(ARAMAddress address)
        {
            // The data offset is the ARAM address minus targetARAMaddress; e.g. 0x5820 in a
            // segment starting at 0x5800 gives offset 0x20.
            return (address - targetARAMaddress).GetAddressPC();
        }

        // Helpers for reading/writing directly from segment based on SPC address
        public bool Contains( ARAMAddress address )
        {
            // The upper bound is the address of the last data byte; e.g. start 0x5800 with length
            // 0x100 ends at 0x58FF.
            Interval<ARAMAddress> segment = new Interval<ARAMAddress>(new ARAMAddress(targetARAMaddress),new ARAMAddress( (ushort)(targetARAMaddress + segmentLength - 1) ));
            return segment.Contains(address);
        }
        public ushort ReadShort(ARAMAddress address)
        {
            // Checking first makes an address outside this segment raise InvalidAddressException
            // instead of being turned into an offset into this segment's data.
            if (!Contains(address))
                throw new InvalidAddressException("ARAM address not in segment");
            return ROM.ShortFromArray(this.segmentData, getOffset(address));
        }
        public void WriteShort(ARAMAddress address, ushort val)
        {
            if (!Contains(address))
                throw new InvalidAddressException("ARAM address not in segment");
            ROM.ShortToArray(this.segmentData, getOffset(address), val);
        }
        public byte ReadByte(ARAMAddress address)
        {
            if (!Contains(address))
                throw new InvalidAddressException("ARAM address not in segment");
            return ROM.ByteFromArray(this.segmentData, getOffset(address));
        }
        public void WriteByte(ARAMAddress address, byte val)
        {
            if (!Contains(address))
                throw new InvalidAddressException("ARAM address not in segment");
            ROM.ByteToArray(this.segmentData, getOffset(address), val);
        }
        #endregion
    }
}
