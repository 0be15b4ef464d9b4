/*
 * Converts one tile between 32 bytes and an 8x8 array of 4-bit pixel values, one bit plane at a
 * time. SetData and GetROMData use the same byte layout, so data written by one reads back
 * unchanged through the other.
 */
namespace SuperMetroidAutoRepointTool.GFX
{
    /// <summary>
    /// One 8x8 SNES 4bpp tile: 32 bytes, planes 0/1 interleaved per row, then planes 2/3.
    /// </summary>
    public class GFX4Bit : IGFX
    {
        public override void SetData(byte[] arr, ushort offset)
        {
            // Row y's planes 0 and 1 are at bytes 2y and 2y+1, and planes 2 and 3 are sixteen
            // bytes later. For example, row 3 reads bytes 6, 7, 22 and 23, and a pixel set in the
            // first and third of these becomes 1 | 4 = 5.
            for (int y = 0; y < 8; y++)
                for (int x = 0; x < 8; x++)
                    Pixels[x, y] = (byte)(((arr[offset + 2 * y] & BITS[x]) != 0 ? 1 : 0)
                                        | ((arr[offset + 2 * y + 1] & BITS[x]) != 0 ? 2 : 0)
                                        | ((arr[offset + 16 + 2 * y] & BITS[x]) != 0 ? 4 : 0)
                                        | ((arr[offset + 17 + 2 * y] & BITS[x]) != 0 ? 8 : 0));
        }

        public override ushort GetROMSize()
        {
            return 32;
        }

        /// <summary>
        /// Only the low four bits of each pixel are stored, so any higher bits are lost. arr must
        /// hold 32 bytes from offset.
        /// </summary>
        public override void GetROMData(byte[] arr, ushort offset)
        {
            for (int y = 0; y < 8; y++)
            {
                // The plane bytes are cleared for each row, so bits from one row never carry into
                // the next.
                byte p0 = 0, p1 = 0, p2 = 0, p3 = 0;
                for (int x = 0; x < 8; x++)
                {
                    if ((Pixels[x, y] & 1) != 0) p0 |= BITS[x];
                    if ((Pixels[x, y] & 2) != 0) p1 |= BITS[x];
                    if ((Pixels[x, y] & 4) != 0) p2 |= BITS[x];
                    if ((Pixels[x, y] & 8) != 0) p3 |= BITS[x];
                }
                arr[offset + 2 * y] = p0;
                arr[offset + 2 * y + 1] = p1;
                arr[offset + 16 + 2 * y] = p2;
                arr[offset + 17 + 2 * y] = p3;
            }
        }
    }
}
