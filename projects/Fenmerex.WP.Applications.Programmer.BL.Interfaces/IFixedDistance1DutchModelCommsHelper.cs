using System;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.ThreadManager;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Fixed Distance 1 Dutch Model Helper Interface
    /// </summary>
    public interface IFixedDistance1DutchModelCommsHelper : IModelCommsHelperBase
    {
        /// <summary>
        /// Run complete event
        /// </summary>
        event EventHandler<PulseCountEventArgs> RunComplete;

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
