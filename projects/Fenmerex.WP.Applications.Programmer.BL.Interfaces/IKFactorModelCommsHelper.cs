using System;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.ThreadManager;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// KFactor Model Helper Interface
    /// </summary>
    public interface IKFactorModelCommsHelper : IModelCommsHelperBase
    {
        /// <summary>
        /// Event for when the test is completed
        /// </summary>
        event EventHandler<PulseCountEventArgs> TestCompleted;

        /// <summary>
        /// Starts the k factor thread task.
        /// </summary>
        /// <param name="theStates">The theStates.</param>
        void StartKFactorTest(ThreadStates theStates);

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        void Dispose();
    }
}
