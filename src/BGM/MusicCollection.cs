/*
 * Holds one BGM as an ordered list of segments, read either from a .bin file or from ROM at a
 * given address. Both loaders follow the same steps: read a segment, append it, then advance by
 * its serialized size (4-byte header plus data). They stop after a zero-length terminator segment
 * or once the summed sizes reach 0xFFFF. getRawData and GetROMdata write the segments back to
 * back, terminator included, so GetROMsize equals the number of bytes that were loaded.
 */
using System.Collections.Generic;
using System.IO;
using System;

using System.Linq;
using System.Windows.Forms;
using SuperMetroidAutoRepointTool.Forms.Logger;

namespace SuperMetroidAutoRepointTool.BGM
{
    // A single BGM Song
    public class MusicCollection : ROMObject
    {		
        public MusicCollection() : base (Address.AddressType.MUSIC)
        {
        }

        // Load from a BGM .bin file
        public MusicCollection(string bgmfile) : base (Address.AddressType.MUSIC)
        {
            byte[] data = File.ReadAllBytes(bgmfile);
            dataSegments = new List<MusicCollectionSegment>();

            // We parse the segments until we hit a terminator
            ushort dataPos = 0;
            do
            {
                MusicCollectionSegment dataSegment = new MusicCollectionSegment(data, dataPos);
                dataSegments.Add(dataSegment);

                dataPos += dataSegment.GetROMsize();
                // The terminator is added before breaking so that re-serialization writes it out
                // again; e.g. one segment with 0x100 data bytes plus the terminator gives 0x104 +
                // 4 = 0x108 bytes.
                if (dataSegment.segmentLength == 0) // terminator
                    break;
            } while (dataSegments.Aggregate(0, (c, s) => c + s.GetROMsize()) < 0xFFFF);
        }

        public List<MusicCollectionSegment> dataSegments;

        /// <summary>
        /// Deep copy: each segment goes through its copy constructor, which clones the data array,
        /// so editing the copy leaves the source's bytes unchanged.
        /// </summary>
        public MusicCollection(MusicCollection copyData) : base(copyData.address)
        {
            dataSegments = new List<MusicCollectionSegment>();
            foreach (MusicCollectionSegment dataSegment in copyData.dataSegments)
            {
                dataSegments.Add(new MusicCollectionSegment(dataSegment));
            }
        }

        public MusicCollection(ROM rom, Address address) : base(address)
        {
            dataSegments = new List<MusicCollectionSegment>();
            Address dataAddress = new Address(address);

            do
            {
                MusicCollectionSegment dataSegment = new MusicCollectionSegment(rom, dataAddress);
                dataSegments.Add(dataSegment);

                // The next header starts directly after this segment's 4-byte header and data,
                // computed in PC address space.
                dataAddress = new Address(dataAddress.GetAddressPC() + dataSegment.GetROMsize(), true);
                if (dataSegment.segmentLength == 0) // terminator
                    break;
            } while (dataSegments.Aggregate(0, (c, s) => c + s.GetROMsize()) < 0xFFFF);
        }
        
        public byte[] getRawData()
        {
            ushort index = 0;

            // The buffer is sized to the sum of every segment's serialized size, so the writes
            // below fill it exactly.
            byte[] data = new byte[dataSegments.Aggregate(0, (c, s) => c + s.GetROMsize())];
            foreach (MusicCollectionSegment dataSegment in dataSegments)
            {
                dataSegment.GetROMdata(data, index);
                index += dataSegment.GetROMsize();
            }

            return data;
        }
        
        public override bool Equals(Object o)
        {
            if (o == null)
                return false;
            if (!(o is MusicCollection))
                return false;
            MusicCollection other = (MusicCollection)o;
            // Compares segment contents in order through MusicCollectionSegment.Equals; the
            // collection's own address is not compared.
            return dataSegments.SequenceEqual(other.dataSegments);
        }

        public override ushort GetROMsize()
        {
            return (ushort)dataSegments.Aggregate(0, (c, s) => c + s.GetROMsize());
        }

        public override void GetROMdata(byte[] romData, ushort index)
        {
            getRawData().CopyTo(romData, index);
        }
    }
}
