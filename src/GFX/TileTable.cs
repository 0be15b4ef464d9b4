/*
 * Holds a table of 16x16 blocks, each made of four Tile entries. It is read from compressed ROM
 * data, a file or a byte array, and written back compressed or raw. Block i's entry j sits at byte
 * (i*4 + j)*2, 8 bytes per block, and j runs top-left, top-right, bottom-left, bottom-right as
 * Tileset.DrawTile places them. The compressed bytes are cached in compressdata the first time
 * GetROMsize or GetROMdata needs them.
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
    public class TileTable : ROMObject
    {
        public Tile[][] tiles;
        public byte[] compressdata; 

        public TileTable() : base(0x80)
        {
            // A blank table has 768 blocks of four zero entries.
            tiles = new Tile[768][];
            for (int i = 0; i < 768; i++)
            {
                tiles[i] = new Tile[4];
                for (int j = 0; j < 4; j++)
                {
                    tiles[i][j] = new Tile();
                }
            }
        }
        public TileTable(ROM rom, Address address) : this(rom.GetUncompressedData(address))
        { 
        }
        public TileTable(byte[] arr, ushort offset = 0) : base(0x80)
        {
            // Rejects lengths that do not make whole 8-byte blocks; for example, 4100 bytes throws
            // and 4096 bytes gives 512 blocks.
            if (arr.Length % 8 != 0)
                throw new ArgumentException("Tile Table is not the correct length");
            tiles = new Tile[arr.Length / 8][];
            for (int i = 0; i < tiles.Length; i++)
            {
                tiles[i] = new Tile[4];
                for (int j = 0; j < 4; j++)
                {
                    // For example, block 2, entry 3 reads the word at offset + 22.
                    tiles[i][j] = new Tile(ROM.ShortFromArray(arr, (ushort) (offset + (i * 4 + j) * 2)));
                }
            }
        }
        public TileTable(FileInfo ttb) : this(File.ReadAllBytes(ttb.FullName))
        { 
        }
        public override bool Equals(object o)
        {
            if (o == null)
                return false;
            if (!(o is TileTable))
                return false;
            TileTable tab = (TileTable)o;
            if (tiles.Length != tab.tiles.Length)
                return false;
            for (int i = 0; i < tiles.Length; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (!tiles[i][j].Equals(tab.tiles[i][j]))
                        return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override ushort GetROMsize()
        {
            // compressdata is rebuilt only while null, so it holds the entries as they were at the
            // first call.
            if (compressdata == null)
            {
                byte[] arr = new byte[tiles.Length * 8];
                for (int i = 0; i < tiles.Length; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        ROM.ShortToArray(arr, (ushort) ((i * 4 + j)*2), tiles[i][j].GetRaw());
                    }
                }
                compressdata = ROM.GetCompressedData(arr);
            }
            return (ushort) compressdata.Length;
        }

        public override void GetROMdata(byte[] data, ushort index)
        {
            if (compressdata == null)
            {
                byte[] arr = new byte[tiles.Length * 8];
                for (int i = 0; i < tiles.Length; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        ROM.ShortToArray(arr, (ushort)((i * 4 + j) * 2), tiles[i][j].GetRaw());
                    }
                }
                compressdata = ROM.GetCompressedData(arr);
            }
            compressdata.CopyTo(data, index);
        }

        /// <summary>
        /// Produces the same byte layout as the cached path, uncompressed and rebuilt on every
        /// call.
        /// </summary>
        public byte[] GetUncompressedData()
        {
            byte[] arr = new byte[tiles.Length * 8];
            for (int i = 0; i < tiles.Length; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    ROM.ShortToArray(arr, (ushort)((i * 4 + j) * 2), tiles[i][j].GetRaw());
                }
            }
            return arr;
        }
    }
}
