/*
 * One time adjustment: old and new time values plus the workshop's name, address and card number,
 * which are the workshop fields of a VU calibration record without the card expiry.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVuTimeAdjustmentRecordDefinition
    {
        TimeRealDefinition NewTimeValue { get; set; }
        TimeRealDefinition OldTimeValue { get; set; }
        AddressDefinition WorkshopAddress { get; set; }
        FullCardNumberDefinition WorkshopCardNumber { get; set; }
        NameDefinition WorkshopName { get; set; }
    }
}
