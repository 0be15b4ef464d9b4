/*
 * Wraps a byte limited to 0 through 15 so four-bit values can move implicitly to and from byte,
 * with all formatting handed to the underlying byte.
 */
using System;

namespace SuperMetroidAutoRepointTool {
    public struct Nibble : IFormattable {
        private readonly byte value;
        /// <summary>
        /// Initializes a new instance of the Nibble structure.
        /// </summary>
        /// <param name="value">Value ranging between 0 and 15.</param>
        public Nibble(byte value) {
            // Out-of-range values throw instead of being truncated, so 0x1F fails rather than
            // becoming 0x0F.
            if (value > 0x0F)
                throw new System.InvalidCastException("Max value of Nibble is 0x0F");
            this.value = (byte)(value & 0xF);
        }

        public byte Value { get { return this.value; } }

        /// <summary>
        /// Because the conversion is implicit, an assignment from an out-of-range byte throws at
        /// the assignment itself.
        /// </summary>
        public static implicit operator Nibble(byte s) {
            if (s > 0x0F)
                throw new System.InvalidCastException("Max value of Nibble is 0x0F");
            return new Nibble(s);
        }
        public static implicit operator byte(Nibble p) {
            return p.Value;
        }

        public override string ToString() {
            return value.ToString();
        }
        /// <summary>
        /// Format strings apply to the numeric value, so "X" turns 10 into "A".
        /// </summary>
        public string ToString(string format, IFormatProvider provider) {
            return value.ToString(format, provider);
        }
    }
}
