/*
 * Carries a speed value and a SpeedTooHigh flag. Both are set once in the constructor and cannot
 * be changed from outside, because the setters are private.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;

    internal sealed class SpeedOutOfToleranceMessage : ISpeedOutOfToleranceMessage
    {
        public SpeedOutOfToleranceMessage(decimal speed, bool speedTooHigh)
        {
            Speed = speed;
            SpeedTooHigh = speedTooHigh;
        }

        public bool SpeedTooHigh { get; private set; }
        public decimal Speed { get; private set; }
    }
}
