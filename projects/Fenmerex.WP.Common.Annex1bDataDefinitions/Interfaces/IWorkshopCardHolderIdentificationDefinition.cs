/*
 * A card holder name paired with the workshop's name and address, all settable definition objects.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IWorkshopCardHolderIdentificationDefinition
    {
        HolderNameDefinition CardHolderName { get; set; }
        AddressDefinition WorkshopAddress { get; set; }
        NameDefinition WorkshopName { get; set; }
    }
}
