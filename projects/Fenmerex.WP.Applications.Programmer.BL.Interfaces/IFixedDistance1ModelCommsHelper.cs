using System;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.ThreadManager;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Fixed Distance 1 Model Helper Interface
    /// </summary>
    public interface IFixedDistance1ModelCommsHelper : IModelCommsHelperBase
    {
        /// <summary>
        /// Kick this event off when the first message of the drive is captured via the Elmer 1
        /// </summary>
        event EventHandler Point1PulseReceived;

        /// <summary>
        /// Kick this event off when the final message of the drive is captured via the Elmer 1
        /// </summary>
        event EventHandler Point2FinalPulseMessageOfDriveReceived;

        /// <summary>
        /// Kick this event off when a pulse count is captured via the Elmer 2
        /// </summary>
        event EventHandler<PulseCountEventArgs> Point2PulseReceived;

        /// <summary>
        /// Waits for single WPulse capture.
        /// </summary>
        void WaitForSingleWPulseCapture();

        /// <summary>
        /// Start the WPulse capture.
        /// </summary>
        void StartWPulseCapture(ThreadStates theStates);

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        void Dispose();
    }
}
