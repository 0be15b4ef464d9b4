/*
 * Edits a TitleDemos object in place through a two-level list: the left list box holds demo
 * collections, the right one holds the demos of the selected collection, and a property grid shows
 * the selected demo through PropertyGridDemoProxy. Each demo is stored as a pair, a DemoRoomData
 * and a DemoMovieData at the same collection and demo index in two parallel lists. Every move,
 * insert and delete applies the same change to both lists so the pairs stay aligned, and because
 * row text includes the index, every shifted row is reformatted. Selecting a collection refills
 * the demo list, and selecting a demo rebinds the grid. The import button reads a Snes9x SMV
 * movie, takes room, door, Samus and equipment values from the RAM block of its embedded save
 * state, and turns the controller 1 input stream into run-length movie instructions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using System.IO;
using System.IO.Compression;
 
using SuperMetroidAutoRepointTool.Demo;
using SuperMetroidAutoRepointTool.Forms.Logger;
using System.ComponentModel;

namespace SuperMetroidAutoRepointTool.Forms
{
    public partial class TitleDemosEditor : Form
    {
        /// <summary>
        /// The edited model; every handler writes straight into it, and the insert and delete
        /// handlers keep numCollections equal to the collection count.
        /// </summary>
        private TitleDemos titleDemos;
        /// <summary>
        /// Clipboard for copy and paste, null until the first copy; paste does nothing unless both
        /// halves are set. The pair survives a change of collection, so a demo can be pasted into a
        /// different collection.
        /// </summary>
        private DemoRoomData copyRoomData;
        private DemoMovieData copyMovieData;

        public TitleDemosEditor(TitleDemos titleDemos)
        {
            // The controls must exist before initItems fills them.
            InitializeComponent();

            this.titleDemos = titleDemos;

            initItems();
        }

        /// <summary>
        /// Fills the collection list from numCollections and selects the first row, which fills the
        /// demo list through demoCollectionListBox_SelectedIndexChanged. It does not clear existing
        /// rows, so a second call lists every collection twice.
        /// </summary>
        public void initItems()
        {
            // The control's Minimum is 1, so a stored 0 is shown as 1; since Value already starts
            // at 1, that case raises no ValueChanged and the stored 0 is kept. A larger stored
            // value raises ValueChanged, which writes the same value back and reformats rows, but
            // no rows exist yet at this point.
            defualtUnlockedCollections.Value = Math.Max(titleDemos.defaultUnlockedCollections, defualtUnlockedCollections.Minimum); // 0 when the project has no default collection

            // numCollections drives the loop, so both collection lists must hold at least that
            // many entries or formatDemoCollection throws.
            for(int i = 0; i < titleDemos.numCollections; i++)
                demoCollectionListBox.Items.Add(formatDemoCollection(i));

            demoCollectionListBox.SelectedIndex = demoCollectionListBox.Items.Count > 0 ? 0 : -1;
        }

        /// <summary>
        /// Rebuilds the demo list for the newly selected collection. The row count comes from the
        /// room-data list while formatDemo also indexes the movie-data list, so both must have the
        /// same length.
        /// </summary>
        private void demoCollectionListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            demoListBox.Items.Clear();

            if (demoCollectionListBox.SelectedIndex == -1)
                return;

            for (int i = 0; i < titleDemos.demoRoomData.demoRoomDataCollectionList[demoCollectionListBox.SelectedIndex].demoRoomDataList.Count; i++)
                demoListBox.Items.Add(formatDemo(demoCollectionListBox.SelectedIndex, i));

            demoListBox.SelectedIndex = -1; // hack to make it work after clearing items
        }

        /// <summary>
        /// Row text for collection i: its position, "[Default]" when i is below
        /// defaultUnlockedCollections, otherwise "[Unlockable]", and a hex tag made by XORing the
        /// hash codes of the room and movie collections at i. With defaultUnlockedCollections 2,
        /// rows 0 and 1 are Default and row 2 onward is Unlockable. The tag comes from the objects,
        /// so it travels with the data on a move while the number and Default tag stay with the
        /// position.
        /// </summary>
        private string formatDemoCollection(int i)
        {
            return $"#{i} {(i < titleDemos.defaultUnlockedCollections ? "[Default]" : "[Unlockable]")} " +
                $"({titleDemos.demoRoomData.demoRoomDataCollectionList[i].GetHashCode() ^ titleDemos.demoMovieData.demoMovieDataCollectionList[i].GetHashCode():X})";
        }

        /// <summary>
        /// Same scheme for demo j of collection i, without the Default tag.
        /// </summary>
        private string formatDemo(int i, int j)
        {
            return $"#{j} ({titleDemos.demoRoomData.demoRoomDataCollectionList[i].demoRoomDataList[j].GetHashCode() ^ titleDemos.demoMovieData.demoMovieDataCollectionList[i].demoMovieDataList[j].GetHashCode():X})";
        }

        /// <summary>
        /// Swaps the selected collection with the one below it in both parallel lists, reformats
        /// both rows, and moves the selection along. It does nothing with no selection or on the
        /// last row. Selecting row 1 of 3 swaps entries 1 and 2 and selects 2, which also refills
        /// the demo list.
        /// </summary>
        private void moveDemoCollectionDownButton_Click(object sender, EventArgs e)
        {
            if (demoCollectionListBox.SelectedIndex == -1 || demoCollectionListBox.SelectedIndex == demoCollectionListBox.Items.Count - 1)
                return;

            int i = demoCollectionListBox.SelectedIndex;

            DemoRoomDataCollection temp = titleDemos.demoRoomData.demoRoomDataCollectionList[i];
            DemoMovieDataCollection temp2 = titleDemos.demoMovieData.demoMovieDataCollectionList[i];

            titleDemos.demoRoomData.demoRoomDataCollectionList[i] = titleDemos.demoRoomData.demoRoomDataCollectionList[i + 1];
            titleDemos.demoMovieData.demoMovieDataCollectionList[i] = titleDemos.demoMovieData.demoMovieDataCollectionList[i + 1];

            titleDemos.demoRoomData.demoRoomDataCollectionList[i + 1] = temp;
            titleDemos.demoMovieData.demoMovieDataCollectionList[i + 1] = temp2;

            // Both rows need new text, since their Default tag and hash tag depend on which
            // objects now sit at each position.
            demoCollectionListBox.Items[i] = formatDemoCollection(i);
            demoCollectionListBox.Items[i + 1] = formatDemoCollection(i + 1);

            demoCollectionListBox.SelectedIndex = i + 1;
        }

        /// <summary>
        /// Mirror of the move-down handler; the check for 0 or less covers both no selection and
        /// the top row.
        /// </summary>
        private void moveDemoCollectionUpButton_Click(object sender, EventArgs e)
        {
            if (demoCollectionListBox.SelectedIndex <= 0)
                return;

            int i = demoCollectionListBox.SelectedIndex;

            DemoRoomDataCollection temp = titleDemos.demoRoomData.demoRoomDataCollectionList[i];
            DemoMovieDataCollection temp2 = titleDemos.demoMovieData.demoMovieDataCollectionList[i];

            titleDemos.demoRoomData.demoRoomDataCollectionList[i] = titleDemos.demoRoomData.demoRoomDataCollectionList[i - 1];
            titleDemos.demoMovieData.demoMovieDataCollectionList[i] = titleDemos.demoMovieData.demoMovieDataCollectionList[i - 1];

            titleDemos.demoRoomData.demoRoomDataCollectionList[i - 1] = temp;
            titleDemos.demoMovieData.demoMovieDataCollectionList[i - 1] = temp2;

            demoCollectionListBox.Items[i] = formatDemoCollection(i);
            demoCollectionListBox.Items[i - 1] = formatDemoCollection(i - 1);

            demoCollectionListBox.SelectedIndex = i - 1;
        }

        /// <summary>
        /// Inserts an empty collection pair after the selected row. With 3 rows and row 0 selected,
        /// it lands at 1; with none selected, it becomes index 3; on an empty list, -1 becomes 0.
        /// The selection is left as it was.
        /// </summary>
        private void newDemoCollectionButton_Click(object sender, EventArgs e)
        {
            int i = demoCollectionListBox.SelectedIndex;
            if (i == -1)
                i = demoCollectionListBox.Items.Count - 1;

            i++; // insert at next index - at end if none selected
            titleDemos.demoRoomData.demoRoomDataCollectionList.Insert(i, new DemoRoomDataCollection());
            titleDemos.demoMovieData.demoMovieDataCollectionList.Insert(i, new DemoMovieDataCollection());
            // Keeps numCollections equal to the list length, since initItems reads it as the
            // collection count.
            titleDemos.numCollections++;

            demoCollectionListBox.Items.Insert(i, formatDemoCollection(i));

            for (int j = i + 1; j < demoCollectionListBox.Items.Count; j++) // list text is index-dependent so update
                demoCollectionListBox.Items[j] = formatDemoCollection(j);
        }

        /// <summary>
        /// Removes the selected collection pair and reformats the rows that moved up. It then
        /// selects the row above, or the new first row when row 0 was deleted, or nothing when the
        /// list is now empty. Deleting row 2 of 4 leaves 3 rows with row 1 selected.
        /// defaultUnlockedCollections is not changed, so the Default tags stay tied to positions.
        /// </summary>
        private void deleteDemoCollectionButton_Click(object sender, EventArgs e)
        {
            int i = demoCollectionListBox.SelectedIndex;
            if (i == -1 || demoCollectionListBox.Items.Count <= 0)
                return;

            titleDemos.demoRoomData.demoRoomDataCollectionList.RemoveAt(i);
            titleDemos.demoMovieData.demoMovieDataCollectionList.RemoveAt(i);
            titleDemos.numCollections--;
            demoCollectionListBox.Items.RemoveAt(i);

            // Rows from i onward moved up by one, so their numbers and Default tags change.
            for (int j = i; j < demoCollectionListBox.Items.Count; j++)
            {
                demoCollectionListBox.Items[j] = formatDemoCollection(j);
            }

            demoCollectionListBox.SelectedIndex = i == 0 ? (demoCollectionListBox.Items.Count > 0 ? 0 : -1) : i - 1;
        }

        /// <summary>
        /// Same swap as the collection moves, one level down: demos j and j + 1 of the selected
        /// collection trade places in both the room and movie lists, and the selection follows. It
        /// needs a selected collection and demo and does nothing on the last demo.
        /// </summary>
        private void moveDemoDownButton_Click(object sender, EventArgs e)
        {
            int i = demoCollectionListBox.SelectedIndex;
            int j = demoListBox.SelectedIndex;

            if (i == -1 || j == -1 || j == demoListBox.Items.Count - 1)
                return;

            DemoRoomData temp = titleDemos.demoRoomData.demoRoomDataCollectionList[i].demoRoomDataList[j];
            DemoMovieData temp2 = titleDemos.demoMovieData.demoMovieDataCollectionList[i].demoMovieDataList[j];

            titleDemos.demoRoomData.demoRoomDataCollectionList[i].demoRoomDataList[j] = titleDemos.demoRoomData.demoRoomDataCollectionList[i].demoRoomDataList[j + 1];
            titleDemos.demoMovieData.demoMovieDataCollectionList[i].demoMovieDataList[j] = titleDemos.demoMovieData.demoMovieDataCollectionList[i].demoMovieDataList[j + 1];

            titleDemos.demoRoomData.demoRoomDataCollectionList[i].demoRoomDataList[j + 1] = temp;
            titleDemos.demoMovieData.demoMovieDataCollectionList[i].demoMovieDataList[j + 1] = temp2;

            demoListBox.Items[j] = formatDemo(i, j);
            demoListBox.Items[j + 1] = formatDemo(i, j + 1);

            demoListBox.SelectedIndex = j + 1;
        }

        /// <summary>
        /// Mirror of moveDemoDownButton_Click; a j of 0 or less covers both no selection and the
        /// first demo.
        /// </summary>
        private void moveDemoUpButton_Click(object sender, EventArgs e)
        {
            int i = demoCollectionListBox.SelectedIndex;
            int j = demoListBox.SelectedIndex;

            if (i == -1 || j <= 0)
                return;
 
            DemoRoomData temp = titleDemos.demoRoomData.demoRoomDataCollectionList[i].demoRoomDataList[j];
            DemoMovieData temp2 = titleDemos.demoMovieData.demoMovieDataCollectionList[i].demoMovieDataList[j];

            titleDemos.demoRoomData.demoRoomDataCollectionList[i].demoRoomDataList[j] = titleDemos.demoRoomData.demoRoomDataCollectionList[i].demoRoomDataList[j - 1];
            titleDemos.demoMovieData.demoMovieDataCollectionList[i].demoMovieDataList[j] = titleDemos.demoMovieData.demoMovieDataCollectionList[i].demoMovieDataList[j - 1];

            titleDemos.demoRoomData.demoRoomDataCollectionList[i].demoRoomDataList[j - 1] = temp;
            titleDemos.demoMovieData.demoMovieDataCollectionList[i].demoMovieDataList[j - 1] = temp2;

            demoListBox.Items[j] = formatDemo(i, j);
            demoListBox.Items[j - 1] = formatDemo(i, j - 1);

            demoListBox.SelectedIndex = j - 1;
        }

        /// <summary>
        /// Removes the selected demo pair from the selected collection, reformats the rows after
        /// it, and selects the demo above. Deleting demo 0 sets the index to -1, leaving no demo
        /// selected.
        /// </summary>
        private void deleteDemoButton_Click(object sender, EventArgs e)
        {
            int i = demoCollectionListBox.SelectedIndex;
            int j = demoListBox.SelectedIndex;
            if (i == -1 || j == -1)
                return;

            titleDemos.demoRoomData.demoRoomDataCollectionList[i].demoRoomDataList.RemoveAt(j);
            titleDemos.demoMovieData.demoMovieDataCollectionList[i].demoMovieDataList.RemoveAt(j);
            demoListBox.Items.RemoveAt(j);

            for (int k = j; k < demoListBox.Items.Count; k++)
            {
                demoListBox.Items[k] = formatDemo(i, k);
            }

            demoListBox.SelectedIndex = j - 1;
        }

        /// <summary>
        /// Stores new DemoRoomData and DemoMovieData objects built by their constructors from the
        /// selected pair, so the stored objects are not the entries held in the lists.
        /// </summary>
        private void copyDemoButton_Click(object sender, EventArgs e)
        {
            int i = demoCollectionListBox.SelectedIndex;
            int j = demoListBox.SelectedIndex;

            if (i == -1 || j == -1)
                return;

            copyRoomData = new DemoRoomData(titleDemos.demoRoomData.demoRoomDataCollectionList[i].demoRoomDataList[j]);
            copyMovieData = new DemoMovieData(titleDemos.demoMovieData.demoMovieDataCollectionList[i].demoMovieDataList[j]);
        }

        /// <summary>
        /// Inserts the clipboard pair after the selected demo, or at the end when none is selected.
        /// Each paste constructs new objects from the stored ones, so pasting twice inserts two
        /// distinct instances, neither of them the clipboard objects. The new row is not selected.
        /// </summary>
        private void pasteDemoButton_Click(object sender, EventArgs e)
        {
            int i = demoCollectionListBox.SelectedIndex;
            int j = demoListBox.SelectedIndex;

            if (i == -1 || copyRoomData == null || copyMovieData == null)
                return;

            if (j == -1)
                j = demoListBox.Items.Count - 1;
            j++;

            titleDemos.demoRoomData.demoRoomDataCollectionList[i].demoRoomDataList.Insert(j, new DemoRoomData(copyRoomData));
            titleDemos.demoMovieData.demoMovieDataCollectionList[i].demoMovieDataList.Insert(j, new DemoMovieData(copyMovieData));
            demoListBox.Items.Insert(j, formatDemo(i, j));

            for (int k = j + 1; k < demoListBox.Items.Count; k++) // list text is index-dependent so update
                demoListBox.Items[k] = formatDemo(i, k);
        }

        /// <summary>
        /// The control's range of 1 to 255 makes the ushort cast lossless. Every row is reformatted
        /// because each Default tag depends on this value; for example, raising it from 1 to 2
        /// turns row 1 from Unlockable to Default.
        /// </summary>
        private void defaultUnlockedCollections_ValueChanged(object sender, EventArgs e)
        {
            titleDemos.defaultUnlockedCollections = (ushort)defualtUnlockedCollections.Value;

            for (int i = 0; i < demoCollectionListBox.Items.Count; i++)
                demoCollectionListBox.Items[i] = formatDemoCollection(i);
        }

        /// <summary>
        /// Points the property grid at the selected demo. When no collection or demo is selected,
        /// it shows a bare object with no properties, which leaves the grid empty.
        /// </summary>
        private void demoListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            int i = demoCollectionListBox.SelectedIndex;
            int j = demoListBox.SelectedIndex;

            if (i == -1 || j == -1)
            {
                demoPropertyGrid.SelectedObject = new object();
                return;
            }

            // The door converter reads its room from this static field. It is set before the proxy
            // reaches the grid so that the door choices belong to this demo's room.
            TypeConverterDoorForDialog.targetRoom = titleDemos.demoRoomData.demoRoomDataCollectionList[i].demoRoomDataList[j].Room;
            // The proxy holds the list entries themselves, so grid edits change titleDemos
            // directly.
            demoPropertyGrid.SelectedObject = new PropertyGridDemoProxy(titleDemos.demoRoomData.demoRoomDataCollectionList[i].demoRoomDataList[j],
                titleDemos.demoMovieData.demoMovieDataCollectionList[i].demoMovieDataList[j]);
        }

        /// <summary>
        /// Reads an SMV movie and inserts the resulting demo into the selected collection. The
        /// header fields are read in sequence, so their order must match the file layout:
        /// signature, version, recording time in Unix seconds, re-record count, frame count,
        /// controller mask, option byte, sync options, save state offset and input offset. Any
        /// format problem throws InvalidDataException, which is not caught here.
        /// </summary>
        private void importDemoButton_Click(object sender, EventArgs e)
        {
            if (demoCollectionListBox.SelectedIndex == -1)
                return;

            if (openSmvFileDialog.ShowDialog() != DialogResult.OK)
                return;

            using (Stream stream = openSmvFileDialog.OpenFile())
            using (BinaryReader reader = new BinaryReader(stream))
            {
                Logger.Logger.info($"Importing SMV from {openSmvFileDialog.FileName}.");

                char[] smvMagicHeader = reader.ReadChars(4);
                if (new string(smvMagicHeader) != "SMV\x1a")
                    throw new InvalidDataException("Invalid SMV magic header");

                int version = reader.ReadInt32();
                Logger.Logger.debug($"SMV version {version}");

                DateTime recordingDate = DateTimeOffset.FromUnixTimeSeconds(reader.ReadUInt32()).UtcDateTime;
                Logger.Logger.debug($"Recording date {recordingDate.ToLongDateString()} UTC");

                uint reRecordCount = reader.ReadUInt32();
                uint frames = reader.ReadUInt32();
                Logger.Logger.debug($"Frames {frames}");

                // Each set bit of this mask is one controller whose input words are stored for
                // every frame. Controller 1 must be present, since only its inputs are kept.
                byte controllers = reader.ReadByte();
                if ((controllers & 1) == 0)
                    throw new InvalidDataException("Missing controller 1 input");

                // A mask of 0x03 gives 2 here, so each frame holds 4 bytes and the second word is
                // skipped below.
                int numOfControllers = popCount(controllers);
                Logger.Logger.debug($"Num controllers: {numOfControllers}");

                // Movies with bit 0 or bit 1 of this byte set are refused, the latter as PAL.
                byte romInfo = reader.ReadByte();
                if ((romInfo & 1) != 0)
                    throw new InvalidDataException("SMV with an embedded save state is required.");

                if ((romInfo & 2) != 0)
                    throw new InvalidDataException("PAL mode not supported.");

                ushort syncOptions = reader.ReadUInt16();
                Logger.Logger.debug($"Sync options {syncOptions:X4}");

                int saveStateBeginningOffset = reader.ReadInt32();
                int inputBeginningOffset = reader.ReadInt32();

                // The compressed save state spans from its own offset up to the input offset, so
                // the input block must come after it.
                reader.BaseStream.Seek(saveStateBeginningOffset, SeekOrigin.Begin);

                byte[] RAM = null;

                // The save state is gzip data. After a signature, a 4-character version and one
                // separator character, it is a run of blocks, each made of a 3-character id, a
                // separator, a size, another separator and then the payload.
                using (BinaryReader saveStateReader = new BinaryReader(decompressBytes(reader.ReadBytes(inputBeginningOffset - saveStateBeginningOffset))))
                {
                    char[] sigMagic = saveStateReader.ReadChars(9);
                    if (!(new string(sigMagic)).StartsWith("#!s9xsnp:"))
                        throw new InvalidDataException("Embedded save state has incorrect magic.");

                    Logger.Logger.debug($"Save state version {new string(saveStateReader.ReadChars(4))}");

                    saveStateReader.ReadChar();

                    while (saveStateReader.BaseStream.Position < saveStateReader.BaseStream.Length)
                    {
                        string blockId = new string(saveStateReader.ReadChars(3));
                        saveStateReader.ReadChar();

                        int blockSize;
                        // The size is either binary, marked by a leading "-" that is skipped with
                        // one more character before a 32-bit integer, or six ASCII digits;
                        // "000048" gives 48, and the 48 payload bytes are then skipped.
                        if (saveStateReader.PeekChar() == '-')
                        {
                            saveStateReader.ReadChars(2);
                            blockSize = saveStateReader.ReadInt32();
                        }
                        else
                        {
                            blockSize = Convert.ToInt32(new string(saveStateReader.ReadChars(6)));
                        }
                        saveStateReader.ReadChar();

                        Logger.Logger.debug($"Block '{blockId}': size {blockSize}");

                        // Only the first RAM block is needed, so parsing stops there and later
                        // blocks are never read.
                        if (blockId == "RAM")
                        {
                            RAM = saveStateReader.ReadBytes(blockSize);
                            break;
                        }
                        else
                        {
                            saveStateReader.ReadBytes(blockSize);
                        }
                    }
                }

                // Reaching the end of the save state without a RAM block leaves RAM null.
                if (RAM == null)
                    throw new InvalidDataException("Couldn't find save state RAM!");

                // Inputs are stored frame by frame: the controller 1 word first, then one word for
                // each other controller.
                reader.BaseStream.Seek(inputBeginningOffset, SeekOrigin.Begin);
                Logger.Logger.debug($"Inputs:");
                // With zero frames the array is empty, and the inputs[0] read further down throws.
                ushort[] inputs = new ushort[frames];
                for (long i = 0; i < frames; i++)
                {
                    inputs[i] = reader.ReadUInt16();
                    Logger.Logger.debug($"  {i,4:d}: {inputs[i]:X4}");
                    for (int j = 1; j < numOfControllers; j++)
                        reader.ReadUInt16(); // skip, we only want controller 1
                }

                DemoRoomData demoRoomData = new DemoRoomData();
                DemoMovieData demoMovieData = new DemoMovieData();

                demoMovieData.movieInstructionHeader = new MovieInstructionHeader();
                // The low 16 bits of these two addresses, 0x83BF and 0x8A9B, are the DefaultValue
                // figures the proxy lists for InitCode and PreInstructionCode.
                demoMovieData.movieInstructionHeader.initCode = new Address(0x9183bf);
                demoMovieData.movieInstructionHeader.preInstructionCode = new Address(0x918a9b);
                demoMovieData.movieInstructionHeader.movieInstructionList = new MovieInstructionList();

                // The room, area and door values come from fixed 16-bit offsets in the save state
                // RAM; the room is matched on both index and area.
                ushort roomIndex = ROM.ShortFromArray(RAM, 0x079D),
                    area = ROM.ShortFromArray(RAM, 0x079F),
                    doorIndex = ROM.ShortFromArray(RAM, 0x078F);

                // First throws if no room in MainForm.roomgraph has this index and area.
                demoRoomData.Room = MainForm.roomgraph.rooms.Where((Room room) => room.index == roomIndex && room.area == area).First();
                // Takes the door at doorIndex in every room that has that many doors and keeps the
                // first one leading into the demo room; FirstOrDefault gives null when none does.
                demoRoomData.Door = MainForm.roomgraph.rooms.Where((Room room) => room.doorlist.doors.Count > doorIndex).
                    Select((Room room) => room.doorlist.doors[doorIndex]).Where(
                    (Door door) => door.toroom.index == roomIndex && door.toroom.area == area).FirstOrDefault();

                if (demoRoomData.Door == null)
                {
                    Logger.Logger.warn("Could not find door for this demo. Replacing with the first door to the room. Were the rooms edited since the demo was recorded?");
                    // Fallback: for each door of the demo room, look in the room it leads to for a
                    // door leading back in, and take the first one found. First throws when no
                    // neighbouring room has one.
                    demoRoomData.Door = demoRoomData.Room.doorlist.doors.Select((Door door) => door.toroom.doorlist.doors.FirstOrDefault((Door otherDoor) => (otherDoor.toroom == demoRoomData.Room))).Where((Door door) => door != null).First();
                }
                    
                Logger.Logger.debug($"Room {demoRoomData.Room}.");
                demoRoomData.ScreenPixelsX = ROM.ShortFromArray(RAM, 0x911);
                demoRoomData.ScreenPixelsY = ROM.ShortFromArray(RAM, 0x915);
                demoRoomData.SamusX = ROM.ShortFromArray(RAM, 0xb04);
                // The stored Y is the RAM value minus 0x80, wrapping in the ushort cast when the
                // RAM value is smaller; a RAM value of 0x00B0 gives 0x0030.
                demoRoomData.SamusY = (ushort)(ROM.ShortFromArray(RAM, 0xb06) - 0x80);
                // This is the same value the proxy lists as the DefaultValue of RoomSetupCode.
                demoRoomData.RoomSetupCode = 0x8924;
                // The count is truncated to 16 bits, so 70000 frames would be stored as 4464.
                demoRoomData.Frames = (ushort)frames;

                demoMovieData.EquipmentFlags = ROM.ShortFromArray(RAM, 0x9A2);
                demoMovieData.MissileCount = ROM.ShortFromArray(RAM, 0x9C6);
                demoMovieData.SuperMissileCount = ROM.ShortFromArray(RAM, 0x9CA);
                demoMovieData.PowerBombCount = ROM.ShortFromArray(RAM, 0x9CE);
                demoMovieData.HealthCount = ROM.ShortFromArray(RAM, 0x9C2);
                demoMovieData.CollectedBeamFlags = ROM.ShortFromArray(RAM, 0x09A8);
                demoMovieData.EquippedBeamFlags = ROM.ShortFromArray(RAM, 0x09A6);

                // Run-length encodes the controller 1 stream. A frame that presses buttons not
                // held the frame before gets its own one-frame instruction with those bits as
                // newInput. The frames after it, with the same buttons and nothing new, are
                // counted into a hold instruction with newInput 0 that starts at frameCount 0.
                // Releasing a button only ends the hold and starts a new one.
                MovieInstruction currentInstruction = new MovieInstruction(1, inputs[0], inputs[0]);

                // A first frame with buttons down counts as a fresh press. A first frame with none
                // stays as a one-frame hold that the loop keeps extending.
                if (inputs[0] != 0) {
                    demoMovieData.movieInstructionHeader.movieInstructionList.movieInstructions.Add(currentInstruction);
                    currentInstruction = new MovieInstruction(0, inputs[0], 0);
                }

                // Trace with inputs 0, 0, 0x80, 0x80, 0x8080, 0x80. The instructions as (frames,
                // input, new) are (2, 0, 0), (1, 0x80, 0x80), (1, 0x80, 0), (1, 0x8080, 0x8000),
                // and (1, 0x80, 0) from the check after the loop. The frame counts add up to 6,
                // the input count, which InstructionFrames then reports.
                for (int i = 1; i < inputs.Length; i++)
                {
                    ushort input = inputs[i];

                    if (currentInstruction.currentInput == input)
                    {
                        currentInstruction.frameCount++;
                    }
                    else
                    {
                        // A hold that collected no frames, as right after a press instruction, is
                        // dropped.
                        if (currentInstruction.frameCount != 0)
                            demoMovieData.movieInstructionHeader.movieInstructionList.movieInstructions.Add(currentInstruction);

                        // These are the bits set now but not in the previous input, that is, the
                        // buttons newly pressed this frame.
                        ushort newInput = (ushort)(input & ~currentInstruction.currentInput);

                        currentInstruction = new MovieInstruction(1, input, newInput);

                        if (currentInstruction.newInput != 0)
                        {
                            demoMovieData.movieInstructionHeader.movieInstructionList.movieInstructions.Add(currentInstruction);
                            currentInstruction = new MovieInstruction(0, input, 0);
                        }
                    }
                }

                // The run still open at the end covers the last frames.
                if (currentInstruction.frameCount != 0)
                    demoMovieData.movieInstructionHeader.movieInstructionList.movieInstructions.Add(currentInstruction);

                // Insertion follows the same after-the-selection-or-at-the-end rule as paste; the
                // new row is not selected.
                int collectionIndex = demoCollectionListBox.SelectedIndex;
                int demoIndex = demoListBox.SelectedIndex;
                if (demoIndex == -1)
                    demoIndex = demoListBox.Items.Count - 1;

                demoIndex++; // insert at next index - at end if none selected
                titleDemos.demoRoomData.demoRoomDataCollectionList[collectionIndex].demoRoomDataList.Insert(demoIndex, demoRoomData);
                titleDemos.demoMovieData.demoMovieDataCollectionList[collectionIndex].demoMovieDataList.Insert(demoIndex, demoMovieData);
                demoListBox.Items.Insert(demoIndex, formatDemo(collectionIndex, demoIndex));

                for (int k = demoIndex + 1; k < demoListBox.Items.Count; k++) // list text is index-dependent so update
                    demoListBox.Items[k] = formatDemo(collectionIndex, k);

                Logger.Logger.info("Loaded demo.");
            }
        }

        /// <summary>
        /// Decompresses the gzip data fully into a new MemoryStream and rewinds it to position 0 so
        /// the caller's reader starts at the first byte. The source streams are disposed here,
        /// while the returned stream belongs to the caller.
        /// </summary>
        MemoryStream decompressBytes(byte[] saveState)
        {
            using (var compressedStream = new MemoryStream(saveState))
            using (var zipStream = new GZipStream(compressedStream, CompressionMode.Decompress))
            {
                MemoryStream resultStream = new MemoryStream();
                zipStream.CopyTo(resultStream);
                resultStream.Seek(0, SeekOrigin.Begin);
                return resultStream;
            }
        }

        /// <summary>
        /// Counts the set bits in the low 8 bits of x by summing neighbouring bit pairs, then pairs
        /// of pairs, then the two nibbles; higher bits are masked away. For 0x0B the steps give
        /// 0x06, then 3, then 3.
        /// </summary>
        int popCount(int x)
        {
            x = (x & 0x55) + ((x >> 1) & 0x55);
            x = (x & 0x33) + ((x >> 2) & 0x33);
            x = (x & 0x0F) + ((x >> 4) & 0x0F);
            return x;
        }

        /// <summary>
        /// Presents one demo pair to the PropertyGrid as flat properties grouped into RoomData,
        /// MovieData and MovieInstructions. It keeps the list entries themselves, so setters write
        /// into titleDemos at once. Properties without a setter, such as ScreenPixelsX, Frames,
        /// InitCode and the instruction counts, appear read-only.
        /// </summary>
        internal class PropertyGridDemoProxy
        {
            private DemoRoomData demoRoomData;
            private DemoMovieData demoMovieData;

            public PropertyGridDemoProxy(DemoRoomData demoRoomData, DemoMovieData demoMovieData)
            {
                this.demoRoomData = demoRoomData;
                this.demoMovieData = demoMovieData;
            }

            [CategoryAttribute("RoomData"),
            DescriptionAttribute("Room to start Samus in."),
            TypeConverter(typeof(TypeConverterRoom))]
            public Room Room
            {
                get { return demoRoomData.Room; }
                // Changing the room also points the door converter at it and replaces the door,
                // since the old door leads into the old room. The new door is found the same way
                // as in the import fallback, and First throws when none is found. Setting the same
                // room changes nothing.
                set
                {
                    if (demoRoomData.Room == value)
                        return;
                    demoRoomData.Room = value;
                    TypeConverterDoorForDialog.targetRoom = value; // the door choices follow the new room
                    demoRoomData.Door = Room.doorlist.doors.Select((Door door) => door.toroom.doorlist.doors.FirstOrDefault((Door otherDoor) => (otherDoor.toroom == Room))).Where((Door door) => door != null).First();
                }
            }

            [CategoryAttribute("RoomData"),
            DescriptionAttribute("Door used for things that reference what door Samus came in from."),
            TypeConverter(typeof(TypeConverterDoorForDialog))]
            public Door Door
            {
                get { return demoRoomData.Door; }
                // A door is accepted only when it is non-null, differs from the current one and
                // leads into the current room; anything else is silently ignored.
                set
                {
                    if (demoRoomData.Door == value || value == null || value.toroom != demoRoomData.Room)
                        return;
                    demoRoomData.Door = value;
                }
            }

            [CategoryAttribute("RoomData"),
            DescriptionAttribute("The pixel the room should be scrolled on."),
            TypeConverter(typeof(TypeConverterHex))]
            public ushort ScreenPixelsX
            {
                get { return demoRoomData.ScreenPixelsX; }
            }

            [CategoryAttribute("RoomData"),
            DescriptionAttribute("The pixel the room should be scrolled on."),
            TypeConverter(typeof(TypeConverterHex))]
            public ushort ScreenPixelsY
            {
                get { return demoRoomData.ScreenPixelsY; }
            }

            [CategoryAttribute("RoomData"),
            DescriptionAttribute("The screen the room should be scrolled on."),
            TypeConverter(typeof(TypeConverterHex))]
            public byte ScreenX
            {
                get { return demoRoomData.ScreenX; }
                set { demoRoomData.ScreenX = value; }
            }

            [CategoryAttribute("RoomData"),
            DescriptionAttribute("The screen the room should be scrolled on."),
            TypeConverter(typeof(TypeConverterHex))]
            public byte ScreenY
            {
                get { return demoRoomData.ScreenY; }
                set { demoRoomData.ScreenY = value; }
            }

            [CategoryAttribute("RoomData"),
            DescriptionAttribute("The tile in the screen the room should be scrolled on."),
            TypeConverter(typeof(TypeConverterHex))]
            public Nibble TileX
            {
                get { return demoRoomData.TileX; }
                set { demoRoomData.TileX = value; }
            }

            [CategoryAttribute("RoomData"),
            DescriptionAttribute("The tile in the screen the room should be scrolled on."),
            TypeConverter(typeof(TypeConverterHex))]
            public Nibble TileY
            {
                get { return demoRoomData.TileY; }
                set { demoRoomData.TileY = value; }
            }

            [CategoryAttribute("RoomData"),
            DescriptionAttribute("The relative Y position Samus should appear from the center of the screen in pixels."),
            TypeConverter(typeof(TypeConverterHex))]
            public ushort SamusX
            {
                get { return demoRoomData.SamusX; }
                set { demoRoomData.SamusX = value; }
            }

            [CategoryAttribute("RoomData"),
            DescriptionAttribute("The relative X position Samus should appear from the left of the screen in pixels."),
            TypeConverter(typeof(TypeConverterHex))]
            public ushort SamusY
            {
                get { return demoRoomData.SamusY; }
                set { demoRoomData.SamusY = value; }
            }

            [CategoryAttribute("RoomData"),
            DescriptionAttribute("The number of frames this movie should run.")]
            public ushort Frames
            {
                get { return demoRoomData.Frames; }
            }

            [CategoryAttribute("RoomData"),
            DescriptionAttribute("Pointer in bank $82 that should be called to setup the room. Usually does nothing."),
            TypeConverter(typeof(TypeConverterHex)),
            DefaultValue(0x8924)]
            public ushort RoomSetupCode
            {
                get { return demoRoomData.RoomSetupCode; }
                set { demoRoomData.RoomSetupCode = value; }
            }

            [CategoryAttribute("MovieData"),
            DescriptionAttribute("Used in RAM 0x09A2."),
            TypeConverter(typeof(TypeConverterHex)),
            DefaultValue(0)]
            public ushort EquipmentFlags
            {
                get { return demoMovieData.EquipmentFlags; }
                set { demoMovieData.EquipmentFlags = value; }
            }

            [CategoryAttribute("MovieData"),
            DescriptionAttribute("Used in RAM 0x09C6."),
            TypeConverter(typeof(TypeConverterHex)),
            DefaultValue(0)]
            public ushort MissileCount
            {
                get { return demoMovieData.MissileCount; }
                set { demoMovieData.MissileCount = value; }
            }

            [CategoryAttribute("MovieData"),
            DescriptionAttribute("Used in RAM 0x09CA."),
            TypeConverter(typeof(TypeConverterHex)),
            DefaultValue(0)]
            public ushort SuperMissileCount
            {
                get { return demoMovieData.SuperMissileCount; }
                set { demoMovieData.SuperMissileCount = value; }
            }

            [CategoryAttribute("MovieData"),
            DescriptionAttribute("Used in RAM 0x09CE."),
            TypeConverter(typeof(TypeConverterHex)),
            DefaultValue(0)]
            public ushort PowerBombCount
            {
                get { return demoMovieData.PowerBombCount; }
                set { demoMovieData.PowerBombCount = value; }
            }

            [CategoryAttribute("MovieData"),
            DescriptionAttribute("Used in RAM 0x09C2."),
            TypeConverter(typeof(TypeConverterHex)),
            DefaultValue(0)]
            public ushort HealthCount
            {
                get { return demoMovieData.HealthCount; }
                set { demoMovieData.HealthCount = value; }
            }

            [CategoryAttribute("MovieData"),
            DescriptionAttribute("Used in RAM 0x09A8."),
            TypeConverter(typeof(TypeConverterHex)),
            DefaultValue(0)]
            public ushort CollectedBeamFlags
            {
                get { return demoMovieData.CollectedBeamFlags; }
                set { demoMovieData.CollectedBeamFlags = value; }
            }

            [CategoryAttribute("MovieData"),
            DescriptionAttribute("Used in RAM 0x09A6."),
            TypeConverter(typeof(TypeConverterHex)),
            DefaultValue(0)]
            public ushort EquippedBeamFlags
            {
                get { return demoMovieData.EquippedBeamFlags; }
                set { demoMovieData.EquippedBeamFlags = value; }
            }

            [CategoryAttribute("MovieInstructions"),
            DescriptionAttribute("Pointer to code in bank $91 run before the first instruction. The normal code here does nothing."),
            TypeConverter(typeof(TypeConverterHex)),
            DefaultValue(0x83BF)]
            public ushort InitCode
            {
                get { return demoMovieData.movieInstructionHeader.initCode.GetShortAddressSNES(); }
            }

            [CategoryAttribute("MovieInstructions"),
            DescriptionAttribute("Pointer to code in bank $91 run before every instruction. The normal code just checks that the demo state is still active. This would be triggered if something in the demo changed the state, such as a door transition."),
            TypeConverter(typeof(TypeConverterHex)),
            DefaultValue(0x8A9B)]
            public ushort PreInstructionCode
            {
                get { return demoMovieData.movieInstructionHeader.preInstructionCode.GetShortAddressSNES(); }
            }

            [CategoryAttribute("MovieInstructions"),
            DescriptionAttribute("Number of instructions in this movie. Instructions replace the normal Samus contorller routines and need to provide what buttons are being pressed as well as which buttons were newly pressed this frame. When the latter is none, the instruction can specify holding buttons for multiple frames at a time.")]
            public int InstructionLength
            {
                get { return demoMovieData.movieInstructionHeader.movieInstructionList.movieInstructions.Count; }
            }

            [CategoryAttribute("MovieInstructions"),
            DescriptionAttribute("Total length of the instructions in frames. This should match the number of frames in the room data.")]
            public int InstructionFrames
            {
                // Sum of frameCount over all instructions. For an imported demo this equals the
                // movie's frame count, which Frames also holds unless that count needed more than
                // 16 bits.
                get { return demoMovieData.movieInstructionHeader.movieInstructionList.movieInstructions.Sum(i => i.frameCount); }
            }
        }
    }
}
