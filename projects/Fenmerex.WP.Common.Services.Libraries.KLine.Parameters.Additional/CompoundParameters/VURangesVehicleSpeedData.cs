namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters
{
    using ValueTuple = System.ValueTuple;

    /// <summary>
    /// VU Ranges Vehicle Speed Data Parameters.
    /// </summary>
    public class VURangesVehicleSpeedData
    {
        /// <summary>
        /// Fifteen one-byte speed ranges. RangeN is at index N - 1.
        /// </summary>
        private byte[] vrvsd = new byte[15];

        /// <summary>
        /// Gets or sets the VRVSD
        /// </summary>
        public byte[] VRVSD
        {
            get { return this.vrvsd; }
            // Stored without a copy or length check. An array shorter than 15 makes the higher
            // ranges throw IndexOutOfRangeException.
            set { this.vrvsd = value; }
        }

        /// <summary>
        /// Gets or sets the Range 1
        /// </summary>
        public byte Range1
        {
            // Range1 is index 0 and Range15 is index 14.
            get { return this.vrvsd[0]; }
            set { this.vrvsd[0] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 2
        /// </summary>
        public byte Range2
        {
            get { return this.vrvsd[1]; }
            set { this.vrvsd[1] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 3
        /// </summary>
        public byte Range3
        {
            get { return this.vrvsd[2]; }
            set { this.vrvsd[2] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 4
        /// </summary>
        public byte Range4
        {
            get { return this.vrvsd[3]; }
            set { this.vrvsd[3] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 5
        /// </summary>
        public byte Range5
        {
            get { return this.vrvsd[4]; }
            set { this.vrvsd[4] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 6
        /// </summary>
        public byte Range6
        {
            get { return this.vrvsd[5]; }
            set { this.vrvsd[5] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 7
        /// </summary>
        public byte Range7
        {
            get { return this.vrvsd[6]; }
            set { this.vrvsd[6] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 8
        /// </summary>
        public byte Range8
        {
            get { return this.vrvsd[7]; }
            set { this.vrvsd[7] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 9
        /// </summary>
        public byte Range9
        {
            get { return this.vrvsd[8]; }
            set { this.vrvsd[8] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 10
        /// </summary>
        public byte Range10
        {
            get { return this.vrvsd[9]; }
            set { this.vrvsd[9] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 11
        /// </summary>
        public byte Range11
        {
            get { return this.vrvsd[10]; }
            set { this.vrvsd[10] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 12
        /// </summary>
        public byte Range12
        {
            get { return this.vrvsd[11]; }
            set { this.vrvsd[11] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 13
        /// </summary>
        public byte Range13
        {
            get { return this.vrvsd[12]; }
            set { this.vrvsd[12] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 14
        /// </summary>
        public byte Range14
        {
            get { return this.vrvsd[13]; }
            set { this.vrvsd[13] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 15
        /// </summary>
        public byte Range15
        {
            get { return this.vrvsd[14]; }
            set { this.vrvsd[14] = value; }
        }
    }
}
