namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters
{
    using ValueTuple = System.ValueTuple;

    /// <summary>
    /// Warning Expiry Date Parameters.
    /// </summary>
    public class WarningExpiryDateParameters
    {
        /// <summary>
        /// Five bytes, one per item, in the order calibration, driver, workshop, company, control.
        /// </summary>
        private byte[] warningExpiryDate = new byte[5];

        /// <summary>
        /// Gets or sets the WarningExpiryDate
        /// </summary>
        public byte[] WarningExpiryDate
        {
            get { return this.warningExpiryDate; }
            // Stored without a copy. An array shorter than 5 makes the later accessors throw
            // IndexOutOfRangeException.
            set { this.warningExpiryDate = value; }
        }

        /// <summary>
        /// Gets or sets the Calibration
        /// </summary>
        public byte Calibration
        {
            get { return this.warningExpiryDate[0]; }
            set { this.warningExpiryDate[0] = value; }
        }

        /// <summary>
        /// Gets or sets the Driver Card
        /// </summary>
        public byte DriverCard
        {
            get { return this.warningExpiryDate[1]; }
            set { this.warningExpiryDate[1] = value; }
        }

        /// <summary>
        /// Gets or sets the Workshop Card
        /// </summary>
        public byte WorkshopCard
        {
            get { return this.warningExpiryDate[2]; }
            set { this.warningExpiryDate[2] = value; }
        }

        /// <summary>
        /// Gets or sets the Company Card
        /// </summary>
        public byte CompanyCard
        {
            get { return this.warningExpiryDate[3]; }
            set { this.warningExpiryDate[3] = value; }
        }

        /// <summary>
        /// Gets or sets the Control Card
        /// </summary>
        public byte ControlCard
        {
            get { return this.warningExpiryDate[4]; }
            set { this.warningExpiryDate[4] = value; }
        }
    }
}
