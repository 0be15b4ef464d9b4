/*
 * Reads, writes and converts one area's map data: tile bytes, name bytes, map-station bytes, a
 * label list and five icon lists. AreaMap loads these from the ROM through 16-bit pointer tables,
 * from an XML file written by SaveMapFile, or as a deep copy of another AreaMap. The list types
 * size and serialize themselves through GetROMsize and GetROMdata and carry an address.
 * AreaMap.SaveToRom writes the byte arrays back in place, but for the lists it writes only
 * pointers taken from those addresses. Equals on each type compares content and ignores address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Windows.Forms;

namespace SuperMetroidAutoRepointTool
{
    /// <summary>
    /// A run of 6-byte AreaLabel entries closed by a 0xFFFF word.
    /// </summary>
    public class AreaLabelList : ROMObject
    {
        public List<AreaLabel> list = new List<AreaLabel>();

        public AreaLabelList(ROM rom, Address address) : base(address)
        {
            try
            {
                // Reads the word at each entry start (0, 6, 12 and so on) and stops at 0xFFFF, so
                // a table whose first word is 0xFFFF gives an empty list.
                for (short l = 0; rom.ReadShort(address, l) != 0xFFFF; l += 6)
                {
                    list.Add(new AreaLabel(rom, address + l));
                }
            }
            catch (InvalidAddressException)
            {
                // When an entry is rejected with InvalidAddressException, the whole list is
                // dropped; the entries read before it are not kept.
                list.Clear();
            }
        }
        /// <summary>
        /// One AreaLabel per child element, in document order.
        /// </summary>
        public AreaLabelList(XmlElement node) : base((byte)0x82)
        {
            foreach (XmlElement child in node.ChildNodes)
            {
                list.Add(new AreaLabel(child));
            }
        }
        /// <summary>
        /// Deep copy: each label is copied, and the list keeps the source's address.
        /// </summary>
        public AreaLabelList(AreaLabelList copyData) : base(copyData.address)
        {
            foreach (var label in copyData.list)
            {
                list.Add(new AreaLabel(label));
            }
        }
        public AreaLabelList() : base((byte)0x82) { }
        public override bool Equals(object o)
        {
            if (o == null) return false;
            if (!(o is AreaLabelList)) return false;
            AreaLabelList A = (AreaLabelList)o;

            // Equal when both hold equal labels in the same order.
            return list.SequenceEqual(A.list);
        }
        /// <summary>
        /// Two bytes for the 0xFFFF terminator plus six per label, so three labels give 20. The
        /// terminator is counted even for an empty list.
        /// </summary>
        public override ushort GetROMsize()
        {
            ushort size = 2;
            foreach (var label in list)
            {
                size += label.GetROMsize();
            }
            return size;
        }
        /// <summary>
        /// Writes the labels back to back from index, then the terminator, so data must have
        /// GetROMsize bytes free from index.
        /// </summary>
        public override void GetROMdata(byte[] data, ushort index)
        {
            ushort offset = index;
            foreach (var label in list)
            {
                label.GetROMdata(data, offset);
                offset += label.GetROMsize();
            }
            ROM.ShortToArray(data, offset, 0xFFFF);
        }
        public override XmlElement GetXML(XmlDocument doc)
        {
            XmlElement node = doc.CreateElement("AreaLabels");
            foreach (var label in list)
            {
                node.AppendChild(label.GetXML(doc));
            }
            return node;
        }
    }
    /// <summary>
    /// A run of 4-byte MapIcon entries closed by 0xFFFF, except that an empty list takes no bytes
    /// at all.
    /// </summary>
    public class MapIconList : ROMObject
    {
        public List<MapIcon> list = new List<MapIcon>();

        public MapIconList(ROM rom, Address address) : base(address)
        {
            // Unlike AreaLabelList, nothing is caught here, so any exception from the reads passes
            // to the caller.
            for (short l = 0; rom.ReadShort(address, l) != 0xFFFF; l += 4)
            {
                list.Add(new MapIcon(rom, address + l));
            }
        }
        public MapIconList(XmlElement node) : base((byte)0x82)
        {
            foreach (XmlElement child in node.ChildNodes)
            {
                list.Add(new MapIcon(child));
            }
        }
        public MapIconList(MapIconList copyData) : base(copyData.address)
        {
            foreach (var icon in copyData.list)
            {
                list.Add(new MapIcon(icon));
            }
        }
        public MapIconList() : base((byte)0x82) { }
        public override bool Equals(object o)
        {
            if (o == null) return false;
            if (!(o is MapIconList)) return false;
            MapIconList A = (MapIconList)o;

            return list.SequenceEqual(A.list);
        }
        /// <summary>
        /// An empty list reports size 0, and GetROMdata writes nothing for it, not even the
        /// terminator; AreaMap.SaveToRom stores a 0x0000 pointer for it instead. Two icons give 2 +
        /// 4 × 2 = 10.
        /// </summary>
        public override ushort GetROMsize()
        {
            if (list.Count == 0)
            {
                return 0;
            }

            ushort size = 2;
            foreach (var icon in list)
            {
                size += icon.GetROMsize();
            }
            return size;
        }
        public override void GetROMdata(byte[] data, ushort index)
        {
            if (list.Count == 0)
            {
                return;
            }
            ushort offset = index;
            foreach (var icon in list)
            {
                icon.GetROMdata(data, offset);
                offset += icon.GetROMsize();
            }
            ROM.ShortToArray(data, offset, 0xFFFF);
        }
        /// <summary>
        /// Takes the element name because one type serves all five icon groups. AreaMap's file
        /// constructor tells the groups apart by this name.
        /// </summary>
        public XmlElement GetXML(XmlDocument doc, string name)
        {
            XmlElement node = doc.CreateElement(name);
            foreach (var icon in list)
            {
                node.AppendChild(icon.GetXML(doc));
            }
            return node;
        }
    }
    /// <summary>
    /// One 4-byte icon entry: X then Y as 16-bit words.
    /// </summary>
    public class MapIcon : ROMObject
    {
        public ushort X;
        public ushort Y;

        public MapIcon(ushort X, ushort Y, ushort GFX) : base((byte)0x82)
        {
            this.X = X;
            this.Y = Y;
        }
        public MapIcon(ROM rom, Address address) : base(address)
        {
            X = rom.ReadShort(address, 0);
            Y = rom.ReadShort(address, 2);
        }
        /// <summary>
        /// Reads X and Y as hexadecimal text. Other child names are ignored, and a coordinate with
        /// no element stays 0.
        /// </summary>
        public MapIcon(XmlElement node) : base((byte)0x82)
        {
            foreach (XmlElement child in node.ChildNodes)
            {
                switch (child.Name)
                {
                    case "X":
                        X = Convert.ToUInt16(child.InnerText, 16);
                        break;
                    case "Y":
                        Y = Convert.ToUInt16(child.InnerText, 16);
                        break;
                }
            }
        }
        public MapIcon(MapIcon copyData) : base(copyData.address)
        {
            X = copyData.X;
            Y = copyData.Y;
        }
        public MapIcon() : base((byte)0x82)
        {
            X = 0;
            Y = 0;
        }
        public override bool Equals(object o)
        {
            if (o == null) return false;
            if (!(o is MapIcon)) return false;
            MapIcon A = (MapIcon)o;

            return X == A.X && Y == A.Y;
        }
        public override ushort GetROMsize()
        {
            return 4;
        }
        public override void GetROMdata(byte[] data, ushort index)
        {
            ROM.ShortToArray(data, index, X);
            ROM.ShortToArray(data, (ushort)(index + 2), Y);
        }
        /// <summary>
        /// Writes each coordinate as four hex digits, the format the XML constructor parses.
        /// </summary>
        public override XmlElement GetXML(XmlDocument doc)
        {
            XmlElement node0 = doc.CreateElement("Icon");
            XmlElement node = doc.CreateElement("X");
            node.InnerText = String.Format("{0:X4}", X);
            node0.AppendChild(node);
            node = doc.CreateElement("Y");
            node.InnerText = String.Format("{0:X4}", Y);
            node0.AppendChild(node);
            return node0;
        }
    }

    public class AreaMap
    {
        public byte area;
        public byte[] tileData;
        public byte[] areaName;
        public byte[] mapStationData;
        public AreaLabelList areaLabelList;
        public MapIconList bossIconList;
        public MapIconList missileIconList;
        public MapIconList energyIconList;
        public MapIconList mapIconList;
        public MapIconList saveIconList;

        /// <summary>
        /// Every pointer here is a 16-bit word read from the ROM and combined with 0x82 through the
        /// Address constructor. Wherever Valid() rejects a pointer, the field gets an empty array
        /// or an empty list.
        /// </summary>
        public AreaMap(ROM rom, byte area)
        {
            this.area = area;
            // Tile data is a fixed 0x1000 bytes per area, so area 2 starts at 0xB58000 + 0x2000 =
            // 0xB5A000.
            this.tileData = rom.ReadByteArray(new Address(0xB58000u + 0x1000u * area), 0x1000);

            Address ptr;
            // Two-step lookup: the word at 0x829631 gives the table start, and the entry at start
            // + area × 2 points to the 24 name bytes.
            Address ptro = new Address(rom.ReadShort(new Address(0x829631u), 0), 0x82);
            ptr = new Address(rom.ReadShort(ptro + (area * 2), 0), 0x82);
            if (ptr.Valid())
            {
                this.areaName = rom.ReadByteArray(ptr, 24);
            }
            else this.areaName = new byte[0];
            // Labels use the same two-step lookup, through the word at 0x82BB4C.
            ptro = new Address(rom.ReadShort(new Address(0x82BB4Cu), 0), 0x82);
            ptr = new Address(rom.ReadShort(ptro + (area * 2), 0), 0x82);
            areaLabelList = ptr.Valid() ? new AreaLabelList(rom, ptr) : new AreaLabelList();
            // Map-station data uses a one-step table at 0x829717, indexed directly by area × 2,
            // with 0x100 bytes per area.
            ptr = new Address(rom.ReadShort(new Address(0x829717u + area * 2u), 0), 0x82);
            if (ptr.Valid())
            {
                this.mapStationData = rom.ReadByteArray(ptr, 0x100);
            }
            else this.mapStationData = new byte[0];
            // The five icon tables sit 0x10 bytes apart and are each indexed by area × 2. For area
            // 3 the boss pointer is the word at 0x82C7D1, and an area of 8 or more would read into
            // the next table.
            ptr = new Address(rom.ReadShort(new Address(0x82C7CBu + area * 2u), 0), 0x82);
            bossIconList = ptr.Valid() ? new MapIconList(rom, ptr) : new MapIconList();
            ptr = new Address(rom.ReadShort(new Address(0x82C7DBu + area * 2u), 0), 0x82);
            missileIconList = ptr.Valid() ? new MapIconList(rom, ptr) : new MapIconList();
            ptr = new Address(rom.ReadShort(new Address(0x82C7EBu + area * 2u), 0), 0x82);
            energyIconList = ptr.Valid() ? new MapIconList(rom, ptr) : new MapIconList();
            ptr = new Address(rom.ReadShort(new Address(0x82C7FBu + area * 2u), 0), 0x82);
            mapIconList = ptr.Valid() ? new MapIconList(rom, ptr) : new MapIconList();
            ptr = new Address(rom.ReadShort(new Address(0x82C80Bu + area * 2u), 0), 0x82);
            saveIconList = ptr.Valid() ? new MapIconList(rom, ptr) : new MapIconList();
        }
        /// <summary>
        /// Only names of the form areamap.&lt;area&gt;.xml are accepted, and the middle part must
        /// parse as a byte. areamap.4.xml gives area 4; areamap.256.xml or any other shape throws.
        /// </summary>
        public AreaMap(System.IO.FileInfo mapfile)
        {
            string[] parts = mapfile.Name.Split('.');
            if (parts.Length != 3 || !parts[0].Equals("areamap") || !parts[2].Equals("xml") || !byte.TryParse(parts[1], out area))
            {
                throw new Exception("Invalid Map File: " + mapfile.FullName);
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(mapfile.FullName);
            // FirstChild must be the Map element, which holds for files from SaveMapFile because
            // it appends no XML declaration. Unknown elements are skipped. A section missing from
            // the file leaves its field null, while the copy constructor, Equals and SaveToRom
            // expect every field to be set.
            foreach (XmlElement node in doc.FirstChild.ChildNodes)
            {
                switch (node.Name)
                {
                    case "TileData":
                        // A null separator array splits on any whitespace, which drops the line
                        // breaks and indentation that SaveMapFile writes. Each token is then
                        // parsed as one hex byte.
                        string[] split = node.InnerText.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
					    this.tileData = new byte[split.Length];
					    for (int j = 0; j < split.Length; j++) {
						    this.tileData[j] = Convert.ToByte(split[j], 16);
					    }
                        break;
                    case "AreaName":
                        split = node.InnerText.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
					    this.areaName = new byte[split.Length];
					    for (int j = 0; j < split.Length; j++) {
						    this.areaName[j] = Convert.ToByte(split[j], 16);
					    }
                        break;
                    case "MapStationData":
                        split = node.InnerText.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
					    this.mapStationData = new byte[split.Length];
					    for (int j = 0; j < split.Length; j++) {
						    this.mapStationData[j] = Convert.ToByte(split[j], 16);
					    }
                        break;
                    case "AreaLabels":
                        this.areaLabelList = new AreaLabelList(node);
                        break;
                    case "BossIcons":
                        this.bossIconList = new MapIconList(node);
                        break;
                    case "MissileIcons":
                        this.missileIconList = new MapIconList(node);
                        break;
                    case "EnergyIcons":
                        this.energyIconList = new MapIconList(node);
                        break;
                    case "MapIcons":
                        this.mapIconList = new MapIconList(node);
                        break;
                    case "SaveIcons":
                        this.saveIconList = new MapIconList(node);
                        break;
                }
            }
        }
        /// <summary>
        /// Deep copy: arrays are cloned and lists rebuilt, so edits to the copy leave copyData
        /// unchanged. The list addresses carry over.
        /// </summary>
        public AreaMap(AreaMap copyData)
        {
            this.area = copyData.area;
            this.tileData = (byte[])copyData.tileData.Clone();
            this.areaName = (byte[])copyData.areaName.Clone();
            this.mapStationData = (byte[])copyData.mapStationData.Clone();
            this.areaLabelList = new AreaLabelList(copyData.areaLabelList);
            this.bossIconList = new MapIconList(copyData.bossIconList);
            this.missileIconList = new MapIconList(copyData.missileIconList);
            this.energyIconList = new MapIconList(copyData.energyIconList);
            this.mapIconList = new MapIconList(copyData.mapIconList);
            this.saveIconList = new MapIconList(copyData.saveIconList);
        }
        public override bool Equals(object o)
        {
            if (o == null) return false;
            if (!(o is AreaMap)) return false;
            AreaMap A = (AreaMap)o;

            // Compares area, the three byte arrays element by element, and every list by content.
            return area == A.area &&
                tileData.SequenceEqual(A.tileData) &&
                areaName.SequenceEqual(A.areaName) &&
                mapStationData.SequenceEqual(A.mapStationData) &&
                areaLabelList.Equals(A.areaLabelList) &&
                bossIconList.Equals(A.bossIconList) &&
                missileIconList.Equals(A.missileIconList) &&
                energyIconList.Equals(A.energyIconList) &&
                mapIconList.Equals(A.mapIconList) &&
                saveIconList.Equals(A.saveIconList);
        }
        /// <summary>
        /// Writes the byte arrays back where the constructor found them. The lists themselves are
        /// not written, only their pointers, taken from each list's address, so those addresses
        /// must already say where the list bytes go.
        /// </summary>
        public void SaveToRom(ROM rom)
        {
            // Always writes 0x1000 bytes, so tileData must hold at least that many.
            rom.WriteByteArray(new Address(0xB58000u + 0x1000u * area), tileData, 0x1000);

            Address ptr;
            Address ptro = new Address(rom.ReadShort(new Address(0x829631u), 0), 0x82);
            ptr = new Address(rom.ReadShort(ptro + (area * 2), 0), 0x82);
            // The name is overwritten in place, and only when the existing pointer passes Valid();
            // the pointer itself never changes.
            if (ptr.Valid())
            {
                rom.WriteByteArray(ptr, areaName, 24);
            }
            ptro = new Address(rom.ReadShort(new Address(0x82BB4Cu), 0), 0x82);
            // The label pointer is always rewritten, even for an empty list, because an empty
            // AreaLabelList still occupies its two-byte terminator.
            rom.WriteShort(ptro + (area * 2), areaLabelList.address.GetShortAddressSNES(), 0, 1);
            ptr = new Address(rom.ReadShort(new Address(0x829717u + area * 2u), 0), 0x82);
            if (ptr.Valid())
            {
                rom.WriteByteArray(ptr, mapStationData, 0x100);
            }
            // An empty icon list occupies no bytes, so its pointer is set to 0x0000 rather than to
            // its address.
            if (bossIconList.list.Count == 0)
            {
                rom.WriteShort(new Address(0x82C7CBu + area * 2u), 0x0000, 0, 1);
            }
            else
            {
                rom.WriteShort(new Address(0x82C7CBu + area * 2u), bossIconList.address.GetShortAddressSNES(), 0, 1);
            }
            if (missileIconList.list.Count == 0)
            {
                rom.WriteShort(new Address(0x82C7DBu + area * 2u), 0x0000, 0, 1);
            }
            else
            {
                rom.WriteShort(new Address(0x82C7DBu + area * 2u), missileIconList.address.GetShortAddressSNES(), 0, 1);
            }
            if (energyIconList.list.Count == 0)
            {
                rom.WriteShort(new Address(0x82C7EBu + area * 2u), 0x0000, 0, 1);
            }
            else
            {
                rom.WriteShort(new Address(0x82C7EBu + area * 2u), energyIconList.address.GetShortAddressSNES(), 0, 1);
            }
            if (mapIconList.list.Count == 0)
            {
                rom.WriteShort(new Address(0x82C7FBu + area * 2u), 0x0000, 0, 1);
            }
            else
            {
                rom.WriteShort(new Address(0x82C7FBu + area * 2u), mapIconList.address.GetShortAddressSNES(), 0, 1);
            }
            // Three tables, 0x10 apart, are filled from the one save-icon list: the first gets its
            // address, the next two get address + 32 and address + 64. An empty list zeroes all
            // three entries.
            if (saveIconList.list.Count == 0)
            {
                rom.WriteShort(new Address(0x82C80Bu + area * 2u), 0x0000, 0, 1);
                rom.WriteShort(new Address(0x82C81Bu + area * 2u), 0x0000, 0, 1);
                rom.WriteShort(new Address(0x82C82Bu + area * 2u), 0x0000, 0, 1);
            }
            else
            {
                rom.WriteShort(new Address(0x82C80Bu + area * 2u), saveIconList.address.GetShortAddressSNES(), 0, 1);
                rom.WriteShort(new Address(0x82C81Bu + area * 2u), (saveIconList.address + 32).GetShortAddressSNES(), 0, 1);
                rom.WriteShort(new Address(0x82C82Bu + area * 2u), (saveIconList.address + 64).GetShortAddressSNES(), 0, 1);
            }
        }
        /// <summary>
        /// Writes the same sections the file constructor reads, to areamap.&lt;area&gt;.xml in
        /// mappath, so a saved map loads back with equal content.
        /// </summary>
        public void SaveMapFile(DirectoryInfo mappath)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Map");
            XmlElement node = doc.CreateElement("TileData");
            StringBuilder text = new StringBuilder();
            // Hex-dump layout: each run of 32 bytes starts on a new line indented by eight spaces.
            // Bytes are separated by spaces, with none at a line end or after the last byte. The
            // 0x1000 tile bytes give 128 lines, and the two other arrays use the same layout.
            for (int i = 0; i < this.tileData.Length; i++)
            {
                if (i % 0x20 == 0)
                {
                    text.AppendLine();
                    text.Append("        ");
                }
                text.Append(String.Format("{0:X2}", this.tileData[i]));
                if (i % 0x20 < 0x1F && i < this.tileData.Length - 1) text.Append(' ');
            }
            text.AppendLine();
            text.Append("      ");
            node.InnerText = text.ToString();
            root.AppendChild(node);
            node = doc.CreateElement("AreaName");
            text = new StringBuilder();
            for (int i = 0; i < this.areaName.Length; i++)
            {
                if (i % 0x20 == 0)
                {
                    text.AppendLine();
                    text.Append("        ");
                }
                text.Append(String.Format("{0:X2}", this.areaName[i]));
                if (i % 0x20 < 0x1F && i < this.areaName.Length - 1) text.Append(' ');
            }
            text.AppendLine();
            text.Append("      ");
            node.InnerText = text.ToString();
            root.AppendChild(node);
            node = doc.CreateElement("MapStationData");
            text = new StringBuilder();
            for (int i = 0; i < this.mapStationData.Length; i++)
            {
                if (i % 0x20 == 0)
                {
                    text.AppendLine();
                    text.Append("        ");
                }
                text.Append(String.Format("{0:X2}", this.mapStationData[i]));
                if (i % 0x20 < 0x1F && i < this.mapStationData.Length - 1) text.Append(' ');
            }
            text.AppendLine();
            text.Append("      ");
            node.InnerText = text.ToString();
            root.AppendChild(node);
            root.AppendChild(areaLabelList.GetXML(doc));
            root.AppendChild(bossIconList.GetXML(doc, "BossIcons"));
            root.AppendChild(missileIconList.GetXML(doc, "MissileIcons"));
            root.AppendChild(energyIconList.GetXML(doc, "EnergyIcons"));
            root.AppendChild(mapIconList.GetXML(doc, "MapIcons"));
            root.AppendChild(saveIconList.GetXML(doc, "SaveIcons"));
            doc.AppendChild(root);
            doc.Save(Path.Combine(mappath.FullName, ("areamap." + this.area + ".xml")));
        }
    }
    /// <summary>
    /// One 6-byte label entry: X, Y and GFX as 16-bit words at offsets 0, 2 and 4.
    /// </summary>
    public class AreaLabel : ROMObject
    {
        public ushort X;
        public ushort Y;
        public ushort GFX;

        public AreaLabel(ushort X, ushort Y, ushort GFX) : base((byte)0x82)
        {
            this.X = X;
            this.Y = Y;
            this.GFX = GFX;
        }
        public AreaLabel(ROM rom, Address address) : base(address)
        {
            X = rom.ReadShort(address, 0);
            Y = rom.ReadShort(address, 2);
            GFX = rom.ReadShort(address, 4);
		    // An entry with X or Y above 512, or GFX outside 89 to 96, throws
		    // InvalidAddressException, which AreaLabelList turns into an empty list. X 100, Y 200
		    // and GFX 90 passes; GFX 97 fails.
		    if (X > 512 || Y > 512 || GFX > 96 || GFX < 89)
		    {
                throw new InvalidAddressException("Bad Area Label");
		    }
        }
        /// <summary>
        /// Same hex-text parsing as MapIcon, plus GFX. The ROM range check is not applied to XML
        /// input.
        /// </summary>
        public AreaLabel(XmlElement node) : base((byte)0x82)
        {
            foreach (XmlElement child in node.ChildNodes)
            {
                switch (child.Name)
                {
                    case "X":
                        X = Convert.ToUInt16(child.InnerText, 16);
                        break;
                    case "Y":
                        Y = Convert.ToUInt16(child.InnerText, 16);
                        break;
                    case "GFX":
                        GFX = Convert.ToUInt16(child.InnerText, 16);
                        break;
                }
            }
        }
        public AreaLabel(AreaLabel copyData) : base(copyData.address)
        {
            X = copyData.X;
            Y = copyData.Y;
            GFX = copyData.GFX;
        }
        public AreaLabel() : base((byte)0x82)
        {
            X = 0;
            Y = 0;
            GFX = 0;
        }
        public override bool Equals(object o)
        {
            if (o == null) return false;
            if (!(o is AreaLabel)) return false;
            AreaLabel A = (AreaLabel)o;

            // Content equality on all three words; the address is not compared.
            return X == A.X && Y == A.Y && GFX.Equals(A.GFX);
        }
        public override ushort GetROMsize()
        {
            return 6;
        }
        public override void GetROMdata(byte[] data, ushort index)
        {
            ROM.ShortToArray(data, index, X);
            ROM.ShortToArray(data, (ushort)(index + 2), Y);
            ROM.ShortToArray(data, (ushort)(index + 4), GFX);
        }
        /// <summary>
        /// Four hex digits per word, matching what the XML constructor parses.
        /// </summary>
        public override XmlElement GetXML(XmlDocument doc)
        {
            XmlElement node0 = doc.CreateElement("Label");
            XmlElement node = doc.CreateElement("X");
            node.InnerText = String.Format("{0:X4}", X);
            node0.AppendChild(node);
            node = doc.CreateElement("Y");
            node.InnerText = String.Format("{0:X4}", Y);
            node0.AppendChild(node);
            node = doc.CreateElement("GFX");
            node.InnerText = String.Format("{0:X4}", GFX);
            node0.AppendChild(node);
            return node0;
        }
    }
}
