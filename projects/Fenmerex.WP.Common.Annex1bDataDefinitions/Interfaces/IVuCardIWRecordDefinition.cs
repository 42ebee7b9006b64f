/*
 * Describes one card record: insertion and withdrawal times, each matched by an odometer value,
 * plus the card's number, holder name, expiry date, slot, manual input flag and previous vehicle.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVuCardIWRecordDefinition
    {
        TimeRealDefinition CardExpiryDate { get; set; }
        HolderNameDefinition CardHolderName { get; set; }
        TimeRealDefinition CardInsertionTime { get; set; }
        /// <summary>
        /// CardSlotNumber is typed as CardSlotStatusDefinition, not as a plain number.
        /// </summary>
        CardSlotStatusDefinition CardSlotNumber { get; set; }
        TimeRealDefinition CardWithdrawlTime { get; set; }
        FullCardNumberDefinition FullCardNumber { get; set; }
        ManualInputFlagDefinition ManualInputFlag { get; set; }
        PreviousVehicleInfoDefinition PreviousVehicleInfo { get; set; }
        OdometerShortDefinition VehicleOdometerValueAtInsertion { get; set; }
        OdometerShortDefinition VehicleOdometerValueAtWithdrawl { get; set; }
    }
}
