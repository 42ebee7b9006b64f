/*
 * Stores three band limit bytes in one array, readable whole through RevBandLimits or one at a
 * time by name.
 */
namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters
{
    using ValueTuple = System.ValueTuple;

    /// <summary>
    /// Rev Band Limit Parameters
    /// </summary>
    public class RevBandLimitParameters
    {
        private byte[] revBandLimits = new byte[3];

        public byte[] RevBandLimits
        {
            get { return this.revBandLimits; }
            set { this.revBandLimits = value; }
        }

        /// <summary>
        /// Indices run LowPowerBand 0, EconomyBand 1, PoorEconomy 2. Nothing checks their order or
        /// that the array still has three bytes.
        /// </summary>
        public byte LowPowerBand
        {
            get { return this.revBandLimits[0]; }
            set { this.revBandLimits[0] = value; }
        }

        public byte EconomyBand
        {
            get { return this.revBandLimits[1]; }
            set { this.revBandLimits[1] = value; }
        }

        public byte PoorEconomy
        {
            get { return this.revBandLimits[2]; }
            set { this.revBandLimits[2] = value; }
        }
    }
}
