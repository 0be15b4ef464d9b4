/*
 * Loads a 4 MiB game ROM image into memory, turns parts of it into editable objects, and writes
 * those objects back to bytes or XML. A ROM instance holds the image buffer, gives little-endian
 * reads and writes through Address, calls the Lunar Compress library for compression, and writes
 * the header checksum before saving. ROMObject subclasses such as Room and PLMScrollData read
 * themselves from a ROM or from XML, report their byte size with GetROMsize, and serialize with
 * GetROMdata into a caller buffer at an index. ROMAllocator hands out addresses from a free-space
 * interval. Program either starts the GUI or drives MainForm's export or import handlers from the
 * console.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml;
using SuperMetroidAutoRepointTool.Forms.Logger;

namespace SuperMetroidAutoRepointTool {
    /// <summary>
    /// Scroll change from level data or PLM, might be unused, might cause graphical issues, unknown
    /// </summary>
    public class PLMScrollData : ROMObject {
        // PLM Scroll change
        public List<byte> data = new List<byte>();
        /// <summary>
        /// Reads two-byte entries from the ROM until an entry's first byte is 0x80, and keeps that
        /// 0x80 so data always ends with the terminator. Only the first byte of each pair is
        /// tested, so a second byte equal to 0x80 does not stop the loop. For example, bytes 01 02
        /// 80 give data {01, 02, 80}: i goes 0, then 2, and the 0x80 read at offset 2 ends the
        /// loop.
        /// </summary>
        public PLMScrollData(ROM rom, Address address) : base(address) {
            byte datum;
            short i = 0;
            do {
                datum = rom.ReadByte(address, i);
                data.Add(datum);
                if (datum != 0x80) {
                    data.Add(rom.ReadByte(address, (short)(i + 1)));
                    i += 2;
                }
            } while (datum != 0x80);
        }
        /// <summary>
        /// Each child element adds a hex "screen" byte and a hex "scroll" byte, and then the 0x80
        /// terminator is appended. This matches GetXML, which writes pairs but no terminator. The
        /// address is a placeholder at offset 0 in bank 0x8F until the object is placed.
        /// </summary>
        public PLMScrollData(XmlElement node) : base(0x8F) {
            // Import from xml node
            foreach(XmlElement child in node.ChildNodes) {
                data.Add(Convert.ToByte(child.GetAttribute("screen"),16));
                data.Add(Convert.ToByte(child.GetAttribute("scroll"), 16));
            }
            data.Add(0x80);
        }
        /// <summary>
        /// Copies the byte list entry by entry, so changes to the new list do not touch
        /// copyData.data.
        /// </summary>
        public PLMScrollData(PLMScrollData copyData) : base(copyData.address) {
            // Copy data
            foreach(byte datum in copyData.data) {
                data.Add(datum);
            }
        }
        /// <summary>
        /// An empty scroll list holds only the terminator, so its ROM size is 1.
        /// </summary>
        public PLMScrollData() : base(0x8F) {
            data.Add(0x80);
        }

        /// <summary>
        /// Equality compares only the byte content, including the terminator. It ignores the
        /// address, so two lists stored at different places compare equal.
        /// </summary>
        public override bool Equals(object o) {
            if(o == null) {
                return false;
            }
            if(!(o is PLMScrollData)) {
                return false;
            }
            var other = (PLMScrollData)o;
            return data.SequenceEqual(other.data);
        }
        /// <summary>
        /// The size counts every byte, including the trailing 0x80. For data {01, 02, 80} it is 3.
        /// </summary>
        public override ushort GetROMsize() {
            return (ushort)data.Count;
        }
        /// <summary>
        /// The parameter data is the caller's output buffer and this.data is the list. The caller
        /// must leave GetROMsize() bytes free from index onward.
        /// </summary>
        public override void GetROMdata(byte[] data, ushort index) {
            if (this.data.Count > 0)
            {
                this.data.CopyTo(data, index);
            }
        }
        public override XmlElement GetXML(XmlDocument doc) {
            XmlElement scrolls = doc.CreateElement("ScrollData");
            // Walks the list in steps of two and stops at the first 0x80 found at an even
            // position, so the terminator is never written as a Change. For example, {01, 02, 80}
            // gives one Change with screen="01" and scroll="02".
            for(short i=0; data[i] != 0x80; i+=2) {
                XmlElement change = doc.CreateElement("Change");
                change.SetAttribute("screen", string.Format("{0:X2}", data[i]));
                change.SetAttribute("scroll", string.Format("{0:X2}", data[i+1]));
                scrolls.AppendChild(change);
            }
            return scrolls;
        }
        /// <summary>
        /// Overrides the base version, which throws, so opening a menu on a scroll list does
        /// nothing instead of failing.
        /// </summary>
        public override void OpenMenu(ContextMenuStrip menu) {
        }
    }
}
namespace SuperMetroidAutoRepointTool {
    static class Program {
        /// <summary>
        /// Set only in GUI mode. Console mode uses a separate instance that is never shown.
        /// </summary>
        private static MainForm form;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static int Main(string[] args) {
            // If no parameter is provided, run the GUI
            if (args.Length == 0) {
                // Default GUI code
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // As Windows Forms does: an exception that escapes an event handler is shown, and the program goes on
                Application.ThreadException += (sender, e) => MessageBox.Show(e.Exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Application.Run blocks until the main window closes, and then the program
                // returns 0.
                form = new MainForm();
                Application.Run(form);
                return 0;
            }
            // Otherwise, run in console mode methods
            // The window itself is not built (a Form needs a display): the handlers below use only MainForm's statics.
            MainForm f = (MainForm)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(MainForm));
            // The object was created without running any constructor. Suppressing finalization
            // keeps the Component finalizer from running Dispose on a half-built form when it is
            // collected.
            GC.SuppressFinalize(f);
            // We don't need to record the event that form was loaded.
            f.Form1_Load(null, null);
            // Set after the load handler, so only the handlers called below run with console
            // output on.
            MainForm.consoleout = true;
            // The arguments are compared case-sensitively. An export reads the ROM and writes XML
            // only if the read left roomgraph set. The closing handler runs in either case.
            if (args[0].Equals("export")) {
                f.FromROMToolStripMenuItem_Click(null, null);
	            if(MainForm.roomgraph != null) {
                    f.ToXMLToolStripMenuItem_Click(null, null);
                }
                
                f.MainForm_FormClosing(null, null);
                return 0;
            }
            // An import mirrors export. It reads the XML, writes to the ROM only if roomgraph was
            // set, and always calls the closing handler before returning 0.
            if (args[0].Equals("import")) {
                f.FromXMLToolStripMenuItem_Click(null, null);
                if (MainForm.roomgraph != null) {
                    f.ToROMToolStripMenuItem_Click(null, null);
                }
                
                f.MainForm_FormClosing(null, null);
                return 0;
            }
            // Any other first argument ends with exit code 1. Any arguments after the first are
            // ignored.
            Console.WriteLine("Unknown parameter. Use parameter [export] or [import].");
            return 1;
        }
    }
}
namespace SuperMetroidAutoRepointTool {
    /// <summary>
    /// Controls file io and rom/snes/pc management.
    /// </summary>
    public class ROM {
        #region dllcode
        /// <summary>
        /// Platform-invoke declarations for the Lunar Compress DLL. The DLL must be loadable at run
        /// time, or the first call throws DllNotFoundException.
        /// </summary>
        [DllImport("Lunar Compress.dll")]
        private static extern bool LunarOpenRAMFile(byte[] data, UInt32 FileMode, UInt32 size);

        [DllImport("Lunar Compress.dll")]
        private static extern bool LunarOpenFile(char[] file, UInt32 FileMode);

        [DllImport("Lunar Compress.dll")]
        private static extern bool LunarCloseFile();

        [DllImport("Lunar Compress.dll")]
        private static extern UInt32 LunarDecompress(byte[] Destination, UInt32 AddressToStart, UInt32 MaxDataSize, UInt32 Format, UInt32 Format2, out UInt32 LastROMPosition);

        [DllImport("Lunar Compress.dll")]
        private static extern UInt32 LunarRecompress(byte[] Source, byte[] Destination, UInt32 DataSize, UInt32 MaxDataSize, UInt32 Format, UInt32 Format2);
        #endregion
        public string file = "";
        /// <summary>
        /// The whole ROM image. It is fixed at 0x400000 bytes whatever the file size, and every
        /// read, write and checksum below indexes into it.
        /// </summary>
        private byte[] data;
        private IntPtr dataptr;
        /// <summary>
        /// Reads at most 0x400000 bytes, so bytes past the end of a shorter file stay zero.
        /// isVanilla later trims those zeros before hashing. The image is then opened in Lunar
        /// Compress, so the decompress and recompress calls below have a source to read from.
        /// </summary>
        public ROM(string file) {
            this.file = file;
            data = new byte[0x400000]; // size of SMwRTA rom
            FileStream fileStream = File.OpenRead(file);
            fileStream.Read(data, 0, 0x400000);
            fileStream.Close();
            LunarOpenRAMFile(data, 0, (uint)data.Length);
        }

        public void CloseROM() {
            LunarCloseFile();
            Marshal.FreeHGlobal(dataptr);
        }

        /// <summary>
        /// Gets the compressed form of a block by decompressing it at the PC address into a 64 KiB
        /// scratch buffer and then recompressing that result. The returned bytes are the
        /// recompressor's output trimmed to its reported length, so they may differ from the bytes
        /// stored in the ROM. A zero result from either step throws.
        /// </summary>
        public byte[] GetCompressedData(Address start) {
            byte[] uncompressdata = new byte[0x10000];
            byte[] copy = new byte[0x10000];
            uint newsize, endaddr;
            newsize = LunarDecompress(uncompressdata, start.GetAddressPC(), 0x10000, 4, 0,out endaddr);
            if (newsize==0)
            {
                throw new Exception("[Lunar] Either decompression failed, or the compressed structure has a size of 0.\r\n");
            }
            uint cdata = LunarRecompress(uncompressdata, copy, newsize, 0x10000, 4, 0);
            if (cdata==0)
            {
                 throw new Exception("[Lunar] Either recompression failed, or the uncompressed structure has a size of 0.\r\n");
            }
            return copy.Take((Int32)(cdata)).ToArray();
        }
        /// <summary>
        /// Decompresses the block at start and returns exactly the number of bytes Lunar reports.
        /// Output is capped at 0x10000 bytes, and a zero size throws.
        /// </summary>
        public byte[] GetUncompressedData(Address start) {
            var uncompressdata = new byte[0x10000];
            uint size, endaddr;
            size = LunarDecompress(uncompressdata, start.GetAddressPC(), 0x10000, 4, 0, out endaddr);
            if (size == 0) {
                throw new Exception("[Lunar] Either decompression failed, or the compressed structure has a size of 0.\r\n");
            }
            return uncompressdata.Take((Int32)(size)).ToArray();
        }
        /// <summary>
        /// Compresses a caller buffer whose size is its full array length. The result is trimmed to
        /// the reported length and is at most 0x10000 bytes, and a zero result throws.
        /// </summary>
        public static byte[] GetCompressedData(byte[] uncompressdata) {
            var copy = new byte[0x10000];
            uint cdata = LunarRecompress(uncompressdata, copy, (uint)(uncompressdata.Length), 0x10000, 4, 0);
            if (cdata == 0) {
                throw new Exception("[Lunar] Either compression failed, or the uncompressed structure has a size of 0.\r\n");
            }
            return copy.Take((Int32)(cdata)).ToArray();
        }

        /// <summary>
        /// Before summing, the two header words are set to FFFF and 0000 so they add 0xFF+0xFF+0+0
        /// = 0x1FE. Any final checksum and its complement add the same 0x1FE, because each byte
        /// pair sums to 0xFF, so the stored sum still matches after the real values are written.
        /// The ushort sum wraps modulo 65536 over all 0x400000 bytes. The complement goes at 0x7FDC
        /// and the sum at 0x7FDE.
        /// </summary>
        private void WriteChecksum()
        {
            ushort checksum = 0;
            WriteShort(new Address(0x7FDC, true), 0xFFFF);
            WriteShort(new Address(0x7FDE, true), 0x0000);
            for (uint i=0; i < data.Length; i++) {
                checksum += ReadByte(new Address(i, true));
            }
            WriteShort(new Address(0x7FDC, true), (ushort)(checksum ^ 0xFFFF));
            WriteShort(new Address(0x7FDE, true), checksum);
        }

        /// <summary>
        /// The checksum is written into the buffer itself, so it stays in memory after the save.
        /// The full 0x400000 bytes are always written, even if the loaded file was smaller.
        /// </summary>
        public void SaveROM(string file) {
            WriteChecksum();
            File.WriteAllBytes(file,data);
        }

        /// <summary>
        /// Every read adds a signed offset to the PC form of the address. An index outside the
        /// 0x400000-byte buffer throws IndexOutOfRangeException.
        /// </summary>
        public byte ReadByte(Address adr, short offset = 0) {
            return data[offset + adr.GetAddressPC()];
        }
        /// <summary>
        /// Little-endian. For example, bytes 34 12 give 0x1234.
        /// </summary>
        public ushort ReadShort(Address adr, short offset = 0) {
            long index = offset + adr.GetAddressPC();
            return (ushort)(data[index] + (data[index + 1] << 8));
        }
        /// <summary>
        /// Reads three bytes little-endian into a 24-bit value. For example, bytes 56 34 12 give
        /// 0x123456.
        /// </summary>
        public uint ReadLong(Address adr, short offset = 0) {
            long index = offset + adr.GetAddressPC();
            return (uint)(data[index] + (data[index + 1] << 8) + (data[index + 2] << 16));
        }
        /// <summary>
        /// Fills arr from index 0, so arr must hold at least length bytes.
        /// </summary>
        public void ReadByteArray(byte[] arr, Address adr, int length) {
            for(int i=0; i < length; i++) {
                arr[i] = data[i + adr.GetAddressPC()];
            }
        }
        public byte[] ReadByteArray(Address adr, int length) {
            return ReadByteArray(adr,0,length);
        }
        /// <summary>
        /// The offset is applied to every byte, so ReadByteArray(adr, 2, 3) returns the bytes at
        /// PC+2, PC+3 and PC+4.
        /// </summary>
        public byte[] ReadByteArray(Address adr, short offset, int length) {
            var res = new byte[length];
            for(int i=0; i < length; i++) {
                res[i] = data[i + adr.GetAddressPC()+offset];
            }
            return res;
        }

        public static void ByteToArray(byte[] arr, ushort index, byte val) {
            arr[index] = val;
        }
        /// <summary>
        /// These static helpers write into a caller buffer, not the ROM image, in the same
        /// little-endian order that ReadShort and ReadLong use.
        /// </summary>
        public static void ShortToArray(byte[] arr, ushort index, ushort val) {
            arr[index] = (byte)(val & 0xFF);
            arr[index + 1] = (byte)(val >> 8);
        }
        /// <summary>
        /// Only the low 24 bits of val are kept, and anything above bit 23 is dropped.
        /// </summary>
        public static void LongToArray(byte[] arr, ushort index, UInt32 val) {
            arr[index] = (byte)(val & 0xFF);
            arr[index + 1] = (byte)((val & 0xFF00) >> 8);
            arr[index + 2] = (byte)((val & 0xFF0000) >> 16);
        }
        /// <summary>
        /// Writes the 16-bit SNES form that GetShortAddressSNESUnchecked returns. Room uses it to
        /// store a pointer that is read back with a fixed bank.
        /// </summary>
        public static void ShortAddressToArray(byte[] arr, ushort index, Address val) {
            ShortToArray(arr, index, val.GetShortAddressSNESUnchecked());
        }
        public static void LongAddressToArray(byte[] arr, ushort index, Address val) {
            LongToArray(arr, index, val.GetLongAddressSNES());
        }
        public static byte ByteFromArray(byte[] arr, ushort index) {
            return arr[index];
        }
        public static ushort ShortFromArray(byte[] arr, ushort index) {
            return (ushort)(arr[index] | (arr[index + 1] << 8));
        }
        public static uint LongFromArray(byte[] arr, ushort index) {
            return (uint)(arr[index] | (arr[index + 1] << 8) | (arr[index + 2] << 16));
        }
        /// <summary>
        /// The array holds only 16 bits, so the bank must come from the caller.
        /// </summary>
        public static Address ShortAddressFromArray(byte[] arr, byte bank, ushort index) {
            return new Address(ShortFromArray(arr, index), bank);
        }
        public static Address LongAddressFromArray(byte[] arr, ushort index) {
            return new Address(LongFromArray(arr, index));
        }

        /// <summary>
        /// Writes val to repeat consecutive bytes starting at PC+offset. ClearROM uses this to fill
        /// ranges. Because repeat is a ushort, one call fills at most 65535 bytes.
        /// </summary>
        public void WriteByte(Address adr, byte val, ushort offset = 0, ushort repeat = 1) {
            for (int i = 0; i < repeat; i++) {
                data[adr.GetAddressPC() + offset] = val;
                offset += 1;
            }
        }
        /// <summary>
        /// Writes repeat consecutive little-endian words, moving offset forward by 2 each time. For
        /// example, repeat=2 and val=0x1234 give 34 12 34 12.
        /// </summary>
        public void WriteShort(Address adr, ushort val, ushort offset = 0, ushort repeat = 1) {
            for (int i = 0; i < repeat; i++) {
                data[adr.GetAddressPC() + offset] = (byte)(val & 0xFF);
                data[adr.GetAddressPC() + offset + 1] = (byte)(val >> 8);
                offset += 2;
            }
        }
        /// <summary>
        /// Writes repeat consecutive 3-byte little-endian values, moving offset forward by 3 each
        /// time, and keeps only bits 0–23 of val.
        /// </summary>
        public void WriteLong(Address adr, uint val, ushort offset = 0, ushort repeat = 1) {
            for (int i = 0; i < repeat; i++) {
                data[adr.GetAddressPC() + offset] = (byte)(val & 0xFF);
                data[adr.GetAddressPC() + offset + 1] = (byte)((val & 0xFF00) >> 8);
                data[adr.GetAddressPC() + offset + 2] = (byte)((val & 0xFF0000) >> 16);
                offset += 3;
            }
        }
        /// <summary>
        /// Copies the first length bytes of arr to consecutive PC positions. arr must hold at least
        /// length bytes.
        /// </summary>
        public void WriteByteArray(Address adr, byte[] arr, ushort length) {
            for(int i=0; i < length; i++) {
                data[i + adr.GetAddressPC()] = arr[i];
            }
        }
        // Vanilla Super Metroid ROM MD5 hash. There are two known hashes:
        // 21F3E98DF4780EE1C667B84E57D88675: Original release of Super Metroid, 26 May 1994 -Will have FFFF ending bytes
        // 3D64F89499A403D17D530388854A7DA5: Updated version of Super Metroid, 22 December 1994 - Will have 0000 ending bytes removed
        private static readonly HashSet<string> VANILLA_MD5 = new HashSet<string>{"21F3E98DF4780EE1C667B84E57D88675","3D64F89499A403D17D530388854A7DA5"};
        // For checking to see if loaded ROM is Super Metroid vanilla ROM or not.
        public bool isVanilla() {
            // The buffer is padded with zeros past the end of a shorter file, so trailing zero
            // bytes are cut before hashing. For example, a 3 MiB file hashes only its own bytes
            // and not the 1 MiB of zero padding.
            var lastByte = data.Length - 1;
            // exclude trailing zeros from the hash, if any
            while (lastByte > 0 && data[lastByte] == 0) {
                lastByte--;
            }
            using (var md5 = MD5.Create()) {
                // BitConverter gives "AB-CD-..." text. Removing the dashes matches the format of
                // the stored hash strings.
                var hash = BitConverter.ToString(md5.ComputeHash(data, 0, lastByte + 1)).Replace("-","").ToUpper();
	            Logger.debug("ROM hash: {0}", hash);
	            return VANILLA_MD5.Contains(hash);
            }
        }
    }
}
namespace SuperMetroidAutoRepointTool {
    /// <summary>
	/// Remapping of the logical ROM mapping of b0-efff freespace areas into a single uninterrupted contiguous block logically.
    /// (space intervals should already be defined via SNES addresses, so work with SNES addresses mostly)
    /// </summary>
    public class ROMAllocator {
        /// <summary>
        /// The free address ranges this allocator hands out. The bank bounds below are fixed from
        /// it when the allocator is built.
        /// </summary>
        private Interval<Address> freespace;
	    private byte startbank;
        private byte endbank;
        
        /// <summary>
        /// Takes the start and end banks from the first and last addresses of the interval. Later
        /// reservations do not update them.
        /// </summary>
        public ROMAllocator(List<Address[]> space) {
            this.freespace = new Interval<Address>(space);
            this.startbank = freespace.GetStart().GetBankSNES();
            this.endbank = freespace.GetEnd().GetBankSNES();
        }
        /// <summary>
        /// Builds a new Interval from the given one and then derives the same bank bounds as the
        /// list constructor.
        /// </summary>
        public ROMAllocator(Interval<Address> space) {
            this.freespace = new Interval<Address>(space);
            this.startbank = freespace.GetStart().GetBankSNES();
            this.endbank = freespace.GetEnd().GetBankSNES();
        }

	    /// <summary>
	    /// Write 0xFF to all free space in the ROM. Ensures that the data which we can allocate is cleaned or cleared.
	    /// If the tool reads 0xFFs under this preprocessing, we can be sure that it's not because 0xFF was the state of the ROM
	    /// before the tool started, but because the tool was the one who wrote 0xFF.
	    /// </summary>
        public void ClearROM(ROM rom) {
	        // Each free range is filled with 0xFF. The count includes both ends, so a range from
	        // PC 0x100 to 0x1FF writes 0x100 bytes.
	        this.freespace.Fold((start, end) => {
	        	rom.WriteByte(start,(byte)0xFF,0,(ushort)(end.GetAddressPC()-start.GetAddressPC()+1));
	        });
        }

        /// <summary>
        /// Delegates to Interval.Allocate. What happens when no block of the size is left is
        /// decided there.
        /// </summary>
        public Address Allocate(ushort size) {
            return this.freespace.Allocate(size);
        }

        public bool IsFree(Address adr) {
		    return this.freespace.Contains(adr);
        }

        /// <summary>
        /// Both two-argument forms delegate to Interval.IsIntersect, one with an end address and
        /// one with a size.
        /// </summary>
        public bool IsFree(Address adr1, Address adr2) {
            return this.freespace.IsIntersect(adr1, adr2);
        }

        public bool IsFree(Address adr1, ushort size) {
            return this.freespace.IsIntersect(adr1, size);
        }

        public byte GetBank() {
            return this.startbank;
        }

        public byte GetEndBank() {
            return this.endbank;
        }

        /// <summary>
        /// Counts both ends. For example, start bank 0xB0 and end bank 0xDF give 0x30 = 48 banks.
        /// </summary>
        public byte GetBankCount() {
            return (byte)(this.endbank-this.startbank+1);
        }

        public uint GetFreeSize() {
            return this.freespace.GetSize();
        }

	    /// <summary>
	    /// Removes the interval from the set this allocator draws from.
	    /// </summary>
	    public void ReserveInterval(Interval<Address> interval) {
		    this.freespace.RemoveInterval(interval);
	    }
    }
}
namespace SuperMetroidAutoRepointTool {
    // Classes that are mapped from rom to tool data
    /// <summary>
    /// All ROM data accessible in ROM is an object in this tool. All objects are rom objects, and consist of ROM Objects.
    /// ROM objects have an address in the ROM. When deriving new types of objects, always have a full constructor
    /// that takes a address to bind the object to.
    /// </summary>
    public abstract class ROMObject : ExpandableObjectConverter {
        /// <summary>
        /// Address of the object
        /// </summary>
        public Address address;
        /// <summary>
        /// Checks two objects are identical and interchangable (not if they're a different instance, necessarily, but if it matters)
        /// </summary>
        public abstract override bool Equals(object o);
        /// <summary>
        /// Reports the amount of data the object has in the rom
        /// </summary>
        public abstract ushort GetROMsize();
        /// <summary>
        /// Saves the object to the data given
        /// </summary>
        public abstract void GetROMdata(byte[] data, ushort index);
        /// <summary>
        /// Collects the XML that represents the object.
        /// </summary>
        public virtual XmlElement GetXML(XmlDocument doc) {
            // Types that can be exported to XML must override this, or exporting them throws.
            throw new NotSupportedException();
        }
        /// <summary>
        /// Creates and opens the menu that allows for manipulation of the object. Physically manipulates the object.
        /// </summary>
        public virtual void OpenMenu(ContextMenuStrip menu) {
            // Types shown in the editor's context menu must override this, or opening the menu
            // throws.
            throw new NotSupportedException();
        }
        /// <summary>
        /// Starts at 0xFF. Nothing in this file changes it.
        /// </summary>
        public byte duplicate = 0xFF;

        protected ROMObject(Address address) {
            this.address = address;
        }

        /// <summary>
        /// Gives a placeholder address at offset 0 in the given bank. XML imports and new default
        /// objects use it until they are placed.
        /// </summary>
        protected ROMObject(byte bank) {
            address = new Address(0,bank);
        }

        /// <summary>
        /// The hash uses only the address.
        /// </summary>
        public override int GetHashCode() {
            return address.GetHashCode();
        }
    }
}

//Classes needed for Autorepoint
namespace SuperMetroidAutoRepointTool {
    /// <summary>
    /// Represents a room in ROM in some format
    /// </summary>
    public class Room : ROMObject {
        /// <summary>
        /// In ROM the door list is reached through a 16-bit pointer stored in the room header, not
        /// stored inline. The state list follows the header directly.
        /// </summary>
        public DoorList doorlist;
        public StateList statelist;

        // Metadata
        [Category("Name"), Description("Name of the room. Each room must have a unique room name.")]
        public string name { get; set; }
        [Category("Map"), Description("Room Index in the area. Each room must have a unique area+index combination."), TypeConverter(typeof(TypeConverterHex))]
        public byte index { get; set; }
        [Category("Map"), Description("Area the room is in. Each room must have a unique area+index combination."), TypeConverter(typeof(TypeConverterHex))]
        public byte area { get; set; }
        [Category("Map"), Description("X position of the room on the map."), TypeConverter(typeof(TypeConverterHex))]
        public byte x { get; set; }
        [Category("Map"), Description("Y position of the room on the map."), TypeConverter(typeof(TypeConverterHex))]
        public byte y { get; set; }
        [Category("Size"), Description("Number of screens wide the room is."), TypeConverter(typeof(TypeConverterHex))]
        public Nibble width { get; set; }
        [Category("Size"), Description("Number of screens tall the room is."), TypeConverter(typeof(TypeConverterHex))]
        public Nibble height { get; set; }
        [Category("Scroll"), Description("Upward scrolling bounds."), TypeConverter(typeof(TypeConverterHex))]
        public byte upscroll { get; set; }
        [Category("Scroll"), Description("Downward scrolling bounds."), TypeConverter(typeof(TypeConverterHex))]
        public byte dnscroll { get; set; }
        [Category("Special"), Description("Special flag used in boss rooms."), TypeConverter(typeof(TypeConverterHex))]
        public byte specialGFX { get; set; }
        /// <summary>
        /// Rooms read from the ROM and default new rooms keep this empty list. Only the XML
        /// constructor fills it.
        /// </summary>
        public SaveList saverooms = new SaveList();

        /// <summary>
        /// Layout: bytes 0–8 are index, area, x, y, width, height, upscroll, dnscroll and
        /// specialGFX. Bytes 9–10 are a door-list pointer in bank 0x8F, and the state list starts
        /// at byte 11. The width and height are passed on because the state data depends on the
        /// room size. The area check runs only after the door and state lists have been read.
        /// </summary>
        public Room(ROM rom, Address address) : base(address) {
            name = null;
            index = rom.ReadByte(address);
            area = rom.ReadByte(address, 1);
            x = rom.ReadByte(address, 2);
            y = rom.ReadByte(address, 3);
            width = (Nibble)rom.ReadByte(address, 4);
            height = (Nibble)rom.ReadByte(address, 5);
            upscroll = rom.ReadByte(address, 6);
            dnscroll = rom.ReadByte(address, 7);
            specialGFX = rom.ReadByte(address, 8);
            doorlist = new DoorList(rom, new Address(rom.ReadShort(address, 9), 0x8F));
            // Adds 11 to the 24-bit SNES address to reach the byte just after the header.
            statelist = new StateList(rom, new Address(address.GetLongAddressSNES()+11), (byte)width, (byte)height);
            if (area > 7) {
                // Assert
                throw new IndexOutOfRangeException("Area index for room was > 7");
            }
        }
        /// <summary>
        /// Children are matched by element name. Unknown names are ignored, and missing ones leave
        /// fields at zero and the lists null. Every value is parsed as hex, matching the {0:X2}
        /// output of GetXML.
        /// </summary>
        public Room(XmlElement node) : base(0x8F) {
            name = null;
            foreach (XmlElement child in node.ChildNodes) {
                switch (child.Name) {
                    // Metadata
                    case "Saves":
                        saverooms = new SaveList(child);
                        break;
                    case "index":
                        index = Convert.ToByte(child.InnerText, 16);
                        break;
                    case "area":
                        area = Convert.ToByte(child.InnerText, 16);
                        break;
                    case "x":
                        x = Convert.ToByte(child.InnerText, 16);
                        break;
                    case "y":
                        y = Convert.ToByte(child.InnerText, 16);
                        break;
                    case "width":
                        width = (Nibble)Convert.ToByte(child.InnerText, 16);
                        break;
                    case "height":
                        height = (Nibble)Convert.ToByte(child.InnerText, 16);
                        break;
                    case "upscroll":
                        upscroll = Convert.ToByte(child.InnerText, 16);
                        break;
                    case "dnscroll":
                        dnscroll = Convert.ToByte(child.InnerText, 16);
                        break;
                    case "specialGFX":
                        specialGFX = Convert.ToByte(child.InnerText, 16);
                        break;
                    case "Doors":
                        doorlist = new DoorList(child);
                        break;
                    case "States":
                        statelist = new StateList(child);
                        break;
                }
            }
        }
        public Room(Room copyData) : base(copyData.address) {
            this.name = copyData.name;
            this.index = copyData.index;
            this.area = copyData.area;
            this.x = copyData.x;
            this.y = copyData.y;
            this.width = copyData.width;
            this.height = copyData.height;
            this.upscroll = copyData.upscroll;
            this.dnscroll = copyData.dnscroll;
            this.specialGFX = copyData.specialGFX;
            doorlist = new DoorList(copyData.doorlist);
            this.statelist = new StateList(copyData.statelist);
        }
        /// <summary>
        /// A default room is one screen by one screen, with scroll bounds of 0x70 and empty door
        /// and state lists.
        /// </summary>
        public Room() : base(0x8F) {
            name = "NEW ROOM 1";
            index = 0;
            area = 0;
            x = 0;
            y = 0;
            width = (Nibble)0x1;
            height = (Nibble)0x1;
            upscroll = 0x70;
            dnscroll = 0x70;
            specialGFX = 0;
            doorlist = new DoorList();
            statelist = new StateList();
        }

        /// <summary>
        /// Checks if the two rooms are identical. Does not contain the name comparison,
        /// as it doesn't involve the room data being the same.
        /// </summary>
        public override bool Equals(object o) {
            if (o == null)
            {
                return false;
            }
            if (!(o is Room)) {
                return false;
            }
            var other = (Room)o;
            // The name, address and save list are not compared. Width and height are compared as
            // bytes through their Nibble casts.
            return doorlist.Equals(other.doorlist)
                && this.index == other.index
                && this.area == other.area
                && x == other.x
                && y == other.y
                && (byte)this.width == (byte)other.width
                && (byte)this.height == (byte)other.height
                && upscroll == other.upscroll
                && dnscroll == other.dnscroll
                && specialGFX == other.specialGFX
                && doorlist.Equals(other.doorlist)
                && statelist.Equals(other.statelist);
        }
        /// <summary>
        /// Size of the room in ROM
        /// </summary>
        public override ushort GetROMsize() {
            // The header is 11 bytes and the state list follows inline. The door list lives
            // elsewhere and counts only through its 2-byte pointer.
            return (ushort)(statelist.GetROMsize()+11);
        }
        /// <summary>
        /// Writes the same layout the ROM constructor reads. The door-list pointer is taken from
        /// doorlist.address, so the door list must already have its final address when this runs.
        /// </summary>
        public override void GetROMdata(byte[] data, ushort index) {
            ROM.ByteToArray(data, index, this.index);
            ROM.ByteToArray(data, (ushort)(index+1), area);
            ROM.ByteToArray(data, (ushort)(index+2), x);
            ROM.ByteToArray(data, (ushort)(index+3), y);
            ROM.ByteToArray(data, (ushort)(index+4), (byte)width);
            ROM.ByteToArray(data, (ushort)(index+5), (byte)height);
            ROM.ByteToArray(data, (ushort)(index+6), upscroll);
            ROM.ByteToArray(data, (ushort)(index+7), dnscroll);
            ROM.ByteToArray(data, (ushort)(index+8), specialGFX);
            ROM.ShortAddressToArray(data, (ushort)(index+9), doorlist.address);
            statelist.GetROMdata(data, (ushort)(index + 11));
        }
        /// <summary>
        /// Every byte is written as two hex digits, which the XML constructor parses back. The name
        /// is not written, so rooms imported from XML start with a null name.
        /// </summary>
        public override XmlElement GetXML(XmlDocument doc) {
            XmlElement roomelem = doc.CreateElement("Room");
            roomelem.AppendChild(saverooms.GetXML(doc));
            XmlElement elem;
            // Index
            elem = doc.CreateElement("index");
            elem.InnerText = string.Format("{0:X2}", this.index);
            roomelem.AppendChild(elem);
            // Area
            elem = doc.CreateElement("area");
            elem.InnerText = string.Format("{0:X2}", this.area);
            roomelem.AppendChild(elem);
            // X
            elem = doc.CreateElement("x");
            elem.InnerText = string.Format("{0:X2}", this.x);
            roomelem.AppendChild(elem);
            // Y
            elem = doc.CreateElement("y");
            elem.InnerText = string.Format("{0:X2}",this.y);
            roomelem.AppendChild(elem);
            // Width
            elem = doc.CreateElement("width");
            elem.InnerText = string.Format("{0:X2}", (byte)this.width);
            roomelem.AppendChild(elem);
            // Height
            elem = doc.CreateElement("height");
            elem.InnerText = string.Format("{0:X2}", (byte)this.height);
            roomelem.AppendChild(elem);
            // Upscroll
            elem = doc.CreateElement("upscroll");
            elem.InnerText = string.Format("{0:X2}", this.upscroll);
            roomelem.AppendChild(elem);
            // Downscroll
            elem = doc.CreateElement("dnscroll");
            elem.InnerText = string.Format("{0:X2}", this.dnscroll);
            roomelem.AppendChild(elem);
            // SpecialGFX
            elem = doc.CreateElement("specialGFX");
            elem.InnerText = string.Format("{0:X2}", this.specialGFX);
            roomelem.AppendChild(elem);
            // ptrDoors
            roomelem.AppendChild(doorlist.GetXML(doc));
            // ptrState(s)
            roomelem.AppendChild(statelist.GetXML(doc));
            return roomelem;
        }

        /// <summary>
        /// Returns the name.
        /// </summary>
        public override string ToString() {
	        // This returns null for rooms read from the ROM or XML until a name is assigned.
	        return this.name;
        }
        /// <summary>
        /// Pass the size from before the change. width and height must already hold the new size,
        /// because they are read here as the target.
        /// </summary>
        public void ResizeRoom(byte oldx, byte oldy) {
            statelist.ResizeRoom(oldx, oldy, (byte)width, (byte)height);
        }

        /// <summary>
        /// Each item is found by name among the menu's top-level items, and First() throws
        /// InvalidOperationException if one is missing. Rooms get add, copy, paste and remove. The
        /// move items are hidden and disabled.
        /// </summary>
        public override void OpenMenu(ContextMenuStrip menu) {
            ToolStripItem tItem = menu.Items.Find("btnAdd",false).First();
            tItem.Visible = true;
            tItem.Text = "Add Room";
            menu.Items.Find("btnCopy", false).First().Visible = true;
            menu.Items.Find("btnPaste", false).First().Visible = true;
            tItem = menu.Items.Find("btnRemove", false).First();
            tItem.Visible = true;
            tItem.Text = "Remove Room";
            // Disable Move Up Room
            tItem = menu.Items.Find("btnMoveUp", false).First();
            tItem.Visible = false;
            tItem.Enabled = false;
            // Disable Move Down Room
            tItem = menu.Items.Find("btnMoveDown",false).First();
            tItem.Visible = false;
            tItem.Enabled = false;
        }
    }
}
