/*
 * A block begin time plus an array of speed values, whose length the interface does not fix.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVuDetailedSpeedBlockDefinition
    {
        TimeRealDefinition SpeedBlockBeginDate { get; set; }
        SpeedDefinition[] SpeedsPerSecond { get; set; }
    }
}
