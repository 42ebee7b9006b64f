namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages
{
    /// <summary>
    /// the ixladex rolling road progress update message
    /// </summary>
    public interface IRollingRoadIxladexProgressUpdateMessage
    {
        /// <summary>
        /// the number of left wheel pulses
        /// </summary>
        ushort LeftWheelPulses { get; }

        /// <summary>
        /// the number of right wheel pulses
        /// </summary>
        ushort RightWheelPulses { get; }

        /// <summary>
        /// the number of tacho pulses
        /// </summary>
        ushort TachographPulses { get; }

        /// <summary>
        /// what percentage of the job is complete
        /// </summary>
        byte PercentComplete { get; }
    }
}
