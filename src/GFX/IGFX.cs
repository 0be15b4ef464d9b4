/*
 * Abstract base for an 8x8 tile whose Pixels hold palette indices; subclasses define how the
 * indices are read from and written to ROM bytes. InitializeBitmap turns the pixels into eight
 * indexed bitmaps, one per palette line, and DrawTile paints one of them with optional mirroring,
 * so InitializeBitmap has to run first. GetColoredPixels instead maps the pixels through a single
 * PaletteLine. Equality and hashing depend only on Pixels.
 */
using System;
using System.CodeDom;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
namespace SuperMetroidAutoRepointTool.GFX
{
    public abstract class IGFX
    {
        public static readonly byte[] BITS = new byte[] {0x80, 0x40,0x20,0x10,0x08,0x04,0x02,0x01};
        /// <summary>
        /// Indexed [column, row]; each value selects a colour within a 16-entry palette line.
        /// </summary>
        public byte[,] Pixels = new byte[8,8];
        /// <summary>
        /// One bitmap per palette line, each null until InitializeBitmap fills it.
        /// </summary>
        public Bitmap[] bitmaps = new Bitmap[8];

        protected IGFX()
        {
        }

        public abstract void SetData(byte[] arr, ushort offset);

        public abstract ushort GetROMSize();

        public abstract void GetROMData(byte[] arr, ushort offset);

        public override bool Equals(object o)
        {
            if (o == null)
                return false;
            if (!(o is IGFX))
                return false;
            IGFX b = (IGFX) o;
            bool same = true;
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    if (Pixels[i, j] != b.Pixels[i, j])
                        same = false;
                }
            }
            return same;
        }

        /// <summary>
        /// The hash is the sum of pixel values, so equal tiles hash alike; for example, a tile
        /// filled with index 1 hashes to 64.
        /// </summary>
        public override int GetHashCode()
        {
            int code = 0;
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    code += Pixels[i, j];
                }
            }
            return code;
        }

        public Color[,] GetColoredPixels(PaletteLine palette)
        {
            Color[,] arr = new Color[8, 8];
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    arr[i, j] = palette.colors[Pixels[i, j]];
                }
            }
            return arr;
        }

        public void InitializeBitmap(Palette pallette)
        {
            for (int i = 0; i < 8; i++)
            {
                bitmaps[i] = new Bitmap(8, 8, PixelFormat.Format8bppIndexed);
                System.Drawing.Imaging.ColorPalette bitmappalette = bitmaps[i].Palette;
                // Index 0 is transparent in every bitmap, so colour 0 of a palette line is never
                // drawn; entries 1 to 15 take line i's colours.
                bitmappalette.Entries[0] = System.Drawing.Color.Transparent;
                for (int j = 1; j < 16; j++)
                {
                    bitmappalette.Entries[j] = pallette.palettes[i].colors[j].GetSystemColor();
                }
                bitmaps[i].Palette = bitmappalette;
                Rectangle bmpRect = new Rectangle(0, 0, 8, 8);
                // Lock the bitmap's bits.  
                System.Drawing.Imaging.BitmapData bmpData = bitmaps[i].LockBits(bmpRect, ImageLockMode.WriteOnly, bitmaps[i].PixelFormat);
                // Get the address of the first line.
                IntPtr ptr = bmpData.Scan0;
                // Declare an array to hold the bytes of the bitmap.
                int bytes = bmpData.Stride * bitmaps[i].Height;
                byte[] rgbValues = new byte[bytes];
                // Row k starts at byte k*8, which matches the 8-byte stride of an 8-pixel-wide
                // 8bpp bitmap.
                for (int j = 0; j < 8; j++)
                {
                    for (int k = 0; k < 8; k++)
                    {
                        rgbValues[j + k * 8] = Pixels[j, k];
                    }
                }
                // Copy the pixel values into the bitmap.
                System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, ptr, bytes);
                // Unlock the bits.
                bitmaps[i].UnlockBits(bmpData);
            }           
        }

        /// <summary>
        /// Resets the transform, then for each flipped axis shifts the origin 8 pixels and mirrors
        /// it, so the image still covers loc to loc+8. For example, xFlip at (16,0) maps image x=0
        /// to 24 and x=7 to 17. Nearest-neighbour interpolation avoids blurring, and the transform
        /// is left set on graphic afterwards.
        /// </summary>
        public void DrawTile(Graphics graphic, Nibble palette, System.Drawing.Point loc, bool xFlip, bool yFlip)
        {
            graphic.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            graphic.ResetTransform();
            graphic.TranslateTransform(loc.X, loc.Y);
            graphic.TranslateTransform(xFlip ? 8 : 0, yFlip ? 8 : 0);
            graphic.ScaleTransform(xFlip ? -1 : 1, yFlip ? -1 : 1);
            graphic.DrawImage(bitmaps[palette], System.Drawing.Point.Empty);
  
        }
    }
}
