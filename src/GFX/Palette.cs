/*
 * Eight PaletteLines make one full palette, which can be read from compressed ROM data, a raw
 * 256-byte buffer or a TPL file. It is written back as compressed ROM data, raw bytes or TPL. The
 * raw layout is the eight lines back to back at 32 bytes each; the TPL layout is a four-byte
 * header followed by eight 48-byte lines. The compressed form is cached in compressdata when first
 * requested.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Drawing.Imaging;
namespace SuperMetroidAutoRepointTool.GFX
{
    public class Palette : ROMObject
    {
        public PaletteLine[] palettes = new PaletteLine[8];
        public byte[] compressdata;

        public Palette(ROM rom, Address address) : this(rom.GetUncompressedData(address), 0)
        { 
        }

        /// <summary>
        /// A default palette is eight lines of default colours.
        /// </summary>
        public Palette() : base(0x80)
        {
            for (int i = 0; i < 8; i++)
            {
                palettes[i] = new PaletteLine();
            }
        }
        public Palette(byte[] arr, ushort offset = 0, bool TPL = false) : base(0x80)
        {
            if (TPL)
            {
                // A TPL needs 772 bytes from offset: 4 header bytes plus 8 lines × 16 colours × 3
                // bytes. The header is read from the start of arr and must match the bytes
                // GetTPLData writes.
                if (arr.Length - offset < 772 || arr[0] != 0x54 || arr[1] != 0x50 || arr[2] != 0x4C || arr[3] != 0)
                {
                    throw new ArgumentException("Not a valid TPL file");
                }
                for (int i = 0; i < 8; i++)
                {
                    this.palettes[i] = new PaletteLine(arr, (ushort) (offset + 4 + 48*i), true);
                }
            }
            else
            {
                for (int i = 0; i < 8; i++)
                {
                    this.palettes[i] = new PaletteLine(arr, (ushort) (offset + 32 * i));
                }
            }
        }
        public Palette(FileInfo tpl) : this(File.ReadAllBytes(tpl.FullName), 0, true)
        { 
        }
        public override bool Equals(object o)
        {
            if (o == null)
                return false;
            if (!(o is Palette))
                return false;
            Palette pal = (Palette)o;
            // Compares the lines in order using PaletteLine.Equals.
            return this.palettes.SequenceEqual(pal.palettes);
        }

        /// <summary>
        /// compressdata is rebuilt only while null; later edits to palettes are not picked up once
        /// it is filled.
        /// </summary>
        public override ushort GetROMsize()
        {
            if(compressdata == null)
            {
                byte[] arr = new byte[256];
                for (int i = 0; i < 8; i++)
                {
                    this.palettes[i].GetROMdata(arr, (ushort) (i*32));
                }
                compressdata = ROM.GetCompressedData(arr);
            }
            return (ushort) compressdata.Length;
        }

        public override void GetROMdata(byte[] data, ushort index)
        {
            if (compressdata == null)
            {
                byte[] arr = new byte[256];
                for (int i = 0; i < 8; i++)
                {
                    this.palettes[i].GetROMdata(arr, (ushort)(i * 32));
                }
                compressdata = ROM.GetCompressedData(arr);
            }
            compressdata.CopyTo(data, index);
        }

        public byte[] GetUncompressedData()
        {
            byte[] arr = new byte[256];
            for (int i = 0; i < 8; i++)
            {
                this.palettes[i].GetROMdata(arr, (ushort)(i * 32));
            }
            return arr;
        }

        /// <summary>
        /// Inverse of the TPL constructor: the same header bytes, with line i at 4 + 48*i, for 772
        /// bytes in total.
        /// </summary>
        public byte[] GetTPLData()
        {
            byte[] data = new byte[772];
            data[0] = 0x54;
            data[1] = 0x50;
            data[2] = 0x4C;
            data[3] = 0;
            for (int i = 0; i < 8; i++)
            {
                this.palettes[i].GetTPLdata(data, (ushort)(4 + i*48));
            }
            return data;
        }
    }
}
