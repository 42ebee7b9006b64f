using System;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// interface definition for the SensorSerialValueVerificationModel class
    /// </summary>
    public interface ISpeedVerificationModel : IDisposable
    {
        /// <summary>
        /// Property get/set the L Factor
        /// Set needed for setting test flags
        /// </summary>
        long LFactor { get; set; }

        /// <summary>
        /// Required for starting rolling road presence check
        /// </summary>
        void StartRollerPulseCapture();

        /// <summary>
        /// Required for starting rolling road presence check
        /// </summary>
        void StartWheelPulseCapture();
    }
}
