/*
 * Holds the sixteen colours of one palette line and converts them to and from two encodings: 2
 * bytes per colour (32 per line) for ROM data and 3 bytes per colour (48 per line) for TPL files.
 * Color does the value conversion, and its constructor flag is true for TPL values.
 */
using System;
using System.CodeDom;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace SuperMetroidAutoRepointTool.GFX
{
    public class PaletteLine
    {
        public Color[] colors = new Color[16];

        /// <summary>
        /// Reads the 32 bytes at address in the ROM encoding.
        /// </summary>
        public PaletteLine(ROM rom, Address address)
            : this(rom.ReadByteArray(address, 32))
        {
        }

        public PaletteLine()
        {
            for (int i = 0; i < 16; i++)
            {
                this.colors[i] = new Color(0, false);
            }
        }

        public PaletteLine(byte[] arr, ushort offset = 0, bool TPL = false)
        {
            if (TPL)
            {
                for (int i = 0; i < 16; i++)
                {
                    // Colour i sits at offset + 3*i; for example, colour 15 is at offset+45, so
                    // the line spans 48 bytes.
                    colors[i] = new Color(ROM.LongFromArray(arr, (ushort)(offset + i * 3)), true);
                }
            }
            else
            {
                for (int i = 0; i < 16; i++)
                {
                    colors[i] = new Color(ROM.ShortFromArray(arr, (ushort)(offset + i * 2)), false);
                }
            }
        }
        public override bool Equals(object o)
        {
            if (o == null)
                return false;
            if (!(o is PaletteLine))
                return false;
            PaletteLine palettes = (PaletteLine)o;
            // Lines are equal when all 16 colours match in order, using Color.Equals.
            return this.colors.SequenceEqual(palettes.colors);
        }

        public ushort GetROMsize()
        {
            return 32;
        }
        public void GetROMdata(byte[] data, ushort index)
        {
            for (int i = 0; i < 16; i++)
            {
                ROM.ShortToArray(data, (ushort)(index + i * 2), colors[i].GetRaw());
            }
        }

        public void GetTPLdata(byte[] data, ushort index)
        {
            for (int i = 0; i < 16; i++)
            {
                ROM.LongToArray(data, (ushort)(index + i * 3), colors[i].GetTPL());
            }
        }
    }
}
