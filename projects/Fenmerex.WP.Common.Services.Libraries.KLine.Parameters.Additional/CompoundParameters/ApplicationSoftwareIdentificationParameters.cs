/*
 * Holds a 14-byte software identification block in one array and exposes each byte as a named
 * property. Callers can fill or read the whole block at once through AppSwIdParameters, or one
 * byte at a time through the named accessors. Each accessor reads or writes one fixed index of
 * that same array, so a change made one way is seen the other way.
 */
namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters
{
    using ValueTuple = System.ValueTuple;

    /// <summary>
    /// Kline Vehicle Software Identification.
    /// </summary>
    public class ApplicationSoftwareIdentificationParameters
    {
        /// <summary>
        /// Starts zero-filled at 14 bytes. The accessors index 0 to 13 and assume the array is at
        /// least that long.
        /// </summary>
        private byte[] appSwIdParameters = new byte[14];

        /// <summary>
        /// Gets or sets the app sw id parameters
        /// </summary>
        public byte[] AppSwIdParameters
        {
            // Returns the backing array itself, not a copy, so writes into the returned array
            // change what the byte accessors read.
            get { return this.appSwIdParameters; }
            // Replaces the array outright with no length check. A null array makes the byte
            // accessors throw NullReferenceException, and a shorter one makes them throw
            // IndexOutOfRangeException.
            set { this.appSwIdParameters = value; }
        }

        /// <summary>
        /// Gets or sets the number of modules.
        /// </summary>
        public byte NoOfModules
        {
            get { return this.appSwIdParameters[0]; }
            set { this.appSwIdParameters[0] = value; }
        }

        /// <summary>
        /// Bytes 1 to 12 hold the twelve SwIdString positions in order, from SwIdString0 at index 1
        /// through SwIdString11 at index 12. Each is a raw byte with no character conversion.
        /// </summary>
        public byte SwIdString0
        {
            get { return this.appSwIdParameters[1]; }
            set { this.appSwIdParameters[1] = value; }
        }

        public byte SwIdString1
        {
            get { return this.appSwIdParameters[2]; }
            set { this.appSwIdParameters[2] = value; }
        }

        public byte SwIdString2
        {
            get { return this.appSwIdParameters[3]; }
            set { this.appSwIdParameters[3] = value; }
        }

        public byte SwIdString3
        {
            get { return this.appSwIdParameters[4]; }
            set { this.appSwIdParameters[4] = value; }
        }

        public byte SwIdString4
        {
            get { return this.appSwIdParameters[5]; }
            set { this.appSwIdParameters[5] = value; }
        }

        public byte SwIdString5
        {
            get { return this.appSwIdParameters[6]; }
            set { this.appSwIdParameters[6] = value; }
        }

        public byte SwIdString6
        {
            get { return this.appSwIdParameters[7]; }
            set { this.appSwIdParameters[7] = value; }
        }

        public byte SwIdString7
        {
            get { return this.appSwIdParameters[8]; }
            set { this.appSwIdParameters[8] = value; }
        }

        public byte SwIdString8
        {
            get { return this.appSwIdParameters[9]; }
            set { this.appSwIdParameters[9] = value; }
        }

        public byte SwIdString9
        {
            get { return this.appSwIdParameters[10]; }
            set { this.appSwIdParameters[10] = value; }
        }

        public byte SwIdString10
        {
            get { return this.appSwIdParameters[11]; }
            set { this.appSwIdParameters[11] = value; }
        }

        public byte SwIdString11
        {
            get { return this.appSwIdParameters[12]; }
            set { this.appSwIdParameters[12] = value; }
        }

        /// <summary>
        /// The last byte, index 13. Nothing in this class writes it, so it keeps whatever the array
        /// last received, which is zero on a fresh instance.
        /// </summary>
        public byte NullTerminator
        {
            get { return this.appSwIdParameters[13]; }
            set { this.appSwIdParameters[13] = value; }
        }
    }
}
