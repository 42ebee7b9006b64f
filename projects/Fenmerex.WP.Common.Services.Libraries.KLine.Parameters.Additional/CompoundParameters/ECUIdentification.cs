/*
 * Maps a 16-byte ECU identification block onto named single-byte properties. Each property reads
 * or writes a fixed index of one shared array, which EcuIdentification exposes whole. Values pass
 * through as raw bytes; no field is decoded, validated or combined into a larger number here.
 */
namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters
{
    using ValueTuple = System.ValueTuple;

    /// <summary>
    /// ECU Identification Parameters
    /// </summary>
    public class ECUIdentification
    {
        /// <summary>
        /// Zero-filled 16-byte buffer. The accessors use indices 0 to 15, so the array must be at
        /// least that long.
        /// </summary>
        private byte[] ecuIdentification = new byte[16];

        /// <summary>
        /// The getter hands out the live array, and the setter swaps it without a length check. A
        /// null or shorter array therefore makes later accessor calls throw.
        /// </summary>
        public byte[] EcuIdentification
        {
            get { return this.ecuIdentification; }
            set { this.ecuIdentification = value; }
        }

        /// <summary>
        /// Indices 0 to 4 hold the five MBSachnummer bytes in order.
        /// </summary>
        public byte MBSachnummer0
        {
            get { return this.ecuIdentification[0]; }
            set { this.ecuIdentification[0] = value; }
        }

        public byte MBSachnummer1
        {
            get { return this.ecuIdentification[1]; }
            set { this.ecuIdentification[1] = value; }
        }

        public byte MBSachnummer2
        {
            get { return this.ecuIdentification[2]; }
            set { this.ecuIdentification[2] = value; }
        }

        public byte MBSachnummer3
        {
            get { return this.ecuIdentification[3]; }
            set { this.ecuIdentification[3] = value; }
        }

        public byte MBSachnummer4
        {
            get { return this.ecuIdentification[4]; }
            set { this.ecuIdentification[4] = value; }
        }

        /// <summary>
        /// Indices 5 to 8 store week and year pairs, hardware first and then software, as one byte
        /// each. Nothing checks whether a week or year value is in range.
        /// </summary>
        public byte HardwareReleaseWeek
        {
            get { return this.ecuIdentification[5]; }
            set { this.ecuIdentification[5] = value; }
        }

        public byte HardwareReleaseYear
        {
            get { return this.ecuIdentification[6]; }
            set { this.ecuIdentification[6] = value; }
        }

        public byte SoftwareReleaseWeek
        {
            get { return this.ecuIdentification[7]; }
            set { this.ecuIdentification[7] = value; }
        }

        public byte SoftwareReleaseYear
        {
            get { return this.ecuIdentification[8]; }
            set { this.ecuIdentification[8] = value; }
        }

        /// <summary>
        /// Index 9 is a single supplier byte.
        /// </summary>
        public byte SupplierId
        {
            get { return this.ecuIdentification[9]; }
            set { this.ecuIdentification[9] = value; }
        }

        /// <summary>
        /// Indices 10 to 12 hold DiagnosticId0 to DiagnosticId2 in order.
        /// </summary>
        public byte DiagnosticId0
        {
            get { return this.ecuIdentification[10]; }
            set { this.ecuIdentification[10] = value; }
        }

        public byte DiagnosticId1
        {
            get { return this.ecuIdentification[11]; }
            set { this.ecuIdentification[11] = value; }
        }

        public byte DiagnosticId2
        {
            get { return this.ecuIdentification[12]; }
            set { this.ecuIdentification[12] = value; }
        }

        /// <summary>
        /// Indices 13 to 15 hold the manufacturing date as three separate bytes; they are never
        /// assembled into a date value.
        /// </summary>
        public byte ManufacturingDate0
        {
            get { return this.ecuIdentification[13]; }
            set { this.ecuIdentification[13] = value; }
        }

        public byte ManufacturingDate1
        {
            get { return this.ecuIdentification[14]; }
            set { this.ecuIdentification[14] = value; }
        }

        public byte ManufacturingDate2
        {
            get { return this.ecuIdentification[15]; }
            set { this.ecuIdentification[15] = value; }
        }

    }
}
