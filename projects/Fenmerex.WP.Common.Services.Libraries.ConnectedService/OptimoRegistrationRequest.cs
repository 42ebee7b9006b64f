namespace Fenmerex.WP.Common.Services.Libraries.ConnectedService
{
    /// <summary>
    /// The data model that represents the fields needed by our API to register an Optimo.
    /// This class is a complete equivalent of OptimoUnitData.cs, but has only the fields needed by the endpoint.
    /// </summary>
    internal class OptimoRegistrationRequest
    {
        /***************************************************************
		* Public Properties
        ***************************************************************/
        public int OptimoType { get; set; }
        /// <summary>
        /// Field names are serialised as written, so renaming a property changes the JSON the
        /// endpoint receives.
        /// </summary>
        public string SerialNumber { get; set; }
        public string Language { get; set; }
        public string Country { get; set; }
        public string SoftwareVersion { get; set; }
        public string Email { get; set; }

        public string RollingRoadType { get; set; }
        public string IBFirmware { get; set; }
        public string WirelessFirmware { get; set; }
        /// <summary>
        /// A string rather than a DateTime, so its text format is decided by whoever fills it in,
        /// not by the serialiser.
        /// </summary>
        public string CalibrationDueDate { get; set; }
        public int FixedDistanceLength { get; set; }
        public int FixedDistanceTwoRuns { get; set; }
        /// <summary>
        /// Wireless PAN id and channel are sent as plain integers.
        /// </summary>
        public int WirelessPanId { get; set; }
        public int WirelessChannelID { get; set; }
        /// <summary>
        /// Carries a certificate signing request as text.
        /// </summary>
        public string CertificateSigningRequest { get; set; }

        public string SealNumber { get; set; }
        public string CompanyName { get; set; }
        /// <summary>
        /// Receives the value held as Address in CompanyDetails.
        /// </summary>
        public string WorkshopAddress { get; set; }
        public string DistributorName { get; set; }
    }
}
