/*
 * One 16-bit tile table entry unpacked into fields: bit 15 vertical flip, bit 14 horizontal flip,
 * bit 13 priority, bits 10–12 palette and bits 0–9 tile ID. GetRaw packs the fields back into the
 * same layout.
 */
using System.CodeDom;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Drawing.Imaging;
namespace SuperMetroidAutoRepointTool.GFX
{
    public class Tile
    {
        public bool Hflip, Vflip, Priority;
        public byte Pallet;
        public ushort ID;

        public Tile(ushort raw = 0)
        {
            Vflip = (raw & 0x8000) != 0;
            Hflip = (raw & 0x4000) != 0;
            Priority = (raw & 0x2000) != 0;
            // For example, raw 0x6C05 gives Hflip and Priority set, Vflip clear, Pallet 3 and ID
            // 5.
            Pallet = (byte)((raw & 0x1C00) >> 10);
            ID = (ushort)(raw & 0x3FF);
        }
        public override bool Equals(object o)
        {
            if (o == null)
                return false;
            if (!(o is Tile))
                return false;
            Tile tile = (Tile)o;
            return (this.Hflip == tile.Hflip && this.Vflip == tile.Vflip &&
                this.Priority == tile.Priority && this.Pallet == tile.Pallet && this.ID == tile.ID);
        }
        public override int GetHashCode()
        {
            // The hash is the packed value, so entries that are equal field by field hash alike.
            return this.GetRaw();
        }
        public ushort GetRaw()
        {
            return (ushort)((Vflip ? 0x8000 : 0) | (Hflip ? 0x4000 : 0) | (Priority ? 0x2000 : 0) |
                (this.Pallet << 10) | this.ID);
        }
    }
}
