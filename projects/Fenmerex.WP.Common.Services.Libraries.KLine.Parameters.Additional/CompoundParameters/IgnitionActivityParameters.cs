/*
 * Keeps an 8-byte ignition activity record in one array. Indices 0 to 3 are four single bytes, and
 * indices 4 to 7 hold a 32-bit seconds value stored most significant byte first.
 * TimeOfChangeSeconds packs and unpacks that value.
 */
namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters
{
    using ValueTuple = System.ValueTuple;

    /// <summary>
    /// Ignition Activity Parameters.
    /// </summary>
    public class IgnitionActivityParameters
    {
        private byte[] ignitionActivity = new byte[8];

        public byte[] IgnitionActivity
        {
            get { return this.ignitionActivity; }
            set { this.ignitionActivity = value; }
        }

        /// <summary>
        /// S1On, S2On, S1Off and S2Off map to indices 0, 1, 2 and 3, in that order.
        /// </summary>
        public byte S1On
        {
            get { return this.ignitionActivity[0]; }
            set { this.ignitionActivity[0] = value; }
        }

        public byte S2On
        {
            get { return this.ignitionActivity[1]; }
            set { this.ignitionActivity[1] = value; }
        }

        public byte S1Off
        {
            get { return this.ignitionActivity[2]; }
            set { this.ignitionActivity[2] = value; }
        }

        public byte S2Off
        {
            get { return this.ignitionActivity[3]; }
            set { this.ignitionActivity[3] = value; }
        }

        /// <summary>
        /// Gets or sets the time of change in seconds.
        /// </summary>
        public uint TimeOfChangeSeconds
        {
            // Rebuilds the value most significant byte first. For example, bytes 00 01 02 03 give
            // 0x00010203, which is 66051.
            get
            {
                var value = ((uint)this.ignitionActivity[4] << 24);
                value += ((uint)this.ignitionActivity[5] << 16);
                value += ((uint)this.ignitionActivity[6] << 8);
                value += this.ignitionActivity[7];
                return value;
            }

            // Splits the value in the same order, so setting 66051 writes 00, 01, 02, 03 and a
            // later read returns 66051 again.
            set
            {
                this.ignitionActivity[4] = (byte)((value & 0xFF000000) >> 24);
                this.ignitionActivity[5] = (byte)((value & 0x00FF0000) >> 16);
                this.ignitionActivity[6] = (byte)((value & 0x0000FF00) >> 8);
                this.ignitionActivity[7] = (byte)(value & 0x000000FF);
            }
        }

        /// <summary>
        /// Plain auto-property. It is not stored in the array and is not updated when
        /// TimeOfChangeSeconds changes.
        /// </summary>
        public string TimeOfChange { get; set; }
    }
}
