using System.Collections.Generic;
using System.IO;
using System;

using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;
using SuperMetroidAutoRepointTool.Forms.Logger;

namespace SuperMetroidAutoRepointTool.BGM
{
    // A list of sample definitions for a song
    // The samples themselves are stored one after the other and are treated as a contiguous block
    // Sample definitions are 4 bytes: <2 byte start address><2 byte loop address>
    // Sample start address = location in Sample Source segment
    // Sample loop address = if sample is not looped, just point this to the end of the sample data
    public class SampleList
    {
        public ARAMAddress address;
        public List<SampleDef> samples = new List<SampleDef>();

        public SampleList(MusicCollectionSegment sampleDefSegment, MusicCollectionSegment sampleDataSegment)
        {
            this.address = new ARAMAddress(sampleDefSegment.targetARAMaddress);
            ARAMAddress address = this.address;
            // Resets the shared static counter so samples read from a segment are numbered from 24
            // in list order. Samples loaded from a BRR file never take a number and keep id 0.
            SampleDef.nextId = 24;
            do
            {
                samples.Add(new SampleDef(sampleDefSegment, sampleDataSegment, address));
                // The do-while always reads at least one definition, then keeps going while the
                // next 4-byte slot is still inside the segment.
                address += 4;
            } while (sampleDefSegment.Contains(address));
        }

        public SampleList()
        {

        }

        public void writeToSegment(MusicCollectionSegment sampleDefSegment)
        {
            ARAMAddress address = this.address;
            foreach (var sample in samples)
            {
                // Addresses are reassigned from the list start, so entries that were added,
                // removed or reordered are packed contiguously.
                sample.address = address;
                sample.writeToSegment(sampleDefSegment);
                address += 4;
            }
        }
        public ushort getSize()
        {
            return (ushort)(samples.Count * 4);
        }
    }

    // A sample definition consists of 2 byte start address, 2 byte loop address
    // Sample start address = location in Sample Source segment
    // Sample loop address = if sample is not looped, just point this to the end of the sample data
    // The loop address must be a multiple of 9 away from the start address, because BRR chunk length is 9
    public class SampleDef
    {
        public ARAMAddress address;
        public SampleData sampleData;
        private int loopPoint; // In BRR chunks
        public int id;
        public static int nextId = 0;

        public SampleDef(MusicCollectionSegment sampleDefSegment, MusicCollectionSegment sampleDataSegment, ARAMAddress address)
        {
            this.address = address;
            ushort addr = sampleDefSegment.ReadShort(address);
            ushort loop = sampleDefSegment.ReadShort(address + 2);
            // The loop point is stored in whole 9-byte chunks, and integer division drops any
            // remainder. For example, start 0x1000 and loop 0x1012 give 18 bytes, which is 2
            // chunks. A cleared entry (both 0xFFFF) gives 0.
            loopPoint = (loop - addr) / 9;
            // 0xFFFF as the start address marks a cleared entry with no sample data.
            // writeToSegment writes the same marker back.
            if (addr != 0xFFFF)
                sampleData = new SampleData(sampleDataSegment, new ARAMAddress(addr));
            else
                sampleData = null;
            id = nextId++;
        }
        
        public SampleDef(string sampleBRRfile)
        {
            byte[] brr = File.ReadAllBytes(sampleBRRfile);
            this.address = new ARAMAddress();
            sampleData = new SampleData(brr);
            // Placing the loop point at the end of the data matches the convention for an unlooped
            // sample.
            loopPoint = Length / 9;
        }

        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Description("Length in bytes of this sample. Must be a multiple of 9 due to BRR encoding.")]
        public ushort Length
        {
            get 
            {
                if (sampleData != null)
                    return sampleData.getSize();
                else
                    return 0;
            }
        }
        
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Description("Position in bytes of the loop point. Must be a multiple of 9 due to BRR encoding.")]
        public int LoopPoint
        {
            get
            {
                return loopPoint * 9;
            }
            set
            {
                // The loop point is clamped to the sample length and rounded down to a chunk
                // boundary. For example, setting 20 stores 2 chunks, so the getter then returns
                // 18.
                if (value <= Length)
                    loopPoint = value / 9;
                else
                    loopPoint = Length / 9;
            }
        }

        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Description("Is the loop flag set for this sample. The loop flag appears on the last chunk in BRR encoding.")]
        public bool IsLoop
        {
            get
            {
                if (sampleData != null)
                    return sampleData.sampleBRR.Last().isLoop(); // Last chunk has the loop flag
                else
                    return false;
            }
            set
            {
                if (sampleData != null)
                {
                    // The flag is set or cleared on every chunk, but the getter reads only the
                    // last one.
                    sampleData.sampleBRR.ForEach(delegate(BRRChunk chunk)
                    {
                        chunk.setLoop(value);
                    });
                }
            }
        }

        public ushort getSize()
        {
            return Length;
        }

        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Description("Debug")]
        public string BRRAddress
        {
            get
            {
                if (sampleData != null)
                    return string.Format("{0:X4}", sampleData.address.GetAddressPC());
                else
                    return "FFFF";
            }
        }

        override public string ToString()
        {
            if (sampleData != null)
                return String.Format("Sample {0}", id);
            else
                return "Clear Entry";
        }

        public void writeToSegment(MusicCollectionSegment sampleDefSegment)
        {
            if (sampleData != null)
            {
                sampleDefSegment.WriteShort(address, sampleData.address.GetAddressPC());
                // The loop pointer is rebuilt as start + chunks * 9, so it always lands on a chunk
                // boundary. The ushort cast wraps if the sum passes 0xFFFF.
                sampleDefSegment.WriteShort(address + 2, (ushort)(sampleData.address.GetAddressPC() + (loopPoint * 9)));
            }
            else
            {
                sampleDefSegment.WriteShort(address, 0xFFFF);
                sampleDefSegment.WriteShort(address + 2, 0xFFFF);
            }
        }
        
        // Used when exporting. Dump BRR data, but leave out the pointers and terminators.
        public void writeToFile(string sampleBRRfile)
        {
            if (sampleData != null)
            {
                byte[] brr = new byte[getSize()];
                int index = 0;
                for (int i = 0; i < sampleData.sampleBRR.Count; i++)
                {
                    sampleData.sampleBRR[i].data.CopyTo(brr, index);
                    index += 9;
                }
                File.WriteAllBytes(sampleBRRfile, brr);
            }
        }

        // Does this sample end with the other sample?
        public bool endsWith(SampleDef other)
        {
            // The size check comes first so the aligned index below cannot go negative.
            if (other.getSize() > this.getSize())
                return false;
            // Chunks are compared aligned at the tail. For example, with 5 chunks here and 2 in
            // other, other[0..1] is compared with this[3..4].
            for (int i = other.sampleData.sampleBRR.Count - 1; i >= 0 ; --i)
                for (int j = 0; j < 9; ++j)
                    if (other.sampleData.sampleBRR[i].data[j] != this.sampleData.sampleBRR[i + this.sampleData.sampleBRR.Count - other.sampleData.sampleBRR.Count].data[j])
                        return false;
            return true;
        }
    }

    // A sample is a sequence of BRR chunks in the sample data segment
    public class SampleData
    {
        public ARAMAddress address;
        public List<BRRChunk> sampleBRR = new List<BRRChunk>();

        public SampleData(MusicCollectionSegment sampleDataSegment, ARAMAddress address)
        {
            this.address = address;
            ARAMAddress offset = address;
            BRRChunk chunk;
            do
            {
                chunk = new BRRChunk(sampleDataSegment, offset);
                sampleBRR.Add(chunk);
                offset += 9;
            }
            while (!chunk.isEnd() && (sampleDataSegment.Contains(offset) == true));
        }

        public SampleData(byte[] data)
        {
            this.address = new ARAMAddress();
            ushort offset = 0;
            BRRChunk chunk;
            do
            {
                chunk = new BRRChunk(data, offset);
                sampleBRR.Add(chunk);
                offset += 9;
            }
            while (!chunk.isEnd() && (offset < data.Length));
        }

        public ushort getSize()
        {
            return (ushort)(sampleBRR.Count * 9);
        }

        public void writeToSegment(MusicCollectionSegment sampleDataSegment)
        {
            ARAMAddress address = this.address;
            foreach (BRRChunk chunk in sampleBRR)
            {
                // Chunk addresses are likewise reassigned in 9-byte steps from the sample start.
                chunk.address = address;
                chunk.writeToSegment(sampleDataSegment);
                address += 9;
            }
        }
    }

    // A single BRR chunk
    // BRR chunk format:
    // byte 0 control (Flags for Start, Loop, End and loop Filter)
    // byte 1-8 4 bit nibbles of encoded audio (two per byte)
    public class BRRChunk
    {
        public ARAMAddress address;
        public byte[] data = new byte[9];
        public BRRChunk(MusicCollectionSegment sampleDataSegment, ARAMAddress address)
        {
            this.address = address;
            ARAMAddress offset = address;
            for (int i = 0; i < 9; i++)
            {
                data[i] = sampleDataSegment.ReadByte(offset);
                offset += 1;
            }
        }
        public BRRChunk(byte[] BRRdata, ushort offset)
        {
            this.address = new ARAMAddress(offset);
            // If the file length is not a multiple of 9, the bytes of the final chunk past the end
            // of the file stay zero.
            for (int i = 0; i < 9 && offset + i < BRRdata.Length; i++)
                data[i] = BRRdata[offset + i];
        }

        // Control byte is as follows:
        // bits 0-1 are control
        // Bit 0 (flag = 1) indicates end chunk
        // Bit 1 (flag = 2) indicates loop chunk
        public bool isEnd()
        {
            return ((data[0] & 1) != 0);
        }
        public bool isLoop()
        {
            return ((data[0] & 2) != 0);
        }

        public void setLoop(bool loop)
        {
            if (loop)
                data[0] |= 2;
            else
                data[0] &= 253;
        }

        public void writeToSegment(MusicCollectionSegment sampleDataSegment)
        {
            ARAMAddress address = this.address;
            for (int i = 0; i < 9; i++)
            {
                sampleDataSegment.WriteByte(address, data[i]);
                address += 1;
            }
        }
    }
}
