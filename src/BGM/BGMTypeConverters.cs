/*
 * Supplies property-grid converters for music data. Note bytes are shown and parsed by name
 * through two lookup tables built once when the type loads. Channel entry points are offered as
 * choices taken from the open music editor, and the optional variant puts a null choice ahead of
 * that same list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using SuperMetroidAutoRepointTool.Forms;

namespace SuperMetroidAutoRepointTool.BGM
{
    public enum SongInstructionType
    {
        Stop, Play, Set, Clear, Loop
    }

    /// <summary>
    /// Note bytes 80-C7 by name, C♮1 to B♮6 (A♯ for the black keys).
    /// </summary>
    public class TypeConverterNote : TypeConverter
    {
        private static readonly string[] names = { "C♮", "C♯", "D♮", "D♯", "E♮", "F♮", "F♯", "G♮", "G♯", "A♮", "A♯", "B♮" };

        /// <summary>
        /// Holds 72 entries, six octaves of twelve notes. For example, 0x93 is 19 past 0x80: 19 %
        /// 12 = 7 gives G♮ and 19 / 12 + 1 = 2 gives the octave, so the name is "G♮2".
        /// </summary>
        public static readonly Dictionary<byte, string> byteToNotes =
            Enumerable.Range(0x80, 0x48).ToDictionary(b => (byte)b, b => names[(b - 0x80) % 12] + ((b - 0x80) / 12 + 1));

        /// <summary>
        /// This is the reverse table used for parsing. Building it cannot hit a duplicate key,
        /// because each name-and-octave pair occurs once.
        /// </summary>
        public static readonly Dictionary<string, byte> notesToBytes = byteToNotes.ToDictionary(p => p.Value, p => p.Key);

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Only the listed note bytes count as valid values.
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(byteToNotes.Keys.ToList());
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is byte)
                return byteToNotes[(byte)value];
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A name not in the table makes the indexer throw KeyNotFoundException, so the text
            // must match exactly, including the ♮ or ♯ sign and the octave digit.
            if (value is string)
                return notesToBytes[(string)value];
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// An entry point of the channel data open in the music editor.
    /// </summary>
    public class TypeConverterChannelEntrypoint : TypeConverterChoice<ChannelEntryPoint>
    {
        protected override IEnumerable<ChannelEntryPoint> Choices(ITypeDescriptorContext context)
        {
            // First throws InvalidOperationException when no music editor is open; when several
            // are open, the earliest in OpenForms is used.
            return Application.OpenForms.OfType<MusicEditor>().First().ChannelEntryPoints;
        }
    }

    /// <summary>
    /// The same, or none (a song sheet's channel that does not play).
    /// </summary>
    public class TypeConverterOptionChannelEntrypoint : TypeConverterChannelEntrypoint
    {
        protected override IEnumerable<ChannelEntryPoint> Choices(ITypeDescriptorContext context)
        {
            // Puts null first, so "none" heads the list ahead of the editor's entry points.
            return new ChannelEntryPoint[] { null }.Concat(base.Choices(context));
        }
    }
}
