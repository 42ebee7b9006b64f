namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages
{
    /// <summary>
    /// Interface definition for the rolling road L factor calculated message
    /// </summary>
    public interface IRollingRoadLFactorCalculatedMessage
    {
        /// <summary>
        /// The calculated L Factor
        /// </summary>
        ushort LFactor { get; }

        /// <summary>
        /// are the L factors valid
        /// </summary>
        bool Valid { get; }
    }
}
