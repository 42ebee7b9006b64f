namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages
{
    /// <summary>
    /// Interface for sent speed too high or low or that speed is good.
    /// </summary>
    public interface ISpeedOutOfToleranceMessage
    {
        /// <summary>
        /// true = sent speed too high, false = sent speed too low
        /// </summary>
        bool SpeedTooHigh { get; }

        /// <summary>
        /// the received speed from the odometer
        /// primarily used for logging
        /// </summary>
        decimal Speed { get; }
    }
}
