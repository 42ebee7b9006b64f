namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages
{
    /// <summary>
    /// Interface definition for the rolling road time message
    /// </summary>
    public interface IRollingRoadTimeMessage
    {
        /// <summary>
        /// The time elapsed since the last call
        /// </summary>
        long Time { get; }
    }
}
