/*
 * Joins a card number to one place record, so each place entry carries its card number.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVuPlaceDailyWorkPeriodRecordDefinition
    {
        FullCardNumberDefinition FullCardNumber { get; set; }
        PlaceRecordDefinition PlaceRecord { get; set; }
    }
}
