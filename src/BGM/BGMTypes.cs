/*
 * Models the tables of a music data segment in ARAM: song pointer lists, per-song sheets of eight
 * channel pointers, song instruction types and 6-byte instrument records. Each table class either
 * reads itself out of a MusicCollectionSegment in its constructor or is built empty. It is then
 * edited through properties annotated for a property grid and put back with writeToSegment at its
 * own address. InstrumentList and SongList start at the segment's targetARAMaddress and lay
 * entries out back to back, so their getSize is the entry count times the record size. Instrument
 * numbers come from a static counter that InstrumentList resets before parsing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;

namespace SuperMetroidAutoRepointTool.BGM
{
    /// <summary>
    /// A table of eight 2-byte channel pointers, 16 bytes in all, found at address. A pointer of 0
    /// is held as null and written back as 0, so disabled channels survive a read and write round
    /// trip unchanged.
    /// </summary>
    public class SongSheet
    {
        public ARAMAddress address;
        /// <summary>
        /// Indexed by channel number; each slot is null or the entry point whose address the
        /// matching pointer holds.
        /// </summary>
        public ChannelEntryPoint[] sheets = new ChannelEntryPoint[8];

        /// <summary>
        /// Gives an empty sheet with all eight channels null and a default address, which has to be
        /// set before writing.
        /// </summary>
        public SongSheet()
        {
            this.address = new ARAMAddress();
        }

        /// <summary>
        /// Reads the pointers at address through address + 14. The loop steps i by 2 through byte
        /// offsets, and i / 2 is the channel, so offset 6 fills channel 3. Each non-zero pointer
        /// becomes a new entry point whose name is a placeholder holding only the channel number.
        /// </summary>
        public SongSheet(MusicCollectionSegment segment, ARAMAddress address)
        {
            this.address = address;
            for (ushort i = 0; i < 2 * 8; i += 2)
            {
                ushort sheet_address = segment.ReadShort(address + i);
                // Skip un-changeable disabled headers.
                if (sheet_address == 0)
                { 
                    sheets[i / 2] = null;
                    continue;
                }
                sheets[i / 2] = new ChannelEntryPoint(new ARAMAddress(sheet_address), String.Format("Song ?, Section ?, Channel {0}", i / 2));
            }
        }

        /// <summary>
        /// Channel0 through Channel7 expose the sheets slots one by one so each channel is a
        /// separate editable property; a null value is stored as pointer 0.
        /// </summary>
        [TypeConverter(typeof(TypeConverterOptionChannelEntrypoint))]
        [DisplayName("Channel 0")]
        public ChannelEntryPoint Channel0
        {
            get
            {
                return sheets[0];
            }
            set
            {
                sheets[0] = value;
            }
        }

        [TypeConverter(typeof(TypeConverterOptionChannelEntrypoint))]
        [DisplayName("Channel 1")]
        public ChannelEntryPoint Channel1
        {
            get
            {
                return sheets[1];
            }
            set
            {
                sheets[1] = value;
            }
        }

        [TypeConverter(typeof(TypeConverterOptionChannelEntrypoint))]
        [DisplayName("Channel 2")]
        public ChannelEntryPoint Channel2
        {
            get
            {
                return sheets[2];
            }
            set
            {
                sheets[2] = value;
            }
        }

        [TypeConverter(typeof(TypeConverterOptionChannelEntrypoint))]
        [DisplayName("Channel 3")]
        public ChannelEntryPoint Channel3
        {
            get
            {
                return sheets[3];
            }
            set
            {
                sheets[3] = value;
            }
        }

        [TypeConverter(typeof(TypeConverterOptionChannelEntrypoint))]
        [DisplayName("Channel 4")]
        public ChannelEntryPoint Channel4
        {
            get
            {
                return sheets[4];
            }
            set
            {
                sheets[4] = value;
            }
        }

        [TypeConverter(typeof(TypeConverterOptionChannelEntrypoint))]
        [DisplayName("Channel 5")]
        public ChannelEntryPoint Channel5
        {
            get
            {
                return sheets[5];
            }
            set
            {
                sheets[5] = value;
            }
        }

        [TypeConverter(typeof(TypeConverterOptionChannelEntrypoint))]
        [DisplayName("Channel 6")]
        public ChannelEntryPoint Channel6
        {
            get
            {
                return sheets[6];
            }
            set
            {
                sheets[6] = value;
            }
        }

        [TypeConverter(typeof(TypeConverterOptionChannelEntrypoint))]
        [DisplayName("Channel 7")]
        public ChannelEntryPoint Channel7
        {
            get
            {
                return sheets[7];
            }
            set
            {
                sheets[7] = value;
            }
        }

        /// <summary>
        /// Fixed size: eight pointers of two bytes each.
        /// </summary>
        public ushort getSize()
        {
            return 16;
        }

        /// <summary>
        /// Builds the same 16 bytes writeToSegment stores: channel i's pointer at offset 2 * i, or
        /// 0 for a null channel.
        /// </summary>
        public byte[] getBytes()
        {
            byte[] bytes = new byte[16];
            for(ushort i = 0; i < 16; i+=2)
                ROM.ShortToArray(bytes, i, sheets[i / 2] == null ? (ushort)0 : sheets[i / 2].address.GetAddressPC());
            return bytes;
        }

        /// <summary>
        /// Rewrites the table in place; start advances 2 bytes per channel, so channel 7 lands at
        /// address + 14.
        /// </summary>
        public void writeToSegment(MusicCollectionSegment segment)
        {
            ARAMAddress start = address;
            for (ushort i = 0; i < 16; i += 2)
            {
                if (sheets[i / 2] == null)
                    segment.WriteShort(start, 0);
                else
                    segment.WriteShort(start, sheets[i / 2].address.GetAddressPC());
                start += 2;
            }
        }
    }


    /// <summary>
    /// One entry of a song's instruction list, classified only by its 16-bit type word. Stop is
    /// 0x0000, Play is any word with a non-zero high byte, 0x0080 sets and 0x0081 clears the flag,
    /// and every other value, 0x0001-0x007F and 0x0082-0x00FF, is a loop. The target, sheet and
    /// duplicate links are not set by this class.
    /// </summary>
    public class SongInstruction
    {
        public ushort type;
        /// <summary>
        /// Counted by getSize only for loops, the one type that takes a second word.
        /// </summary>
        public ushort arg;

        public ARAMAddress address;
        public SongInstruction target;
        public SongSheet sheet;
        public SongSheet duplicate;

        public SongInstruction(ushort type, ARAMAddress address)
        {
            this.type = type;
            this.address = address;
        }

        public Boolean isStop()
        {
            return type == 0x0000;
        }

        public Boolean isPlay()
        {
            return (type & 0xFF00) != 0x0000;
        }

        public Boolean isFlagSet()
        {
            return type == 0x0080;
        }

        public Boolean isFlagClear()
        {
            return type == 0x0081;
        }

        public Boolean isLoop()
        {
            return (!isStop() && !isPlay() && !isFlagSet() && !isFlagClear());
        }

        /// <summary>
        /// The four tests cannot match the same word, so the order of the checks does not change
        /// the result.
        /// </summary>
        public SongInstructionType getInstructionType()
        {
            if (isStop())
                return SongInstructionType.Stop;
            if (isPlay())
                return SongInstructionType.Play;
            if (isFlagSet())
                return SongInstructionType.Set;
            if (isFlagClear())
                return SongInstructionType.Clear;
            return SongInstructionType.Loop;
        }

        /// <summary>
        /// A loop is the type word plus the arg word; every other instruction is the type word
        /// alone.
        /// </summary>
        internal ushort getSize()
        {
            if (isLoop())
                return 4;
            return 2;
        }

        public override string ToString()
        {
            switch (getInstructionType())
            {
                case SongInstructionType.Stop: return "Stop playing";
                // Loop types above 0x80 mean forever; smaller ones count from 0, so type 0x0003
                // prints "Loop 4 times".
                case SongInstructionType.Loop: return type > 0x80 ? "Loop forever" : "Loop " + (type + 1) + " times";
                case SongInstructionType.Play: return "Play song sheet";
                case SongInstructionType.Set: return "Set special flag";
                case SongInstructionType.Clear: return "Clear special flag";
                default: throw new System.ComponentModel.InvalidEnumArgumentException();
            }
        }
    }

    /// <summary>
    /// The instrument table: 6-byte records packed back to back from address.
    /// </summary>
    public class InstrumentList
    {
        public ARAMAddress address;
        public List<Instrument> instruments = new List<Instrument>();

        public InstrumentList()
        {
            this.address = new ARAMAddress();
        }

        /// <summary>
        /// Parses records from the segment's targetARAMaddress until the next record start falls
        /// outside the segment; the do-while reads the first record before any check. nextId is
        /// reset to 24 first, so parsed instruments are numbered 24, 25 and on, matching the index
        /// split that the change-instrument instruction describes.
        /// </summary>
        public InstrumentList(MusicCollectionSegment segment)
        {
            Instrument.nextId = 24;
            address = new ARAMAddress(segment.targetARAMaddress);
            ARAMAddress current = address;
            do {
                instruments.Add(new Instrument(segment, current));
                current += 6;
            } while (segment.Contains(current));
        }

        public ushort getSize()
        {
            return (ushort)(instruments.Count * 6);
        }

        /// <summary>
        /// Reassigns each instrument's address before writing it, so the list is packed from
        /// address in its current order and additions, removals or reordering stay contiguous: the
        /// third instrument goes to address + 12.
        /// </summary>
        public void writeToSegment(MusicCollectionSegment segment)
        {
            ARAMAddress instrumentAddress = address;
            for (int i = 0; i < instruments.Count; i++)
            {
                instruments[i].address = instrumentAddress;
                instruments[i].writeToSegment(segment);
                instrumentAddress += 6;
            }
        }
    }

    /// <summary>
    /// One 6-byte instrument record held as raw bytes; the properties below decode and edit bit
    /// fields inside adsr0, adsr1 and gain.
    /// </summary>
    public class Instrument
    {
        public ARAMAddress address;
        // 00
        byte sampleIndex;
        // 01
        byte adsr0;
        // 02
        byte adsr1;
        // 03
        byte gain;
        // 04 - 05
        ushort pitch;
        /// <summary>
        /// Shared display counter; each constructor call takes the next value, so instruments
        /// created outside InstrumentList continue the same sequence.
        /// </summary>
        public static int nextId = 0;
        int id;

        public Instrument(MusicCollectionSegment segment, ARAMAddress address)
        {
            this.address = address;
            this.sampleIndex = segment.ReadByte(address + 0);
            this.adsr0 = segment.ReadByte(address + 1);
            this.adsr1 = segment.ReadByte(address + 2);
            this.gain = segment.ReadByte(address + 3);
            // Pitch is stored high byte first: byte 4 is the high byte and byte 5 the low, so
            // bytes 03 20 give 0x0320.
            this.pitch = segment.ReadByte(address + 5);  
            this.pitch |= (ushort)(segment.ReadByte(address + 4) << 8);
            this.id = nextId;
            nextId++;
        }

        public Instrument()
        {
            this.address = new ARAMAddress();
            this.sampleIndex = 0x00;
            this.adsr0 = 0x00;
            this.adsr1 = 0x00;
            this.gain = 0x00;
            this.pitch = 0x00;
            this.id = nextId;
            nextId++;
        }

        /// <summary>
        /// Writes the bytes back in the layout the reading constructor uses, pitch high byte at
        /// offset 4.
        /// </summary>
        public void writeToSegment(MusicCollectionSegment segment)
        {
            segment.WriteByte(address + 0, sampleIndex);
            segment.WriteByte(address + 1, adsr0);
            segment.WriteByte(address + 2, adsr1);
            segment.WriteByte(address + 3, gain);
            segment.WriteByte(address + 5, (byte)(pitch & 0xFF));
            segment.WriteByte(address + 4, (byte)((pitch & 0xFF00) >> 8));
        }

        [Category("Data")]
        [Description("Index into the sample definition table for the sample that will be played by this instrument.")]
        public byte SampleIndex {
            get { return sampleIndex; }
            set { sampleIndex = value; }
        }

        [Category("Data")]
        [Description("Pitch multiplier for this instrument (really the bit rate of the associated sample).")]
        public ushort PitchMultiplier
        {
            get { return pitch; }
            set { pitch = value; }
        }

        /// <summary>
        /// Bit 7 of adsr0 picks the mode; the setter changes only that bit, leaving attack and
        /// decay intact.
        /// </summary>
        [Category("Data")]
        [Description("Select between using ADSR or Gain modes. Only one is used as a time.")]
        public ADSRModeType UseADSRorGain
        {
            get { return (ADSRModeType)(adsr0 & 0x80); }
            set { if (value == ADSRModeType.ADSR) adsr0 |= 0x80; else adsr0 &= 0x7F; }
        }

        public enum ADSRModeType : int
        {
            ADSR    = 0x80,
            Gain    = 0x00,
        }

        /// <summary>
        /// With bit 7 of gain clear the low 7 bits are a volume, so the pattern reads as Constant;
        /// otherwise bits 5-7 name the pattern. The setter keeps only the low 5 bits: gain 0x45 set
        /// to LinearDecay becomes 0x05 | 0x80 = 0x85, and setting Constant clears bits 5-7.
        /// </summary>
        [Category("For Gain")]
        [Description("Select the type of gain to be applied. For constnat a constant volume gain is specified. Otherwise, a rate of change is specified.")]
        public GainModePatternType GainPattern
        {
            get { return (gain & 0x80) == 0 ? GainModePatternType.Constant : (GainModePatternType)(gain & 0xE0); }
            set { gain = (byte)((gain & 0x1F) | (int)value); }
        }

        public enum GainModePatternType : int
        {
            Constant            = 0x00,
            LinearDecay         = 0x80,
            ExponentialDecay    = 0xA0,
            LinearIncrease      = 0xC0,
            BentIncrease        = 0xE0,
        }

        /// <summary>
        /// The setter replaces the whole gain byte, which also switches the pattern to Constant;
        /// values 0x80 and above are ignored.
        /// </summary>
        [Category("For Gain")]
        [Description("Constant volume for constant gain mode.")]
        public byte ConstantGainVolume
        {
            get { return (byte)(gain & 0x7F); }
            set { if ((value & 0x80) == 0) gain = value; }
        }

        /// <summary>
        /// Low 5 bits of gain; values of 0x20 and above are ignored and the pattern bits are kept.
        /// </summary>
        [Category("For Gain")]
        [Description("Rate of effect for a dynamic gain mode.")]
        public byte DynamicGainRate
        {
            get { return (byte)(gain & 0x1F); }
            set { if ((value & 0xE0) == 0) gain = (byte)((gain & 0xE0) | value); }
        }

        /// <summary>
        /// Low nibble of adsr0; values above 0x0F are ignored.
        /// </summary>
        [Category("For ADSR")]
        [Description("Attack rate. How quickly the volume goes from 0 to its peak.")]
        public byte Attack
        {
            get { return (byte)(adsr0 & 0x0F); }
            set { if ((value & 0xF0) == 0) adsr0 = (byte)((adsr0 & 0xF0) | value); }
        }

        /// <summary>
        /// Bits 4-6 of adsr0; the 0x8F mask keeps the mode bit and the attack. Values above 7 are
        /// ignored.
        /// </summary>
        [Category("For ADSR")]
        [Description("Decay rate. How quickly the volume exponentially goes from its peak to the sustain level.")]
        public byte Decay
        {
            get { return (byte)((adsr0 & 0x70) >> 4); }
            set { if (value <= 0b0111) adsr0 = (byte)((adsr0 & 0x8F) | value << 4); }
        }

        /// <summary>
        /// Bits 5-7 of adsr1; values above 7 are ignored.
        /// </summary>
        [Category("For ADSR")]
        [Description("Sustain level. A fraction of the peak telling when the sustain will kick in.")]
        public byte Sustain
        {
            get { return (byte)((adsr1 & 0xE0) >> 5); }
            set { if (value <= 0b0111) adsr1 = (byte)((adsr1 & 0x1F) | value << 5); }
        }

        /// <summary>
        /// Bit 4 of adsr1; the setter changes only that bit.
        /// </summary>
        [Category("For ADSR")]
        [Description("Select between using ADSR or Gain modes. Only one is used as a time.")]
        public ADSRSustainType SustainMode
        {
            get { return (ADSRSustainType)(adsr1 & 0x10); }
            set { if (value == ADSRSustainType.ExponentiallyDecreasing) adsr1 |= 0x10; else adsr1 &= 0xEF; }
        }

        public enum ADSRSustainType : int
        {
            LinearDecreasing        = 0x00,
            ExponentiallyDecreasing = 0x10,
        }

        /// <summary>
        /// Low nibble of adsr1; values above 0x0F are ignored.
        /// </summary>
        [Category("For ADSR")]
        [Description("Release rate. How quickly the volume decreases from sustain level to 0.")]
        public byte Release
        {
            get { return (byte)(adsr1 & 0x0F); }
            set { if ((value & 0xF0) == 0) adsr1 = (byte)((adsr1 & 0xF0) | value); }
        }

        /// <summary>
        /// Shows the six bytes in stored order, so the pitch appears high byte first.
        /// </summary>
        [Category("Data")]
        [Description("Raw")]
        public string Raw
        {
            get { return string.Format("{0:X2} {1:X2} {2:X2} {3:X2} {4:X2} {5:X2}", sampleIndex, adsr0, adsr1, gain, (pitch & 0xFF00) >> 8, pitch & 0xFF); }
        }

        public override String ToString()
        {
            return string.Format("Instrument {0}", id);
        }
    }
    /// <summary>
    /// The song pointer table: one 2-byte pointer per song from the segment's targetARAMaddress.
    /// </summary>
    class SongList
    {
        public ARAMAddress address;
        public List<Song> songs = new List<Song>();

        /// <summary>
        /// Reads pointers until the table reaches either 0x6C00 or the lowest song start seen so
        /// far, taking the earliest song data as the end of the table. Example: a table at 0x5820
        /// whose first pointer is 0x5830 stops after eight entries, when current reaches 0x5830. A
        /// zero pointer makes lowestStart 0 and ends the loop right after that entry, which is
        /// still added.
        /// </summary>
        public SongList(MusicCollectionSegment segment)
        {
            ARAMAddress current = new ARAMAddress(segment.targetARAMaddress);
            this.address = current;
            ARAMAddress lowestStart = new ARAMAddress(0xFFFF);
            do {
                ARAMAddress songStart = new ARAMAddress(segment.ReadShort(current));
                songs.Add(new Song(segment, songStart));
                if (songStart < lowestStart)
                    lowestStart = songStart;
                current += 2;
            } while (current < new ARAMAddress(0x6C00) && current < lowestStart);
        }

        public ushort getSize()
        {
            return (ushort)(songs.Count * 2);
        }

        /// <summary>
        /// Writes one pointer per song in list order, each song's songAddress, from address onward.
        /// </summary>
        public void writeToSegment(MusicCollectionSegment segment)
        {
            ARAMAddress current = address;
            for (int i = 0; i < songs.Count; i++)
            {
                segment.WriteShort(current, songs[i].songAddress.GetAddressPC());
                current += 2;
            }
        }

    }
}
