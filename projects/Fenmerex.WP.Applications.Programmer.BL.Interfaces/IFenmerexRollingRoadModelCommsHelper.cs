using System;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.XCut.ThreadManager;
using Fenmerex.WP.Common.XCut.EventArgs;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Interface definition for the rolling road comms helper
    /// </summary>
    public interface IFenmerexRollingRoadModelCommsHelper : IModelCommsHelperBase
    {
        /// <summary>
        /// Event that is raised when the l factor has been calculated
        /// </summary>
        event EventHandler<PulseCountEventArgs> LFactorCalculated;

        /// <summary>
        /// Event that is raised when the w factor has been updated
        /// </summary>
        event EventHandler<PulseCountEventArgs> WFactorCalculated;

        /// <summary>
        /// Event that is raised when the speed has been zeroed
        /// </summary>
        event EventHandler SpeedZeroed;

        /// <summary>
        /// Starts the rolling road L factor monitoring being
        /// monitoring patterns states
        /// </summary>
        /// <param name="theStates">the thread states to manage</param>
        /// <param name="currentRollingRoadKFactor">the current rolling road
        /// K factor</param>
        /// <param name="correctionFactor">correction factor</param>
        /// <param name="dualAxleVehicle">dual axle vehicle specifier</param>
        /// <param name="rollingRoadDetails">the non rollers returned</param>
        void StartFenmerexRollingRoadTestCalculations(ThreadStates theStates,
            uint currentRollingRoadKFactor, double correctionFactor, bool dualAxleVehicle,
            ISettingsDataProvider rollingRoadDetails = null);

        /// <summary>
        /// Starts waiting for the zero speed state
        /// </summary>
        void StartFenmerexRollingRoadTestZeroSpeedWait();

        /// <summary>
        /// Calculates LFactor for Hungary, Czech Republic, and Poland using correction factor
        /// </summary>
        /// <param name="correctionFactor">the correction factor</param>
        /// <param name="rollerK">the rollers kfactor</param>
        /// <param name="token">the cancellation token</param>
        /// <param name="timeout">tracks timeout</param>
        /// <returns>calculated LFactor</returns>
        ushort CalculateLFactor(double correctionFactor, uint rollerK, System.Threading.CancellationToken token, ref bool timeout);

        /// <summary>
        /// IDisposable interface to clean up 
        /// the object
        /// </summary>
        void Dispose();

        /// <summary>
        /// Cancels all the rr threads
        /// </summary>
        void CancelRollingRoadThreads();

        /// <summary>
        /// Cleans up the resources used during the rolling road
        /// </summary>
        void CleanUpFenmerexRollingRoad();

        /// <summary>
        /// Updates the internals of the object with states to monitor
        /// </summary>
        /// <param name="myThreadStates">the threads to monitor</param>
        void UpdateState(ThreadStates myThreadStates);
    }
}
