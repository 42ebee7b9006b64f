using System;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Rooling Road Hartridge Model Interface
    /// </summary>
    public interface IRollingRoadHartridgeModel : IDisposable
    {
        /// <summary>
        /// Event to notify the State Changed
        /// </summary>
        event EventHandler StateChanged;

        /// <summary>
        /// gets the current state
        /// </summary>
        EnumRollingRoadHartridgeState CurrentState { get; }

        /// <summary>
        /// gets the current tachograph has Dil Switches
        /// </summary>
        bool CurrentTachographHasDilSwitches  { get; }

        /// <summary>
        /// Gets or sets a value indicating whether [current tachograph can be updated].
        /// </summary>
        bool CurrentTachographCanBeUpdated { get; }

        /// <summary>
        /// Whether the current tachograph is of the M1N1 kind, which affects how the result is
        /// sent.
        /// </summary>
        bool CurrentTachographIsM1N1 { get; }

        /// <summary>
        /// The speed the rolling road is run at for this test; its unit is not stated here.
        /// </summary>
        int CurrentRollingRoadTestSpeed { get; }


        /// <summary>
        /// Start Rolling Road Hartridge Test
        /// </summary>
        void StartRollingRoadHartridgeTest();

        /// <summary>
        /// Set states when wheel rotation is completed
        /// </summary>
        void StopStepCompleted();

        /// <summary>
        /// Get the calculated W factor
        /// </summary>
        /// <returns>return value of W factor</returns>
        int GetWFactor();

        /// <summary>
        /// Gets the calculated K factor
        /// </summary>
        /// <returns></returns>
        int GetCalculatedKFactor();

        /// <summary>
        /// Gets the dil switch settings
        /// DIL conversion was done in the l band background class, the
        /// output being a structure containing the number of pulses measured in the actual and expected.  
        /// </summary>
        /// <returns>valide DIL switch</returns>
        bool[] GetDilSwitchSettings();

        /// <summary>
        /// Initiates the communications.
        /// </summary>
        void InitiateComms();

        /// <summary>
        /// Stop the Comms  
        /// </summary>
        void StopComms();

        /// <summary>
        /// Sends the results to tachograph.
        /// </summary>
        void SendResultsToTachograph();

        /// <summary>
        /// Stores the calculated K factor.
        /// </summary>
        /// <returns></returns>
        int StoreCalculatedKFactor();
    }
}
