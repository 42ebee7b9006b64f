namespace Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models.Messages
{
    using System;

    /// <summary>
    /// Published by TaximeterModel (part 086, RollingRoadLFactorCalculatedMessage); handled by the page view models (part 020).
    /// </summary>
    public interface IRollingRoadLFactorCalculatedMessage
    {
        UInt16 LFactor { get; }
        Boolean Valid { get; }
    }
}
