namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    /// <summary>
    /// Authority key ID; KeySerialNumber tells apart certificates sharing authority, nation and
    /// month/year.
    /// </summary>
    interface ICertificationAuthorityKIDDefinition
    {
        /// <summary>
        /// optional information
        /// </summary>
        byte[] AdditionalInfo { get; set; }
        /// <summary>
        /// as defined by ERCA
        /// </summary>
        byte CaIdentifier { get; set; }
        /// <summary>
        /// to differentiate several certificates issued with the same CaIdentifier, nation
        /// and month/year
        /// </summary>
        byte KeySerialNumber { get; set; }
        /// <summary>
        /// nation alpha code defined in ISO 3166-1 (3 alphanumeric characters)
        /// </summary>
        NationAlphaDefinition NationAlpha { get; set; }
        /// <summary>
        /// nation numeric code defined in ISO 3166-1 (3 numeric characters)
        /// </summary>
        NationNumericDefinition NationNumeric { get; set; }
    }
}
