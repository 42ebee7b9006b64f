using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Info;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// French Rolling road test model interface
    /// </summary>
    public interface IRollingRoadFrenchModel : IDisposable
    {
        /// <summary>
        /// Gets the description.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets the current state.
        /// </summary>
        EnumRollingRoadFrenchState CurrentState { get; }

        /// <summary>
        /// Gets or sets the l factor.
        /// </summary>
        ushort LFactor { get; set; }

        /// <summary>
        /// Separate left and right wheel L factors, alongside the single LFactor; set them in
        /// ushort units, so negative values or values above 65535 cannot be stored.
        /// </summary>
        ushort LFactorLeft { get; set; }

        /// <summary>
        /// Right-hand counterpart of LFactorLeft; keep both sides in step when LFactor is derived
        /// from them.
        /// </summary>
        ushort LFactorRight { get; set; }

        /// <summary>
        /// Average of the W factor runs held in WFactors, with CurrentRun counting the runs done.
        /// </summary>
        int AverageWFactor { get; }

        /// <summary>
        /// Capability flags for the connected tachograph: DIL switches, M1N1 and language culture,
        /// used to choose how results are applied and shown.
        /// </summary>
        bool CurrentTachographHasDilSwitches { get; }

        bool CurrentTachographIsM1N1 { get; }

        string CurrentLanguageCultureCode { get; }

        /// <summary>
        /// The test speed the rolling road is driven at for the current run. SpeedDeviation gives
        /// the allowed deviation from it; the unit is not stated here.
        /// </summary>
        int CurrentRollingRoadTestSpeed { get; }

        List<int> WFactors { get; }

        int CurrentRun { get; }

        /// <summary>
        /// When true, a correction factor from TyreCorrectionFactors (tyre size and factor) is
        /// applied through SetCorrectionFactor before the L factor is calculated.
        /// </summary>
        bool UseCorrectionFactors { get; }

        /// <summary>
        /// MinLFactor and MaxLFactor bound an accepted L factor; both are ushort, the same type as
        /// LFactor.
        /// </summary>
        ushort MinLFactor { get; }

        ushort MaxLFactor { get; }

        int SpeedDeviation { get; }

        List<ITyreCorrectionFactor> TyreCorrectionFactors { get; }

        /// <summary>
        /// Gets a value indicating whether [current tachograph is actia].
        /// </summary>
        bool CurrentTachographIsActia { get; }

        /// <summary>
        /// Called by UI body when LFactor has been accetped
        /// </summary>
        void AutomaticLFactorConfirmed();

        /// <summary>
        /// This method should be called from the UI body when the user has confirmed the LFactor for the manual test
        /// </summary>
        void ManualLFactorConfirmed();

        /// <summary>
        /// Used to let the model know that the display has been confirmed
        /// </summary>
        void LFactorVehicleConfirmed();

        /// <summary>
        /// Sets the correction factor.
        /// </summary>
        /// <param name="correctionFactor">The correction factor.</param>
        void SetCorrectionFactor(double correctionFactor);

        /// <summary>
        /// Mismatch has been accepted i.e. user pressed enter at instruction step
        /// </summary>
        void MismatchAccepted();

        /// <summary>
        /// Displays the WFactor vehicle confirmed.
        /// </summary>
        void WFactorVehicleConfirmed();

        /// <summary>
        /// Sends the results to tachograph.
        /// </summary>
        void SendResultsToTachograph();

        /// <summary>
        /// Gets the dil switch settings.
        /// </summary>
        /// <returns></returns>
        bool[] GetDilSwitchSettings();

        /// <summary>
        /// Calculates the K factor.
        /// </summary>
        /// <returns></returns>
        ushort CalculateKFactor();

        /// <summary>
        /// Stores the calculated K factor.
        /// </summary>
        /// <returns></returns>
        int StoreCalculatedKFactor();

        /// <summary>
        /// The photocell must be in wheel mode while wheel pulses are measured and returned to idle
        /// afterwards.
        /// </summary>
        void SetPhotocellToWheelMode();

        void SetPhotocellToIdleMode();

        /// <summary>
        /// InitiateComms and StopCommsResources should be called in pairs around the test, so the
        /// hardware is released when the wizard leaves.
        /// </summary>
        void InitiateComms();

        void StopCommsResources();
        /// <summary>
        /// Gets or sets a value indicating whether [in sub wizard].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [in sub wizard]; otherwise, <c>false</c>.
        /// </value>
        bool InSubWizard { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [from speed verification].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [from speed verification]; otherwise, <c>false</c>.
        /// </value>
        bool FromSpeedVerification { get; set; }

        /// <summary>
        /// Sets the current L factor.
        /// </summary>
        /// <param name="lFactor">The l factor.</param>
        void SetCurrentLFactor(ushort lFactor);
   }
}
