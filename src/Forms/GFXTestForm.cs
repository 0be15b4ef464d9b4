using System;
using System.Drawing;
using System.Windows.Forms;
using SuperMetroidAutoRepointTool.GFX;
namespace SuperMetroidAutoRepointTool.Forms
{
    public partial class GFXTestForm : Form
    {
        Tileset tileset;

        public GFXTestForm(Tileset tileset)
        {
            this.tileset = tileset;
            InitializeComponent();
            // This must run before painting because DrawTile draws from the bitmaps
            // InitializeBitmap builds, and it requires tileset.palette to be set.
            foreach (var tile in tileset.GFXtable.tiles)
            {
                tile.InitializeBitmap(tileset.palette);
            }
        }

        private void GFXTestForm_Load(object sender, EventArgs e)
        {

        }

        private void Panel1_Paint(object sender, PaintEventArgs e)
        {
            for (int x = 0; x < 8; x++)
            {
                for (int y = 0; y < 16; y++)
                {
                    using (var brush = new SolidBrush(tileset.palette.palettes[x].colors[y].GetSystemColor()))
                        e.Graphics.FillRectangle(brush, new Rectangle(5 + 10 * y, 5 + 10 * x, 10, 10));
                }
            }
            int curX = 0;
            int curY = 0;
            // Tiles fill rows 16 wide starting at y=95. After 18 rows (288 tiles) placement wraps
            // to a second 16-column block at curX=16, so tile 288 lands at column 16, row 0.
            foreach (var tile in tileset.GFXtable.tiles)
            {
                var colortile = tile.GetColoredPixels(tileset.palette.palettes[0]);
                for (int x = 0; x < 8; x++)
                {
                    for (int y = 0; y < 8; y++)
                    {
                        using (var brush = new SolidBrush(colortile[x, y].GetSystemColor()))
                            e.Graphics.FillRectangle(brush, new Rectangle(5 + 8*curX + x, 95 + 8*curY + y,1,1 ));
                    }
                }
                curX += 1;
                if (curX % 16 == 0)
                {
                    curX -= 16;
                    curY += 1;
                    if (curY == 18)
                    {
                        curY = 0;
                        curX = 16;
                    }

                }
            }
            // Each table entry is drawn as a 16-pixel block in a 32-wide grid to the right of the
            // tiles; the integer division drops any final partial row.
            for (int x = 0; x < 32; x++)
            {
                for (int y = 0; y < tileset.tiletable.tiles.Length/32; y++)
                {

                    tileset.DrawTile(e.Graphics, (ushort) (x + y*32), new System.Drawing.Point(295 + 16*x, 5 + 16*y), false,
                                   false);
                }
            }
        }
    }
}
