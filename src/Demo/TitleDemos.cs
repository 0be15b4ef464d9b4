/*
 * Reads, writes and exports the title-screen demo tables. Reading from the ROM takes a collection
 * count and a default-unlocked count from fixed addresses, then follows one pointer to the room
 * table and one to the movie table. Loading from a directory treats each subfolder of Default,
 * then Unlockable, as one collection and each file in it as one demo holding room and movie data.
 * Export writes that same layout back, and each room entry and the movie entry at the same index
 * belong to one demo. saveToROM writes only the counts and pointers, so the collections' addresses
 * must be set before it is called.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace SuperMetroidAutoRepointTool.Demo
{
    public class TitleDemos
    {
        public ushort numCollections;
        public ushort defaultUnlockedCollections;
        public DemoMovieDataCollectionList demoMovieData;
        public DemoRoomDataCollectionList demoRoomData;

        public TitleDemos(ROM rom, IEnumerable<Room> rooms)
        {
            numCollections = rom.ReadShort(new Address(0x8082A6u), 0);
            defaultUnlockedCollections = rom.ReadShort(new Address(0x808263u), 0);
            // With a count of zero the pointer is not read and 0xFFFF stands in; the room loop
            // then runs zero times and both lists stay empty.
            var movieDemosAddress = new Address(numCollections == 0 ? (ushort)0xFFFF : rom.ReadShort(new Address(0x91879Fu), 0), 0x91);
            var roomDemosAddress = new Address(numCollections == 0 ? (ushort)0xFFFF : rom.ReadShort(new Address(0x828691u), 0), Address.AddressType.DEMO_ROOM);
            demoRoomData = new DemoRoomDataCollectionList(rom, roomDemosAddress, numCollections, rooms);
            // Must follow the room list, because the movie list reads one pointer per room
            // collection and sizes each movie collection by its room entry count.
            demoMovieData = new DemoMovieDataCollectionList(rom, movieDemosAddress, demoRoomData);
        }

        /// <summary>Saves our title demo file to the ROM.</summary>
        /// <param name="rom">The ROM to save to.</param>
        public void saveToROM(ROM rom)
        {
            rom.WriteShort(new Address(0x8082A6u), numCollections, 0, 1);
            rom.WriteShort(new Address(0x808263u), defaultUnlockedCollections, 0, 1);
            rom.WriteShort(new Address(0x91879Fu), numCollections == 0 ? (ushort)0xFFFF : demoMovieData.address.GetShortAddressSNES(), 0, 1);
            // The room table pointer is stored at three ROM locations, and all three get the same
            // value; the constructor reads only the last one.
            rom.WriteShort(new Address(0x82816Du), numCollections == 0 ? (ushort)0xFFFF : demoRoomData.address.GetShortAddressSNES(), 0, 1);
            rom.WriteShort(new Address(0x82864Cu), numCollections == 0 ? (ushort)0xFFFF : demoRoomData.address.GetShortAddressSNES(), 0, 1);
            rom.WriteShort(new Address(0x828691u), numCollections == 0 ? (ushort)0xFFFF : demoRoomData.address.GetShortAddressSNES(), 0, 1);
        }

        public TitleDemos(string demosDir, IEnumerable<Room> rooms)
        {
            demoMovieData = new DemoMovieDataCollectionList();
            demoRoomData = new DemoRoomDataCollectionList();
            // Stays at zero if the Default folder has no subfolders.
            defaultUnlockedCollections = 0;

            // Time to build demos.
            var folderSet = new[] { "Default", "Unlockable" };
            foreach (var folder in folderSet)
            {
                // Sorting by path keeps the collection order that exportToXML produced with its
                // two-digit hex folder names.
                var demoFolders = Directory.EnumerateDirectories(Path.Combine(demosDir, folder)).OrderBy(d => d);
                foreach (var demoFolder in demoFolders)
                {
                    // We want to load all demos into a single list.
                    var movieData = new DemoMovieDataCollection();
                    var roomData = new DemoRoomDataCollection();
                    var xmlDemos = Directory.EnumerateFiles(demoFolder).OrderBy(f => f);
                    foreach (var xmlDemo in xmlDemos)
                    {
                        var doc = new XmlDocument();
                        // A null resolver stops the document from fetching external resources
                        // while loading.
                        doc.XmlResolver = null;
                        doc.Load(xmlDemo);
                        // Expected to be the DemoData element that exportToXML writes as the root.
                        var dataNode = (XmlElement)doc.FirstChild;
                        DemoRoomData demoRoomData = null;
                        DemoMovieData demoData = null;
                        foreach (XmlElement element in dataNode.ChildNodes)
                        {
                            switch (element.Name)
                            {
                                case "MovieData":
                                    demoData = new DemoMovieData(element);
                                    break;
                                case "RoomData":
                                    demoRoomData = new DemoRoomData(element);
                                    demoRoomData.updateRoomAndDoor(rooms);
                                    break;
                            }
                        }
                        // Both lists get an entry for every file, even when an element is missing
                        // and the value is null, so index j always pairs a room entry with its
                        // movie entry.
                        movieData.demoMovieDataList.Add(demoData);
                        roomData.demoRoomDataList.Add(demoRoomData);
                    }
                    this.demoMovieData.demoMovieDataCollectionList.Add(movieData);
                    this.demoRoomData.demoRoomDataCollectionList.Add(roomData);
                }
                // Set after the Default pass and before Unlockable adds more. Example: 3 Default
                // and 2 Unlockable folders give 3 default-unlocked and 5 total.
                if (folder == "Default")
                    defaultUnlockedCollections = (ushort)this.demoRoomData.demoRoomDataCollectionList.Count;
                numCollections = (ushort)this.demoRoomData.demoRoomDataCollectionList.Count;
            }
        }

        public void exportToXML(string demosDir)
        {
            // Existing folders are removed first so that stale demo files are not read back in on
            // the next load.
            foreach (var folder in new[] { "Default", "Unlockable" }) // demos deleted or moved since the last export must not load again
                if (Directory.Exists(Path.Combine(demosDir, folder)))
                    Directory.Delete(Path.Combine(demosDir, folder), true);
            Directory.CreateDirectory(Path.Combine(demosDir, "Default"));
            Directory.CreateDirectory(Path.Combine(demosDir, "Unlockable"));
            for (int i = 0; i < demoRoomData.demoRoomDataCollectionList.Count; i++)
            {
                var demoRoomDataList = demoRoomData.demoRoomDataCollectionList[i];
                var demoMovieDataList = demoMovieData.demoMovieDataCollectionList[i];
                // Collections below the default-unlocked count go to Default, mirroring how the
                // directory constructor counts them.
                var folder = i < defaultUnlockedCollections ? "Default" : "Unlockable";
                Directory.CreateDirectory(Path.Combine(demosDir, folder, string.Format("{0:X2}", i)));
                for (int j = 0; j < demoRoomDataList.demoRoomDataList.Count; j++)
                {
                    var demoRoomData = demoRoomDataList.demoRoomDataList[j];
                    var demoMovieData = demoMovieDataList.demoMovieDataList[j];
                    var doc = new XmlDocument();
                    var element = doc.CreateElement("DemoData");
                    element.AppendChild(demoRoomData.GetXML(doc));
                    element.AppendChild(demoMovieData.GetXML(doc));
                    doc.AppendChild(element);
                    // Hex file names such as 00.xml and 01.xml load back in sorted order, so demo
                    // j returns to slot j.
                    doc.Save(Path.Combine(demosDir, folder, string.Format("{0:X2}", i), string.Format("{0:X2}.xml", j)));
                }
            }
        }
    }
}
