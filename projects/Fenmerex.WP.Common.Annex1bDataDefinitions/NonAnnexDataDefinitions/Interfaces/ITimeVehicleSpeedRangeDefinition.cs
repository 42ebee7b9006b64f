/*
 * A single uint TimeInSeconds value, ranging from 0 to 4,294,967,295.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.NonAnnexDataDefinitions.Interfaces
{
    internal interface ITimeVehicleSpeedRangeDefinition
    {
        uint TimeInSeconds { get;  set;}
    }
}
