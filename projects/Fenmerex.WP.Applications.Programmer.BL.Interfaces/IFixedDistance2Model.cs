using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Fixed Distance 2 model Interface
    /// </summary>
    public interface IFixedDistance2Model : IFixedDistanceControllerModel
    {
        /// <summary>
        /// State changed event
        /// </summary>
        event EventHandler StateChanged;

        /// <summary>
        /// gets the track length
        /// </summary>
        int TrackLength { get; }

        /// <summary>
        /// Gets the run tolerance
        /// </summary>
        double RunTolerance { get; }

        /// <summary>
        /// Gets the current language culture code.
        /// </summary>
        string CurrentLanguageCultureCode { get; }

        /// <summary>
        /// Gets a value indicating whether [swap points].
        /// </summary>
        bool SwapPoints { get; }


        /// <summary>
        /// Gets the current state.
        /// </summary>
        EnumFixedDistance2State CurrentState { get; }

        /// <summary>
        /// Gets the w factors.
        /// </summary>
        List<int> WFactors { get; }

        /// <summary>
        /// Gets the current run.
        /// </summary>
        int CurrentRun { get; }

        /// <summary>
        /// Gets a value indicating whether [current tachograph has dil switches].
        /// </summary>
        bool CurrentTachographHasDilSwitches { get; }

        /// <summary>
        /// Gets or sets a value indicating whether [current tachograph can be updated].
        /// </summary>
        bool CurrentTachographCanBeUpdated { get; }

        /// <summary>
        /// Whether the current tachograph is of the M1N1 kind; unlike the fixed distance 1
        /// contract, this one exposes the flag, so callers can branch on it.
        /// </summary>
        bool CurrentTachographIsM1N1 { get; }

        /// <summary>
        /// Gets the minimum w factor.
        /// </summary>
        int MinWFactor { get; }

        /// <summary>
        /// Gets the maximum w factor.
        /// </summary>
        int MaxWFactor { get; }

        /// <summary>
        /// Get the existing W Factor from the Tachograph
        /// </summary>
        void GetExistingWFactorFromTachograph();

        /// <summary>
        /// Stops the step completed.
        /// </summary>
        void StopStepCompleted();

        /// <summary>
        /// Sets the existing w factor.
        /// </summary>
        /// <param name="existingWFactor">The existing w factor.</param>
        void SetExistingWFactor(int existingWFactor);

        /// <summary>
        /// Get the percentage error
        /// </summary>
        /// <returns></returns>
        float GetPercentageError();

        /// <summary>
        /// Gets the averaged w factor.
        /// </summary>
        /// <returns></returns>
        int GetAveragedWFactor();

        /// <summary>
        /// Gets the w factor.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        int GetWFactor(int value);
        /// <summary>
        /// Gets the calculated k factor.
        /// </summary>
        /// <returns></returns>
        int GetCalculatedKFactor();

        /// <summary>
        /// Gets the percentage error.
        /// </summary>
        /// <returns></returns>
        double GetPercentageDifferenceError();

        /// <summary>
        /// Gets the percentage test error.
        /// </summary>
        /// <returns></returns>
        double GetPercentageTestError();

        /// <summary>
        /// Gets the existing w factor.
        /// </summary>
        /// <returns></returns>
        int GetExistingWFactor();

        /// <summary>
        /// Gets the dil switch settings.
        /// </summary>
        /// <returns></returns>
        bool[] GetDilSwitchSettings();

        /// <summary>
        /// Initiates the communications.
        /// </summary>
        void InitiateComms();

        /// <summary>
        /// Stops the comms resources.
        /// </summary>
        void StopCommsResources();

        /// <summary>
        /// Sends the results to tachograph.
        /// </summary>
        void SendResultsToTachograph();

        /// <summary>
        /// Starts the fixed distance 2 test.
        /// </summary>
        void StartFixedDistance2Test();

        /// <summary>
        /// This method will store the calculated K Factor during a production test
        /// </summary>
        /// <returns></returns>
        int StoreCalculatedKFactor();

        /// <summary>
        /// True when the current W factor falls outside the allowed tolerance. Unlike the fixed
        /// distance 1 contract, GetPercentageError here returns a float rather than an int, so an
        /// error below one percent is not truncated to zero.
        /// </summary>
        bool IsWFactorOverTolerance();

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        void Dispose();
    }
}
