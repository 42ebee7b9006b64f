using System;
using Fenmerex.WP.Common.XCut.ThreadManager;
using Fenmerex.WP.Common.XCut.EventArgs;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Interface for the comms helper class for the RPM sensor wizard
    /// </summary>
    public interface IRpmSensorModelCommsHelper : IModelCommsHelperBase
    {
        /// <summary>
        /// Event that is raised when the test is complete
        /// </summary>
        event EventHandler<PulseCountEventArgs> TestCompleted;

        /// <summary>
        /// Starts the rpm sensor test being
        /// monitoring patterns states
        /// </summary>
        /// <param name="theStates">the thread states to manage</param>
        void StartRpmSensorTest(ThreadStates theStates);

        /// <summary>
        /// IDisposable interface to clean up 
        /// the object
        /// </summary>
        void Dispose();
    }
}
