using System;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Interface for the comms helper class for the  rolling road detector class
    /// </summary>
    public interface ISpeedVerificationModelCommsHelper : IModelCommsHelperBase
    {
        /// <summary>
        /// Signals the rolling road to start looking for the roller pulses
        /// </summary>
        void StartRollerPulseCapture();

        /// <summary>
        /// Signals the rolling road to start looking for the wheel pulses
        /// </summary>
        void StartWheelPulseCapture(ushort lFactor);

        /// <summary>
        /// IDisposable interface to clean up 
        /// the object
        /// </summary>
        void Dispose();
    }
}
