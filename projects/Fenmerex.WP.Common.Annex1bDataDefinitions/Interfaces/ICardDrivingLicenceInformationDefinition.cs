namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    /// <summary>
    /// Licence issuer name and nation, and the licence number as raw bytes.
    /// </summary>
    interface ICardDrivingLicenceInformationDefinition
    {
        /// <summary>
        /// alphanumeric, left justified, padding with spaces
        /// </summary>
        NameDefinition DrivingLicenceIssuingAuthority { get; set; }
        /// <summary>
        /// of numeric coding identifying the nation
        /// </summary>
        NationNumericDefinition DrivingLicenceIssuingNation { get; set; }
        /// <summary>
        /// issued by the card issuing authority
        /// </summary>
        byte[] DrivingLicenceNumber { get; set; }
    }
}
