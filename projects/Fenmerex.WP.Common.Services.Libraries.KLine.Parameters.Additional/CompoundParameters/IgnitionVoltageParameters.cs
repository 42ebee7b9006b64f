/*
 * Holds two separate 2-byte arrays: one for the off and on voltage bytes, and one for the upper
 * and lower limits. Each array is exposed whole and byte by byte, and the two are independent of
 * each other.
 */
namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters
{
    using ValueTuple = System.ValueTuple;

    /// <summary>
    /// Ignition Voltage Parameters.
    /// </summary>
    public class IgnitionVoltageParameters
    {
        private byte[] ignitionVoltage = new byte[2];

        private byte[] ignitionLimit = new byte[2];

        /// <summary>
        /// Gets or sets the ignition voltage.
        /// </summary>
        public byte[] IgnitionVoltage
        {
            get { return this.ignitionVoltage; }
            set { this.ignitionVoltage = value; }
        }

        /// <summary>
        /// Index 0 is the off voltage and index 1 the on voltage, stored as raw bytes with no
        /// scaling.
        /// </summary>
        public byte IgnitionOffVoltage
        {
            get { return this.ignitionVoltage[0]; }
            set { this.ignitionVoltage[0] = value; }
        }

        public byte IgnitionOnVoltage
        {
            get { return this.ignitionVoltage[1]; }
            set { this.ignitionVoltage[1] = value; }
        }

        /// <summary>
        /// Gets or sets the ignition limit.
        /// </summary>
        public byte[] IgnitionLimit
        {
            get { return this.ignitionLimit; }
            set { this.ignitionLimit = value; }
        }

        /// <summary>
        /// The upper limit comes first at index 0 and the lower at index 1. Nothing here checks
        /// that the upper limit is at least the lower one.
        /// </summary>
        public byte UpperLimit
        {
            get { return this.ignitionLimit[0]; }
            set { this.ignitionLimit[0] = value; }
        }

        public byte LowerLimit
        {
            get { return this.ignitionLimit[1]; }
            set { this.ignitionLimit[1] = value; }
        }
    }
}
