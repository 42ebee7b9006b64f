namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters
{
    using ValueTuple = System.ValueTuple;

    /// <summary>
    /// Kline Speed Mean Filter Parameters.
    /// </summary>
    public class SpeedMeanFilterParameters
    {
        /// <summary>
        /// Sixteen-byte record of eight pairs. Range N has its limit at offset 2(N-1) and its angle
        /// at offset 2(N-1)+1.
        /// </summary>
        private byte[] smfp = new byte[16];

        /// <summary>
        /// Gets or sets the smfp
        /// </summary>
        public byte[] SMFP
        {
            get { return this.smfp; }
            // The array is kept as given, with no copy or length check. An array shorter than 16
            // bytes makes the higher ranges throw IndexOutOfRangeException.
            set { this.smfp = value; }
        }

        /// <summary>
        /// Gets or sets the Limit Range 1
        /// </summary>
        public byte LimitRange1
        {
            // Offset 0 holds the range 1 limit and offset 1 holds the range 1 angle.
            get { return this.smfp[0]; }
            set { this.smfp[0] = value; }
        }

        /// <summary>
        /// Gets or sets the AveAngle Range 1
        /// </summary>
        public byte AveAngleRange1
        {
            get { return this.smfp[1]; }
            set { this.smfp[1] = value; }
        }

        /// <summary>
        /// Gets or sets the Limit Range 2
        /// </summary>
        public byte LimitRange2
        {
            get { return this.smfp[2]; }
            set { this.smfp[2] = value; }
        }

        /// <summary>
        /// Gets or sets the AveAngle Range 2
        /// </summary>
        public byte AveAngleRange2
        {
            get { return this.smfp[3]; }
            set { this.smfp[3] = value; }
        }

        /// <summary>
        /// Gets or sets the Limit Range 3
        /// </summary>
        public byte LimitRange3
        {
            get { return this.smfp[4]; }
            set { this.smfp[4] = value; }
        }

        /// <summary>
        /// Gets or sets the AveAngle Range 3
        /// </summary>
        public byte AveAngleRange3
        {
            get { return this.smfp[5]; }
            set { this.smfp[5] = value; }
        }

        /// <summary>
        /// Gets or sets the Limit Range 4
        /// </summary>
        public byte LimitRange4
        {
            // Range 4 starts at offset 2 × 3 = 6, so its angle is at offset 7.
            get { return this.smfp[6]; }
            set { this.smfp[6] = value; }
        }

        /// <summary>
        /// Gets or sets the AveAngle Range 4
        /// </summary>
        public byte AveAngleRange4
        {
            get { return this.smfp[7]; }
            set { this.smfp[7] = value; }
        }

        /// <summary>
        /// Gets or sets the Limit Range 5
        /// </summary>
        public byte LimitRange5
        {
            get { return this.smfp[8]; }
            set { this.smfp[8] = value; }
        }

        /// <summary>
        /// Gets or sets the AveAngle Range 5
        /// </summary>
        public byte AveAngleRange5
        {
            get { return this.smfp[9]; }
            set { this.smfp[9] = value; }
        }

        /// <summary>
        /// Gets or sets the Limit Range 6
        /// </summary>
        public byte LimitRange6
        {
            get { return this.smfp[10]; }
            set { this.smfp[10] = value; }
        }

        /// <summary>
        /// Gets or sets the AveAngle Range 6
        /// </summary>
        public byte AveAngleRange6
        {
            get { return this.smfp[11]; }
            set { this.smfp[11] = value; }
        }

        /// <summary>
        /// Gets or sets the Limit Range 7
        /// </summary>
        public byte LimitRange7
        {
            get { return this.smfp[12]; }
            set { this.smfp[12] = value; }
        }

        /// <summary>
        /// Gets or sets the AveAngle Range 7
        /// </summary>
        public byte AveAngleRange7
        {
            get { return this.smfp[13]; }
            set { this.smfp[13] = value; }
        }

        /// <summary>
        /// Gets or sets the Limit Range 8
        /// </summary>
        public byte LimitRange8
        {
            // Range 8 starts at offset 2 × 7 = 14, so its angle is at offset 15, the last byte.
            get { return this.smfp[14]; }
            set { this.smfp[14] = value; }
        }

        /// <summary>
        /// Gets or sets the AveAngle Range 8
        /// </summary>
        public byte AveAngleRange8
        {
            get { return this.smfp[15]; }
            set { this.smfp[15] = value; }
        }
    }
}
