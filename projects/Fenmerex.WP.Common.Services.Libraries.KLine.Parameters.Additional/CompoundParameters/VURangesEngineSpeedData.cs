namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters
{
    using ValueTuple = System.ValueTuple;

    /// <summary>
    /// VU Ranges Engine Speed Data Parameters.
    /// </summary>
    public class VURangesEngineSpeedData
    {
        /// <summary>
        /// Fifteen ranges like the vehicle-speed record, but each entry is a ushort, from 0 to
        /// 65535. The wire byte order is not handled here.
        /// </summary>
        private ushort[] vresd = new ushort[15];

        /// <summary>
        /// Gets or sets the VRESD
        /// </summary>
        public ushort[] VRESD
        {
            get { return this.vresd; }
            // Stored without a copy or length check. A shorter array makes the higher ranges throw
            // IndexOutOfRangeException.
            set { this.vresd = value; }
        }

        /// <summary>
        /// Gets or sets the Range 1
        /// </summary>
        public ushort Range1
        {
            // Range1 is index 0 and Range15 is index 14.
            get { return this.vresd[0]; }
            set { this.vresd[0] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 2
        /// </summary>
        public ushort Range2
        {
            get { return this.vresd[1]; }
            set { this.vresd[1] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 3
        /// </summary>
        public ushort Range3
        {
            get { return this.vresd[2]; }
            set { this.vresd[2] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 4
        /// </summary>
        public ushort Range4
        {
            get { return this.vresd[3]; }
            set { this.vresd[3] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 5
        /// </summary>
        public ushort Range5
        {
            get { return this.vresd[4]; }
            set { this.vresd[4] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 6
        /// </summary>
        public ushort Range6
        {
            get { return this.vresd[5]; }
            set { this.vresd[5] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 7
        /// </summary>
        public ushort Range7
        {
            get { return this.vresd[6]; }
            set { this.vresd[6] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 8
        /// </summary>
        public ushort Range8
        {
            get { return this.vresd[7]; }
            set { this.vresd[7] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 9
        /// </summary>
        public ushort Range9
        {
            get { return this.vresd[8]; }
            set { this.vresd[8] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 10
        /// </summary>
        public ushort Range10
        {
            get { return this.vresd[9]; }
            set { this.vresd[9] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 11
        /// </summary>
        public ushort Range11
        {
            get { return this.vresd[10]; }
            set { this.vresd[10] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 12
        /// </summary>
        public ushort Range12
        {
            get { return this.vresd[11]; }
            set { this.vresd[11] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 13
        /// </summary>
        public ushort Range13
        {
            get { return this.vresd[12]; }
            set { this.vresd[12] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 14
        /// </summary>
        public ushort Range14
        {
            get { return this.vresd[13]; }
            set { this.vresd[13] = value; }
        }

        /// <summary>
        /// Gets or sets the Range 15
        /// </summary>
        public ushort Range15
        {
            get { return this.vresd[14]; }
            set { this.vresd[14] = value; }
        }
    }
}
