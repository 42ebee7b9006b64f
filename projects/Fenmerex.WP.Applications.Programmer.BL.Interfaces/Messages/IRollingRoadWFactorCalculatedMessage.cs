namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages
{
    /// <summary>
    /// Interface definition for the rolling road W factor calculated message
    /// </summary>
    public interface IRollingRoadWFactorCalculatedMessage
    {
        /// <summary>
        /// The calculated W Factor
        /// </summary>
        int WFactor { get; }

    }
}
