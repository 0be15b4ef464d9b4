/*
 * Holds a sequence of fixed-size tiles of type T, decoded from raw bytes taken from the ROM, a
 * file or an array, and writes them back in compressed form. Decoding splits the buffer into
 * GetROMSize-sized slices and hands each one to a tile's SetData. Encoding concatenates each
 * tile's GetROMData output and passes it through ROM.GetCompressedData. The compressed bytes are
 * cached in compressdata on first use by GetROMsize or GetROMdata.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Drawing.Imaging;
namespace SuperMetroidAutoRepointTool.GFX
{
    public class GFXTable<T> : ROMObject where T : IGFX,new()
    {
        public T[] tiles;
        public byte[] compressdata;

        public GFXTable() : base(0x80)
        {
            // A blank table has 576 default tiles.
            tiles = new T[576];
            for (int i = 0; i < tiles.Length; i++)
            {
                tiles[i] = new T();
            }
        }
        public GFXTable(ROM rom, Address address) : this(rom.GetUncompressedData(address))
        { 
        }
        public GFXTable(byte[] arr, ushort offset = 0 ) : base(0x80)
        {
            // A byte count that is not a whole number of tiles is rejected; for example, with
            // 32-byte tiles, 100 bytes throws and 128 bytes gives 4 tiles.
            if (arr.Length % new T().GetROMSize() != 0)
                throw new ArgumentException("GFX Table is not the correct length");
            tiles = new T[arr.Length / new T().GetROMSize()];
            for(int i = 0; i < tiles.Length; i++)
            {
                tiles[i] = new T();
                tiles[i].SetData(arr, (ushort)(offset + i*tiles[i].GetROMSize()));
            }
        }
        public GFXTable(FileInfo gfx) : this(File.ReadAllBytes(gfx.FullName))
        { 
        }
        public override bool Equals(object o)
        {
            if (o == null)
                return false;
            if (!(o is GFXTable<T>))
                return false;
            GFXTable<T> tab = (GFXTable<T>) o;
            // Tables of different lengths differ; otherwise tiles are compared with IGFX.Equals,
            // which looks only at pixels.
            if(tiles.Length  != tab.tiles.Length)
                return false;
            for (int i = 0; i < tiles.Length; i++)
            {
                if(!tiles[i].Equals(tab.tiles[i]))
                    return false;
            }
            return true;
        }

        public byte[] GetUncompressedData()
        {
            byte[] arr = new byte[tiles.Length * new T().GetROMSize()];
            for (int i = 0; i < tiles.Length; i++)
            {
                tiles[i].GetROMData(arr, (ushort) (i*tiles[i].GetROMSize()));
            }
            return arr;
        }

        public override ushort GetROMsize()
        {
            // Once filled, compressdata is reused as is and is rebuilt only while it is null, so
            // it reflects the tiles as they were at that first call.
            if (compressdata == null)
            {
                byte[] arr = new byte[tiles.Length * new T().GetROMSize()];
                for (int i = 0; i < tiles.Length; i++)
                {
                    tiles[i].GetROMData(arr, (ushort)(i * tiles[i].GetROMSize()));
                }
                compressdata = ROM.GetCompressedData(arr);
            }
            return (ushort) compressdata.Length;
        }

        public override void GetROMdata(byte[] data, ushort index)
        {
            if (compressdata == null)
            {
                byte[] arr = new byte[tiles.Length * new T().GetROMSize()];
                for (int i = 0; i < tiles.Length; i++)
                {
                    tiles[i].GetROMData(arr, (ushort)(i * tiles[i].GetROMSize()));
                }
                compressdata = ROM.GetCompressedData(arr);
            }
            compressdata.CopyTo(data, index);
        }
    }
}
