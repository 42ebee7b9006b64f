/*
 * Bundles country, region, entry time, entry type and an odometer value, each a definition object.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IPlaceRecordDefinition
    {
        NationNumericDefinition DailyWorkPeriodCountry { get; set; }
        RegionNumericDefinition DailyWorkPeriodRegion { get; set; }
        TimeRealDefinition EntryTime { get; set; }
        EntryTypeDailyWorkPeriodDefinition EntryTypeDailyWorkPeriod { get; set; }
        /// <summary>
        /// Uses OdometerShortDefinition, the same type as the old and new odometer values of
        /// calibration records.
        /// </summary>
        OdometerShortDefinition VehicleOdometerValue { get; set; }
    }
}
