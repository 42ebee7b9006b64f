using System;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.ThreadManager;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{       
    /// <summary>
    /// The interface definition for the Fenmerex Rolling Road Portuguese Model comms helper
	/// </summary>
    public interface IFenmerexRollingRoadPortugueseModelCommsHelper
    {
		/// <summary>
		/// Performs the start of the Fenmerex Rolling Road Portuguese Model Test actions.
		/// </summary>
        /// <param name="states">The thread states</param>
        /// <param name="currentRollingRoadKFactor">The current Rolling Road K Factor</param>
		/// <param name="correctionFactor">The Correction Factor to use.</param>
		/// <param name="myDataProvider">The Data Provider to use.</param>
		void StartFenmerexRollingRoadPortugueseTest(ThreadStates states, uint currentRollingRoadKFactor, double correctionFactor, ISettingsDataProvider myDataProvider);

        /// <summary>
        /// Updates the current state.
        /// </summary>
        /// <param name="myThreadStates">The current state.</param>
        void UpdateState(ThreadStates myThreadStates);

		/// <summary>
		/// The L Factor Calculated Event definition.
		/// </summary>
		event EventHandler<PulseCountEventArgs> LFactorCalculated;

		/// <summary>
		/// The W Factor Calculated Event defiinition.
		/// </summary>
		event EventHandler<PulseCountEventArgs> WFactorCalculated;

        /// <summary>
        /// Declared directly rather than by inheriting IDisposable, so a using block cannot take
        /// this interface.
        /// </summary>
        void Dispose();
	}
}
