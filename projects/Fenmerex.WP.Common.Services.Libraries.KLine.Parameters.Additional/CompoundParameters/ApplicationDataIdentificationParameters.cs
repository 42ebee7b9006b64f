namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters
{
    using ValueTuple = System.ValueTuple;

    /// <summary>
    /// Kline Application Data Identification Parameters.
    /// </summary>
    public class ApplicationDataIdentificationParameters
    {
        /// <summary>
        /// Eight-byte record: byte 0 is the identifier and bytes 1 to 7 are single characters, each
        /// exposed by its own accessor.
        /// </summary>
        private byte[] appDataIdParameters = new byte[8];

        /// <summary>
        /// Gets or sets the app data id parameters
        /// </summary>
        public byte[] AppDataIdParameters
        {
            get { return this.appDataIdParameters; }
            // The array is stored as given, with no copy and no length check. A shorter array
            // makes the higher accessors throw IndexOutOfRangeException, and null makes them all
            // throw.
            set { this.appDataIdParameters = value; }
        }

        /// <summary>
        /// Gets or sets the application data id.
        /// </summary>
        public byte AppDataId
        {
            // Offset 0. Each accessor below reads or writes one fixed position, so the order of
            // bytes in the buffer is the record layout.
            get { return this.appDataIdParameters[0]; }
            set { this.appDataIdParameters[0] = value; }
        }

        /// <summary>
        /// Gets or sets the ASCII string 0.
        /// </summary>
        public byte AsciiString0
        {
            // Offsets 1 to 7 follow in order: AsciiString0 is byte 1 and AsciiString6 is byte 7.
            get { return this.appDataIdParameters[1]; }
            set { this.appDataIdParameters[1] = value; }
        }

        /// <summary>
        /// Gets or sets the ASCII string 1.
        /// </summary>
        public byte AsciiString1
        {
            get { return this.appDataIdParameters[2]; }
            set { this.appDataIdParameters[2] = value; }
        }

        /// <summary>
        /// Gets or sets the ASCII string 2.
        /// </summary>
        public byte AsciiString2
        {
            get { return this.appDataIdParameters[3]; }
            set { this.appDataIdParameters[3] = value; }
        }

        /// <summary>
        /// Gets or sets the ASCII string 3.
        /// </summary>
        public byte AsciiString3
        {
            get { return this.appDataIdParameters[4]; }
            set { this.appDataIdParameters[4] = value; }
        }

        /// <summary>
        /// Gets or sets the ASCII string 4.
        /// </summary>
        public byte AsciiString4
        {
            get { return this.appDataIdParameters[5]; }
            set { this.appDataIdParameters[5] = value; }
        }

        /// <summary>
        /// Gets or sets the ASCII string 5.
        /// </summary>
        public byte AsciiString5
        {
            get { return this.appDataIdParameters[6]; }
            set { this.appDataIdParameters[6] = value; }
        }

        /// <summary>
        /// Gets or sets the ASCII string 6.
        /// </summary>
        public byte AsciiString6
        {
            get { return this.appDataIdParameters[7]; }
            set { this.appDataIdParameters[7] = value; }
        }
    }

}
