using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace SuperMetroidAutoRepointTool
{
    /// <summary>
    /// Door ASM code: the bytes of a door's routine, moved with its door.
    /// </summary>
    public class ASMrom : ROMObject
    {
        public byte[] code;
        public short startOffset;

        // 65816 instruction lengths by opcode; 'm' / 'x' are immediates sized by the M / X flag.
        private const string LENGTHS =
            "222222221m113334" + "2222222213113334" + "324222221m113334" + "2222222213113334" +
            "122232221m113334" + "2222322213114334" + "123222221m113334" + "2222222213113334" +
            "223222221m113334" + "2222222213113334" + "x2x222221m113334" + "2222222213113334" +
            "x22222221m113334" + "2222222213113334" + "x22222221m113334" + "2222322213113334";

        /// <summary>
        /// Reads a door routine in bank 8F by following its instructions (and the branches inside it) to RTS/RTL.
        /// The routine is entered with 16-bit A and X/Y; the block kept runs from its lowest to its highest byte reached.
        /// </summary>
        public ASMrom(ROM rom, Address address) : base(address)
        {
            // low is the lowest opcode address reached and high is one past the last byte reached,
            // so high - low is the block length.
            int entry = address.GetShortAddressSNES(), low = entry, high = entry;
            var visited = new HashSet<int>();
            var paths = new Stack<int[]>(); // { pc, flags (0x20 = 8-bit A, 0x10 = 8-bit X/Y) }
            var pushed = new Stack<int>();  // flags saved by PHP
            paths.Push(new[] { entry, 0 });
            while (paths.Count > 0)
            {
                int[] path = paths.Pop();
                int pc = path[0], flags = path[1];
                // visited stops loops and paths that rejoin; a byte reached again under other
                // flags is not walked twice.
                while (visited.Add(pc))
                {
                    // The limit is 0xFFFC so that a four-byte instruction still ends inside the
                    // bank.
                    if (pc < 0x8000 || pc > 0xFFFC)
                        throw new ASMParseException("Door ASM at " + address + " runs out of its bank.");
                    Address at = new Address((ushort)pc, 0x8F);
                    byte op = rom.ReadByte(at);
                    char kind = LENGTHS[op];
                    // The length comes from the table digit, e.g. '3' gives 3 bytes. An 'm'
                    // immediate is 2 bytes with 8-bit A and 3 bytes with 16-bit A; 'x' works the
                    // same way for X/Y.
                    int length = kind == 'm' ? ((flags & 0x20) != 0 ? 2 : 3) : kind == 'x' ? ((flags & 0x10) != 0 ? 2 : 3) : kind - '0';
                    int next = pc + length;
                    low = Math.Min(low, pc);
                    high = Math.Max(high, next);
                    switch (op)
                    {
                        case 0x00: case 0x02: case 0x42: case 0xDB: // BRK, COP, WDM, STP: not door code
                            throw new ASMParseException("Door ASM at " + address + ": invalid opcode " + op.ToString("X2") + " at " + pc.ToString("X4") + ".");
                        case 0x20: case 0x4C: case 0x6C: case 0x7C: case 0xDC: case 0xFC: // absolute JSR/JMP: would not follow the moved code
                            throw new ASMComplexityException("Door ASM at " + address + " jumps to a fixed address at " + pc.ToString("X4") + ".");
                        case 0x22: case 0x5C: // JSL/JML: fine when it leaves bank 8F
                            if (rom.ReadByte(at, 3) == 0x8F)
                                throw new ASMComplexityException("Door ASM at " + address + " jumps to a fixed address at " + pc.ToString("X4") + ".");
                            break;
                        // REP clears and SEP sets the status bits named by its operand. Only bits
                        // 0x20 and 0x10 affect lengths.
                        case 0xC2: flags &= ~rom.ReadByte(at, 1); break; // REP
                        case 0xE2: flags |= rom.ReadByte(at, 1); break;  // SEP
                        case 0x08: pushed.Push(flags); break;            // PHP
                        // A PLP with nothing saved keeps the current flags.
                        case 0x28: if (pushed.Count > 0) flags = pushed.Pop(); break; // PLP
                    }
                    if (op == 0x60 || op == 0x6B || op == 0x40 || op == 0x5C) // RTS, RTL, RTI, JML out: the path ends
                        break;
                    // Branch offsets count from the next instruction, e.g. a two-byte branch at
                    // 0x8000 with offset 0xFE targets 0x8000. A conditional branch queues its
                    // target with the current flags and walks on; BRA and BRL follow only the
                    // target.
                    if (op == 0x82) // BRL
                        next += (short)rom.ReadShort(at, 1);
                    else if ((op & 0x1F) == 0x10 || op == 0x80) // Bxx, BRA
                    {
                        int target = next + (sbyte)rom.ReadByte(at, 1);
                        if (op == 0x80)
                            next = target;
                        else
                            paths.Push(new[] { target, flags });
                    }
                    pc = next;
                }
            }
            this.address = new Address((ushort)low, 0x8F);
            // This is the entry's offset inside the block, e.g. entry 0x8010 with lowest byte
            // 0x8000 gives 0x10.
            startOffset = (short)(entry - low);
            code = rom.ReadByteArray(this.address, high - low);
        }

        /// <summary>
        /// Code is space-separated hex bytes; only the bank 0x8F is given here.
        /// </summary>
        public ASMrom(XmlElement node, short startOffset) : base(0x8F)
        {
            this.startOffset = startOffset;
            code = node["Code"].InnerText.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(b => Convert.ToByte(b, 16)).ToArray();
        }

        public ASMrom(ASMrom copyData) : base(copyData.address)
        {
            code = (byte[])copyData.code.Clone();
            startOffset = copyData.startOffset;
        }

        /// <summary>
        /// The address is not compared, only the code and the entry offset.
        /// </summary>
        public override bool Equals(object o)
        {
            return o is ASMrom && ((ASMrom)o).startOffset == startOffset && ((ASMrom)o).code.SequenceEqual(code);
        }

        public override ushort GetROMsize()
        {
            return (ushort)code.Length;
        }

        public override void GetROMdata(byte[] data, ushort index)
        {
            code.CopyTo(data, index);
        }

        public override XmlElement GetXML(XmlDocument doc)
        {
            XmlElement node = doc.CreateElement("doorcode");
            node.SetAttribute("StartOffset", string.Format("{0:X4}", startOffset));
            XmlElement child = doc.CreateElement("Code");
            child.InnerText = string.Join(" ", code.Select(b => b.ToString("X2")));
            node.AppendChild(child);
            return node;
        }
    }
}
