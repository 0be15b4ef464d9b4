/*
 * Stores a room's scroll values, either one byte per screen in row-major order or a single
 * constant taken from a scroll pointer that is not a valid address. Constructors build it from the
 * ROM, from XML, from a copy or from blank dimensions. GetROMsize and GetROMdata emit the bytes
 * followed by 0x80; a constant emits nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace SuperMetroidAutoRepointTool
{
    public class ScrollData : ROMObject
    {
        #region Members
        /// <summary>
        /// Screen (x, y) is at index x + width*y; the array is null when the room uses a constant.
        /// </summary>
        public byte[] data;
        /// <summary>
        /// 0xFFFF means there is no constant, so the per-screen values in data are used.
        /// </summary>
        public ushort dataconst = 0xFFFF;
        #endregion

        /// <summary>
        /// Scroll pointers below 0x8000 fill every screen with that scroll value.
        /// </summary>
        public static class ScrollConst
        {
            public const ushort RED = 0x0000;
            public const ushort BLUE = 0x0001;
        }

        /// <summary>
        /// When the address is not valid, no bytes are read and its 16-bit SNES value is kept in
        /// dataconst.
        /// </summary>
        public ScrollData(ROM rom, Address address, byte width, byte height) : base(address)
        {
            if (address.Valid())
            {
                data = rom.ReadByteArray(address, (ushort)(width * height));
            }
            else
            {
                data = null;
                dataconst = address.GetShortAddressSNESUnchecked();
            }
        }
        public ScrollData(XmlElement node) : base(0x8F)
        {
            if (node.HasAttribute("duplicate"))
            {
                duplicate = Convert.ToByte(node.GetAttribute("duplicate"), 16);
                return;
            }

            if (node.HasAttribute("const"))
            {
                data = null;
                dataconst = Convert.ToByte(node.GetAttribute("const"), 16);
                return;
            }
            
            // Splits on single spaces after trimming, which removes the trailing space GetXML
            // writes. Example: "01 00 02 " gives the three bytes 1, 0 and 2.
            string[] values = node.InnerText.Trim().Split(new char[] { ' ' });
            data = new byte[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                data[i] = Convert.ToByte(values[i], 16);
            }
        }
        public ScrollData(ScrollData copyData) : base(copyData.address)
        {
            if (copyData.data == null)
                data = null;
            else
                data = (byte[])copyData.data.Clone();
            dataconst = copyData.dataconst;
            duplicate = copyData.duplicate;
        }
        public ScrollData(byte width, byte height) : base(0x8F)
        {
            data = new byte[width * height];
            dataconst = 0xFFFF;
        }

        #region Manipulation Functions
        /// <summary>
        /// Two constants compare by value, two data arrays compare by content, and a constant never
        /// equals a data array.
        /// </summary>
        public override bool Equals(Object o)
        {
            if (o == null) return false;
            if (!(o is ScrollData)) return false;
            ScrollData c = (ScrollData)o;

            if ((data == null) && (c.data == null))
                return dataconst == c.dataconst;
            if ((data != null) && (c.data != null))
                return Enumerable.SequenceEqual(data, c.data);
            return false;
        }
        public override ushort GetROMsize()
        {
            if (data == null) return 0;
            // One extra byte holds the 0x80 written after the data, so six screens take seven
            // bytes.
            return (ushort)(data.Length + 1);
        }
        /// <summary>
        /// The parameter data hides the field, so the field is reached as this.data. Bytes are
        /// written only when there is no constant and the object is not a duplicate.
        /// </summary>
        public override void GetROMdata(byte[] data, ushort index)
        {
            if (dataconst == 0xFFFF)
            {
                if (duplicate != 0xFF)
                    return;
                this.data.CopyTo(data, index);
                data[index + this.data.Length] = 0x80;
            }
        }
        public override XmlElement GetXML(XmlDocument doc)
        {
            XmlElement e = doc.CreateElement("ScrollData");
            
            // A constant is written as four hex digits and is checked before duplicate.
            if (dataconst != 0xFFFF)
            {
                e.SetAttribute("const", string.Format("{0:X4}", dataconst));
                return e;
            }
            if (duplicate != 0xFF)
            {
                e.SetAttribute("duplicate", string.Format("{0:X2}", duplicate));
                return e;
            }
            StringBuilder builder = new StringBuilder();
            foreach (byte src in data)
            {
                builder.Append(string.Format("{0:X2}", src));
                builder.Append(' ');
            }
            e.InnerText = builder.ToString();

            return e;
        }
        /// <summary>
        /// Copies each screen that lies inside both sizes to its new row-major index and sets the
        /// rest to 0. Example, 3x2 to 2x3: new index 3 (x 1, y 1) takes old index 1 + 3*1 = 4, and
        /// row y 2 is all zero. Constants are left unchanged.
        /// </summary>
        public void ResizeRoom(byte oldx, byte oldy, byte newx, byte newy)
        {
            if (dataconst != 0xFFFF)
                return;
            byte[] newdata = new byte[newx * newy];
            for (int x = 0; x < newx; x++)
            {
                for (int y = 0; y < newy; y++)
                {
                    if ((x >= oldx) || (y >= oldy))
                    {
                        newdata[x + (newx * y)] = 0;
                    }
                    else
                    {
                        newdata[x + (newx * y)] = data[x + (oldx * y)];
                    }
                }
            }
            data = newdata;
        }
        #endregion
        public override void OpenMenu(ContextMenuStrip menu)
        {
            throw new NotSupportedException();
        }
    }
}
