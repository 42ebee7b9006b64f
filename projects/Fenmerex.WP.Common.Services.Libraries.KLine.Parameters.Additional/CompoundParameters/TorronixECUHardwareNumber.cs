/*
 * Lays out a 26-byte hardware number block as named single-byte properties over one shared array,
 * which TorronixEcuHwNum exposes whole for bulk transfer. The block runs in fixed groups: five
 * TEA2Plus bytes, a module count byte, a module type byte, eight hardware part number bytes, three
 * hardware revision bytes and eight software part number bytes. Each accessor touches exactly one
 * index, so calls can come in any order and no field depends on another.
 */
namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters
{
    using ValueTuple = System.ValueTuple;

    /// <summary>
    /// Torronix ECU Hardware Number.
    /// </summary>
    public class TorronixECUHardwareNumber
    {
        /// <summary>
        /// Zero-filled 26-byte buffer. Indices 0 to 25 must all exist for the accessors to work.
        /// </summary>
        private byte[] torronixEcuHwNum = new byte[26];

        /// <summary>
        /// Gets or sets the torronix ecu hw num.
        /// </summary>
        public byte[] TorronixEcuHwNum
        {
            // Returns the live array, so bytes written into it show up in the named properties at
            // once.
            get { return this.torronixEcuHwNum; }
            // Accepts any array as is. A null array makes later accessor calls throw
            // NullReferenceException, and a shorter one makes them throw IndexOutOfRangeException.
            set { this.torronixEcuHwNum = value; }
        }

        /// <summary>
        /// TEA2Plus0 to TEA2Plus4 take indices 0 to 4 in order.
        /// </summary>
        public byte TEA2Plus0
        {
            get { return this.torronixEcuHwNum[0]; }
            set { this.torronixEcuHwNum[0] = value; }
        }

        public byte TEA2Plus1
        {
            get { return this.torronixEcuHwNum[1]; }
            set { this.torronixEcuHwNum[1] = value; }
        }

        public byte TEA2Plus2
        {
            get { return this.torronixEcuHwNum[2]; }
            set { this.torronixEcuHwNum[2] = value; }
        }

        public byte TEA2Plus3
        {
            get { return this.torronixEcuHwNum[3]; }
            set { this.torronixEcuHwNum[3] = value; }
        }

        public byte TEA2Plus4
        {
            get { return this.torronixEcuHwNum[4]; }
            set { this.torronixEcuHwNum[4] = value; }
        }

        /// <summary>
        /// Index 5. It is stored as given and has no link to how many bytes follow or to any other
        /// field.
        /// </summary>
        public byte NumberOfModules
        {
            get { return this.torronixEcuHwNum[5]; }
            set { this.torronixEcuHwNum[5] = value; }
        }

        /// <summary>
        /// Index 6, a single raw byte.
        /// </summary>
        public byte ModuleType
        {
            get { return this.torronixEcuHwNum[6]; }
            set { this.torronixEcuHwNum[6] = value; }
        }

        /// <summary>
        /// HwPartNumber0 to HwPartNumber7 take indices 7 to 14 in order.
        /// </summary>
        public byte HwPartNumber0
        {
            get { return this.torronixEcuHwNum[7]; }
            set { this.torronixEcuHwNum[7] = value; }
        }

        public byte HwPartNumber1
        {
            get { return this.torronixEcuHwNum[8]; }
            set { this.torronixEcuHwNum[8] = value; }
        }

        public byte HwPartNumber2
        {
            get { return this.torronixEcuHwNum[9]; }
            set { this.torronixEcuHwNum[9] = value; }
        }

        public byte HwPartNumber3
        {
            get { return this.torronixEcuHwNum[10]; }
            set { this.torronixEcuHwNum[10] = value; }
        }

        public byte HwPartNumber4
        {
            get { return this.torronixEcuHwNum[11]; }
            set { this.torronixEcuHwNum[11] = value; }
        }

        public byte HwPartNumber5
        {
            get { return this.torronixEcuHwNum[12]; }
            set { this.torronixEcuHwNum[12] = value; }
        }

        public byte HwPartNumber6
        {
            get { return this.torronixEcuHwNum[13]; }
            set { this.torronixEcuHwNum[13] = value; }
        }

        public byte HwPartNumber7
        {
            get { return this.torronixEcuHwNum[14]; }
            set { this.torronixEcuHwNum[14] = value; }
        }

        /// <summary>
        /// HWRevision0 to HWRevision2 take indices 15 to 17.
        /// </summary>
        public byte HWRevision0
        {
            get { return this.torronixEcuHwNum[15]; }
            set { this.torronixEcuHwNum[15] = value; }
        }

        public byte HWRevision1
        {
            get { return this.torronixEcuHwNum[16]; }
            set { this.torronixEcuHwNum[16] = value; }
        }

        public byte HWRevision2
        {
            get { return this.torronixEcuHwNum[17]; }
            set { this.torronixEcuHwNum[17] = value; }
        }

        /// <summary>
        /// SwPartNumber0 to SwPartNumber7 take indices 18 to 25, which run to the last byte of the
        /// block.
        /// </summary>
        public byte SwPartNumber0
        {
            get { return this.torronixEcuHwNum[18]; }
            set { this.torronixEcuHwNum[18] = value; }
        }

        public byte SwPartNumber1
        {
            get { return this.torronixEcuHwNum[19]; }
            set { this.torronixEcuHwNum[19] = value; }
        }

        public byte SwPartNumber2
        {
            get { return this.torronixEcuHwNum[20]; }
            set { this.torronixEcuHwNum[20] = value; }
        }

        public byte SwPartNumber3
        {
            get { return this.torronixEcuHwNum[21]; }
            set { this.torronixEcuHwNum[21] = value; }
        }

        public byte SwPartNumber4
        {
            get { return this.torronixEcuHwNum[22]; }
            set { this.torronixEcuHwNum[22] = value; }
        }

        public byte SwPartNumber5
        {
            get { return this.torronixEcuHwNum[23]; }
            set { this.torronixEcuHwNum[23] = value; }
        }

        public byte SwPartNumber6
        {
            get { return this.torronixEcuHwNum[24]; }
            set { this.torronixEcuHwNum[24] = value; }
        }

        public byte SwPartNumber7
        {
            get { return this.torronixEcuHwNum[25]; }
            set { this.torronixEcuHwNum[25] = value; }
        }
    }
}
