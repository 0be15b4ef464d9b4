/*
 * Type converters that let a property grid show and edit numbers, SNES addresses, rooms and doors
 * as text. TypeConverterHex formats byte, ushort and Nibble values by the shared MainForm.HEX flag
 * and parses text back into the property's own type. TypeConverterAddress reuses that parsing for
 * the in-bank part of an Address. TypeConverterChoice turns a list into a fixed drop-down and maps
 * each entry to and from its display name. The room and door converters fill that list from
 * MainForm.roomgraph, so the graph must be loaded before their lists are used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace SuperMetroidAutoRepointTool
{
    /// <summary>
    /// Shows byte, ushort and Nibble values as 0x-prefixed hex when MainForm.HEX is set, decimal when not, and reads back either.
    /// </summary>
    public class TypeConverterHex : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType != typeof(string) || value == null)
                return base.ConvertTo(context, culture, value, destinationType);
            // A Nibble is reduced to its Value, so all three kinds become one uint before
            // formatting.
            uint number = Convert.ToUInt32(value is Nibble ? ((Nibble)value).Value : value);
            if (!MainForm.HEX)
                return number.ToString();
            // The width follows the type: byte 10 shows as 0x0A, ushort 10 as 0x000A, Nibble 10 as
            // 0xA. X4 only sets a minimum width, so wider numbers are not cut.
            return "0x" + number.ToString(value is Nibble ? "X1" : value is byte ? "X2" : "X4");
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string))
                return base.ConvertFrom(context, culture, value);
            uint number = Parse((string)value);
            // Without a property descriptor the target type is unknown, so the text is taken as a
            // ushort.
            Type type = context == null || context.PropertyDescriptor == null ? typeof(ushort) : context.PropertyDescriptor.PropertyType;
            if (type == typeof(Nibble))
                return new Nibble(checked((byte)number));
            // The checked casts throw OverflowException for text that does not fit: 0x100 into a
            // byte or 70000 into a ushort fails rather than wrapping.
            return Convert.ChangeType(checked(type == typeof(byte) ? (byte)number : (object)checked((ushort)number)), type);
        }

        /// <summary>
        /// Reads a number as shown: hex after "0x" or in hex mode, decimal otherwise.
        /// </summary>
        public static uint Parse(string text)
        {
            text = text.Trim();
            // A 0x prefix means hex in either mode, so "0x1F" is 31 even when MainForm.HEX is off.
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                return uint.Parse(text.Substring(2), NumberStyles.HexNumber);
            // Without the prefix the mode decides: "1F" is 31 in hex mode. In decimal mode
            // NumberStyles.None accepts digits only, so "1F" or "-1" throws FormatException.
            return uint.Parse(text, MainForm.HEX ? NumberStyles.HexNumber : NumberStyles.None);
        }
    }

    /// <summary>
    /// Shows an Address by its short (in-bank) part, as TypeConverterHex shows a number; the bank is kept on edit.
    /// </summary>
    public class TypeConverterAddress<T> : TypeConverterHex
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value is Address && destinationType == typeof(string))
                return base.ConvertTo(context, culture, ((Address)value).GetShortAddressSNESUnchecked(), destinationType);
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string))
                return base.ConvertFrom(context, culture, value);
            Address old = context == null ? null : context.PropertyDescriptor.GetValue(context.Instance) as Address;
            // Shifting the long address right by 16 leaves its bank: 0x8F8000 gives 0x8F. This
            // keeps the property's bank on edit, and 0x8F is used when there is no old value.
            byte bank = old == null ? (byte)0x8F : (byte)(old.GetHashCode() >> 16); // the hash is the long SNES address, valid or not
            // The typed text must fit in 16 bits; 0x10000 or more throws OverflowException.
            return new Address(checked((ushort)Parse((string)value)), bank);
        }
    }

    /// <summary>
    /// A choice among named objects: the list comes from Choices, the text from Name.
    /// </summary>
    public abstract class TypeConverterChoice<T> : TypeConverter where T : class
    {
        protected abstract IEnumerable<T> Choices(ITypeDescriptorContext context);

        protected virtual string Name(T item)
        {
            return item == null ? "None" : item.ToString();
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Exclusive values make the grid offer only the listed entries, not free text.
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Choices is evaluated again on every call, so the list follows later changes to the
            // room graph.
            return new StandardValuesCollection(Choices(context).ToList());
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
                return Name(value as T);
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string))
                return base.ConvertFrom(context, culture, value);
            // Text is compared with each choice's Name exactly, in list order, so when two choices
            // share a name the first one is returned.
            foreach (T item in Choices(context))
                if (Name(item) == (string)value)
                    return item;
            throw new FormatException("No such choice: " + value);
        }
    }

    /// <summary>
    /// A room of MainForm.roomgraph.
    /// </summary>
    public class TypeConverterRoom : TypeConverterChoice<Room>
    {
        protected override IEnumerable<Room> Choices(ITypeDescriptorContext context)
        {
            return MainForm.roomgraph.rooms;
        }
    }

    /// <summary>
    /// Any door of the rooms, or none.
    /// </summary>
    public class TypeConverterDoor : TypeConverterChoice<Door>
    {
        protected override IEnumerable<Door> Choices(ITypeDescriptorContext context)
        {
            // A leading null gives the list a "None" entry. Elevator doors are left out, so text
            // can never select one.
            return new Door[] { null }.Concat(MainForm.roomgraph.rooms.SelectMany(r => r.doorlist.doors).Where(d => !d.elevator));
        }

        protected override string Name(Door door)
        {
            if (door == null || door.fromroom == null)
                return base.Name(door);
            // The index in the source room's door list tells apart doors whose text is the same; a
            // room's third door ends in "(2)".
            return string.Format("{0}: {1} ({2})", door.fromroom, door, door.fromroom.doorlist.doors.IndexOf(door));
        }
    }

    /// <summary>
    /// The doors that lead into targetRoom.
    /// </summary>
    public class TypeConverterDoorForDialog : TypeConverterDoor
    {
        /// <summary>
        /// Shared by every instance, so it must name the room being edited before the list is
        /// built, and it stays set afterwards.
        /// </summary>
        public static Room targetRoom;

        protected override IEnumerable<Door> Choices(ITypeDescriptorContext context)
        {
            // Unlike its base, this list has no None entry and holds only non-elevator doors whose
            // toroom is targetRoom.
            return MainForm.roomgraph.rooms.SelectMany(r => r.doorlist.doors).Where(d => !d.elevator && d.toroom == targetRoom);
        }
    }
}
