/*
 * Holds a room's tiles as a grid of 16x16-tile screens and converts it between the game's
 * uncompressed level buffer, an XML form and a compressed byte blob. The ROM constructor reads a
 * 2-byte header and then walks every tile with RoomLocation, which maps each screen and tile
 * position to byte offsets in the TL1, BTS and optional TL2 blocks. GetROMsize rebuilds that
 * buffer from the grid, compresses it and caches the result in compressdata. GetROMdata must come
 * after GetROMsize, because it copies that cache and then clears it. GetXML and the XmlElement
 * constructor write and read the same grid as hex text, one element per screen and layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace SuperMetroidAutoRepointTool
{
    public class LevelData : ROMObject
    {
        #region Members
        /// <summary>
        /// Each value is a multiplier in GetRomLocation: multiplied by width*height*0x100, it gives
        /// the block's default start after the header. TL1 starts at 0, BTS starts after TL1's two
        /// bytes per tile, and TL2 starts after TL1 plus BTS's one byte per tile; END times that
        /// unit is the size of all three blocks together.
        /// </summary>
        internal enum LevelDataLayer
        {
            TL1 = 0x0,
            BTS = 0x2,
            TL2 = 0x3,
            END = 0x5,
        }
        /// <summary>
        /// Cursor over every tile of a room: x and y pick the tile within a screen (0 to 15), and
        /// screenx and screeny pick the screen. It starts on the first tile, so callers handle the
        /// current tile inside a do-while loop and call MoveNext at the end.
        /// </summary>
        internal class RoomLocation
        {
            public ushort screenx = 0;
            public ushort screeny = 0;
            public ushort x = 0;
            public ushort y = 0;

            /// <summary>
            /// Advances x, then y, then screenx, then screeny; each one wraps to 0 at its limit and
            /// carries into the next. It returns false only when screeny passes height, after all
            /// width*height*256 tiles have been visited. Example with width 2: from screen (0,0),
            /// tile (15,15), the next position is screen (1,0), tile (0,0).
            /// </summary>
            public bool MoveNext(ushort width,ushort height)
            {
                // Move to the next tile.
                x++;
                if (x >= 0x10)
                {
                    x = 0x0;
                    y++;
                    if (y >= 0x10)
                    {
                        y = 0x0;
                        screenx++;
                        if (screenx >= width)
                        {
                            screenx = 0x0;
                            screeny++;
                            if (screeny >= height)
                            {
                                return false;
                            }
                        }
                    }
                }
                return true;
            }
            /// <summary>
            /// Tiles are numbered row by row across the whole room, where one room row spans
            /// width*16 tiles; the number is scaled by the tile size and shifted past the 2-byte
            /// header and the layer's start. Example with width 2 and height 1, screen (1,0), tile
            /// (3,2): the tile number is 2*2*16 + 1*16 + 3 = 83, so TL1 is at 2 + 0 + 166 = 168 and
            /// BTS is at 2 + 1024 + 83 = 1109.
            /// </summary>
            public ushort GetRomLocation(LevelDataLayer layer, ushort width, ushort height,int layeroffset = -1)
            {
                if (layeroffset < 0)
                    layeroffset = (ushort)(width * height * 0x100 * (ushort)layer);

                
                int tilesize = layer == LevelDataLayer.BTS ? 1 : 2;
                int screen = (screeny * width * 0x100) + (y * width * 0x10) + (screenx * 0x10) + x;
                return (ushort)(0x2 + layeroffset + (tilesize * screen));
            }
        };
        /// <summary>
        /// Tiles are indexed tiles[x, y], and both constructors fill all 256 slots, so a new screen
        /// has no null tiles.
        /// </summary>
        internal class LevelScreen
        {
            public LevelTile[,] tiles = new LevelTile[0x10, 0x10];
            public LevelScreen()
            {
                for (int y = 0; y < 0x10; y++)
                {
                    for (int x = 0; x < 0x10; x++)
                    {
                        tiles[x, y] = new LevelTile();
                    }
                }
            }
            /// <summary>
            /// Copies the three values of each tile into new LevelTile objects, so editing the copy
            /// leaves copyData unchanged.
            /// </summary>
            public LevelScreen(LevelScreen copyData)
            {
                for (int y = 0; y < 0x10; y++)
                {
                    for (int x = 0; x < 0x10; x++)
                    {
                        tiles[x, y] = new LevelTile()
                        {
                            TL1 = copyData.tiles[x, y].TL1,
                            BTS = copyData.tiles[x, y].BTS,
                            TL2 = copyData.tiles[x, y].TL2
                        };
                    }
                }
            }
            public override bool Equals(object o)
            {
                if (o == null) return false;
                if (!(o is LevelScreen)) return false;
                LevelScreen c = (LevelScreen)o;
                for (int y = 0; y < 0x10; y++)
                {
                    for (int x = 0; x < 0x10; x++)
                    {
                        if (!tiles[x, y].Equals(c.tiles[x, y]))
                            return false;
                    }
                }
                return true;
            }
        }
        /// <summary>
        /// A new tile has TL1 and TL2 at 0xFF and BTS at 0. Screens that the XML reader skips keep
        /// these values, as do screens added by ResizeRoom or by the size-only constructor.
        /// </summary>
        internal class LevelTile
        {
            public ushort TL1 = 0xFF;
            public ushort TL2 = 0xFF;
            public byte BTS = 0;
            public override bool Equals(object o)
            {
                if (o == null) return false;
                if (!(o is LevelTile)) return false;
                LevelTile c = (LevelTile)o;
                return ((TL1 == c.TL1) && (BTS == c.BTS) && (TL2 == c.TL2));
            }
        }
        /// <summary>
        /// Set by GetROMsize; GetROMdata consumes it and sets it back to null, and null means there
        /// is nothing to write.
        /// </summary>
        byte[] compressdata;

        // 16x16 rooms of 16x16 tiles.
        // 16x16x256 = 0x10000 max tiles
        private LevelScreen[][] screendata = new LevelScreen[0][];
        /// <summary>
        /// Decides whether TL2 is read, written into the ROM buffer and emitted as a Layer2
        /// element; it also changes the buffer from 3 to 5 bytes per tile.
        /// </summary>
        public bool layer2;
        #endregion

        /// <summary>
        /// Width and height count screens. The header holds the BTS offset, which is the size of
        /// TL1 at two bytes per tile; TL2 starts half as much again later, past BTS's one byte per
        /// tile. Example for a 1x1 room: the header is 0x200, BTS starts at 2 + 0x200 and TL2 at 2
        /// + 0x300.
        /// </summary>
        public LevelData(ROM rom, Address address, byte width, byte height, bool Layer2)
            : base(address)
        {
            // Save layer2 bool.
            layer2 = Layer2;

            byte[] rawdata = rom.GetUncompressedData(address);
            // Layer 2 Offset
            ushort layer2offset = ROM.ShortFromArray(rawdata, 0);
            // Layer 2 tiles follow the BTS data.
            ushort backgroundoffset = (ushort)(layer2offset * 1.5);

            // Check that we have the correct amount of data.
            if (!layer2)
            {
                // Without layer 2 the buffer must reach the end of BTS; with layer 2 it must reach
                // the end of TL2. For a 1x1 room that is 0x302 and 0x502 bytes.
                if (rawdata.Length < layer2offset + width * height * 0x100 + 2)
                {
                    throw (new DataMisalignedException("Leveldata not a valid size."));
                }
            }
            else if (rawdata.Length < backgroundoffset + width * height * 0x200 + 2)
            {
                throw (new DataMisalignedException("Leveldata not a valid size."));
            }


            // Resize the rooms
            screendata = new LevelScreen[width][];
            for (int x = 0; x < width; x++)
            {
                screendata[x] = new LevelScreen[height];
                for (int y = 0; y < height; y++)
                {
                    screendata[x][y] = new LevelScreen();
                }
            }

            // Start writing the data.
            RoomLocation location = new RoomLocation();
            // TL1 uses the default offset of 0, while BTS and TL2 use the offsets taken from the
            // header rather than offsets computed from width and height.
            do
            {
                LevelTile tile = screendata[location.screenx][location.screeny].tiles[location.x, location.y];
                tile.TL1 =    ROM.ShortFromArray (rawdata, location.GetRomLocation(LevelDataLayer.TL1, width, height));
                tile.BTS =    ROM.ByteFromArray  (rawdata, location.GetRomLocation(LevelDataLayer.BTS, width, height, layer2offset));
                if (layer2)
                {
                    tile.TL2 =    ROM.ShortFromArray (rawdata, location.GetRomLocation(LevelDataLayer.TL2, width, height, backgroundoffset));
                }
            } while (location.MoveNext(width, height));
        }

        /// <summary>
        /// A node with a duplicate attribute stores only that value and leaves screendata as an
        /// empty array. Otherwise Width and Height, read as hex, size a grid of default screens.
        /// Each Layer1, BTS or Layer2 child then fills one field of the tiles from its Screen
        /// elements; children with other names are ignored.
        /// </summary>
        public LevelData(XmlElement node)
            : base(0x8F)
        {
            if (node.HasAttribute("duplicate"))
            {
                duplicate = Convert.ToByte(node.GetAttribute("duplicate"), 16);
                return;
            }

            byte width = Convert.ToByte(node.GetAttribute("Width"), 16);
            byte height = Convert.ToByte(node.GetAttribute("Height"), 16);

            screendata = new LevelScreen[width][];
            for (int x = 0; x < width; x++)
            {
                screendata[x] = new LevelScreen[height];
                for (int y = 0; y < height; y++)
                {
                    screendata[x][y] = new LevelScreen();
                }
            }

            foreach (XmlElement ele in node.ChildNodes)
            {
                string[] values;
                byte screenx;
                byte screeny;
                switch (ele.Name)
                {
                    case "Layer1":
                        foreach (XmlElement elescreen in ele.ChildNodes)
                        {
                            screenx = Convert.ToByte(elescreen.GetAttribute("X"), 16);
                            screeny = Convert.ToByte(elescreen.GetAttribute("Y"), 16);
                            // A null separator array splits on any whitespace, and
                            // RemoveEmptyEntries drops the gaps, so the line breaks and
                            // indentation written by GetXML produce no tokens.
                            values = elescreen.InnerText.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                            // A screen that does not have exactly 256 values is logged and
                            // skipped, so its tiles keep their defaults; the BTS and Layer2 blocks
                            // below do the same.
                            if (values.Length != 0x100)
                            {
                                Forms.Logger.Logger.warn("Invalid Leveldata screen [" + screenx + ", " + screeny + "].");
                                continue;
                            }
                            for (int y = 0; y < 0x10; y++)
                            {
                                for (int x = 0; x < 0x10; x++)
                                {
                                    // Tokens run row by row within the screen: token y*16 + x is
                                    // tile (x, y), the same order GetXML writes.
                                    screendata[screenx][screeny].tiles[x, y].TL1 = Convert.ToUInt16(values[y * 0x10 + x], 16);
                                }
                            }
                        }
                        break;
                    case "BTS":
                        foreach (XmlElement elescreen in ele.ChildNodes)
                        {
                            screenx = Convert.ToByte(elescreen.GetAttribute("X"), 16);
                            screeny = Convert.ToByte(elescreen.GetAttribute("Y"), 16);
                            values = elescreen.InnerText.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                            if (values.Length != 0x100)
                            {
                                Forms.Logger.Logger.warn("Invalid Leveldata screen [" + screenx + ", " + screeny + "].");
                                continue;
                            }
                            for (int y = 0; y < 0x10; y++)
                            {
                                for (int x = 0; x < 0x10; x++)
                                {
                                    screendata[screenx][screeny].tiles[x, y].BTS = Convert.ToByte(values[y * 0x10 + x], 16);
                                }
                            }
                        }
                        break;
                    case "Layer2":
                        // Layer 2 is switched on as soon as this element is present, even if none
                        // of its screens parse.
                        layer2 = true;
                        foreach (XmlElement elescreen in ele.ChildNodes)
                        {
                            screenx = Convert.ToByte(elescreen.GetAttribute("X"), 16);
                            screeny = Convert.ToByte(elescreen.GetAttribute("Y"), 16);
                            values = elescreen.InnerText.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                            if (values.Length != 0x100)
                            {
                                Forms.Logger.Logger.warn("Invalid Leveldata screen [" + screenx + ", " + screeny + "].");
                                continue;
                            }
                            for (int y = 0; y < 0x10; y++)
                            {
                                for (int x = 0; x < 0x10; x++)
                                {
                                    screendata[screenx][screeny].tiles[x, y].TL2 = Convert.ToUInt16(values[y * 0x10 + x], 16);
                                }
                            }
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Deep-copies every screen and keeps copyData's jagged shape. compressdata is not copied,
        /// so GetROMsize must run on the copy before GetROMdata.
        /// </summary>
        public LevelData(LevelData copyData) : base(copyData.address)
        {
            screendata = new LevelScreen[copyData.screendata.Length][];
            for (int x = 0; x < copyData.screendata.Length; x++)
            {
                screendata[x] = new LevelScreen[copyData.screendata[x].Length];
                for (int y = 0; y < copyData.screendata[x].Length; y++)
                {
                    screendata[x][y] = new LevelScreen(copyData.screendata[x][y]);
                }
            }
            duplicate = copyData.duplicate;
            layer2 = copyData.layer2;
        }
        public LevelData(byte width, byte height)
            : base(0x8F)
        {
            // Make all new LevelData rooms Layer 2
            layer2 = true;
            screendata = new LevelScreen[width][];
            for (int x = 0; x < width; x++)
            {
                screendata[x] = new LevelScreen[height];
                for (int y = 0; y < height; y++)
                {
                    screendata[x][y] = new LevelScreen();
                }
            }
        }

        #region Manipulation Functions
        /// <summary>
        /// Screens are compared only when both sides have duplicate 0xFF. The duplicate values and
        /// layer2 must match in every case, so two duplicates with the same value and layer2 are
        /// equal whatever their screens hold.
        /// </summary>
        public override bool Equals(Object o)
        {
            if (o == null) return false;
            if (!(o is LevelData)) return false;
            LevelData c = (LevelData)o;

            if (duplicate == 0xFF && c.duplicate == 0xFF)
            {
                // Check x-bounds
                if (screendata.Length != c.screendata.Length)
                    return false;
                // Check y-bounds
                for (int x = 0; x < c.screendata.Length; x++)
                {
                    if (screendata[x].Length != c.screendata[x].Length)
                        return false;
                    for (int y = 0; y < c.screendata[x].Length; y++)
                    {
                        if (!screendata[x][y].Equals(c.screendata[x][y]))
                            return false;
                    }
                }
            }
            return (duplicate == c.duplicate) && (layer2 == c.layer2);
        }
        /// <summary>
        /// Returns 0 and clears the cache for duplicates and for rooms with no screens. Width and
        /// height come from screendata and its first column, so every column is expected to have
        /// the same length.
        /// </summary>
        public override ushort GetROMsize()
        {
            if (duplicate != 0xFF)
            {
                compressdata = null;
                return 0;
            }
            if ((screendata.Length == 0) || (screendata[0].Length == 0))
            {
                compressdata = null;
                return 0;
            }

            byte[] rawdata;
            if (layer2)
            {
                // Each screen takes 0x200 bytes of TL1, 0x100 of BTS and, with layer 2, 0x200 of
                // TL2. Example: a 2x1 room with layer 2 needs 2 + 2*1*0x100*5 = 0xA02 bytes.
                rawdata = new byte[0x2 + (screendata.Length *
                                          screendata[0].Length *
                                          0x100 /* 16 x 16 tiles */ * 5)];
            }
            else
            {
                rawdata = new byte[0x2 + (screendata.Length *
                                          screendata[0].Length *
                                          0x100 /* 16 x 16 tiles */ * 3)];
            }
            // write layer 2 offset (in bytes).
            ROM.ShortToArray(rawdata, 0, (ushort)(screendata.Length * screendata[0].Length * 512));
            ushort width = (ushort)screendata.Length;
            ushort height = (ushort)screendata[0].Length;

            //write room
            RoomLocation location = new RoomLocation();
            // The -1 offsets make GetRomLocation use the layer multipliers, which put BTS and TL2
            // exactly where the header implies when the buffer is read back.
            do
            {
                LevelTile tile = screendata[location.screenx][location.screeny].tiles[location.x, location.y];
                ROM.ShortToArray(rawdata, location.GetRomLocation(LevelDataLayer.TL1, width, height,-1), tile.TL1);
                ROM.ByteToArray(rawdata, location.GetRomLocation(LevelDataLayer.BTS, width, height,-1), tile.BTS);
                if (layer2) ROM.ShortToArray(rawdata, location.GetRomLocation(LevelDataLayer.TL2, width, height,-1), tile.TL2);
            } while (location.MoveNext(width, height));

            compressdata = ROM.GetCompressedData(rawdata);
            return (ushort)(compressdata.Length);
        }
        /// <summary>
        /// Copies the cached compressed bytes into data at index and then drops the cache, so a
        /// second call writes nothing until GetROMsize runs again.
        /// </summary>
        public override void GetROMdata(byte[] data, ushort index)
        {
            if (compressdata == null)
                return;

            if (duplicate != 0xFF)
            {
                compressdata = null;
                return;
            }
            compressdata.CopyTo(data, index);
            compressdata = null;
        }
        /// <summary>
        /// Writes Width and Height, then either only the duplicate value or a Layer1 and a BTS
        /// element, plus Layer2 when layer2 is set. Each layer element holds one Screen per grid
        /// cell, written with y in the outer loop and x in the inner loop.
        /// </summary>
        public override XmlElement GetXML(XmlDocument doc)
        {
            XmlElement e = doc.CreateElement("LevelData");
            byte width = (byte)screendata.Length;
            byte height = (byte)((width == 0) ? 0 : screendata[0].Length);
            // {0:X1} writes at least one hex digit, so a width of 0x10 becomes "10", which the XML
            // constructor parses back as hex.
            e.SetAttribute("Width", string.Format("{0:X1}", width));
            e.SetAttribute("Height", string.Format("{0:X1}", height));
            if (duplicate != 0xFF)
            {
                e.SetAttribute("duplicate", string.Format("{0:X2}", duplicate));
                return e;
            }
            XmlElement layer = doc.CreateElement("Layer1");
            XmlElement screen;
            StringBuilder builder;
            for (byte y = 0; y < height; y++)
            {
                for (byte x = 0; x < width; x++)
                {
                    screen = doc.CreateElement("Screen");
                    screen.SetAttribute("X", string.Format("{0:X1}", x));
                    screen.SetAttribute("Y", string.Format("{0:X1}", y));
                    builder = new StringBuilder();
                    for (int ty = 0; ty < 0x10; ty++)
                    {
                        // Each of the 16 rows starts on a new line with eight spaces and holds 16
                        // space-separated values: four hex digits for TL1 and TL2, two for BTS. A
                        // final line break and six spaces close the text.
                        builder.AppendLine();
                        builder.Append("        ");
                        for (int tx = 0; tx < 0x10; tx++)
                        {
                            builder.Append(string.Format("{0:X4}", screendata[x][y].tiles[tx, ty].TL1));
                            if (tx != 0xF)
                            {
                                builder.Append(' ');
                            }
                        }
                    }
                    builder.AppendLine();
                    builder.Append("      ");
                    screen.InnerText = builder.ToString();
                    layer.AppendChild(screen);
                }
            }
            e.AppendChild(layer);

            layer = doc.CreateElement("BTS");
            for (byte y = 0; y < height; y++)
            {
                for (byte x = 0; x < width; x++)
                {
                    screen = doc.CreateElement("Screen");
                    screen.SetAttribute("X", string.Format("{0:X1}", x));
                    screen.SetAttribute("Y", string.Format("{0:X1}", y));
                    builder = new StringBuilder();
                    for (int ty = 0; ty < 0x10; ty++)
                    {
                        builder.AppendLine();
                        builder.Append("        ");
                        for (int tx = 0; tx < 0x10; tx++)
                        {
                            builder.Append(string.Format("{0:X2}", screendata[x][y].tiles[tx, ty].BTS));
                            if (tx != 0xF)
                            {
                                builder.Append(' ');
                            }
                        }
                    }
                    builder.AppendLine();
                    builder.Append("      ");
                    screen.InnerText = builder.ToString();
                    layer.AppendChild(screen);
                }
            }
            e.AppendChild(layer);

            if (layer2)
            {
                layer = doc.CreateElement("Layer2");
                for (byte y = 0; y < height; y++)
                {
                    for (byte x = 0; x < width; x++)
                    {
                        screen = doc.CreateElement("Screen");
                        screen.SetAttribute("X", string.Format("{0:X1}", x));
                        screen.SetAttribute("Y", string.Format("{0:X1}", y));
                        builder = new StringBuilder();
                        for (int ty = 0; ty < 0x10; ty++)
                        {
                            builder.AppendLine();
                            builder.Append("        ");
                            for (int tx = 0; tx < 0x10; tx++)
                            {
                                builder.Append(string.Format("{0:X4}", screendata[x][y].tiles[tx, ty].TL2));
                                if (tx != 0xF)
                                {
                                    builder.Append(' ');
                                }
                            }
                        }
                        builder.AppendLine();
                        builder.Append("      ");
                        screen.InnerText = builder.ToString();
                        layer.AppendChild(screen);
                    }
                }
                e.AppendChild(layer);
            }

            return e;
        }
        /// <summary>
        /// Rebuilds the grid at the new size in screens. A screen inside both the old and the new
        /// bounds is deep-copied to the same position, new positions get default screens, and
        /// screens outside the new bounds are dropped. Example, 2x1 to 1x3: [0][0] is kept, [0][1]
        /// and [0][2] are new, and [1][0] is dropped.
        /// </summary>
        public void ResizeRoom(byte newwidth, byte newheight)
        {
            byte oldx = (byte)screendata.Length;
            byte oldy = (byte)((oldx == 0) ? 0 : screendata[0].Length);

            LevelScreen[][] newscreendata = new LevelScreen[newwidth][];
            for (int x = 0; x < newwidth; x++)
            {
                newscreendata[x] = new LevelScreen[newheight];
                for (int y = 0; y < newheight; y++)
                {
                    if ((x < oldx) && (y < oldy))
                        newscreendata[x][y] = new LevelScreen(screendata[x][y]);
                    else
                        newscreendata[x][y] = new LevelScreen();
                }
            }
            screendata = newscreendata;
        }
        #endregion
        public override void OpenMenu(ContextMenuStrip menu)
        {
            throw new NotSupportedException();
        }
    }
}
