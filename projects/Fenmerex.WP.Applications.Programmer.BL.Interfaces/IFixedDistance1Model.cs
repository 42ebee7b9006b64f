using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Fixed Distance 1 Model Interface
    /// </summary>
    public interface IFixedDistance1Model : IFixedDistanceControllerModel
    {
        /// <summary>
        /// Raised when CurrentState moves on; handlers should read CurrentState rather than expect
        /// the new state in the event arguments, which carry none.
        /// </summary>
        event EventHandler StateChanged;

        /// <summary>
        /// Fixed-distance track settings and run results. WFactors holds one value per completed
        /// run, CurrentRun counts the runs, and the Min and Max pairs give the accepted W factor
        /// and distance bounds.
        /// </summary>
        int TrackLength { get; }
        /// <summary>
        /// Tolerance allowed between runs; its unit is not stated here, so compare it only with
        /// values that come from the same model.
        /// </summary>
        double RunTolerance { get; }
        string CurrentLanguageCultureCode { get; }
        /// <summary>
        /// When true, the two measuring points are taken in reverse order, so the run is measured
        /// in the other direction.
        /// </summary>
        bool SwapPoints { get; }
        int Distance1 { get; }
        int Distance2 { get; }
        EnumFixedDistance1State CurrentState { get; }
        List<int> WFactors { get; }
        int CurrentRun { get; }
        /// <summary>
        /// CurrentTachographHasDilSwitches and CurrentTachographCanBeUpdated are separate flags; a
        /// tacho may have DIL switches and still be unable to take the result written by
        /// SendResultsToTachograph.
        /// </summary>
        bool CurrentTachographHasDilSwitches { get; }
        bool CurrentTachographCanBeUpdated { get; }
        int MinWFactor { get; }
        int MaxWFactor { get; }
        int MinDistance { get; }
        int MaxDistance { get; }
        /// <summary>
        /// The only settable member here; it controls whether the results are shown and does not
        /// change the measured values.
        /// </summary>
        bool ShowResults { get; set; }

        /// <summary>
        /// This method gets the WFactor from the currently selected tachograph
        /// </summary>
        void GetExistingWFactorFromTachograph();

        /// <summary>
        /// This method indicates that the current 
        /// </summary>
        void StopStepCompleted();

        /// <summary>
        /// This method sets the measured distance
        /// </summary>
        /// <param name="theDistanceMeasured">Distance in ms</param>
        void SetDistanceMeasured(int theDistanceMeasured);

        /// <summary>
        /// This method sets the WFactor that was read from the currently selected tachograph
        /// </summary>
        /// <param name="existingWFactor"></param>
        void SetExistingWFactor(int existingWFactor);

        /// <summary>
        /// This method returns the % error of the currently selected tachograph's wfactor
        /// </summary>
        /// <returns></returns>
        int GetPercentageError();

        /// <summary>
        /// This method gets the averaged WFactor
        /// </summary>
        /// <returns></returns>
        int GetAveragedWFactor();

        /// <summary>
        /// This method calculates a new KFactor based on the averaged WFactor 
        /// </summary>
        /// <returns></returns>
        int GetCalculatedKFactor();

        /// <summary>
        /// This method returns the % Different in Hp1 and Hp2  - This method may eventually become obsolete
        /// </summary>
        /// <returns></returns>
        double GetPercentageDifferenceError();

        /// <summary>
        /// This method gets the existing wfactor from the currently selected tachograph
        /// </summary>
        /// <returns></returns>
        int GetExistingWFactor();

        /// <summary>
        /// This method returns the current dil switch settings of the tachograph
        /// </summary>
        /// <returns></returns>
        bool[] GetDilSwitchSettings();

        /// <summary>
        /// This method initiates comms with the currently selected tachograph
        /// </summary>
        void InitiateComms();

        /// <summary>
        /// This method stops any comms that are currently active and cleans up any test hardware
        /// </summary>
        void StopCommsResources();

        /// <summary>
        /// This method sends the calculated W Factor to the currently selected tachgraph
        /// </summary>
        void SendResultsToTachograph();

        /// <summary>
        /// This method will store the calculated K Factor during a production test
        /// </summary>
        /// <returns></returns>
        int StoreCalculatedKFactor();

        /// <summary>
        /// Checks if the current W-Factor is over tolerance
        /// </summary>
        /// <returns>bool</returns>
        bool IsWFactorOverTolerance();

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        void Dispose();
    }
}
