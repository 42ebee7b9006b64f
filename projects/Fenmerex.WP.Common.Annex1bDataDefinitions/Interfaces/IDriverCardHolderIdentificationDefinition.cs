/*
 * Composes a birth date of type DatefDefinition, a holder name and a preferred language, each a
 * settable definition object.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IDriverCardHolderIdentificationDefinition
    {
        DatefDefinition CardHolderBirthDate { get; set; }
        HolderNameDefinition CardHolderName { get; set; }
        LanguageDefinition CardHolderPreferredLanguage { get; set; }
    }
}
