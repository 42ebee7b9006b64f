namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    /// <summary>
    /// Certificate request ID; RequestSerialNumber is unique per identifier, member state and
    /// manufacturer code.
    /// </summary>
    interface ICertificateRequestIDDefinition
    {
        /// <summary>
        /// fixed value "CA"
        /// </summary>
        byte CrIdentifier { get; set; }
        /// <summary>
        /// as defined by ERCA
        /// </summary>
        ManufacturerCodeDefinition ManufacturerCode { get; set; }
        /// <summary>
        /// year and month
        /// </summary>
        byte[] RequestMonthYear { get; set; }
        /// <summary>
        /// unique per cr identifier, member state (cd prefix) and manufacturer code
        /// </summary>
        int RequestSerialNumber { get; set; }
    }
}
