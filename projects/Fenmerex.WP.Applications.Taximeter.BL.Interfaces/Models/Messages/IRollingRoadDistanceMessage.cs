namespace Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models.Messages
{
    using System;

    /// <summary>
    /// Published by TaximeterModel (part 086, RollingRoadDistanceMessage); handled by the page view models (part 020).
    /// </summary>
    public interface IRollingRoadDistanceMessage
    {
        Double Distance { get; }
    }
}
