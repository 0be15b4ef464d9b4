/*
 * Stores one colour as a 15-bit value with five bits per channel, starting at the low bits. It
 * converts that value to a 24-bit TPL triple or to a drawing colour.
 */
namespace SuperMetroidAutoRepointTool.GFX
{
    /// <summary>
    /// One SNES colour: 15-bit BGR in the ROM, 24-bit RGB in a TPL file.
    /// </summary>
    public class Color
    {
        private readonly ushort raw;

        public Color(uint value, bool isTPL)
        {
            // Each 8-bit channel keeps its top five bits, so white 0xFFFFFF becomes 0x7FFF.
            if (isTPL)
                raw = (ushort)(((value & 0xFF) >> 3) | (((value >> 8) & 0xFF) >> 3 << 5) | (((value >> 16) & 0xFF) >> 3 << 10));
            else
                raw = (ushort)(value & 0x7FFF);
        }

        public ushort GetRaw()
        {
            return raw;
        }

        public uint GetTPL()
        {
            // Shifting left by three leaves each channel's low bits zero, so 0x7FFF gives back
            // 0xF8F8F8 rather than 0xFFFFFF.
            return (uint)((raw & 0x1F) << 3 | ((raw >> 5) & 0x1F) << 11 | ((raw >> 10) & 0x1F) << 19);
        }

        public System.Drawing.Color GetSystemColor()
        {
            return System.Drawing.Color.FromArgb((raw & 0x1F) << 3, ((raw >> 5) & 0x1F) << 3, ((raw >> 10) & 0x1F) << 3);
        }

        public override bool Equals(object o)
        {
            return o is Color && ((Color)o).raw == raw;
        }

        public override int GetHashCode()
        {
            return raw;
        }
    }
}
