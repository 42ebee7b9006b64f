namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages
{
    /// <summary>
    /// rolling road speed message
    /// </summary>
    public interface IRollingRoadSpeedMessage
    {
        /// <summary>
        /// the rolling road speed
        /// </summary>
        float Speed { get; }

        /// <summary>
        /// flag to indicate the rolling road speed is within range
        /// </summary>
        bool WithinRange { get; }

        /// <summary>
        /// flag to indicate the rolling road speed is below the required range
        /// </summary>
        bool BelowRangeError { get; }
    }
}
