namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters
{
    using ValueTuple = System.ValueTuple;

    /// <summary>
    /// Kline System Name Parameters.
    /// </summary>
    public class SystemNameParameters
    {
        /// <summary>
        /// Eight-byte name record. SystemNameN is byte N, so the name is exactly eight positions
        /// with no terminator byte.
        /// </summary>
        private byte[] systemNameParametersId = new byte[8];

        /// <summary>
        /// Gets or sets the system name parameters id
        /// </summary>
        public byte[] SystemNameParametersId
        {
            get { return this.systemNameParametersId; }
            // The array is stored as given. A shorter array makes the later name accessors throw
            // IndexOutOfRangeException.
            set { this.systemNameParametersId = value; }
        }

        /// <summary>
        /// Gets or sets the name 0.
        /// </summary>
        public byte SystemName0
        {
            // Each accessor works on one raw byte. Encoding and padding are left to the caller.
            get { return this.systemNameParametersId[0]; }
            set { this.systemNameParametersId[0] = value; }
        }

        /// <summary>
        /// Gets or sets the name 1.
        /// </summary>
        public byte SystemName1
        {
            get { return this.systemNameParametersId[1]; }
            set { this.systemNameParametersId[1] = value; }
        }

        /// <summary>
        /// Gets or sets the name 2.
        /// </summary>
        public byte SystemName2
        {
            get { return this.systemNameParametersId[2]; }
            set { this.systemNameParametersId[2] = value; }
        }

        /// <summary>
        /// Gets or sets the name 3.
        /// </summary>
        public byte SystemName3
        {
            get { return this.systemNameParametersId[3]; }
            set { this.systemNameParametersId[3] = value; }
        }

        /// <summary>
        /// Gets or sets the name 4.
        /// </summary>
        public byte SystemName4
        {
            get { return this.systemNameParametersId[4]; }
            set { this.systemNameParametersId[4] = value; }
        }

        /// <summary>
        /// Gets or sets the name 5.
        /// </summary>
        public byte SystemName5
        {
            get { return this.systemNameParametersId[5]; }
            set { this.systemNameParametersId[5] = value; }
        }

        /// <summary>
        /// Gets or sets the name 6.
        /// </summary>
        public byte SystemName6
        {
            get { return this.systemNameParametersId[6]; }
            set { this.systemNameParametersId[6] = value; }
        }

        /// <summary>
        /// Gets or sets the name 7.
        /// </summary>
        public byte SystemName7
        {
            get { return this.systemNameParametersId[7]; }
            set { this.systemNameParametersId[7] = value; }
        }
    }
}
