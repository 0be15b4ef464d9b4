/*
 * Holds one 18-byte demo room record: target room, entry door, door index, screen scroll in
 * pixels, Samus position, frame count and setup code. It is built from ROM bytes, from another
 * instance or from XML, and written back through GetROMdata or GetXML in the same field order. The
 * ROM constructor resolves Room and Door right away against the supplied rooms and falls back with
 * a warning when a pointer has no match. The XML constructor stores only area, id and door-index
 * bytes, so updateRoomAndDoor must run before Room or Door is used.
 */
using System.Collections.Generic;
using System;

using System.Linq;
using System.Xml;
using System.Collections;
using System.Windows.Forms;
using SuperMetroidAutoRepointTool.Forms.Logger;

namespace SuperMetroidAutoRepointTool.Demo
{
	public class DemoRoomData : ROMObject
	{
		/// <summary>
		/// Room and Door stay null here, and Equals, GetHashCode, GetROMdata and GetXML each
		/// dereference them, so they must be assigned before any of those is called.
		/// </summary>
		public DemoRoomData() : base (Address.AddressType.DEMO_ROOM) // Default data for toolkit settings page
		{
			RoomSetupCode = 0x8924;
		}

		public DemoRoomData(ROM rom, Address address, IEnumerable<Room> rooms):base(address)
		{
			// The record is nine little 2-byte fields at offsets 0x00 to 0x10; GetROMdata writes
			// them back at the same offsets.
			Address roomAddress = new Address(rom.ReadShort(address,0x00),Address.AddressType.ROOM_HEADER);
			Address doorAddress = new Address(rom.ReadShort(address,0x02),Address.AddressType.DOOR);
			ushort doorIndex = rom.ReadShort(address, 0x04);
			// These go through the property setters, so the low four bits of the stored scroll
			// values are dropped on load.
			ScreenPixelsX = rom.ReadShort(address, 0x06);
			ScreenPixelsY = rom.ReadShort(address, 0x08);
			SamusX = rom.ReadShort(address, 0x0A);
			SamusY = rom.ReadShort(address, 0x0C);
			Frames = rom.ReadShort(address, 0x0E);
			RoomSetupCode = rom.ReadShort(address, 0x10);

			// Find the matching Room object for this room state.
			Room = rooms.FirstOrDefault(room => room.address.Equals(roomAddress));
			// The fallback takes rooms.First(), which throws if the room collection is empty.
			if( Room == null ) {
				Logger.warn("Could not find room {0} for tile demo. Replacing with a valid room.\r\n", roomAddress.ToString() );
				Room = rooms.First();
			}

			// Find the door based on the doorAddress
			Door = rooms.SelectMany( room => room.doorlist.doors.Where( door => door.toroom == Room ) ).FirstOrDefault(door => door.address.Equals(doorAddress));
			// The search above keeps only doors whose toroom is the resolved Room, so a door
			// pointer that leads into some other room is treated as not found.
			if( Door == null ) {
				// If we couldn't find the door, use the first door that leads into the room.
				Logger.warn("Could not find door at {0} for title demo. Replacing with the first door to the room.\r\n", doorAddress.ToString() );
				// For each door leaving Room, this looks in that neighbour room for the first door
				// leading back into Room; Door stays null if no neighbour has one.
				Door = Room.doorlist.doors.Select( door => door.toroom.doorlist.doors.FirstOrDefault( otherDoor => otherDoor.toroom == Room ) ).FirstOrDefault( door => door != null);
			}
		}
		
		/// <summary>
		/// Copy constructor.
		/// </summary>
		public DemoRoomData(DemoRoomData copyData):base(copyData.address)
		{
			// Room and Door are shared references to the source's objects, so edits to them show
			// through both copies.
			Room = copyData.Room;
			Door = copyData.Door;
			ScreenPixelsX = copyData.ScreenPixelsX;
			ScreenPixelsY = copyData.ScreenPixelsY;
			SamusX = copyData.SamusX;
			SamusY = copyData.SamusY;
			Frames = copyData.Frames;
			RoomSetupCode = copyData.RoomSetupCode;
		}

		ushort screenPixelsX;
		public ushort ScreenPixelsX 
		{
			get 
			{ 
				return screenPixelsX;
			}
			set
			{
				// For example 0x0123 becomes 0x0120, keeping the scroll on a 16-pixel tile
				// boundary.
				screenPixelsX = (ushort)(value & 0xFFF0); // Clamp to 16 pixel boundary
			}
		}
		/// <summary>
		/// Filled only by the XML constructor and read by updateRoomAndDoor.
		/// </summary>
		byte roomRegion;
		byte roomId;
		ushort screenPixelsY;
		public ushort ScreenPixelsY 
		{
			get 
			{ 
				return screenPixelsY;
			}
			set
			{
				screenPixelsY = (ushort)(value & 0xFFF0); // Clamp to 16 pixel boundary
			}
		}
		public ushort SamusX { get; set; }
		public ushort SamusY { get; set; }
		public ushort Frames { get; set; }
		public ushort RoomSetupCode { get; set; }

		/// <summary>
		/// The high byte is the screen number, so 0x0350 gives screen 3; the setter keeps the low
		/// byte and replaces only the high one.
		/// </summary>
		public byte ScreenX
		{
			get { return (byte)(ScreenPixelsX >> 8); }
			set { ScreenPixelsX = (ushort)((ScreenPixelsX & 0x00FF) | (value << 8)); }
		}

		public byte ScreenY
		{
			get { return (byte)(ScreenPixelsY >> 8); }
			set { ScreenPixelsY = (ushort)((ScreenPixelsY & 0x00FF) | (value << 8)); }
		}
		/// <summary>
		/// Bits 4 to 7 are the tile within the screen: for 0x0350, (0x0350 &gt;&gt; 4) &amp; 0x0F
		/// gives 5. The setter keeps the high byte and replaces bits 4 to 7.
		/// </summary>
		public Nibble TileX
		{
			get { return (Nibble)(byte)((ScreenPixelsX >> 4) & 0x0F); }
			set { ScreenPixelsX = (ushort)((ScreenPixelsX & 0xFF00) | ((byte)value << 4)); }
		}

		public Nibble TileY
		{
			get { return (Nibble)(byte)((ScreenPixelsY >> 4) & 0x0F); }
			set { ScreenPixelsY = (ushort)((ScreenPixelsY & 0xFF00) | ((byte)value << 4)); }
		}
		/// <summary>
		/// Like roomRegion and roomId, these come only from XML and are resolved in
		/// updateRoomAndDoor.
		/// </summary>
		byte fromRoomRegion;
		byte fromRoomId;
		byte doorIndex;
		public Room Room { get; set; }

		public Door Door { get; set; }

		public override bool Equals(Object o)
		{
			if (o == null)
				return false;
			if (!(o is DemoRoomData))
				return false;
			DemoRoomData other = (DemoRoomData)o;
			// Rooms match by area and index rather than by reference, while Door is compared by
			// reference.
			return Room.area == other.Room.area &&
				Room.index == other.Room.index &&
				Door == other.Door &&
				ScreenPixelsX == other.ScreenPixelsX &&
				ScreenPixelsY == other.ScreenPixelsY &&
				SamusX == other.SamusX &&
				SamusY == other.SamusY &&
				Frames == other.Frames &&
				RoomSetupCode == other.RoomSetupCode;
		}
		public override int GetHashCode()
		{
			// Door is left out of the hash, which still agrees with Equals because equal objects
			// share every field used here.
			return ((Room.area | (Room.index << 8) | (ScreenPixelsX << 16) | (ScreenPixelsY << 24)) ^ (SamusX | (SamusY << 8) | (Frames << 16) | (RoomSetupCode << 24)));
		}

		public override void GetROMdata(byte[] data, ushort index)
		{
			ROM.ShortAddressToArray(data, index, Room.address);
			ROM.ShortAddressToArray(data, (ushort)(index + 2), Door.address);
			// The door index written is the door's position in its source room's door list, not
			// the value read from ROM.
			ushort doorNum = (ushort)this.Door.fromroom.doorlist.doors.IndexOf(this.Door);
			ROM.ShortToArray(data, (ushort)(index + 4), doorNum);
			ROM.ShortToArray(data, (ushort)(index + 6), ScreenPixelsX);
			ROM.ShortToArray(data, (ushort)(index + 8), ScreenPixelsY);
			ROM.ShortToArray(data, (ushort)(index + 10), SamusX);
			ROM.ShortToArray(data, (ushort)(index + 12), SamusY);
			ROM.ShortToArray(data, (ushort)(index + 14), Frames);
			ROM.ShortToArray(data, (ushort)(index + 16), RoomSetupCode);
		}

		public override ushort GetROMsize()
		{
			// Nine 2-byte fields.
			return 18;
		}

		public void updateRoomAndDoor(IEnumerable<Room> rooms )
		{
			// First throws when no room matches, and doorIndex indexes the door list directly, so
			// an index past its end throws as well.
			Room = rooms.First(room => room.area == roomRegion && room.index == roomId );
			var doorRoom = rooms.First(room => room.area == fromRoomRegion && room.index == fromRoomId);
			Door = doorRoom.doorlist.doors[doorIndex];
		}


		#region XML I/O
		/// <summary>
		/// Values are hex strings; child elements with other names are skipped.
		/// </summary>
		public DemoRoomData(XmlElement node):base(Address.AddressType.DEMO_ROOM)
		{
			foreach( XmlElement roomNode in node.ChildNodes )
			{
				switch( roomNode.Name )
				{
					case "Room":
					{
						roomRegion = Convert.ToByte(roomNode.GetAttribute("Area"), 16);
						roomId = Convert.ToByte(roomNode.GetAttribute("Id"), 16);
						break;
					}
					case "Door":
					{
						fromRoomRegion = Convert.ToByte(roomNode.GetAttribute("Area"), 16);
						fromRoomId = Convert.ToByte(roomNode.GetAttribute("Id"), 16);
						doorIndex = Convert.ToByte(roomNode.GetAttribute("DoorIndex"), 16);
						break;
					}
					case "ScreenX":
					{
						ScreenX = Convert.ToByte(roomNode.InnerText, 16);
						break;
					}
					case "ScreenY":
					{
						ScreenY = Convert.ToByte(roomNode.InnerText, 16);
						break;
					}
					case "TileX":
					{
						// ScreenX and TileX may come in either order, since each setter keeps the
						// other part of ScreenPixelsX.
						TileX = (Nibble)Convert.ToByte(roomNode.InnerText, 16);
						break;
					}
					case "TileY":
					{
						TileY = (Nibble)Convert.ToByte(roomNode.InnerText, 16);
						break;
					}
					case "SamusX":
					{
						SamusX = Convert.ToUInt16(roomNode.InnerText, 16);
						break;
					}
					case "SamusY":
					{
						SamusY = Convert.ToUInt16(roomNode.InnerText, 16);
						break;
					}
					case "Frames":
					{
						Frames = Convert.ToUInt16(roomNode.InnerText, 16);
						break;
					}
					case "RoomSetupCode":
					{
						RoomSetupCode = Convert.ToUInt16(roomNode.InnerText, 16);
						break;
					}
				}
			}
		}
		/// <summary>
		/// The door is written as its source room's area and id plus its index in that room's door
		/// list, which is what updateRoomAndDoor looks up.
		/// </summary>
		public override XmlElement GetXML(XmlDocument doc)
		{
			XmlElement result = doc.CreateElement("RoomData");
			XmlElement temp;

			temp = doc.CreateElement("Room");
			temp.SetAttribute("Area", string.Format("{0:X2}", this.Room.area));
			temp.SetAttribute("Id", string.Format("{0:X2}", this.Room.index) );
			result.AppendChild(temp);

			temp = doc.CreateElement("Door");
			temp.SetAttribute("Area", string.Format("{0:X2}", this.Door.fromroom.area));
			temp.SetAttribute("Id", string.Format("{0:X2}", this.Door.fromroom.index) );
			temp.SetAttribute("DoorIndex", string.Format( "{0:X2}", this.Door.fromroom.doorlist.doors.IndexOf( this.Door ) ) );
			result.AppendChild(temp);

			temp = doc.CreateElement("ScreenX");
			temp.InnerText = string.Format("{0:X2}", this.ScreenX);
			result.AppendChild(temp);
			
			temp = doc.CreateElement("ScreenY");
			temp.InnerText = string.Format("{0:X2}", this.ScreenY);
			result.AppendChild(temp);

			temp = doc.CreateElement("TileX");
			temp.InnerText = string.Format("{0:X1}", this.TileX);
			result.AppendChild(temp);

			temp = doc.CreateElement("TileY");
			temp.InnerText = string.Format("{0:X1}", this.TileY);
			result.AppendChild(temp);

			temp = doc.CreateElement("SamusX");
			temp.InnerText = string.Format("{0:X4}", this.SamusX);
			result.AppendChild(temp);

			temp = doc.CreateElement("SamusY");
			temp.InnerText = string.Format("{0:X4}", this.SamusY);
			result.AppendChild(temp);

			temp = doc.CreateElement("Frames");
			temp.InnerText = string.Format("{0:X4}", this.Frames);
			result.AppendChild(temp);

			temp = doc.CreateElement("RoomSetupCode");
			temp.InnerText = string.Format("{0:X4}", this.RoomSetupCode);
			result.AppendChild(temp);

			return result;
		}
		
		#endregion
	}
}
