/*
 * Composes three settable parts, an issuing nation, a card number and a card type, each a
 * definition object.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IFullCardNumberDefinition
    {
        NationNumericDefinition CardIssuingMemberState { get; set; }
        CardNumberDefinition CardNumber { get; set; }
        EquipmentTypeDefinition CardType { get; set; }
    }
}
