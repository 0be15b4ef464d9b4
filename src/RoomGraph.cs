/*
 * Builds an editable model of the game's rooms, tilesets, music, area maps, title demos and save
 * rooms, and writes it back into a ROM image. One constructor walks a ROM from the save-room
 * tables through door links. The other loads XML room files and asset directories. Both then link
 * doors, FX1 entries and save rooms to the objects they refer to, and both finish by calling
 * TryAllocateRooms. AllocateRooms marks identical data as duplicates so they share one address,
 * then hands every object an address from a ROMAllocator pool for its kind. ExportToROM allocates
 * again, clears those pools and writes each non-duplicate object at its address. Room names, plus
 * text listings of room and level-data offsets, are saved through separate calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using SuperMetroidAutoRepointTool.Forms.Logger;
using SuperMetroidAutoRepointTool.BGM;
using System.Windows.Forms;
using SuperMetroidAutoRepointTool.Demo;

namespace SuperMetroidAutoRepointTool
{
    /// <summary>
    /// Both constructors end with TryAllocateRooms, so every loaded object has an address as soon
    /// as construction returns, unless allocation failed and was reported.
    /// </summary>
    public class RoomGraph
    {
        /// <summary>
        /// CRE and SCE hold the two kinds of tilesets. The table itself is placed in room space,
        /// while the tilesets' GFX tables, tile tables and palettes go into level-data space.
        /// </summary>
        public GFX.TilesetList tilesets;                  // Tilesets

        /// <summary>
        /// The list object and each of its collections get their own block in level-data space.
        /// ExportToROM then patches three fixed pointers to the list and to its first collection.
        /// </summary>
        public BGM.MusicCollectionList musicCollections;    // Music Collections

        /// <summary>
        /// One table per area, indexed by area number 0-7, with entries 14 bytes apart. In each
        /// entry the first short is a room header pointer in bank 0x8F and the second short is a
        /// door pointer in bank 0x83.
        /// </summary>
        readonly Address[]    AREA_SAVE_LIST  = {   new Address(0x80C4C5), new Address(0x80C5CF), // Tables of pointers to each area's save rooms (1 per Game Room Area)
                                                    new Address(0x80C6D9), new Address(0x80C81B),
                                                    new Address(0x80C917), new Address(0x80CA2F),
                                                    new Address(0x80CB2B), new Address(0x80CC19) };

        /// <summary>
        /// Entry count of each area's table, parallel to AREA_SAVE_LIST. A save index must stay
        /// below its area's count, so area 2 allows indexes 0 to 22, and clearing a table zeroes
        /// count times 14 bytes.
        /// </summary>
        readonly byte[]       AREA_SAVE_COUNT = {   19, 19, 23, 18, 20, 18, 17, 17 };

        /// <summary>
        /// Built only after the room list is complete, because demos are resolved against the
        /// loaded rooms.
        /// </summary>
        public Demo.TitleDemos titleDemos;

        /// <summary>
        /// Kept in area-then-index order by SortRooms. Every link between rooms, doors and saves is
        /// found by a linear scan of this list.
        /// </summary>
        public List<Room> rooms = new List<Room>(); // List of rooms

        // Allocators for freespace in supported areas of ROM.
        public ROMAllocator     roomallocator,      // Room indexes, tilesets, etc.
                                enemyallocator,     // All enemy sets
                                enemytypeallocator, // All enemy type groupings
                                fx_doorallocator,   // All FX1 lists and door structures.
                                leveldataallocator, // All levelData and Tile tables and GFX sets.
                                roomnamesallocator, // Room names
                                mapdataallocator,   // Map tiles, header data, and icon sets for all areas.
                                demomoviedataallocator; // Demo movie data

        /// <summary>
        /// AllocateRooms rebuilds this list from scratch with one entry per distinct door ASM, and
        /// ExportToROM writes each entry.
        /// </summary>
        public List<ASMrom> ASMlist = new List<ASMrom>();

        // Space used by the project's assembly (set by To ROM), kept out of allocation like the configured ASM space.
        public Interval<Address> asmspace = new Interval<Address>();

        /// <summary>
        /// Indexed by area. An entry stays null when its XML file fails to load, and null entries
        /// are skipped both when allocating and when exporting.
        /// </summary>
        public AreaMap[] areamaps = new AreaMap[8];

        // Constructor builds graph from information read from supplied ROM data.
        public RoomGraph(ROM rom)
        {
            // Load tilesets from ROM
            tilesets = new GFX.TilesetList(rom);

            // Load music from ROM
            musicCollections = new MusicCollectionList(rom);
            
            // Load all room header pointers from all areas.
            Stack<Address> roomadds = new Stack<Address>();
            // Only the first 8 entries of each area's table seed the walk. Every other room must
            // be reachable through a door from one of these seeds.
            foreach (Address list in AREA_SAVE_LIST)
            {
                for (short i = 0; i < 8; i++)
                {
                    // Entry i starts at offset i*14, and its first short becomes the low part of
                    // an address in bank 0x8F. Pointers that fail Valid() are not seeded.
                    Address temp = new Address(rom.ReadShort(list, (short)(i*14)), 0x8F);
                    if (temp.Valid())
                        roomadds.Push(temp);
                }
            }

            // Read each room and its children. Track visited rooms as not to process a room more than once.
            Room curRoom = null;
            // Holds header addresses whose Room constructor threw. Such addresses are never
            // retried, and doors leading to them are stripped later.
            List<Address> discardedPtrs = new List<Address>();
            // Holds addresses that have already been parsed, so a room reached through several
            // doors is read only once.
            List<Address> readPtrs = new List<Address>();
            // Depth-first walk. Each newly added room pushes the target of every non-elevator
            // door, so the stack grows until no unseen pointer is left.
            while (roomadds.Count > 0)
            {
                Address next = roomadds.Pop();
                try
                {
                    // The continue in the else branch leaves the try block normally and takes the
                    // next stack entry. Only a Room constructor failure reaches the catch.
                    if (!discardedPtrs.Contains(next) && !readPtrs.Contains(next))
                    {
                        curRoom = new Room(rom, next);
                        readPtrs.Add(next);
                    }
                    else
                        continue;
                }
                catch (Exception)
                {
                    // Only the 16-bit part of the pointer is logged, as four hex digits.
                    Logger.warn("Bad data in room " + next.GetShortAddressSNES().ToString("X4") + ". Room discarded.");
                    discardedPtrs.Add(next);
                    continue;
                }

                // A parsed room that equals one already listed, by Room's Equals, is not added
                // again and its doors are not followed.
                if (!rooms.Contains(curRoom))
                {
                    rooms.Add(curRoom);

                    // Elevator doors are not followed, so a room reachable only through an
                    // elevator is never loaded by this walk.
                    foreach (Door door in curRoom.doorlist.doors)
                        if (!door.elevator)
                            roomadds.Push(door.toroomadress);
                }
            }

            // All errors here are non-fatal, however
            // we need to have them shown after all the
            // other formatting and loading messages are
            // shown.
            foreach (Exception e in errorlog)
                Logger.error(e);
            // errorlog is static and shared, so it is cleared after being flushed to keep the next
            // load from repeating these messages.
            errorlog.Clear();

            // First pass of eliminating bad door pointers
            foreach (Room curroom in rooms)
            {
                // Doors to discarded rooms are collected first and removed afterwards, because a
                // List cannot be modified while a foreach over it is running.
                List<Door> listDoor = new List<Door>();
                foreach (Door door in curroom.doorlist.doors)
                    if (discardedPtrs.Contains(door.toroomadress))
                        listDoor.Add(door);
                foreach (Door door in listDoor)
                    curroom.doorlist.doors.Remove(door);
            }

            // Go back and repair the cross-reference
            // among doors in rooms that need it.
            SortRooms();
            // Sorting happens before linking so that room order is final. Each door is then
            // matched to the first room whose header address equals its target, and toroom stays
            // unset when none matches.
            foreach (Room room in rooms)
            {
                foreach (Door door in room.doorlist.doors)
                {
                    door.fromroom = room; // FromRoom is convenient to have
                    foreach (Room to in rooms)
                    {
                        if (to.address.Equals(door.toroomadress))
                        {
                            door.toroom = to;
                            break;
                        }
                    }
                }

                // An FX1 entry with a valid fromdooraddress is linked to the door at that exact
                // address in any room. The first match ends both loops.
                foreach (StateContainer statecontainer in room.statelist.states)
                {
                    foreach (FX1Data fx1 in statecontainer.state.FX1list.list)
                    {
                        bool found = false;
                        if (fx1.fromdooraddress.Valid())
                        {
                            foreach (Room r in rooms)
                            {
                                foreach (Door door in r.doorlist.doors)
                                {
                                    if (door.address.Equals(fx1.fromdooraddress))
                                    {
                                        fx1.fromdoor = door;
                                        found = true;
                                        break;
                                    }
                                }
                                if (found)
                                    break;
                            }
                        }
                    }
                }
            }

            // Load all save rooms
            // Save Room Table
            for (int t = 0; t < 8; t++)
            {
                // Unlike the seeding loop, this loop reads every entry of each table, using
                // AREA_SAVE_COUNT as the limit.
                Address listAdd = AREA_SAVE_LIST[t];
                for (short x = 0; x < AREA_SAVE_COUNT[t]; x++)
                {
                    Address saveAd = new Address(rom.ReadShort(listAdd, (short)(x * 14)), 0x8F);
                    // The second short of the entry, in bank 0x83, names the door used to enter
                    // the save room.
                    Address inAd = new Address(rom.ReadShort(listAdd, (short)((x * 14) + 2)), 0x83);
                    if (saveAd.Valid())
                    {
                        // Find the room with the address
                        foreach (Room r in rooms)
                        {
                            if (r.address.Equals(saveAd))
                            {
                                // The SaveRoom is read from its own table entry, whose address is
                                // the table base plus x*14. For example, area 0 index 2 gives
                                // 0x80C4C5 + 28 = 0x80C4E1. The entry index becomes saveindex, and
                                // AllocateRooms later uses that index to put the save back in the
                                // same slot.
                                SaveRoom lsave = new SaveRoom(rom, new Address((uint)(listAdd.GetLongAddressSNES() + x*14))) { thisroom = r, saveindex = (byte)(x & 0xFF) };
                                if (inAd.Valid())
                                {
                                    // Find the door with the address. (in rooms parse)
                                    bool found = false;
                                    // The room list is searched for a door whose parsed address
                                    // equals the entry's door pointer, and the first match is
                                    // used.
                                    foreach (Room room in rooms)
                                    {
                                        foreach (Door opendoor in room.doorlist.doors)
                                        {
                                            if (opendoor.address.Equals(inAd))
                                            {
                                                lsave.indoor = opendoor;
                                                found = true;
                                                break;
                                            }
                                        }
                                        if (found)
                                            break;
                                    }
                                    // No loaded door has that address, so one is parsed directly
                                    // from the ROM. It is attached to the save room itself as both
                                    // its source and its target, so it is written and allocated
                                    // along with that room's doors.
                                    if (!found)
                                    {
                                        Door indoor = new Door(rom, inAd) { fromroom = r, toroom = r };
                                        r.doorlist.doors.Add(indoor);
                                        lsave.indoor = indoor;
                                    }
                                }
                                else
                                    // Resolve just to anything for saving later
                                    foreach (Door toindoor in r.doorlist.doors[0].toroom.doorlist.doors)
                                        if (!toindoor.elevator && toindoor.toroom.Equals(r))
                                        {
                                            // With no door pointer, the code follows the room's
                                            // first door to its destination room and takes the
                                            // first non-elevator door there that leads back. This
                                            // needs the room to have at least one door with toroom
                                            // set.
                                            lsave.indoor = toindoor;
                                            break;
                                        }
                                // The save is attached to the first room with a matching address,
                                // and the break stops the search there.
                                r.saverooms.saves.Add(lsave);
                                break;

                            }
                        }
                    }
                }
            }

            // Load all area maps
            for (byte a = 0; a < 8; a++)
                areamaps[a] = new AreaMap(rom, a);

            // Load files after rooms because they reference rooms in an illegible way.
            titleDemos = new TitleDemos(rom, rooms);

            // Allocation failure is reported rather than thrown, so a project whose data no longer
            // fits can still be loaded and edited.
            TryAllocateRooms();

            Logger.info(rooms.Count + " rooms successfully loaded from ROM.");
        }

        /// <summary>
        /// Music and tilesets are read from their directories first, then maps and rooms, and links
        /// are resolved by area and index instead of by ROM address.
        /// </summary>
        public RoomGraph(string[] roomfiles, string tilesetdir, string mapdir, string bgmdir, string demosdir)
        {  
            // Load all music data
            musicCollections = new MusicCollectionList(bgmdir);

            // load all tilesets
            tilesets = new GFX.TilesetList(tilesetdir);
            
            // load all maps.
            for (int i = 0; i < 8; i++ )
            {
                try
                {
                    // Each area map is loaded from "areamap.<i>.xml" inside mapdir. If that fails,
                    // the error is logged and the slot is left null rather than aborting the load.
                    FileInfo areamapfile = new FileInfo(mapdir + "/areamap." + i + ".xml");
                    areamaps[i] = new AreaMap(areamapfile);
                }
                catch (Exception e)
                {
                    Logger.error("Map File " + mapdir + "/areamap." + i + ".xml could not be loaded.", e);
                    areamaps[i] = null;
                }
            }

            // Load all room data
            foreach (string filename in roomfiles)
            {
                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.Load(filename);
                    // The room name is the file name without its extension, so "Room01.xml"
                    // becomes "Room01".
                    Room room = new Room((XmlElement)doc.FirstChild) { name = Path.GetFileNameWithoutExtension(filename) };

                    // A name longer than 26 characters only produces a warning, and the room is
                    // still added.
                    if (room.name.Length > 26)
                        Logger.warn("Room name is longer than 26 characters: " + room.name);
                    
                    rooms.Add(room);
                }
                catch (Exception e)
                {
                    // Any failure while reading or parsing the file skips that one file, so the
                    // remaining rooms still load.
                    Logger.warn("Bad File: " + filename, e);
                }
            }

            // Go back and repair the links (pointers) among rooms.
            // This is not crazy like in rom parsing.
            SortRooms();
            // A door's target is the first room whose area and index match the stored pair. If no
            // room matches, toroom is left as it was.
            foreach (Room room in rooms)
            {
                foreach (Door door in room.doorlist.doors)
                {
                    door.fromroom = room; // Best feature ever.
                    foreach (Room to in rooms)
                    {
                        if (to.area == door.toroomarea && to.index == door.toroomindex)
                        {
                            door.toroom = to;
                            break;
                        }
                    }
                }

                foreach (StateContainer statecontainer in room.statelist.states)
                {
                    foreach (FX1Data fx1 in statecontainer.state.FX1list.list)
                    {
                        // Only FX1 entries without a stored door address are resolved here.
                        // fromdoorindex is used as a position in the matching room's door list.
                        if (fx1.fromdooraddress == null)
                        {
                            foreach (Room r in rooms)
                            {
                                if (r.area == fx1.fromroomarea && r.index == fx1.fromroomindex)
                                {
                                    fx1.fromdoor = r.doorlist.doors.ElementAt(fx1.fromdoorindex);
                                }
                            }
                        }
                    }
                }
            }
            // For a save room, an inroomarea of 0xFF means no entry door is stored. Otherwise the
            // door is looked up by room area, room index and position in that room's door list.
            foreach (Room room in rooms)
                foreach (SaveRoom save in room.saverooms.saves)
                {
                    save.thisroom = room; // Best feature ever.
                    if (save.inroomarea != 0xFF)
                    {
                        foreach (Room to in rooms)
                        {
                            if (to.area == save.inroomarea && to.index == save.inroomindex)
                            {
                                // An index past the end of the target room's door list leaves
                                // indoor null, and the save is then dropped below.
                                if (to.doorlist.doors.Count <= save.indoorindex) // Invalid
                                    break;
                                save.indoor = to.doorlist.doors.ElementAt(save.indoorindex);
                                break;
                            }
                        }
                    }
                }

            // Removes every save whose entry door could not be resolved, whether the area was
            // 0xFF, no room matched or the index was out of range.
            foreach (Room room in rooms)
                room.saverooms.saves.RemoveAll(save => save.indoor == null);

            // A duplicate field other than 0xFF names an earlier state of the same room. That
            // field is replaced by a new object constructed from the named state's object. For
            // example, leveldata.duplicate = 0 in state 2 gives state 2 a LevelData built from
            // state 0's. AllocateRooms later recomputes every duplicate flag.
            foreach (Room room in rooms)
            {
                foreach (StateContainer state in room.statelist.states)
                {
                    if (state.state.leveldata.duplicate != 0xFF)
                        state.state.leveldata = new LevelData(room.statelist.states[state.state.leveldata.duplicate].state.leveldata);
                    if (state.state.FX1list.duplicate != 0xFF)
                        state.state.FX1list = new FX1List(room.statelist.states[state.state.FX1list.duplicate].state.FX1list);
                    if (state.state.enemylist.duplicate != 0xFF)
                        state.state.enemylist = new EnemyList(room.statelist.states[state.state.enemylist.duplicate].state.enemylist);
                    if (state.state.enemytypes.duplicate != 0xFF)
                        state.state.enemytypes = new EnemyTypes(room.statelist.states[state.state.enemytypes.duplicate].state.enemytypes);
                    if (state.state.plmlist.duplicate != 0xFF)
                        state.state.plmlist = new PLMlist(room.statelist.states[state.state.plmlist.duplicate].state.plmlist);
                    if (state.state.scrolldata.duplicate != 0xFF)
                        state.state.scrolldata = new ScrollData(room.statelist.states[state.state.scrolldata.duplicate].state.scrolldata);
                }
            }

            // Demos are loaded last, because they are resolved against the finished room list.
            titleDemos = new TitleDemos(demosdir, rooms);

            TryAllocateRooms();

            Logger.info(rooms.Count + " rooms successfully loaded from XML files.");

        }

        /// <summary>
        /// The steps run in a fixed order: allocate addresses, check door code, clear the
        /// allocators' space, then write. Clearing before allocation, or writing before clearing,
        /// would put data at stale addresses or wipe it out.
        /// </summary>
        public void ExportToROM(ROM rom)
        {
			// Initialize stuff
            AllocateRooms();
            // A door code pointer counts only when it is not 0 or 0xFFFF and is Valid(). If such
            // code was not parsed into a doorASM and lies in free room space, ClearROM would wipe
            // it, so export stops before anything is cleared.
            foreach (Room room in rooms)
                foreach (Door door in room.doorlist.doors)
                    if (!door.elevator && door.doorcode != null && door.doorcode.GetShortAddressSNESUnchecked() != 0 && door.doorcode.GetShortAddressSNESUnchecked() != 0xFFFF && door.doorcode.Valid() && door.doorASM == null && roomallocator.IsFree(door.doorcode))
                        throw new ASMParseException("ASM Code was too complicated to parse and was not excluded free space. Pointer: " + door.doorcode.ToString());

            // Zeroes the free space of these six pools so that old data left there does not
            // survive into the new layout.
            roomallocator.ClearROM(rom);
            enemyallocator.ClearROM(rom);
            enemytypeallocator.ClearROM(rom);
            fx_doorallocator.ClearROM(rom);
            leveldataallocator.ClearROM(rom);
            mapdataallocator.ClearROM(rom);

			// Start with the hardware tileset pointer table
            WriteObject(tilesets, rom);

            // Write extra CRE tileset data if appropriate
            if (tilesets.multiCRE)
            {
                // Redirect the pointer...      
                rom.WriteLong(new Address(0x808001), tilesets.address.GetLongAddressSNES());

                // With several CRE tilesets, the long pointer at 0x808001 is redirected to the new
                // table, and each CRE tileset writes its header, GFX table and tile table.
                foreach (GFX.Tileset t in tilesets.CRE)
                {
                    WriteObject(t, rom);
                    WriteObject(t.GFXtable, rom);
                    WriteObject(t.tiletable, rom);
                }
            }
            else
            {
                // With a single CRE tileset, the address of each table is written into fixed
                // locations instead, as a short address and a bank byte per site. The GFX table
                // address goes to two of these sites.
                rom.WriteShort(new Address(0x82E83D), tilesets.CRE.First().tiletable.address.GetShortAddressSNES(), 4);
                rom.WriteByte(new Address(0x82E83D), tilesets.CRE.First().tiletable.address.GetBankSNES(), 0);
                    
                rom.WriteShort(new Address(0x82E415), tilesets.CRE.First().GFXtable.address.GetShortAddressSNES(), 4);
                rom.WriteByte(new Address(0x82E415), tilesets.CRE.First().GFXtable.address.GetBankSNES(), 0);

                rom.WriteShort(new Address(0x82E797), tilesets.CRE.First().GFXtable.address.GetShortAddressSNES(), 4);
                rom.WriteByte(new Address(0x82E797), tilesets.CRE.First().GFXtable.address.GetBankSNES(), 0);

                // WriteObject skips any table marked as a duplicate, because it shares an address
                // that has already been written.
                WriteObject(tilesets.CRE.First().GFXtable, rom);
                WriteObject(tilesets.CRE.First().tiletable, rom);
            }

            // Redirect the Secondary Tileset Pointer
                rom.WriteShort(new Address(0x82DF03), (ushort)(tilesets.address.GetShortAddressSNES() + tilesets.GetCREsize()));
                
            // Write all secondary tilesets
            foreach (GFX.Tileset tile in tilesets.SCE)
            {
                // Each secondary tileset writes its header, GFX table, tile table and palette.
                // Duplicate tables and palettes are skipped by WriteObject.
                WriteObject(tile, rom);
                WriteObject(tile.GFXtable, rom);
                WriteObject(tile.tiletable, rom);
                WriteObject(tile.palette, rom);
            }

            rom.WriteShort(new Address(0xFFFE, 0x83), 0);

			// Clear the save room tables
            for (int i = 0; i < 8; i++)
            {
                Address listAdd = AREA_SAVE_LIST[i];
                // Every save table is zeroed first, count times 14 bytes, so area 0 clears 19*14 =
                // 266 bytes. Slots with no save left in them stay zero after the saves are
                // written.
                rom.WriteByte(listAdd, 0, 0, (ushort)(AREA_SAVE_COUNT[i] * 14));
            }

            // Write all ASM
            foreach (ASMrom asm in ASMlist)
                WriteObject(asm, rom);

            // Write the rooms.
            foreach (Room room in rooms)
            {
                // The room header is written first, then the door list and its doors, then each
                // state's data. Duplicate-marked objects are skipped inside WriteObject.
                WriteObject(room, rom);
                // Write door lists.
                WriteObject(room.doorlist, rom);
                foreach (Door door in room.doorlist.doors)
                    WriteObject(door, rom);

				// Write states.
                foreach (StateContainer state in room.statelist.states)
                {
                    WriteObject(state.state.leveldata, rom);
                    WriteObject(state.state.enemylist, rom);
                    WriteObject(state.state.enemytypes, rom);
                    WriteObject(state.state.FX1list, rom);
                    WriteObject(state.state.plmlist, rom);
                    WriteObject(state.state.scrolldata, rom);
                    WriteObject(state.state.scrolldata, rom);

                    // PLM scroll data that is shared within a room has the same address, so
                    // writing it again puts the same bytes in the same place.
                    foreach (PLM plm in state.state.plmlist.PLMs)
                        if (plm.scrolldata != null)
                            WriteObject(plm.scrolldata, rom);
                }

                // Write save rooms
                // Save Room Header
                foreach (SaveRoom saves in room.saverooms.saves)
                {
                    // Each save lands in its fixed slot, at the table base plus saveindex times
                    // 14, as computed by AllocateRooms.
                    WriteObject(saves, rom);

                    // This runs only for area 0 save index 18 when the byte read at 0xA2A814 is
                    // 0xAD. States are scanned from last to first, and the first enemy with ID
                    // 0xD07F found this way supplies Y. For example, Y = 106 writes 81 to two
                    // locations and 81 / 1.5 = 54, truncated, to a third.
                    if ((room.area == 0 && saves.saveindex == 18) && rom.ReadByte(new Address(0xA2A814), 0) == 0xAD)
                    {
                        bool found = false;
                        for (int i = room.statelist.states.Count - 1; i >= 0; i--)
                        {
                            foreach (Enemy e in room.statelist.states[i].state.enemylist.enemies)
                                if (e.ID == 0xD07F)
                                {
                                    rom.WriteShort(new Address(0xA2A8AE), (ushort)(e.Y - 25));
                                    rom.WriteShort(new Address(0xA2A8B3), (ushort)(e.Y - 25));
                                    rom.WriteShort(new Address(0xA2A810), (ushort)((e.Y - 25) / 1.5));
                                    found = true;
                                    break;
                                }
                            if (found)
                                break;
                        }
                    }
                }
            }

            // Each map writes its own data, then its label list and its five icon lists, at
            // addresses assigned by AllocateRooms.
            for (int i = 0; i < 8; i++)
                if (areamaps[i] != null)
                {
                    areamaps[i].SaveToRom(rom);
                    WriteObject(areamaps[i].areaLabelList, rom);
                    WriteObject(areamaps[i].bossIconList, rom);
                    WriteObject(areamaps[i].missileIconList, rom);
                    WriteObject(areamaps[i].energyIconList, rom);
                    WriteObject(areamaps[i].mapIconList, rom);
                    WriteObject(areamaps[i].saveIconList, rom);
                }

            // Write music
            WriteObject(musicCollections, rom);
            // The music list's long address is written at 0x808F73 and that address plus one at
            // 0x808F79. A list at 0xB88000 gives 0xB88000 and 0xB88001. The first collection's
            // address goes to 0x80845D.
            rom.WriteLong(new Address(0x808F73), musicCollections.address.GetLongAddressSNES());
            rom.WriteLong(new Address(0x808F79), musicCollections.address.GetLongAddressSNES() + 1);
            rom.WriteLong(new Address(0x80845D), musicCollections.BGM[0].address.GetLongAddressSNES());

            foreach (BGM.MusicCollection c in musicCollections.BGM)
                WriteObject(c, rom);

			// Write demo data
            titleDemos.saveToROM(rom);
            // The room-data table is written first, then each of its collections. Movie data is
            // written in the same way, with each movie adding its instruction header and
            // instruction list.
            WriteObject(titleDemos.demoRoomData, rom);
            foreach (Demo.DemoRoomDataCollection collection in titleDemos.demoRoomData.demoRoomDataCollectionList)
                WriteObject(collection, rom);
            WriteObject(titleDemos.demoMovieData, rom);
            foreach (Demo.DemoMovieDataCollection collection in titleDemos.demoMovieData.demoMovieDataCollectionList)
            {
                WriteObject(collection, rom);

                foreach (Demo.DemoMovieData movieData in collection.demoMovieDataList)
                {
                    WriteObject(movieData.movieInstructionHeader, rom);
                    WriteObject(movieData.movieInstructionHeader.movieInstructionList, rom);
                }
            }
        }

        /// <summary>
        /// In console mode the failure is logged; otherwise a message box shows it. Objects that
        /// received an address before the exception keep it.
        /// </summary>
        public void TryAllocateRooms()
        {
            try
            {
                AllocateRooms();
            }
            catch (Exception e)
            {
                if (MainForm.consoleout)
                    Logger.error("Could not allocate space in ROM: " + e.Message);
                else MessageBox.Show("The data exceeds the available space in the ROM as configured.\n\n" + e.Message + "\n",
                    "Warning: Could not allocate space in ROM",
                    MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Marks each state's lists that equal an earlier state's list of the room as its duplicate.
        /// </summary>
        public void DiscoverRoomDuplicates()
        {
			// Discover duplicated things in rooms are duplicates.
            foreach (Room room in rooms)
            {
                // 0xFF means "has its own data". Every flag is reset first, so a match found on an
                // earlier run cannot carry over.
                foreach (StateContainer statecontainer in room.statelist.states)
                {
                    statecontainer.state.leveldata.duplicate = 0xFF;
                    statecontainer.state.enemylist.duplicate = 0xFF;
                    statecontainer.state.FX1list.duplicate = 0xFF;
                    statecontainer.state.enemytypes.duplicate = 0xFF;
                    statecontainer.state.plmlist.duplicate = 0xFF;
                    statecontainer.state.scrolldata.duplicate = 0xFF;
                }

                // Holds the states already visited, so that each state is compared only with
                // states before it.
                List<RoomState> roomcmplist = new List<RoomState>();
                foreach (StateContainer states in room.statelist.states)
                {
                    // i rises from 0, and a flag is set only while it is still 0xFF, so the
                    // lowest-numbered equal state wins. If states 0 and 1 both equal state 2's
                    // enemy list, state 2 gets 0.
                    for (int i = 0; i < roomcmplist.Count; i++)
                    {
                        RoomState comp = roomcmplist.ElementAt(i);
                        if (states.state.leveldata.Equals(comp.leveldata) && states.state.leveldata.duplicate == 0xFF)
                            states.state.leveldata.duplicate = (byte)i;
                        if (states.state.enemylist.Equals(comp.enemylist) && states.state.enemylist.duplicate == 0xFF)
                            states.state.enemylist.duplicate = (byte)i;
                        if (states.state.FX1list.Equals(comp.FX1list) && states.state.FX1list.duplicate == 0xFF)
                            states.state.FX1list.duplicate = (byte)i;
                        if (states.state.enemytypes.Equals(comp.enemytypes) && states.state.enemytypes.duplicate == 0xFF)
                            states.state.enemytypes.duplicate = (byte)i;
                        if (states.state.plmlist.Equals(comp.plmlist) && states.state.plmlist.duplicate == 0xFF)
                            states.state.plmlist.duplicate = (byte)i;
                        // Scroll data whose dataconst is BLUE is never marked as a duplicate, so
                        // it is always allocated on its own.
                        if (states.state.scrolldata.dataconst != ScrollData.ScrollConst.BLUE && states.state.scrolldata.Equals(comp.scrolldata) && states.state.scrolldata.duplicate == 0xFF)
                            states.state.scrolldata.duplicate = (byte)i;
                    }
                    roomcmplist.Add(states.state);
                }
            }
        }

        /// <summary>
        /// Allocation order matters. Duplicate flags are set first, then fresh pools are created,
        /// then rooms are placed before their level data, and saves go last into fixed slots.
        /// </summary>
        public void AllocateRooms()
        {
            // Discover duplicates
            foreach (GFX.Tileset t in tilesets.CRE)
            {
                t.GFXtable.duplicate = 0xFF;
                t.tiletable.duplicate = 0xFF;
            }
            // Objects are added in the same order as tilesets.CRE, so an index i in this list is
            // also an index into CRE. The allocation loop depends on that when it copies a
            // duplicate's address.
            List<GFX.Tileset> l = new List<GFX.Tileset>();
            foreach (GFX.Tileset t in tilesets.CRE)
            {
                for (int i = 0; i < l.Count; i++)
                {
                    GFX.Tileset comp = l[i];
                    if (t.GFXtable.Equals(comp.GFXtable) && t.GFXtable.duplicate == 0xFF)
                        t.GFXtable.duplicate = (byte)i;
                    if (t.tiletable.Equals(comp.tiletable) && t.tiletable.duplicate == 0xFF)
                        t.tiletable.duplicate = (byte)i;
                }
                l.Add(t);
            }

            // Discover duplicate secondary tilesets
            foreach (GFX.Tileset t in tilesets.SCE)
            {
                t.GFXtable.duplicate = 0xFF;
                t.tiletable.duplicate = 0xFF;
                t.palette.duplicate = 0xFF;
            }
            List<GFX.Tileset> comparisons = new List<GFX.Tileset>();
            // Secondary tilesets use the same lowest-earlier-match scheme, with palettes included
            // in the comparison.
            foreach (GFX.Tileset t in tilesets.SCE)
            {
                for (int i = 0; i < comparisons.Count; i++)
                {
                    GFX.Tileset comp = comparisons[i];
                    if (t.GFXtable.Equals(comp.GFXtable) && t.GFXtable.duplicate == 0xFF)
                        t.GFXtable.duplicate = (byte)i;
                    if (t.tiletable.Equals(comp.tiletable) && t.tiletable.duplicate == 0xFF)
                        t.tiletable.duplicate = (byte)i;
                    if (t.palette.Equals(comp.palette) && t.palette.duplicate == 0xFF)
                        t.palette.duplicate = (byte)i;
                }
                comparisons.Add(t);
            }

            DiscoverRoomDuplicates();

            // Initialize all the allocators from the configured spaces
            roomallocator =          new ROMAllocator(MainForm.config.projectConfig.roomspace);
            enemyallocator =         new ROMAllocator(MainForm.config.projectConfig.enemyspace);
            enemytypeallocator =     new ROMAllocator(MainForm.config.projectConfig.enemytypespace);
            fx_doorallocator =       new ROMAllocator(MainForm.config.projectConfig.fx_doorsspace);
            leveldataallocator =     new ROMAllocator(MainForm.config.projectConfig.leveldataspace);
            mapdataallocator =       new ROMAllocator(MainForm.config.projectConfig.mapdataspace);
            demomoviedataallocator = new ROMAllocator(MainForm.config.projectConfig.demomoviespace);

            // Give a reservation to the space used by ASM, which should stay untouched.
            Interval<Address> asmusedspace = new Interval<Address>(MainForm.config.projectConfig.asmusedspace);
            asmusedspace.AddInterval(asmspace);
            roomallocator.ReserveInterval(asmusedspace);
            enemyallocator.ReserveInterval(asmusedspace);
            enemytypeallocator.ReserveInterval(asmusedspace);
            fx_doorallocator.ReserveInterval(asmusedspace);
            leveldataallocator.ReserveInterval(asmusedspace);
            mapdataallocator.ReserveInterval(asmusedspace);
            demomoviedataallocator.ReserveInterval(asmusedspace);
            
            // Allocate Music
            musicCollections.address = leveldataallocator.Allocate(musicCollections.GetROMsize());
            foreach (BGM.MusicCollection c in musicCollections.BGM)
                c.address = leveldataallocator.Allocate(c.GetROMsize());
            
            // Allocate Tilesets
            tilesets.address = roomallocator.Allocate(tilesets.GetROMsize());
            foreach (GFX.Tileset tile in tilesets.CRE)
            {
                // Per-tileset CRE headers get room space only when there are several CRE tilesets,
                // matching the two export paths.
                if (tilesets.multiCRE)
                    tile.address = roomallocator.Allocate(tile.GetROMsize());
                // Every unique GFX table, tile table or palette reserves its size plus
                // levelBufferAmount. For example, 0x800 bytes with a buffer of 0x100 reserves
                // 0x900.
                if (tile.GFXtable.duplicate == 0xFF)
                    tile.GFXtable.address = leveldataallocator.Allocate((ushort)(tile.GFXtable.GetROMsize() 
                                                                        + MainForm.config.projectConfig.levelBufferAmount));
                else tile.GFXtable.address = tilesets.CRE[tile.GFXtable.duplicate].GFXtable.address;

                if (tile.tiletable.duplicate == 0xFF)
                    tile.tiletable.address = leveldataallocator.Allocate((ushort)(tile.tiletable.GetROMsize() 
                                                                          + MainForm.config.projectConfig.levelBufferAmount));
                else tile.tiletable.address = tilesets.CRE[tile.tiletable.duplicate].tiletable.address;
            }

            foreach (GFX.Tileset tile in tilesets.SCE)
            {
                tile.address = roomallocator.Allocate(tile.GetROMsize());
                if (tile.GFXtable.duplicate == 0xFF)
                    tile.GFXtable.address = leveldataallocator.Allocate((ushort)(tile.GFXtable.GetROMsize()
                                                                        + MainForm.config.projectConfig.levelBufferAmount));
                else tile.GFXtable.address = tilesets.SCE[tile.GFXtable.duplicate].GFXtable.address;
                if (tile.tiletable.duplicate == 0xFF)
                    tile.tiletable.address = leveldataallocator.Allocate((ushort)(tile.tiletable.GetROMsize()
                                                                          + MainForm.config.projectConfig.levelBufferAmount));
                else tile.tiletable.address = tilesets.SCE[tile.tiletable.duplicate].tiletable.address;
                if (tile.palette.duplicate == 0xFF)
                    tile.palette.address = leveldataallocator.Allocate((ushort)(tile.palette.GetROMsize()
                                                                        + MainForm.config.projectConfig.levelBufferAmount));
                else tile.palette.address = tilesets.SCE[tile.palette.duplicate].palette.address;
            }
                                                                
			// Allocate room data and push
			// state addresses forward
            foreach (Room room in rooms)
            {
                // The room header is allocated whole. States are then placed inside that block
                // rather than in separate allocations.
                room.address = roomallocator.Allocate(room.GetROMsize());

                // Door structures
                foreach (Door door in room.doorlist.doors)
                    if (!door.elevator)
                        door.address = fx_doorallocator.Allocate(door.GetROMsize());
                
                // The first 11 bytes follow the room address, then all state conditions, then the
                // state bodies in reverse order. For a room at 0x8F8000 with conditions of 2 and 4
                // bytes, counting starts at 0x8F800B and reaches 0x8F8011. The last state gets
                // 0x8F8011, and if it is 26 bytes long, state 0 gets 0x8F802B.
                uint nextstateaddress = room.address.GetLongAddressSNES() + 11;
                foreach (StateContainer states in room.statelist.states)
                    nextstateaddress += states.condition.GetROMsize();
                for (int i = room.statelist.states.Count - 1; i >= 0; i--)
                {
                    room.statelist.states.ElementAt(i).condition.stateaddress = new Address(nextstateaddress);
                    nextstateaddress += room.statelist.states.ElementAt(i).state.GetROMsize();
                }
            }

            // Allocate level data after rooms, because
            // some data can reference the room structures.
            foreach (Room r in rooms)
            {
                // A duplicate always names a lower state index. That state's address was set
                // earlier in this loop, so copying it is well defined.
                for (int i = 0; i < r.statelist.states.Count; i++)
                {
                    RoomState state = r.statelist.states.ElementAt(i).state;

                    // Level Data Sets
                    if (state.leveldata.duplicate == 0xFF)
                        state.leveldata.address = leveldataallocator.Allocate((ushort)(state.leveldata.GetROMsize()
                                                                              + MainForm.config.projectConfig.levelBufferAmount));
                    else state.leveldata.address = r.statelist.states.ElementAt(state.leveldata.duplicate).state.leveldata.address;

                    // Enemy Set Lists
                    if (state.enemylist.duplicate == 0xFF)
                        state.enemylist.address = enemyallocator.Allocate(state.enemylist.GetROMsize());
                    else state.enemylist.address = r.statelist.states.ElementAt(state.enemylist.duplicate).state.enemylist.address;

                    // Enemy Type Lists
                    if (state.enemytypes.duplicate == 0xFF)
                        state.enemytypes.address = enemytypeallocator.Allocate(state.enemytypes.GetROMsize());
                    else state.enemytypes.address = r.statelist.states.ElementAt(state.enemytypes.duplicate).state.enemytypes.address;

                    // FX1 Data
                    if (state.FX1list.duplicate == 0xFF)
                        state.FX1list.address = fx_doorallocator.Allocate(state.FX1list.GetROMsize());
                    else state.FX1list.address = r.statelist.states.ElementAt(state.FX1list.duplicate).state.FX1list.address;

                    // PLM Lists
                    if (state.plmlist.duplicate == 0xFF)
                        state.plmlist.address = roomallocator.Allocate(state.plmlist.GetROMsize());
                    else state.plmlist.address = r.statelist.states.ElementAt(state.plmlist.duplicate).state.plmlist.address;

                }
            }

            // Takes a little bit more work to allocate space for the scroll data and the 3 null bytes the room must have before it.
            foreach (Room room in rooms)
            {
                // The room must pad 0-2 + 3 = 3-5 zeros before the first state's scroll data.
                // pad = 3 - first's scrolldata size, but minimum 0.
                room.doorlist.padzero = (byte)Math.Max(0, Math.Min(2, 3 - room.statelist.states.ElementAt(0).state.scrolldata.GetROMsize()));
                // The door list and the first state's scroll data share one allocation, so that
                // scroll data sits right after the doors. By the padzero rule above, scroll data
                // of 1 byte gives a pad of 2, and 5 bytes gives 0.
                room.doorlist.address = roomallocator.Allocate((ushort)(room.doorlist.GetROMsize()
                                                               + room.statelist.states[0].state.scrolldata.GetROMsize()));

                // The first state's scroll data always takes this position, even if it equals
                // another state's data. The address is computed in PC form and converted back.
                room.statelist.states[0].state.scrolldata.address = new Address(room.doorlist.address.GetAddressPC()
                                                                         + room.doorlist.GetROMsize(), true);


                // States from index 1 onward either get their own space in the room pool or reuse
                // an earlier state's address.
                for (int i = 1; i < room.statelist.states.Count; i++)
                {
                    RoomState state = room.statelist.states.ElementAt(i).state;
                    // Scroll data sets
                    if (state.scrolldata.duplicate == 0xFF)
                        state.scrolldata.address = roomallocator.Allocate(state.scrolldata.GetROMsize());
                    else state.scrolldata.address = room.statelist.states.ElementAt(state.scrolldata.duplicate).state.scrolldata.address;
                }
            }

			// Allocate PLM Argument Scroll Lists, with duplicates in different PLMs nearby removed
            foreach (Room r in rooms)
            {
                // Sharing is checked only within one room, across all of its states and PLMs,
                // using Equals. Equal scroll data in different rooms is allocated separately.
                List<PLMScrollData> loc = new List<PLMScrollData>(); // Hasn't been placed in rom yet.
                foreach (StateContainer stated in r.statelist.states)
                    foreach (PLM plm in stated.state.plmlist.PLMs)
                        if (plm.scrolldata != null)
                            if (loc.Contains(plm.scrolldata))
                                plm.scrolldata.address = loc.Find(x => x.Equals(plm.scrolldata)).address;
                            else
                            {
                                plm.scrolldata.address = roomallocator.Allocate(plm.scrolldata.GetROMsize());
                                loc.Add(plm.scrolldata);
                            }
            }
                
            // Allocate ASM. Re-add existing ones for double checking purposes.
            ASMlist = new List<ASMrom>();
            // Each distinct door ASM, by Equals, is allocated once. The door's doorcode is pointed
            // at it so that the door's written bytes use that address.
            foreach (Room room in rooms)
                foreach (Door door in room.doorlist.doors)
                    if (door.doorASM != null)
                    {
                        bool dupe = false;
                        foreach (ASMrom asm in ASMlist)
                            if (door.doorASM.Equals(asm))
                            {
                                door.doorASM.address = asm.address;
                                door.doorcode = door.doorASM.address;
                                dupe = true;
                                break;
                            }
                        // Just in case it wasn't a dupe...
                        if (!dupe)
                        {
                            door.doorASM.address = roomallocator.Allocate(door.doorASM.GetROMsize());
                            door.doorcode = door.doorASM.address;
                            ASMlist.Add(door.doorASM);
                        }
                    }
                            
            // Allocate demos
            titleDemos.demoRoomData.address = mapdataallocator.Allocate(titleDemos.demoRoomData.GetROMsize());
            // Demo room data and its collections go into the map-data pool. Movie data uses its
            // own pool.
            foreach (Demo.DemoRoomDataCollection collection in titleDemos.demoRoomData.demoRoomDataCollectionList)
                collection.address = mapdataallocator.Allocate(collection.GetROMsize());

            titleDemos.demoMovieData.address = demomoviedataallocator.Allocate(titleDemos.demoMovieData.GetROMsize());
            foreach (Demo.DemoMovieDataCollection collection in titleDemos.demoMovieData.demoMovieDataCollectionList)
                collection.address = demomoviedataallocator.Allocate(collection.GetROMsize());

            // All instruction lists are allocated before any instruction header, so within the
            // pool the lists come ahead of the headers.
            foreach (Demo.DemoMovieDataCollection collection in titleDemos.demoMovieData.demoMovieDataCollectionList)
            {

                foreach (Demo.DemoMovieData movieData in collection.demoMovieDataList)
                {
                    movieData.movieInstructionHeader.movieInstructionList.address = demomoviedataallocator.Allocate(movieData.movieInstructionHeader.movieInstructionList.GetROMsize());
                }
            }

            foreach (Demo.DemoMovieDataCollection collection in titleDemos.demoMovieData.demoMovieDataCollectionList)
            {
                foreach(Demo.DemoMovieData movieData in collection.demoMovieDataList)
                {
                    movieData.movieInstructionHeader.address = demomoviedataallocator.Allocate(movieData.movieInstructionHeader.GetROMsize());
                }
            }

            // Allocate Maps
            for (int i = 0; i < 8; i++)
                if (areamaps[i] != null)
                {
                    // Reserve space for area label data
                    areamaps[i].areaLabelList.address = mapdataallocator.Allocate(areamaps[i].areaLabelList.GetROMsize());

                    // Allocate new areamap lists
                    areamaps[i].bossIconList.address = mapdataallocator.Allocate(areamaps[i].bossIconList.GetROMsize());
                    // Each non-null area map allocates its label list and its five icon lists from
                    // the map-data pool, in a fixed order.
                    areamaps[i].missileIconList.address = mapdataallocator.Allocate(areamaps[i].missileIconList.GetROMsize());
                    areamaps[i].energyIconList.address = mapdataallocator.Allocate(areamaps[i].energyIconList.GetROMsize());
                    areamaps[i].mapIconList.address = mapdataallocator.Allocate(areamaps[i].mapIconList.GetROMsize());
                    areamaps[i].saveIconList.address = mapdataallocator.Allocate(areamaps[i].saveIconList.GetROMsize());
                }
            
            // Allocate save rooms inside of fixed space
            foreach (Room r in rooms)
                foreach (SaveRoom save in r.saverooms.saves)
                {
                    // A save index must be below its area's entry count. For area 5, with a count
                    // of 18, the largest allowed index is 17, or 0x0011.
                    if (save.saveindex >= AREA_SAVE_COUNT[r.area])
                        throw new InvalidAddressException(String.Format("Save room ID is too large to fix in area. Max ID for Area {0} is 0x{1:X4}", r.area, AREA_SAVE_COUNT[r.area]-1));
                    // Saves are not given space from a pool. Each goes to its area table's base
                    // plus saveindex times 14.
                    save.address = new Address((uint)(AREA_SAVE_LIST[r.area].GetLongAddressSNES() + (save.saveindex * 14)));
                }
        }

        public void SaveRoomNames(ROM rom)
        {
            // Names get their own pool over the configured name space. Both ASM areas are reserved
            // in it, and the pool is cleared before any name is placed.
            roomnamesallocator = new ROMAllocator(MainForm.config.projectConfig.roomnamespace);
            roomnamesallocator.ReserveInterval(MainForm.config.projectConfig.asmusedspace);
            roomnamesallocator.ReserveInterval(asmspace);
            roomnamesallocator.ClearROM(rom);
            // The top table is built from all rooms first, because sizes must be known before
            // addresses are handed out.
            AreaNameList allnames = new AreaNameList();

            // Build the tables
            foreach (Room r in rooms)
                allnames.AddRoom(r);

            // Allocate space
            allnames.address = roomnamesallocator.Allocate(allnames.GetROMsize());
            // Space is assigned top table first, then each per-area list, then each non-null name.
            // The write loops below follow the same order.
            foreach (RoomNameList rnt in allnames.lists)
                rnt.address = roomnamesallocator.Allocate(rnt.GetROMsize());
            foreach (RoomNameList rnt in allnames.lists)
                foreach (RoomName rn in rnt.names)
                    if (rn != null)
                        rn.address = roomnamesallocator.Allocate(rn.GetROMsize());

                // Write the resulting data
                ushort size;
            byte[] data;

            // Every object is serialised into a buffer of exactly its ROM size and then written at
            // its assigned address.
            size = allnames.GetROMsize();
            data = new byte[size];
            allnames.GetROMdata(data, 0);
            rom.WriteByteArray(allnames.address, data, size);

            foreach (RoomNameList rnt in allnames.lists)
            {
                size = rnt.GetROMsize();
                data = new byte[size];
                rnt.GetROMdata(data, 0);
                rom.WriteByteArray(rnt.address, data, size);

                foreach (RoomName rn in rnt.names)
                    if (rn != null)
                    {
                        size = rn.GetROMsize();
                        data = new byte[size];
                        rn.GetROMdata(data, 0);
                        rom.WriteByteArray(rn.address, data, size);
                    }
            }
        }

        public void LoadRoomNames(ROM rom)
        {
            // On a vanilla ROM, any room with no stored name falls back to the built-in name
            // table.
            bool vanilla = rom.isVanilla();
            if (vanilla)
            {
                Logger.info("Detected Vanilla ROM. Loading in default room names. To ensure these are preserved after edits, make sure that saving room names to the rom is enabled in the config.");
            }

            // Names are read starting at the beginning of the configured name space, which is
            // where SaveRoomNames allocates from.
            AreaNameList names = new AreaNameList(rom, MainForm.config.projectConfig.roomnamespace.GetStart());
            foreach (Room r in rooms)
                if (vanilla && names.GetName(r) == null)
                    r.name = VanillaAreaNameList.GetName(r);
                else r.name = names.GetName(r);
        }

        /// <summary>
        /// If the file cannot be opened, the method returns without writing anything or reporting
        /// an error.
        /// </summary>
        public void SaveRoomEntries(String filestr)
        {
            StreamWriter writer = null;
            try
            {
                writer = new StreamWriter(filestr, false);
            }
            catch (Exception)
            {
                return;
            }

            // One line per room in the format "ROMoffset Name"
            foreach (Room room in rooms)
                writer.WriteLine("{0:X} {1}", room.address.GetAddressPC(), room.name);

            writer.Close();
        }

        public void SaveDataEntries(String filestr, Address end)
        {
            List<Address> lista = new List<Address>();
            // Each unique level-data block contributes its start and its end, where the end is the
            // start plus its size plus this buffer. Values are added only once.
            ushort buffer = MainForm.config.projectConfig.levelBufferAmount;
            foreach (Room room in rooms)
                foreach (StateContainer statecontainer in room.statelist.states)
                    if (statecontainer.state.leveldata.duplicate == 255)
                    {
                        Address address = statecontainer.state.leveldata.address;
                        Address neweradd = statecontainer.state.leveldata.address + statecontainer.state.leveldata.GetROMsize() + buffer;
                        if (!lista.Contains(address))
                            lista.Add(address);
                        if (!lista.Contains(neweradd))
                            lista.Add(neweradd);
                    }
            // The given end address is always added, even if it is already present. After sorting,
            // every address is written as a hex PC offset.
            lista.Add(end);
            lista.Sort();
            
            StreamWriter writer = null;
            try
            {
                writer = new StreamWriter(filestr, false);
            }
            catch (Exception)
            {
                return;
            }

            foreach (Address add in lista)
                writer.WriteLine("{0:X}", add.GetAddressPC());

            writer.Close();
        }

        // Sort rooms
        public void SortRooms()
        {
            // The sort key is area times 256 plus index, so area 1 index 5 gives 261 and sorts
            // after area 0 index 200, which gives 200.
            rooms.Sort(delegate(Room a, Room b) { return ((a.area << 8) + a.index) - ((b.area << 8) + b.index); }); // Sort by area, then by index.
        }

        /// <summary>
        /// The ROM constructor logs every entry and then clears this list.
        /// </summary>
        public static List<Exception> errorlog = new List<Exception>();

        // Write Array
        private static void WriteObject(ROMObject obj, ROM rom)
        {
            // Objects marked as duplicates are not written, because they share the address of an
            // earlier object that has already been written.
            if (obj.duplicate == 255)
            {
                ushort size = obj.GetROMsize();
                byte[] data = new byte[size];
                obj.GetROMdata(data, 0);
                rom.WriteByteArray(obj.address, data, size);
            }
        }
    }
}
