namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    /// <summary>
    /// Company name and address, with the holder's preferred language.
    /// </summary>
    interface ICompanyCardHolderIdentificationDefinition
    {
        /// <summary>
        /// alphanumeric, left justified, padding with spaces
        /// </summary>
        AddressDefinition CompanyAddress { get; set; }
        /// <summary>
        /// sets in accordance with EN 639
        /// </summary>
        LanguageDefinition CardHolderPreferredLanguage { get; set; }
        /// <summary>
        /// alphanumeric, left justified, padding with spaces
        /// </summary>
        NameDefinition CompanyName { get; set; }
    }
}
