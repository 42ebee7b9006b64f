/*
 * Bounds a downloadable period with a minimum and a maximum time, both TimeRealDefinition.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVuDownloadablePeriodDefinition
    {
        TimeRealDefinition MaxDownloadableTime { get; set; }
        TimeRealDefinition MinDownloadableTime { get; set; }
    }
}
