using System;
using System.Windows.Forms;
using System.Xml;

namespace SuperMetroidAutoRepointTool.Demo
{
    /// <summary>Represents a single movie instruction: a frame count with its current and new controller inputs.</summary>
    /// <see cref="DemoMovieData.cs"/>
    public class MovieInstruction : ROMObject
    {
        /// <summary>
        /// A six-byte record of three 16-bit words: frame count, current input, new input, in that
        /// order.
        /// </summary>
        public ushort frameCount;
        public ushort currentInput;
        public ushort newInput;

        public MovieInstruction()
            : base(0x91)
        {
            // By default the instruction waits one frame, with both input words zero.
            frameCount = 1;
        }

        public MovieInstruction(ROM rom, Address address)
            : base(address)
        {
            this.frameCount = rom.ReadShort(address, 0);
            this.currentInput = rom.ReadShort(address, 2);
            this.newInput = rom.ReadShort(address, 4);
        }

        public MovieInstruction(MovieInstruction copyData)
            : base(copyData.address)
        {
            frameCount = copyData.frameCount;
            currentInput = copyData.currentInput;
            newInput = copyData.newInput;
        }

        public override bool Equals(object o)
        {
            if (o == null)
                return false;
            if (!(o is MovieInstruction))
                return false;
            var b = (MovieInstruction)o;
            // The ROM address is not compared, so equal contents at different places are equal.
            return frameCount == b.frameCount &&
                currentInput == b.currentInput &&
                newInput == b.newInput;
        }

        public override int GetHashCode()
        {
            // newInput is left out of the hash. Instructions differing only in newInput share a
            // hash code, but Equals still tells them apart.
            return frameCount | (currentInput << 16);
        }

        public override void GetROMdata(byte[] data, ushort index)
        {
            ROM.ShortToArray(data, index, frameCount);
            ROM.ShortToArray(data, (ushort)(index + 2), currentInput);
            ROM.ShortToArray(data, (ushort)(index + 4), newInput);
        }

        public override ushort GetROMsize()
        {
            return 6;
        }

        /// <summary>Creates a new movie instruction from the data passed.</summary>
        /// <param name="node">The element to read the information from.</param>
        public MovieInstruction(XmlElement node)
            : base(0x91)
        {
            // A missing attribute comes back as an empty string, which Convert rejects with an
            // exception. Values are hex, as GetXML writes them.
            frameCount = Convert.ToUInt16(node.GetAttribute("Frames"), 16);
            currentInput = Convert.ToUInt16(node.GetAttribute("CurrentInput"), 16);
            newInput = Convert.ToUInt16(node.GetAttribute("NewInput"), 16);
        }

        /// <summary>Creates a new movie input from the specified frames, current inputs, and new inputs.</summary>
        /// <param name="framesCount">The number of frames to wait.</param>
        /// <param name="currentInput">The current inputs.</param>
        /// <param name="newInput">The new inputs.</param>
        public MovieInstruction(ushort framesCount, ushort currentInput, ushort newInput)
            : base(0x91)
        {
            this.frameCount = framesCount;
            this.currentInput = currentInput;
            this.newInput = newInput;
        }

        /// <summary>Returns this object in XML element form.</summary>
        /// <param name="doc">The XmlDocument to create the XmlElement from. This is used to create the XmlElement.</param>
        /// <returns>This object in XML element form.</returns>
        public override XmlElement GetXML(XmlDocument doc)
        {
            XmlElement element = doc.CreateElement("MovieInstruction");
            // X4 pads to four digits, so a frame count of 10 is written as "000A".
            element.SetAttribute("Frames", string.Format("{0:X4}", frameCount));
            element.SetAttribute("CurrentInput", string.Format("{0:X4}", currentInput));
            element.SetAttribute("NewInput", string.Format("{0:X4}", newInput));
            return element;
        }
    }
}
