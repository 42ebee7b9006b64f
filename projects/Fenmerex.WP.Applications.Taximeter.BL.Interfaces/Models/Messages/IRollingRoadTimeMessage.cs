namespace Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models.Messages
{
    using System;

    /// <summary>
    /// Published by TaximeterModel (part 086, RollingRoadTimeMessage); handled by the page view models (part 020).
    /// </summary>
    public interface IRollingRoadTimeMessage
    {
        long Time { get; }
    }
}
