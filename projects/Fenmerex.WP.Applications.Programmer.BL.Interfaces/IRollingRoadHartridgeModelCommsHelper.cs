using System;
using Fenmerex.WP.Common.XCut.ThreadManager;
using Fenmerex.WP.Common.XCut.EventArgs;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Interface for the comms helper class for the rolling road hartridge wizard
    /// </summary>
    public interface IRollingRoadHartridgeModelCommsHelper : IModelCommsHelperBase
    {
        /// <summary>
        /// Event that is raised when the test is complete
        /// </summary>
        event EventHandler<PulseCountEventArgs> TestCompleted;

        /// <summary>
        /// Event that is raised when pulses are received from the rolling road
        /// </summary>
        event EventHandler PulsesBeingReceived;

        /// <summary>
        /// Starts the rolling road hartridge test being
        /// monitoring patterns states
        /// </summary>
        /// <param name="theStates">the thread states to manage</param>
        void StartRollingRoadHartridgeTest(ThreadStates theStates);

        /// <summary>
        /// IDisposable interface to clean up 
        /// the object
        /// </summary>
        void Dispose();
    }
}
