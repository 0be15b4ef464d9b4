/*
 * Gathers all tilesets into SCE and CRE lists, read either from a ROM's pointer tables or from CRE
 * and SCE subfolders, and writes the pointer lists back. SCE entries are two-byte pointers in bank
 * 0x8F to records of three 24-bit addresses. CRE is either one tileset whose addresses come from
 * fixed ROM locations or, when multiCRE is set, a pointer list of its own. On output the CRE list,
 * written only when multiCRE is set, precedes the SCE list, and each list ends with a zero word.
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
    public class TilesetList : ROMObject
    {
        public bool multiCRE;
        public List<Tileset> SCE = new List<Tileset>();
        public List<Tileset> CRE = new List<Tileset>();

        public TilesetList() : base(0x8F)
        {
        }
        public TilesetList(ROM rom) : base(0x8F)
        {
            // The SCE table's start is a 16-bit pointer read at 0x82DF03 and placed in bank 0x8F.
            this.address = new Address(rom.ReadShort(new Address(0x82DF03), 0), 0x8F);
            byte i = 0;
            // Reads entry i and stops at an invalid pointer. When the table sits at 0xE7A7, the
            // loop condition also ends it once i reaches 29 (29 entries); elsewhere only an
            // invalid pointer ends it.
            do
            {
                Address loc = new Address(rom.ReadShort(address, (short)(i*2)), 0x8F);
                if (!loc.Valid())
                    break;
                Address tileloc = new Address(rom.ReadLong(loc, 0));
                Address gfxloc = new Address(rom.ReadLong(loc, 3));
                Address palloc = new Address(rom.ReadLong(loc, 6));
                SCE.Add(new Tileset(rom, tileloc, gfxloc, palloc));
                i++;
            } while (address.GetShortAddressSNES() != 0xE7A7 || i <= 28);           
            
            // A nonzero byte at bank 0x80, address 0x8000 selects the multi-CRE layout.
            this.multiCRE = (rom.ReadByte(new Address(0x8000, 0x80), 0) > 0);
            if (!multiCRE)
            {
                // For a single CRE, each address's bank comes from byte 0 and its 16-bit part from
                // offset 4 of a fixed location.
                Address tileloc = new Address(rom.ReadShort(new Address(0x82E83D), 4), rom.ReadByte(new Address(0x82E83D), 0));
                Address gfxloc = new Address(rom.ReadShort(new Address(0x82E415), 4), rom.ReadByte(new Address(0x82E415), 0));
                CRE.Add(new Tileset(rom, tileloc, gfxloc, null));
            }
            else
            {
                // For multiple CREs, a 24-bit pointer at 0x80:8001 locates a list of 16-bit
                // pointers, all in the list's own bank.
                Address loc = new Address(rom.ReadLong(new Address(0x8001, 0x80), 0));
                byte i2 = 0;
                while (true)
                {
                    Address loc2 = new Address(rom.ReadShort(loc, i2), loc.GetBankSNES());
                    if (!loc2.Valid())
                        break;
                    // The list ends at an invalid pointer, a 0xFFFF word, or a pointer back to the
                    // list itself.
                    if (loc2.GetShortAddressSNES() == 0xFFFF || loc2.Equals(loc))
                        break;
                    Tileset creset;
                    // A tileset that fails to load with ArgumentException or
                    // InvalidAddressException ends the list instead of propagating the error.
                    try
                    {
                        Address tileloc = new Address(rom.ReadLong(loc2, 0));
                        Address gfxloc = new Address(rom.ReadLong(loc2, 3));
                        creset = new Tileset(rom, tileloc, gfxloc, null);
                    }
                    catch (ArgumentException)
                    {
                        break;
                    }
                    catch (InvalidAddressException)
                    {
                        break;
                    }
                    CRE.Add(creset);
                    i2 += 2;
                }
            }
        }
        public TilesetList(string tilesetdir)
            : base(0x8F)
        {
            var creloc = new DirectoryInfo(Path.Combine(tilesetdir, "CRE"));
            // Folders are sorted by name so the list order does not depend on enumeration order;
            // more than one CRE folder turns on multiCRE.
            var credirs = creloc.GetDirectories().OrderBy(d => d.Name).ToArray();
            multiCRE = credirs.Count() > 1;
            foreach (var dir in credirs)
            {
                this.CRE.Add(new Tileset(dir));
            }
            var sceloc = new DirectoryInfo(Path.Combine(tilesetdir, "SCE"));
            foreach (var dir in sceloc.EnumerateDirectories().OrderBy(d => d.Name))
            {
                this.SCE.Add(new Tileset(dir));
            }
        }

        /// <summary>
        /// Each copied Tileset is a new object but still shares its parts with the original.
        /// </summary>
        public TilesetList(TilesetList copyData) : base(copyData.address)
        {
            multiCRE = copyData.multiCRE;
            foreach (Tileset set in copyData.SCE)
            {
                this.SCE.Add(new Tileset(set));
            }
            foreach (Tileset set in copyData.CRE)
            {
                this.CRE.Add(new Tileset(set));
            }
        }

        public override bool Equals(object o)
        {
            if (o == null)
                return false;
            if (!(o is TilesetList))
                return false;
            TilesetList tilelist = (TilesetList) o;
            return this.SCE.SequenceEqual(tilelist.SCE) && this.CRE.SequenceEqual(tilelist.CRE);
        }

        public override ushort GetROMsize()
        {
            // For example, 29 SCE and 3 CRE tilesets with multiCRE set need (3+1)*2 + (29+1)*2 =
            // 68 bytes.
            return (ushort)(GetCREsize() + (this.SCE.Count + 1) * 2);
        }

        public ushort GetCREsize()
        {
            if (multiCRE)
                return (ushort)((this.CRE.Count + 1) * 2);
            return 0;
        }

        public override void GetROMdata(byte[] data, ushort index)
        {
            if (multiCRE)
            {
                foreach (Tileset set in this.CRE)
                {
                    ROM.ShortAddressToArray(data, index, set.address);
                    index += 2;
                }
                ROM.ShortToArray(data, index, 0);
                index += 2;
            }
            foreach (Tileset set in this.SCE)
            {
                ROM.ShortAddressToArray(data, index, set.address);
                index += 2;
            }
            ROM.ShortToArray(data, index, 0);
        }

        public void PatchQuickmet(string filePath)
        {
            // Deletes any existing .bak, reads the file, renames it to .bak, then writes the
            // patched copy. The bank and 16-bit address of the first CRE graphics table go to 0x3C
            // and 0x40, and those of its tile table to 0x53 and 0x57. First() throws if CRE is
            // empty.
            string oldfile = filePath + ".bak";
            File.Delete(oldfile);
            byte[] data = File.ReadAllBytes(filePath);
            File.Move(filePath,oldfile);
            data[0x3C] = this.CRE.First().GFXtable.address.GetBankSNES();
            ROM.ShortAddressToArray(data, 0x40, this.CRE.First().GFXtable.address);
            data[0x53] = this.CRE.First().tiletable.address.GetBankSNES();
            ROM.ShortAddressToArray(data, 0x57, this.CRE.First().tiletable.address);
            File.WriteAllBytes(filePath, data);

        }
    }
}
