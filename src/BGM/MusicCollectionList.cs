/*
 * Holds the ROM's table of BGM pointers together with the collection each one points at. Loading
 * from ROM reads the table base from 0x808F73. It then reads 3-byte pointers until one fails
 * Valid() or 86 entries have been read. Loading from disk builds one collection per .bin file,
 * ordered by path. Serialization writes each collection's address as a 3-byte pointer followed by
 * a zero terminator, so GetROMsize is (count + 1) * 3.
 */
using System.Collections.Generic;
using System.IO;
using System;

using System.Linq;
using System.Windows.Forms;
using SuperMetroidAutoRepointTool.Forms.Logger;

namespace SuperMetroidAutoRepointTool.BGM
{
	// A container for all BGM Songs in ROM
	public class MusicCollectionList : ROMObject
	{
		public List<MusicCollection> BGM = new List<MusicCollection>();

		public MusicCollectionList() : base(Address.AddressType.ROOM_HEADER)
		{
		}

		public MusicCollectionList(ROM rom) : base(new Address(rom.ReadLong(new Address(0x808F73u),0)))
		{
			byte index = 0;
			do
			{
				// Entry n sits at byte offset n * 3 from the table base; e.g. entry 2 is at offset
				// 6.
				Address dataAddress = new Address(rom.ReadLong(address, (short)(index * 3)));
				if (!dataAddress.Valid())
					break;

				BGM.Add(new MusicCollection(rom, dataAddress));
				++index;
			} while (index <= 85);
		}

		// Load from a folder full of BGM bin files
		public MusicCollectionList(string bgmdir) : this( Directory.EnumerateFiles(bgmdir, "*.bin").OrderBy(f => f).ToArray() )
		{
		}

		public MusicCollectionList(string[] bgmfiles) : base(Address.AddressType.ROOM_HEADER)
		{
			foreach (string file in bgmfiles)
				this.BGM.Add( new MusicCollection(file) );

		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public MusicCollectionList(MusicCollectionList copyData) : base(copyData.address)
		{
			foreach (MusicCollection bgmFile in copyData.BGM)
				this.BGM.Add(new MusicCollection(bgmFile));
		}
		
		public override bool Equals(Object o)
		{
			if (o == null) return false;
			if (!(o is MusicCollectionList)) return false;
			MusicCollectionList other = (MusicCollectionList)o;
			if (!this.BGM.SequenceEqual(other.BGM)) return false;

			return true;
		}

		public override void GetROMdata(byte[] data, ushort index)
		{
			foreach (MusicCollection bgmFile in this.BGM)
			{
				// Only the pointers are written here, not the collections' data.
				ROM.LongAddressToArray(data, index, bgmFile.address);
				index += 3;
			}
			ROM.LongToArray(data, index, 0);
		}

		public override ushort GetROMsize()
		{
			// E.g. 10 songs give (10 + 1) * 3 = 33 bytes, counting the terminator entry.
			return (ushort)((this.BGM.Count + 1) * 3);
		}
	}
}
