/*
 * Tests for the graphics types. 4bpp tiles and palette lines must round-trip through their byte
 * forms and colour a pixel correctly. The tileset order editor must renumber the tileset that each
 * room state points at. A tileset read from compressed ROM data must survive saving to a project
 * folder and drawing. Forms are driven through private members by reflection, and the ROM data
 * sits in a 4 MiB image in a temporary file.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using SuperMetroidAutoRepointTool;
using SuperMetroidAutoRepointTool.Forms;
using SuperMetroidAutoRepointTool.GFX;
using Xunit;

public class GfxTests
{
    [Fact]
    public void TileAndPaletteLineRoundTripAndColourAPixel()
    {
        // Row 0: pixel x=1 has planes 0, 1 and 2 set (index 7); the other rows are any bytes.
        byte[] tileBytes = Enumerable.Range(0, 32).Select(i => (byte)(i * 29 + 3)).ToArray();
        // In the SNES 4bpp layout, row 0 takes planes 0 and 1 from bytes 0 and 1 and planes 2 and
        // 3 from bytes 16 and 17. 0x40 sets bit 6, which is pixel x=1, in planes 0 to 2, so that
        // pixel is 1+2+4 = 7 and pixel 0 is 0.
        tileBytes[0] = tileBytes[1] = tileBytes[16] = 0x40;
        tileBytes[17] = 0x00;
        GFX4Bit tile = new GFX4Bit();
        tile.SetData(tileBytes, 0);
        Assert.Equal(7, tile.Pixels[1, 0]);
        Assert.Equal(0, tile.Pixels[0, 0]);
        byte[] tileOut = new byte[32];
        tile.GetROMData(tileOut, 0);
        Assert.Equal(tileBytes, tileOut);

        // Colour 7: red 31, green 10, blue 2 as 15-bit BGR (0x095F)
        byte[] lineBytes = Enumerable.Range(0, 32).Select(i => (byte)(i * 13 & (i % 2 == 1 ? 0x7F : 0xFF))).ToArray();
        // 0x095F holds red 0x1F = 31 in bits 0–4, green 0x0A = 10 in bits 5–9 and blue 0x02 = 2 in
        // bits 10–14. The odd bytes are masked to 0x7F so bit 15 stays clear and the bytes
        // round-trip.
        lineBytes[14] = 0x5F;
        lineBytes[15] = 0x09;
        PaletteLine line = new PaletteLine(lineBytes);
        byte[] romOut = new byte[32];
        line.GetROMdata(romOut, 0);
        Assert.Equal(lineBytes, romOut);
        byte[] tpl = new byte[48];
        line.GetTPLdata(tpl, 0);
        // TPL data is three bytes per colour, so colour 7 sits at 21–23. Each 5-bit value is
        // scaled by 8: 31, 10 and 2 become 0xF8, 0x50 and 0x10.
        Assert.Equal(new byte[] { 0xF8, 0x50, 0x10 }, tpl.Skip(21).Take(3));
        // The scaled bytes have their low three bits clear, so reading them back gives the same
        // line.
        Assert.Equal(line, new PaletteLine(tpl, 0, true));

        // The pixel drawn with palette line 2 gets that colour
        Palette palette = new Palette();
        palette.palettes[2] = line;
        tile.InitializeBitmap(palette);
        Assert.Equal(System.Drawing.Color.FromArgb(248, 80, 16).ToArgb(), tile.bitmaps[2].GetPixel(1, 0).ToArgb());
    }

    [Fact]
    public void MovingAndDeletingTilesetsRenumbersStates()
    {
        TilesetList tilesets = new TilesetList();
        DirectoryInfo empty = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "smart-empty-tileset"));
        for (int i = 0; i < 3; i++)
            tilesets.SCE.Add(new Tileset(empty));
        Tileset first = tilesets.SCE[0], second = tilesets.SCE[1];
        Room a = new Room(), b = new Room();
        b.statelist.states.Add(new StateContainer());
        b.statelist.states[0].state.GFXset = 1;
        b.statelist.states[1].state.GFXset = 2;

        using (TilesetOrderEditor editor = new TilesetOrderEditor(tilesets, new List<Room> { a, b }))
        {
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            ((System.Windows.Forms.ListBox)typeof(TilesetOrderEditor).GetField("tilesetListBox", flags).GetValue(editor)).SelectedIndex = 0;
            typeof(TilesetOrderEditor).GetMethod("moveTilesetDownButton_Click", flags).Invoke(editor, new object[] { null, null });
            // Moving the first tileset down swaps it with the second, and states follow their
            // tileset: 0 becomes 1, 1 becomes 0, and 2 stays 2.
            Assert.Same(second, tilesets.SCE[0]);
            Assert.Same(first, tilesets.SCE[1]);
            Assert.Equal(1, a.statelist.states[0].state.GFXset);
            Assert.Equal(0, b.statelist.states[0].state.GFXset);
            Assert.Equal(2, b.statelist.states[1].state.GFXset);

            // Deleting the first tileset: its rooms take the one that becomes first
            ((System.Windows.Forms.ListBox)typeof(TilesetOrderEditor).GetField("tilesetListBox", flags).GetValue(editor)).SelectedIndex = 0;
            // Deleting index 0, now the second tileset, brings first back to index 0. States on
            // the deleted set take 0, and those above it drop by one, so b's second state goes
            // from 2 to 1.
            typeof(TilesetOrderEditor).GetMethod("deleteTilesetButton_Click", flags).Invoke(editor, new object[] { null, null });
        }
        Assert.Same(first, tilesets.SCE[0]);
        Assert.Equal(0, a.statelist.states[0].state.GFXset);
        Assert.Equal(0, b.statelist.states[0].state.GFXset);
        Assert.Equal(1, b.statelist.states[1].state.GFXset);
    }

    [Fact]
    public void TilesetFromRomReadsBackFromProjectFolder()
    {
        // Compressed tile table, graphics and palette in a 4 MiB image, as the ROM holds them
        byte[] ttb = Enumerable.Range(0, 64).Select(i => (byte)(i % 2 == 1 ? (i * 4) & 0xFC : i / 2)).ToArray();
        byte[] gfx = Enumerable.Range(0, 128).Select(i => (byte)(i * 11)).ToArray();
        // Eight 32-byte palette lines, with the odd bytes masked so each colour keeps bit 15
        // clear.
        byte[] pal = Enumerable.Range(0, 256).Select(i => (byte)(i % 2 == 1 ? i & 0x7F : i)).ToArray();
        byte[] image = new byte[0x400000];
        ROM.GetCompressedData(ttb).CopyTo(image, 0x10000);
        ROM.GetCompressedData(gfx).CopyTo(image, 0x10100);
        ROM.GetCompressedData(pal).CopyTo(image, 0x10200);
        string path = Path.GetTempFileName();
        File.WriteAllBytes(path, image);
        ROM rom = new ROM(path);
        File.Delete(path);
        Tileset fromRom = new Tileset(rom, new Address(0x10000, true), new Address(0x10100, true), new Address(0x10200, true));
        rom.CloseROM();

        string dir = Path.Combine(Path.GetTempPath(), "smart-tileset-" + System.Guid.NewGuid());
        // SaveTileset is private and static, so it is reached by reflection with a null target.
        typeof(MainForm).GetMethod("SaveTileset", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { fromRom, dir });
        Tileset fromFolder = new Tileset(new DirectoryInfo(dir));
        Directory.Delete(dir, true);
        Assert.Equal(gfx, fromFolder.GFXtable.GetUncompressedData());
        Assert.Equal(fromRom, fromFolder);

        // Drawing its tile table: it names more tiles than the 4 it has, those are left out
        using (new GFXTestForm(fromFolder)) // makes the tiles' bitmaps
        using (System.Drawing.Bitmap shot = new System.Drawing.Bitmap(128, 16))
        using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(shot))
        {
            for (ushort m = 0; m < 8; m++)
                fromFolder.DrawTile(g, m, new System.Drawing.Point(16 * m, 0), false, false);
            byte p = fromFolder.GFXtable.tiles[0].Pixels[0, 0];
            Assert.Equal(fromFolder.palette.palettes[1].colors[p].GetSystemColor().ToArgb(), shot.GetPixel(0, 0).ToArgb());
        }
    }
}
