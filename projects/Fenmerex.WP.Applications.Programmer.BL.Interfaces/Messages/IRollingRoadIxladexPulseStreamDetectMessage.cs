namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages
{
    /// <summary>
    /// the Ixladex rolling road pulse stream detect message
    /// </summary>
    public interface IRollingRoadIxladexPulseStreamDetectMessage
    {
         /// <summary>
        /// flag the determine if we're detecting a pulses stream 
        /// from the ixladex roller left wheel
        /// </summary>
        bool LeftWheelDetected { get; }

        /// <summary>
        /// flag the determine if we're detecting a pulses stream 
        /// from the ixladex roller right wheel
        /// </summary>
        bool RightWheelDetected { get; }

        /// <summary>
        /// flag the determine if we're detecting a pulses stream 
        /// from the ixladex roller tachograph pulse source
        /// </summary>
        bool TachographPulsesDetected { get; }
    }
}
