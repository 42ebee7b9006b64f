namespace Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models.Messages
{
    using System;

    /// <summary>
    /// Published by TaximeterModel (part 086, RollingRoadSpeedMessage); handled by the page view models (part 020).
    /// </summary>
    public interface IRollingRoadSpeedMessage
    {
        UInt16 Speed { get; }
        Boolean WithinRange { get; }
        Boolean BelowRangeError { get; }
    }
}
