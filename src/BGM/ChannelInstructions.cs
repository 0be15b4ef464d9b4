/*
 * Decodes and re-encodes the per-channel byte stream of the music data. ChannelAssembly walks an
 * address interval. At each position the static ChannelInstruction.of reads one opcode byte, reads
 * the number of argument bytes getArgsSize gives for it, and picks a subclass by opcode range or
 * value, and the position advances by that size. The subclasses only name the opcode and map
 * argument bytes to editable properties, while op and args stay the single store of the data. New
 * instructions come from of(Type) through the defaultOp table, copies from of(ChannelInstruction),
 * and writeToSegment puts op and args back at address.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;

namespace SuperMetroidAutoRepointTool.BGM
{
    /// <summary>
    /// Decoded instructions of one channel interval, in address order.
    /// </summary>
    public class ChannelAssembly
    {
        public List<ChannelInstruction> instructions = new List<ChannelInstruction>();

        /// <summary>
        /// Starts at the interval start and steps by each decoded instruction's size; an address
        /// the interval does not contain is skipped one byte at a time. Decoding stops once current
        /// passes the end, so an instruction starting exactly at the end is still decoded with its
        /// arguments. Example: E1 40 at the start gives a 2-byte pan, and the next instruction is
        /// read at start + 2.
        /// </summary>
        public ChannelAssembly(MusicCollectionSegment segment, Interval<ARAMAddress> interval)
        {
            ARAMAddress current = interval.GetStart();
            do
            {
                if (interval.Contains(current))
                {
                    ChannelInstruction newInsn = ChannelInstruction.of(segment, current);
                    instructions.Add(newInsn);
                    current += newInsn.getSize();
                }
                else
                {
                    current += 1;
                }
            }
            while (current <= interval.GetEnd());

        }
    }

    /// <summary>
    /// Base of every decoded instruction: the opcode byte, its argument bytes and where they sit.
    /// Subclasses are built with parameterless constructors and filled in by the of factories,
    /// which set op, args and address afterwards.
    /// </summary>
    public abstract class ChannelInstruction
    {
        public ARAMAddress address;
        public byte op;
        public byte[] args;

        [Category("Type")]
        [Description("Type of this channel instruction.")]
        public abstract String Type { get; }

        public abstract override String ToString();

        /// <summary>
        /// Opcode given to a newly created instruction of each type. Types covering a range get one
        /// fixed member of it: 0x40 for length or volume, 0x80 for a note, 0xCA for the first sound
        /// source. ComplexChannelInstruction has no entry, so of(Type) cannot create it.
        /// </summary>
        private static readonly Dictionary<Type, byte> defaultOp = new Dictionary<Type, byte>
        {
            { typeof(ReturnOrLoopChannelInstruction),                   0x00 },
            { typeof(SetLengthVolumeChannelInstruction),                0x40 },
            { typeof(PlayNoteChannelInstruction),                       0x80 },
            { typeof(HoldNoteChannelInstruction),                       0xC8 },
            { typeof(RestChannelInstruction),                           0xC9 },
            { typeof(SoundSourceChannelInstruction),                    0xCA },
            { typeof(ChangeInstrumentChannelInstruction),               0xE0 },
            { typeof(PanChannelInstruction),                            0xE1 },
            { typeof(SlidePanChannelInstruction),                       0xE2 },
            { typeof(VibratoOnChannelInstruction),                      0xE3 },
            { typeof(VibratoOffChannelInstruction),                     0xE4 },
            { typeof(SongVolumeChannelInstruction),                     0xE5 },
            { typeof(SlideSongVolumeChannelInstruction),                0xE6 },
            { typeof(SetSongSpeedChannelInstruction),                   0xE7 },
            { typeof(SlideSongSpeedChannelInstruction),                 0xE8 },
            { typeof(TransposeSongChannelInstruction),                  0xE9 },
            { typeof(TransposeChannelInstruction),                      0xEA },
            { typeof(TremoloOnChannelInstruction),                      0xEB },
            { typeof(TremoloOffChannelInstruction),                     0xEC },
            { typeof(VolumeChannelInstruction),                         0xED },
            { typeof(SlideVolumeChannelInstruction),                    0xEE },
            { typeof(ExecuteSubroutineLoopChannelInstruction),          0xEF },
            { typeof(SlideVibratoChannelInstruction),                   0xF0 },
            { typeof(TransposeCentsChannelInstruction),                 0xF4 },
            { typeof(SetEchoSourceChannelsInstruction),                 0xF5 },
            { typeof(DisableEchoChannelInstruction),                    0xF6 },
            { typeof(SetEchoParametersChannelInstruction),              0xF7 },
            { typeof(SlurNoteChannelInstruction),                       0xF9 }
        };

        /// <summary>
        /// The keys of defaultOp, so exactly the types of(Type) can create.
        /// </summary>
        public static readonly Type[] types = defaultOp.Select(pair => pair.Key).ToArray();

        /// <summary>
        /// Argument byte count from the opcode alone. Everything below 0xDF takes none, 0xDF and
        /// unlisted values such as 0xFF reach the default and also take none. Example: 0xEF takes
        /// 3, a 2-byte address and a count, so that instruction is 4 bytes long.
        /// </summary>
        private static ushort getArgsSize(byte op)
        {
            if (op < 0xDF)
                return 0;
            switch (op)
            {
                case 0xE0: return 1;
                case 0xE1: return 1;
                case 0xE2: return 2;
                case 0xE3: return 3;
                case 0xE4: return 0;
                case 0xE5: return 1;
                case 0xE6: return 2;
                case 0xE7: return 1;
                case 0xE8: return 2;
                case 0xE9: return 1;
                case 0xEA: return 1;
                case 0xEB: return 3;
                case 0xEC: return 0;
                case 0xED: return 1;
                case 0xEE: return 2;
                case 0xEF: return 3;
                case 0xF0: return 1;
                case 0xF1: return 3;
                case 0xF2: return 3;
                case 0xF3: return 0;
                case 0xF4: return 1;
                case 0xF5: return 3;
                case 0xF6: return 0;
                case 0xF7: return 3;
                case 0xF8: return 3;
                case 0xF9: return 3;
                case 0xFA: return 1;
                case 0xFB: return 2;
                case 0xFC: return 0;
                case 0xFD: return 0;
                case 0xFE: return 0;
                default: return 0;
            }
        }

        /// <summary>
        /// Arguments are read before the class is chosen, since their count depends only on the
        /// opcode. The range tests rely on their order: once 0x00 and the 0x01-0x7F length bytes
        /// are taken, op &lt; 0xC8 means notes 0x80-0xC7, and op &lt; 0xE0 after 0xC8 and 0xC9
        /// means sound sources 0xCA-0xDF.
        /// </summary>
        public static ChannelInstruction of(MusicCollectionSegment segment, ARAMAddress address)
        {
            byte op = segment.ReadByte(address);

            byte[] args = new byte[getArgsSize(op)];
            for (ushort i = 0; i < args.Length; i++)
                args[i] = segment.ReadByte(address + (i + 1));

            ChannelInstruction ret;

            if (op == 0x00)
                ret = new ReturnOrLoopChannelInstruction();
            else if ((op & 0x80) == 0x00)
                ret = new SetLengthVolumeChannelInstruction();
            else if (op < 0xC8)
                ret = new PlayNoteChannelInstruction();
            else if (op == 0xC8)
                ret = new HoldNoteChannelInstruction();
            else if (op == 0xC9)
                ret = new RestChannelInstruction();
            else if (op < 0xE0)
                ret = new SoundSourceChannelInstruction();
            else
            {
                // Opcodes 0xE0-0xF0, 0xF4-0xF7 and 0xF9 each have a class; 0xF1-0xF3, 0xF8 and
                // 0xFA-0xFF fall to ComplexChannelInstruction, which keeps its raw bytes.
                switch (op)
                {
                    case 0xE0: ret = new ChangeInstrumentChannelInstruction(); break;
                    case 0xE1: ret = new PanChannelInstruction(); break;
                    case 0xE2: ret = new SlidePanChannelInstruction(); break;
                    case 0xE3: ret = new VibratoOnChannelInstruction(); break;
                    case 0xE4: ret = new VibratoOffChannelInstruction(); break;
                    case 0xE5: ret = new SongVolumeChannelInstruction(); break;
                    case 0xE6: ret = new SlideSongVolumeChannelInstruction(); break;
                    case 0xE7: ret = new SetSongSpeedChannelInstruction(); break;
                    case 0xE8: ret = new SlideSongSpeedChannelInstruction(); break;
                    case 0xE9: ret = new TransposeSongChannelInstruction(); break;
                    case 0xEA: ret = new TransposeChannelInstruction(); break;
                    case 0xEB: ret = new TremoloOnChannelInstruction(); break;
                    case 0xEC: ret = new TremoloOffChannelInstruction(); break;
                    case 0xED: ret = new VolumeChannelInstruction(); break;
                    case 0xEE: ret = new SlideVolumeChannelInstruction(); break;
                    case 0xEF: ret = new ExecuteSubroutineLoopChannelInstruction(); break;
                    case 0xF0: ret = new SlideVibratoChannelInstruction(); break;
                    case 0xF4: ret = new TransposeCentsChannelInstruction(); break;
                    case 0xF5: ret = new SetEchoSourceChannelsInstruction(); break;
                    case 0xF6: ret = new DisableEchoChannelInstruction(); break;
                    case 0xF7: ret = new SetEchoParametersChannelInstruction(); break;
                    case 0xF9: ret = new SlurNoteChannelInstruction(); break;
                    default: ret = new ComplexChannelInstruction(); break;
                }
            }
            // Filled in after construction because every subclass is made without arguments.
            ret.op = op;
            ret.args = args;
            ret.address = address;
            return ret;
        }

        /// <summary>
        /// Makes a fresh instruction through the type's public parameterless constructor, with the
        /// default opcode and zeroed arguments sized from it. address is not set here and has to be
        /// assigned before writeToSegment. A type missing from defaultOp, such as
        /// ComplexChannelInstruction, throws KeyNotFoundException.
        /// </summary>
        public static ChannelInstruction of(Type T)
        {
            byte op = defaultOp[T];
            ChannelInstruction ret = (ChannelInstruction)T.GetConstructor(new Type[0]).Invoke(new object[0]);
            ret.op = op;
            ret.args = new byte[getArgsSize(op)];
            // A new slur targets note byte 0x80, the play-note default, rather than 0, matching
            // the DefaultValue on its Note property.
            if (ret is SlurNoteChannelInstruction)
                ret.args[2] = defaultOp[typeof(PlayNoteChannelInstruction)];
            return ret;
        }

        /// <summary>
        /// Typed wrapper over of(Type); the cast holds because of(Type) builds an instance of
        /// exactly T.
        /// </summary>
        public static T of<T>()
            where T : ChannelInstruction
        {
            return (T)of(typeof(T));
        }

        /// <summary>
        /// Copies op into a new args array, so editing the copy's bytes leaves the source alone.
        /// For a subroutine call the entry point is assigned by reference, so both instructions
        /// share one ChannelEntryPoint object.
        /// </summary>
        public static ChannelInstruction of(ChannelInstruction copyData)
        {
            ChannelInstruction ret = (ChannelInstruction)copyData.GetType().GetConstructor(new Type[0]).Invoke(new object[0]);
            ret.op = copyData.op;
            ret.args = new byte[getArgsSize(copyData.op)];
            copyData.args.CopyTo(ret.args, 0);
            ret.address = copyData.address;
            if (copyData is ExecuteSubroutineLoopChannelInstruction)
                ((ExecuteSubroutineLoopChannelInstruction)ret).entrypoint = ((ExecuteSubroutineLoopChannelInstruction)copyData).entrypoint;
            return ret;
        }

        /// <summary>
        /// Computed from op, not from args.Length, so the size follows whatever opcode the
        /// instruction currently holds.
        /// </summary>
        public ushort getSize()
        {
            return (ushort)(getArgsSize(op) + 1);
        }

        /// <summary>
        /// Same text as ToString, exposed as a property for display.
        /// </summary>
        [Category("Type")]
        [Description("")]
        public string Description
        {
            get { return ToString(); }
        }

        /// <summary>
        /// Opcode then arguments in hex, for example "E2 [10, 40]" for a pan slide.
        /// </summary>
        [Category("Type")]
        [Description("Raw data for this instruction.")]
        public string Raw
        {
            get
            {
                string s = "";
                for (int i = 0; i < args.Length; i++)
                {
                    s += string.Format("{0:X2}", args[i]);
                    if (i < args.Length - 1)
                        s += ", ";
                }
                return string.Format("{0:X2} [{1}]", op, s);
            }
        }

        /// <summary>
        /// Writes op at address and each argument byte after it in order; the subroutine call
        /// overrides this to write its entry point.
        /// </summary>
        public virtual void writeToSegment(MusicCollectionSegment segment)
        {
            ARAMAddress current = address;
            segment.WriteByte(current, op);
            current += 1;
            foreach (byte b in args)
            {
                segment.WriteByte(current, b);
                current += 1;
            }
        }
    }


    /// <summary>
    /// Opcode 0xE0 with one argument, the instrument index.
    /// </summary>
    public class ChangeInstrumentChannelInstruction : ChannelInstruction
    {
        [Category("Type")]
        [Description("Change the instrument for this channel. The first 24 should be common instruments, while higher indexes will load from the song instruments.")]
        public override String Type { get { return "Change instrument"; } }

        [Category("Args")]
        [Description("Instrument index to switch to.")]
        public byte Instrument
        {
            get { return args[0]; }
            set { args[0] = value; }
        }

        public override String ToString()
        {
            return string.Format("Use instrument {0}", args[0]);
        }
    }

    /// <summary>
    /// Opcode 0xEF: argument bytes 0-1 hold the subroutine address and byte 2 the execute count.
    /// </summary>
    public class ExecuteSubroutineLoopChannelInstruction : ChannelInstruction
    {
        /// <summary>
        /// When set, this entry point rather than the address bytes in args decides what
        /// writeToSegment stores.
        /// </summary>
        public ChannelEntryPoint entrypoint;

        [Category("Type")]
        [Description("Jump to note data as a subroutine. Store the current channel instruction as the return address and jump to the provided address. Repeat based on the loop count.")]
        public override String Type { get { return "Execute subroutine"; } }

        [Category("Args")]
        [Description("Number of times to execute subroutine before going the the next instruction.")]
        public byte ExecuteCount
        {
            get { return args[2]; }
            set { args[2] = value; }
        }

        [Category("Args")]
        [Description("Target address for the channel instruction subroutine.")]
        [TypeConverter(typeof(TypeConverterHex))]
        public ushort SubroutineAddress
        {
            // Decoded from args[0..1]; it follows Target once Target is set, since that setter
            // rewrites those bytes.
            get { return ROM.ShortFromArray(args, 0); }
        }

        [Category("Appearence")]
        [Description("Rename the entry point.")]
        [TypeConverter(typeof(TypeConverterChannelEntrypoint))]
        public ChannelEntryPoint Target
        {
            get
            {
                return entrypoint;
            }
            // Keeps args in step with the new entry point, so Raw and SubroutineAddress show its
            // address.
            set
            {
                entrypoint = value;
                ROM.ShortToArray(args, 0, entrypoint.address.GetAddressPC());
            }
        }

        /// <summary>
        /// Writes the entry point's current address instead of args[0..1], so a moved entry point
        /// is picked up at write time; entrypoint has to be set by then.
        /// </summary>
        public override void writeToSegment(MusicCollectionSegment segment)
        {
            segment.WriteByte(address, op);
            segment.WriteShort(address + 1, entrypoint.address.GetAddressPC());
            segment.WriteByte(address + 3, args[2]);
        }

        /// <summary>
        /// Without an entry point the raw target is shown as four hex digits, e.g. "Execute 1A2B 3
        /// times".
        /// </summary>
        public override String ToString()
        {
            if (entrypoint != null)
                return string.Format("Execute '{0}' {1} times", entrypoint.Name, args[2]);
            return string.Format("Execute {0:X4} {1} times", SubroutineAddress, args[2]);
        }
    }

    /// <summary>
    /// Opcode 0xF9 with three argument bytes: delay, time and target note.
    /// </summary>
    class SlurNoteChannelInstruction : ChannelInstruction
    {
        [Category("Type")]
        [Description("Slur a note to the target note after a delay over a specified time. NOTE: This is not processed normally. A hook in the main note processing checks if this is the next instruction and processes it immediately while the current note is playing.")]
        public override String Type { get { return "Slur note"; } }

        [Category("Args")]
        [Description("Slur onset delay. Time to wait while playing a note to start changing the pitch.")]
        public byte Delay
        {
            get { return args[0]; }
            set { args[0] = value; }
        }

        [Category("Args")]
        [Description("Time to transition over.")]
        public byte Time
        {
            get { return args[1]; }
            set { args[1] = value; }
        }

        [Category("Args")]
        [Description("Note to play.")]
        [TypeConverter(typeof(TypeConverterNote))]
        [DefaultValue(0x80)]
        public byte Note
        {
            get { return args[2]; }
            set { args[2] = value; }
        }

        /// <summary>
        /// The note byte indexes TypeConverterNote.byteToNotes directly.
        /// </summary>
        public override String ToString()
        {
            return "Slur to " + TypeConverterNote.byteToNotes[args[2]];
        }
    }

    /// <summary>
    /// Opcode 0xF4 with one argument, the cent count.
    /// </summary>
    class TransposeCentsChannelInstruction : ChannelInstruction
    {
        [Category("Type")]
        [Description("Transpose the channel the specified number of cents.")]
        public override String Type { get { return "Transpose the channel up"; } }


        [Category("Args")]
        [Description("Number of cents to transpose notes up")]
        public byte Cents
        {
            get { return args[0]; }
            set { args[0] = value; }
        }

        public override String ToString()
        {
            return string.Format("Transpose {0} cents up", args[0]);
        }
    }

    /// <summary>
    /// Opcode 0xF0 with one argument, the ramp time.
    /// </summary>
    class SlideVibratoChannelInstruction : ChannelInstruction
    {
        [Category("Type")]
        [Description("Ramp up vibratto extent from 0 to the normal vibrato extent over the specified time for each note.")]
        public override String Type { get { return "Ramp up vibrato."; } }

        [Category("Args")]
        [Description("Time to ramp up vibratto over.")]
        public byte Time
        {
            get { return args[0]; }
            set { args[0] = value; }
        }

        public override String ToString()
        {
            return string.Format("Vibrato ramp up {0}", args[0]);
        }
    }

    /// <summary>
    /// Opcode 0xED with one argument, the volume.
    /// </summary>
    class VolumeChannelInstruction : ChannelInstruction
    {
        [Category("Type")]
        [Description("Set the channel volume.")]
        public override String Type { get { return "Set the channel volume."; } }

        [Category("Args")]
        [Description("Channel volume.")]
        public byte Volume
        {
            get { return args[0]; }
            set { args[0] = value; }
        }

        public override String ToString()
        {
            return string.Format("Volume {0}", args[0]);
        }
    }

    /// <summary>
    /// Opcode 0xEE: the time comes first and the target volume second. Volume is hidden with new,
    /// not overridden, so code holding this object as a VolumeChannelInstruction reads args[0], the
    /// time.
    /// </summary>
    class SlideVolumeChannelInstruction : VolumeChannelInstruction
    {
        [Category("Type")]
        [Description("Set channel volume to slide over time to a target value.")]
        public override String Type { get { return "Slide channel volume."; } }

        [Category("Args")]
        [Description("Channel volume.")]
        public new byte Volume
        {
            get { return args[1]; }
            set { args[1] = value; }
        }

        [Category("Args")]
        [Description("Time to transition over.")]
        public byte Time
        {
            get { return args[0]; }
            set { args[0] = value; }
        }

        /// <summary>
        /// Arguments 10 40 hex print as "Volume 64 over 16".
        /// </summary>
        public override String ToString()
        {
            return string.Format("Volume {0} over {1}", args[1], args[0]);
        }
    }

    /// <summary>
    /// Opcode 0xEC with no arguments, shown by its type name alone.
    /// </summary>
    class TremoloOffChannelInstruction : SimpleChannelInstruction
    {
        [Category("Type")]
        [Description("Turn off tremolo.")]
        public override String Type { get { return "Tremolo off"; } }
    }

    /// <summary>
    /// Opcode 0xEB with three arguments: delay, rate and extent.
    /// </summary>
    class TremoloOnChannelInstruction : SimpleChannelInstruction
    {
        [Category("Type")]
        [Description("Set tremolo onset delay, rate, and extent. Affects channel volume.")]
        public override String Type { get { return "Tremolo on"; } }

        [Category("Args")]
        [Description("Tremolo onset delay. Time to wait while playing a note to start tremolo.")]
        public byte Delay
        {
            get { return args[0]; }
            set { args[0] = value; }
        }

        [Category("Args")]
        [Description("Rate of tremolo. Rate to apply tremolo to a note.")]
        public byte Rate
        {
            get { return args[1]; }
            set { args[1] = value; }
        }

        [Category("Args")]
        [Description("Extent of tremolo. Maximum range for change to the note's amplitude.")]
        public byte Extent
        {
            get { return args[2]; }
            set { args[2] = value; }
        }
    }

    /// <summary>
    /// Opcode 0xEA with one argument, the semitone count.
    /// </summary>
    class TransposeChannelInstruction : ChannelInstruction
    {
        [Category("Type")]
        [Description("Transpose the channel the specified number of semitones.")]
        public override String Type { get { return "Transpose the channel up"; } }


        [Category("Args")]
        [Description("Number of semitones to transpose notes up")]
        public byte Steps
        {
            get { return args[0]; }
            set { args[0] = value; }
        }

        public override String ToString()
        {
            return string.Format("Transpose {0} steps up", args[0]);
        }
    }

    // An instruction shown by its type and its argument bytes.
    public abstract class SimpleChannelInstruction : ChannelInstruction
    {
        /// <summary>
        /// With no arguments only the type name is shown; otherwise string.Join prints each byte in
        /// decimal, so a tremolo-on with 00 0C 20 shows "Tremolo on 0, 12, 32".
        /// </summary>
        public override String ToString()
        {
            return args.Length == 0 ? Type : string.Format("{0} {1}", Type, string.Join(", ", args));
        }
    }

    // Any opcode without a class of its own.
    class ComplexChannelInstruction : ChannelInstruction
    {
        [Category("Type")]
        [Description("An instruction that has no editor of its own. It is kept as it is.")]
        public override String Type { get { return "Other instruction"; } }

        /// <summary>
        /// Shows the raw form, e.g. "Instruction F8 [01, 02, 03]". Its size still comes from
        /// getArgsSize, so 0xF8 keeps three argument bytes and the base writeToSegment writes them
        /// back as read.
        /// </summary>
        public override String ToString()
        {
            return "Instruction " + Raw;
        }
    }

    /// <summary>
    /// Opcode 0x00 with no arguments, shown as "Return".
    /// </summary>
    class ReturnOrLoopChannelInstruction : SimpleChannelInstruction
    {
        [Category("Type")]
        [Description("End of the channel data: return from a subroutine, or end the song sheet.")]
        public override String Type { get { return "Return"; } }
    }

    /// <summary>
    /// Opcodes 0x01-0x7F with no argument bytes; the value is the opcode itself.
    /// </summary>
    class SetLengthVolumeChannelInstruction : ChannelInstruction
    {
        [Category("Type")]
        [Description("Set the length of the following notes. When it directly follows a length, it sets the note's sound length and volume instead.")]
        public override String Type { get { return "Set note length or volume"; } }

        /// <summary>
        /// Reads and writes op directly; only 0x01-0x7F decode back to this class when the data is
        /// read again.
        /// </summary>
        [Category("Args")]
        [Description("Note length (01-7F), or sound length and volume (high and low nibble) after a length.")]
        [TypeConverter(typeof(TypeConverterHex))]
        public byte Value
        {
            get { return op; }
            set { op = value; }
        }

        public override String ToString()
        {
            return string.Format("Length/volume {0:X2}", op);
        }
    }

    /// <summary>
    /// Opcodes 0x80-0xC7 with no arguments; the note is the opcode byte itself.
    /// </summary>
    class PlayNoteChannelInstruction : ChannelInstruction
    {
        [Category("Type")]
        [Description("Play a note.")]
        public override String Type { get { return "Play note"; } }

        /// <summary>
        /// Edits op directly; only 0x80-0xC7 decode back to a note when the data is read again.
        /// </summary>
        [Category("Args")]
        [Description("Note to play.")]
        [TypeConverter(typeof(TypeConverterNote))]
        public byte Note
        {
            get { return op; }
            set { op = value; }
        }

        public override String ToString()
        {
            return "Play " + TypeConverterNote.byteToNotes[op];
        }
    }

    /// <summary>
    /// Opcode 0xC8 with no arguments.
    /// </summary>
    class HoldNoteChannelInstruction : SimpleChannelInstruction
    {
        [Category("Type")]
        [Description("Keep playing the current note for another length.")]
        public override String Type { get { return "Hold note"; } }
    }

    /// <summary>
    /// Opcode 0xC9 with no arguments.
    /// </summary>
    class RestChannelInstruction : SimpleChannelInstruction
    {
        [Category("Type")]
        [Description("Play nothing for a length.")]
        public override String Type { get { return "Rest"; } }
    }

    /// <summary>
    /// Opcodes 0xCA-0xDF with no arguments.
    /// </summary>
    class SoundSourceChannelInstruction : ChannelInstruction
    {
        [Category("Type")]
        [Description("Play a percussion note: the sound source (CA-DF) chosen by the opcode.")]
        public override String Type { get { return "Play sound source"; } }

        /// <summary>
        /// Numbered from the first source: 0xCA is 0, 0xCD is 3, 0xDF is 21.
        /// </summary>
        public override String ToString()
        {
            return string.Format("Play sound source {0}", op - 0xCA);
        }
    }

    /// <summary>
    /// Opcode 0xE1 with one argument, the pan.
    /// </summary>
    class PanChannelInstruction : ChannelInstruction
    {
        [Category("Type")]
        [Description("Set the channel pan.")]
        public override String Type { get { return "Set the channel pan."; } }

        [Category("Args")]
        [Description("Channel pan.")]
        public byte Pan
        {
            get { return args[0]; }
            set { args[0] = value; }
        }

        public override String ToString()
        {
            return string.Format("Pan {0}", args[0]);
        }
    }

    /// <summary>
    /// Opcode 0xE2: time first, then the target pan. Pan hides the base property with new, so
    /// through a PanChannelInstruction reference it reads args[0], the time.
    /// </summary>
    class SlidePanChannelInstruction : PanChannelInstruction
    {
        [Category("Type")]
        [Description("Set channel pan to slide over time to a target value.")]
        public override String Type { get { return "Slide channel pan."; } }

        [Category("Args")]
        [Description("Channel pan.")]
        public new byte Pan
        {
            get { return args[1]; }
            set { args[1] = value; }
        }

        [Category("Args")]
        [Description("Time to transition over.")]
        public byte Time
        {
            get { return args[0]; }
            set { args[0] = value; }
        }

        public override String ToString()
        {
            return string.Format("Pan {0} over {1}", args[1], args[0]);
        }
    }

    /// <summary>
    /// Opcode 0xE3 with three arguments: delay, rate and extent.
    /// </summary>
    class VibratoOnChannelInstruction : SimpleChannelInstruction
    {
        [Category("Type")]
        [Description("Set vibrato onset delay, rate, and extent. Affects the note's pitch.")]
        public override String Type { get { return "Vibrato on"; } }

        [Category("Args")]
        [Description("Vibrato onset delay. Time to wait while playing a note to start vibrato.")]
        public byte Delay
        {
            get { return args[0]; }
            set { args[0] = value; }
        }

        [Category("Args")]
        [Description("Rate of vibrato.")]
        public byte Rate
        {
            get { return args[1]; }
            set { args[1] = value; }
        }

        [Category("Args")]
        [Description("Extent of vibrato. Maximum range for change to the note's pitch.")]
        public byte Extent
        {
            get { return args[2]; }
            set { args[2] = value; }
        }
    }

    /// <summary>
    /// Opcode 0xE4 with no arguments.
    /// </summary>
    class VibratoOffChannelInstruction : SimpleChannelInstruction
    {
        [Category("Type")]
        [Description("Turn off vibrato.")]
        public override String Type { get { return "Vibrato off"; } }
    }

    /// <summary>
    /// Opcode 0xE5 with one argument, the song volume.
    /// </summary>
    class SongVolumeChannelInstruction : ChannelInstruction
    {
        [Category("Type")]
        [Description("Set the volume of the whole song.")]
        public override String Type { get { return "Set the song volume."; } }

        [Category("Args")]
        [Description("Song volume.")]
        public byte Volume
        {
            get { return args[0]; }
            set { args[0] = value; }
        }

        public override String ToString()
        {
            return string.Format("Song volume {0}", args[0]);
        }
    }

    /// <summary>
    /// Opcode 0xE6: time first, then the target volume; the hidden Volume reads args[0] through a
    /// SongVolumeChannelInstruction reference.
    /// </summary>
    class SlideSongVolumeChannelInstruction : SongVolumeChannelInstruction
    {
        [Category("Type")]
        [Description("Set song volume to slide over time to a target value.")]
        public override String Type { get { return "Slide song volume."; } }

        [Category("Args")]
        [Description("Song volume.")]
        public new byte Volume
        {
            get { return args[1]; }
            set { args[1] = value; }
        }

        [Category("Args")]
        [Description("Time to transition over.")]
        public byte Time
        {
            get { return args[0]; }
            set { args[0] = value; }
        }

        public override String ToString()
        {
            return string.Format("Song volume {0} over {1}", args[1], args[0]);
        }
    }

    /// <summary>
    /// Opcode 0xE7 with one argument, the speed.
    /// </summary>
    class SetSongSpeedChannelInstruction : ChannelInstruction
    {
        [Category("Type")]
        [Description("Set the speed (tempo) of the song.")]
        public override String Type { get { return "Set the song speed."; } }

        [Category("Args")]
        [Description("Song speed.")]
        public byte Speed
        {
            get { return args[0]; }
            set { args[0] = value; }
        }

        public override String ToString()
        {
            return string.Format("Song speed {0}", args[0]);
        }
    }

    /// <summary>
    /// Opcode 0xE8: time first, then the target speed; the hidden Speed reads args[0] through a
    /// SetSongSpeedChannelInstruction reference.
    /// </summary>
    class SlideSongSpeedChannelInstruction : SetSongSpeedChannelInstruction
    {
        [Category("Type")]
        [Description("Set song speed to slide over time to a target value.")]
        public override String Type { get { return "Slide song speed."; } }

        [Category("Args")]
        [Description("Song speed.")]
        public new byte Speed
        {
            get { return args[1]; }
            set { args[1] = value; }
        }

        [Category("Args")]
        [Description("Time to transition over.")]
        public byte Time
        {
            get { return args[0]; }
            set { args[0] = value; }
        }

        public override String ToString()
        {
            return string.Format("Song speed {0} over {1}", args[1], args[0]);
        }
    }

    /// <summary>
    /// Opcode 0xE9 with one argument, the semitone count for the whole song.
    /// </summary>
    class TransposeSongChannelInstruction : ChannelInstruction
    {
        [Category("Type")]
        [Description("Transpose the whole song the specified number of semitones.")]
        public override String Type { get { return "Transpose the song up"; } }

        [Category("Args")]
        [Description("Number of semitones to transpose notes up")]
        public byte Steps
        {
            get { return args[0]; }
            set { args[0] = value; }
        }

        public override String ToString()
        {
            return string.Format("Transpose song {0} steps up", args[0]);
        }
    }

    /// <summary>
    /// Opcode 0xF5 with three arguments: channel mask, left volume and right volume.
    /// </summary>
    class SetEchoSourceChannelsInstruction : SimpleChannelInstruction
    {
        [Category("Type")]
        [Description("Set the channels that echo and the echo volume.")]
        public override String Type { get { return "Echo on"; } }

        [Category("Args")]
        [Description("Channels that echo, one bit per channel.")]
        [TypeConverter(typeof(TypeConverterHex))]
        public byte Channels
        {
            get { return args[0]; }
            set { args[0] = value; }
        }

        [Category("Args")]
        [Description("Echo volume left.")]
        public byte Left
        {
            get { return args[1]; }
            set { args[1] = value; }
        }

        [Category("Args")]
        [Description("Echo volume right.")]
        public byte Right
        {
            get { return args[2]; }
            set { args[2] = value; }
        }
    }

    /// <summary>
    /// Opcode 0xF6 with no arguments.
    /// </summary>
    class DisableEchoChannelInstruction : SimpleChannelInstruction
    {
        [Category("Type")]
        [Description("Turn off echo.")]
        public override String Type { get { return "Echo off"; } }
    }

    /// <summary>
    /// Opcode 0xF7 with three arguments: delay, feedback and filter index.
    /// </summary>
    class SetEchoParametersChannelInstruction : SimpleChannelInstruction
    {
        [Category("Type")]
        [Description("Set the echo delay, feedback and filter.")]
        public override String Type { get { return "Echo parameters"; } }

        [Category("Args")]
        [Description("Echo delay.")]
        public byte Delay
        {
            get { return args[0]; }
            set { args[0] = value; }
        }

        [Category("Args")]
        [Description("Echo feedback.")]
        public byte Feedback
        {
            get { return args[1]; }
            set { args[1] = value; }
        }

        [Category("Args")]
        [Description("Echo filter index.")]
        public byte Filter
        {
            get { return args[2]; }
            set { args[2] = value; }
        }
    }
}
