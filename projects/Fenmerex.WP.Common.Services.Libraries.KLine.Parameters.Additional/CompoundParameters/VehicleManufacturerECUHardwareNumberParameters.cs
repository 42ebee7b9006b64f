/*
 * Lays out a 26-byte ECU hardware number block as named single-byte properties over one shared
 * array, which VehicleMECUHNParameters exposes whole. The groups are five Vmecuhn bytes, a module
 * number byte, a module type byte, eight hardware part number bytes, three hardware revision bytes
 * and eight hardware serial number bytes. Offsets 0 to 17 match TorronixECUHardwareNumber; only
 * the last eight bytes differ in meaning. Each accessor touches one index, so calls can come in
 * any order.
 */
namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters
{
    using ValueTuple = System.ValueTuple;

    /// <summary>
    /// Vehicle Manufacturer ECU Hardware Number.
    /// </summary>
    public class VehicleManufacturerECUHardwareNumberParameters
    {
        /// <summary>
        /// Zero-filled 26-byte buffer indexed 0 to 25.
        /// </summary>
        private byte[] vehicleMECUHNParameters = new byte[26];

        /// <summary>
        /// Gets or sets the vehicle mecuhn parameters.
        /// </summary>
        public byte[] VehicleMECUHNParameters
        {
            // Returns the live array rather than a copy, so edits to it are seen by every named
            // property.
            get { return this.vehicleMECUHNParameters; }
            // Takes the new array without a length check. A null or shorter array makes later
            // accessor calls throw.
            set { this.vehicleMECUHNParameters = value; }
        }

        /// <summary>
        /// Vmecuhn0 to Vmecuhn4 take indices 0 to 4 in order.
        /// </summary>
        public byte Vmecuhn0
        {
            get { return this.vehicleMECUHNParameters[0]; }
            set { this.vehicleMECUHNParameters[0] = value; }
        }

        public byte Vmecuhn1
        {
            get { return this.vehicleMECUHNParameters[1]; }
            set { this.vehicleMECUHNParameters[1] = value; }
        }

        public byte Vmecuhn2
        {
            get { return this.vehicleMECUHNParameters[2]; }
            set { this.vehicleMECUHNParameters[2] = value; }
        }

        public byte Vmecuhn3
        {
            get { return this.vehicleMECUHNParameters[3]; }
            set { this.vehicleMECUHNParameters[3] = value; }
        }

        public byte Vmecuhn4
        {
            get { return this.vehicleMECUHNParameters[4]; }
            set { this.vehicleMECUHNParameters[4] = value; }
        }

        /// <summary>
        /// Index 5, stored as given; nothing ties it to the other fields.
        /// </summary>
        public byte ModuleNumber
        {
            get { return this.vehicleMECUHNParameters[5]; }
            set { this.vehicleMECUHNParameters[5] = value; }
        }

        /// <summary>
        /// Index 6, a single raw byte.
        /// </summary>
        public byte ModuleType
        {
            get { return this.vehicleMECUHNParameters[6]; }
            set { this.vehicleMECUHNParameters[6] = value; }
        }

        /// <summary>
        /// HwPartNumber0 to HwPartNumber7 take indices 7 to 14 in order.
        /// </summary>
        public byte HwPartNumber0
        {
            get { return this.vehicleMECUHNParameters[7]; }
            set { this.vehicleMECUHNParameters[7] = value; }
        }

        public byte HwPartNumber1
        {
            get { return this.vehicleMECUHNParameters[8]; }
            set { this.vehicleMECUHNParameters[8] = value; }
        }

        public byte HwPartNumber2
        {
            get { return this.vehicleMECUHNParameters[9]; }
            set { this.vehicleMECUHNParameters[9] = value; }
        }

        public byte HwPartNumber3
        {
            get { return this.vehicleMECUHNParameters[10]; }
            set { this.vehicleMECUHNParameters[10] = value; }
        }

        public byte HwPartNumber4
        {
            get { return this.vehicleMECUHNParameters[11]; }
            set { this.vehicleMECUHNParameters[11] = value; }
        }

        public byte HwPartNumber5
        {
            get { return this.vehicleMECUHNParameters[12]; }
            set { this.vehicleMECUHNParameters[12] = value; }
        }

        public byte HwPartNumber6
        {
            get { return this.vehicleMECUHNParameters[13]; }
            set { this.vehicleMECUHNParameters[13] = value; }
        }

        public byte HwPartNumber7
        {
            get { return this.vehicleMECUHNParameters[14]; }
            set { this.vehicleMECUHNParameters[14] = value; }
        }

        /// <summary>
        /// HwRevision0 to HwRevision2 take indices 15 to 17.
        /// </summary>
        public byte HwRevision0
        {
            get { return this.vehicleMECUHNParameters[15]; }
            set { this.vehicleMECUHNParameters[15] = value; }
        }

        public byte HwRevision1
        {
            get { return this.vehicleMECUHNParameters[16]; }
            set { this.vehicleMECUHNParameters[16] = value; }
        }

        public byte HwRevision2
        {
            get { return this.vehicleMECUHNParameters[17]; }
            set { this.vehicleMECUHNParameters[17] = value; }
        }

        /// <summary>
        /// HwSerialNumber0 to HwSerialNumber7 take the last eight bytes, indices 18 to 25.
        /// TorronixECUHardwareNumber uses these same positions for its software part number bytes.
        /// </summary>
        public byte HwSerialNumber0
        {
            get { return this.vehicleMECUHNParameters[18]; }
            set { this.vehicleMECUHNParameters[18] = value; }
        }

        public byte HwSerialNumber1
        {
            get { return this.vehicleMECUHNParameters[19]; }
            set { this.vehicleMECUHNParameters[19] = value; }
        }

        public byte HwSerialNumber2
        {
            get { return this.vehicleMECUHNParameters[20]; }
            set { this.vehicleMECUHNParameters[20] = value; }
        }

        public byte HwSerialNumber3
        {
            get { return this.vehicleMECUHNParameters[21]; }
            set { this.vehicleMECUHNParameters[21] = value; }
        }

        public byte HwSerialNumber4
        {
            get { return this.vehicleMECUHNParameters[22]; }
            set { this.vehicleMECUHNParameters[22] = value; }
        }

        public byte HwSerialNumber5
        {
            get { return this.vehicleMECUHNParameters[23]; }
            set { this.vehicleMECUHNParameters[23] = value; }
        }

        public byte HwSerialNumber6
        {
            get { return this.vehicleMECUHNParameters[24]; }
            set { this.vehicleMECUHNParameters[24] = value; }
        }

        public byte HwSerialNumber7
        {
            get { return this.vehicleMECUHNParameters[25]; }
            set { this.vehicleMECUHNParameters[25] = value; }
        }
    }
}
