namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages
{
    /// <summary>
    /// Interface definition for the rolling road distance message
    /// </summary>
    public interface IRollingRoadDistanceMessage
    {
        /// <summary>
        /// The distance
        /// </summary>
        uint Distance { get; }
    }
}
