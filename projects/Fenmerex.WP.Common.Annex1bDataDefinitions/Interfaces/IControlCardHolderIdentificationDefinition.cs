namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    /// <summary>
    /// Holder name and preferred language, with the control body's name and address.
    /// </summary>
    interface IControlCardHolderIdentificationDefinition
    {
        /// <summary>
        /// alphanumeric, left justified, padding with spaces
        /// </summary>
        HolderNameDefinition CardHolderName { get; set; }
        /// <summary>
        /// sets in accordance with EN 639
        /// </summary>
        LanguageDefinition CardHolderPreferredLanguage { get; set; }
        /// <summary>
        /// alphanumeric, left justified, padding with spaces
        /// </summary>
        AddressDefinition ControlBodyAddress { get; set; }
        /// <summary>
        /// alphanumeric, left justified, padding with spaces
        /// </summary>
        NameDefinition ControlBodyName { get; set; }
    }
}
