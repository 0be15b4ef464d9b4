/*
 * Combines a tile table, a 4-bit graphics table and an optional palette into one drawable tileset.
 * It is loaded either from ROM addresses or from the first .ttb, .gfx and .tpl files in a folder.
 * DrawTile renders a block by drawing each of its four entries from the graphics table. As a ROM
 * object, the tileset itself is only a pointer record of three-byte addresses to its parts: 9
 * bytes with a palette and 6 without.
 */
using System;
using System.CodeDom;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
namespace SuperMetroidAutoRepointTool.GFX
{
    public class Tileset : ROMObject
    {
        public Palette palette;
        public GFXTable<GFX4Bit> GFXtable;
        public TileTable tiletable;
        public string name;

        public Tileset(ROM rom, Address TileAdr, Address GFXAdr, Address palleteAdr) : base(0x8F)
        {
            tiletable = new TileTable(rom, TileAdr);
            GFXtable = new GFXTable<GFX4Bit>(rom, GFXAdr);
            // Callers may pass a null palette address, in which case palette stays null.
            if(palleteAdr != null)
                palette = new Palette(rom, palleteAdr);
        }

        public Tileset(DirectoryInfo credir) : base(0x8F)
        {
            // Only the first matching file of each kind is loaded; the break skips any later ones.
            foreach (var gfx in credir.EnumerateFiles("*.gfx"))
            {
                if (GFXtable != null)
                    break;
                GFXtable = new GFXTable<GFX4Bit>(gfx);
            }
            foreach (var ttb in credir.EnumerateFiles("*.ttb"))
            {
                if (tiletable != null)
                    break;
                tiletable = new TileTable(ttb);
            }
            foreach (var tpl in credir.EnumerateFiles("*.tpl"))
            {
                if (palette != null)
                    break;
                palette = new Palette(tpl);
            }
        }

        /// <summary>
        /// Copies references, so the new tileset shares its tile table, graphics table and palette
        /// with copyData.
        /// </summary>
        public Tileset(Tileset copyData) : base(copyData.address)
        {
            name = copyData.name;
            tiletable = copyData.tiletable;
            GFXtable = copyData.GFXtable;
            palette = copyData.palette;
        }

        public override bool Equals(object o)
        {
            if (o == null)
                return false;
            if (!(o is Tileset))
                return false;
            Tileset tileset = (Tileset)o;
            // The static Equals call treats two null palettes as equal; the graphics and tile
            // tables are compared by content.
            return Equals(palette, tileset.palette) && GFXtable.Equals(tileset.GFXtable) && tiletable.Equals(tileset.tiletable); ;
        }

        public void DrawTile(Graphics graphic, ushort tile, System.Drawing.Point loc, bool xFlip, bool yFlip)
        {
            for (int i = 0; i < 4; i++)
            {
                GFX.Tile cur = tiletable.tiles[tile][i];
                // Entries whose ID lies past the end of the graphics table are skipped, leaving
                // that quadrant undrawn.
                if (cur.ID >= GFXtable.tiles.Length)
                    continue;
                // Flipping the whole block swaps the quadrant offsets and XORs into each entry's
                // own flip. For example, entry 1 (top-right) of an xFlip block draws at loc.X and
                // is mirrored unless it was already Hflipped.
                GFXtable.tiles[cur.ID].DrawTile(graphic, (Nibble) cur.Pallet, new System.Drawing.Point(loc.X + ((xFlip ^ (i % 2 > 0)) ? 8 : 0), loc.Y + ((yFlip ^ (i / 2 > 0)) ? 8 : 0)), cur.Hflip ^xFlip, cur.Vflip ^ yFlip);
            }
        }

        public override ushort GetROMsize()
        {
            if (this.palette == null)
                return 6;
            return 9;
        }

        public override void GetROMdata(byte[] data, ushort index)
        {
            // Writes the tile table address at +0, the graphics address at +3 and the palette
            // address at +6, so those parts' addresses must already be assigned.
            ROM.LongAddressToArray(data, index, tiletable.address);
            ROM.LongAddressToArray(data, (ushort) (index + 3), GFXtable.address);
            if (this.palette != null)
                ROM.LongAddressToArray(data, (ushort) (index + 6), palette.address);
        }
    }
}
