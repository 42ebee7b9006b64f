/*
 * Holds a last control time, a first overspeed time and an overspeed number, all as definition
 * objects.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVuOverSpeedingControlDataDefinition
    {
        TimeRealDefinition FirstOverspeedSince { get; set; }
        TimeRealDefinition LastOverspeedControlTime { get; set; }
        OverspeedNumberDefinition NumberOfOverspeedSince { get; set; }
    }
}
