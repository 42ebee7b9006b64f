namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages
{
    /// <summary>
    ///the Ixladex rolling road rear roller detect message
    /// </summary>
    public interface IRollingRoadIxladexRearRollerDetectMessage
    {
        /// <summary>
        /// Flag to say if in dual axle mode that the rear
        /// roller is detected (whilst front is being tested)
        /// </summary>
        bool RearRollerDetected { get; }
    }
}
