namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    /// <summary>
    /// Certificate fields; an end of validity of FFFFFFFF means no validity limit.
    /// </summary>
    interface ICertificateContentDefinition
    {
        /// <summary>
        /// end of the right made certification service
        /// not before
        /// FFFFFFFF if no validity limit
        /// </summary>
        TimeRealDefinition CertificateEndOfValidity { get; set; }
        /// <summary>
        /// equipment type and tachograph application ID
        /// Certificate holder authorisation
        /// </summary>
        CertificateHolderAuthorisationDefinition CertificateHolderAuthorisation { get; set; }
        /// <summary>
        /// certificate holder reference of public key
        /// </summary>
        KeyIdentifierDefinition CertificateHolderReference { get; set; }
        /// <summary>
        /// identifies the certificate's profile
        /// '00' = version 1.0 
        /// '01' = version 2.0 
        /// '02' to 'FF' - RFU
        /// </summary>
        byte CertificateProfileIdentifier { get; set; }
        /// <summary>
        /// identifier of CA who has signed the certificate
        /// </summary>
        KeyIdentifierDefinition CertificationAuthorityReference { get; set; }
        /// <summary>
        /// certified public key
        /// </summary>
        PublicKeyDefinition PublicKey { get; set; }
    }
}
