using System;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.ThreadManager;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// French Rolling Road Model Helper Interface
    /// </summary>
    public interface IRollingRoadFrenchModelCommsHelper : IModelCommsHelperBase
    {
        /// <summary>
        /// L factor calculated event
        /// </summary>
        event EventHandler<PulseCountEventArgs> LFactorCalculated;

        /// <summary>
        /// W factor calculated event
        /// </summary>
        event EventHandler<PulseCountEventArgs> WFactorCalculated;

        /// <summary>
        /// Average W factor calculated event
        /// </summary>
        event EventHandler<PulseCountEventArgs> AverageWFactorCalculated;

        /// <summary>
        /// Starts the l factor calculation.
        /// </summary>
        /// <param name="useCorrectionFactor">if set to <c>true</c> [use correction factor].</param>
        /// <param name="correctionFactor">The correction factor.</param>
        void StartLFactorCalculation(bool useCorrectionFactor, double correctionFactor);

        /// <summary>
        /// Starts the w factor calculation.
        /// </summary>
        /// <param name="lFactor">The l factor.</param>
        /// <param name="numberOfRuns">The number of runs.</param>
        void StartWFactorCalculation(ushort lFactor, int numberOfRuns);

        /// <summary>
        /// Switches the tester present to interface board.
        /// </summary>
        void SwitchTesterPresentToInterfaceBoard();

        /// <summary>
        /// Returns the tester present to P c software.
        /// </summary>
        void ReturnTesterPresentToPCSoftware();

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        void Dispose();

        /// <summary>
        /// Gets a value indicating whether [using interface board tp].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [using interface board tp]; otherwise, <c>false</c>.
        /// </value>
        bool UsingInterfaceBoardTP { get; }

        /// <summary>
        /// Sets the photocell to wheel mode.
        /// </summary>
        void SetPhotocellToWheelMode();

        /// <summary>
        /// Sets the photocell to idle mode.
        /// </summary>
        void SetPhotocellToIdleMode();
    }
}
