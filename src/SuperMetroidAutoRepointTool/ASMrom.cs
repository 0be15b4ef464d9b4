using System;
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

        public ASMrom(ROM rom, Address address) : base(address)
        {
            throw new ASMComplexityException("Door ASM at " + address + " was not parsed.");
        }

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
