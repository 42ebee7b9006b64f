using System;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.ThreadManager;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Interface for the Model for the Fenmerex Rolling Road wizard
    /// </summary>
    public interface IFenmerexRollingRoadModel : IDisposable
    {
        #region Properties

        /// <summary>
        /// Property to indicate current state of the test
        /// </summary>
        EnumRollingRoadFenmerexState CurrentState { get; set; }

        /// <summary>
        /// property to check whether or not the tacho is type Radio Style
        /// </summary>
        bool CurrentTachographIsRadioStyle { get; }

       /// <summary>
        /// property to check whether or not the tacho has dil switches
       /// </summary>
        bool CurrentTachographHasDilSwitches { get; }

        /// <summary>
        /// Property to check whether the tacho can be updated
        /// </summary>
        bool CurrentTachographCanBeUpdated { get; }

        /// <summary>
        /// Property to check whether w factor is updatable
        /// </summary>
        bool CurrentTachographCanBeUpdatedWithWFactor { get; }

        /// <summary>
        /// property to check whether k factor is updatable
        /// </summary>
        bool CurrentTachographCanBeUpdatedWithKFactor { get; }

        /// <summary>
        /// property to check whether l factor is updatable
        /// </summary>
        bool CurrentTachographCanBeUpdatedWithLFactor { get; }

        /// <summary>
        /// property to check whether or not the tacho is type M1N1
        /// </summary>
        bool CurrentTachographIsM1N1 { get; }

        /// <summary>
        /// Minimum L Factor allowed
        /// </summary>
        int MinLFactor { get; }

        /// <summary>
        /// Maximum LFactor allowed
        /// </summary>
        int MaxLFactor { get; }

        /// <summary>
        /// Property for current language culture code for language
        /// </summary>
        string CurrentLanguageCultureCode { get; }

        /// <summary>
        /// Current country Id used to get tyre correction factor
        /// </summary>
        EnumSupportedCountry MyCurrentCountryId { get; }

        /// <summary>
        /// The rolling road type
        /// </summary>
        string MyRollingRoadType 
        { 
           // Held as a name string, so comparisons against it depend on exact spelling.
           get; 
        }

        /// <summary>
        /// member to store result flag for country CA
        /// </summary>
        bool ShowResults { get; set; }

   

        /// <summary>
        /// Send the results of the test to the tachograph
        /// </summary>
        void SendResultsToTachograph();

        /// <summary>
        /// flag to indicate whether the current country supports printing
        /// </summary>
        bool CountrySupportsPrinting { get;}

        /// <summary>
        /// property to get the tacho VIN
        /// </summary>
        string TachoVIN { get; }

        /// <summary>
        /// property to get the Tacho ECU number
        /// </summary>
        string TachoECUSerialNumber { get; }

        /// <summary>
        /// property to set an L factor correction factor
        /// </summary>
        double LFactorCorrectionFactor { get; set; }

        /// <summary>
        /// property to get/set LFactor track value
        /// </summary>
        double LFactorTrackValue { get; set; }

        /// <summary>
        /// Used to signal whether the vehicle under test has
        /// one or two axles, or if this has not yet been determined.
        /// Set in the Axle and Correction factor selection
        /// </summary>
        bool VehicleHasDualAxle { get; set; }

        /// <summary>
        /// Used to determine the age of the tachograph
        /// </summary>
        EnumSupportedTachographModel CurrentTacographTachoId { get; set; }
        #endregion

        #region Interface Members

        /// <summary>
        /// Sets the LFactor value of the selected tachograph model
        /// </summary>
        /// <param name="lFactor">the new l factor</param>
        void SetLFactor(ushort lFactor);

        /// <summary>
        /// flag that must calc LFactor before proceeding to other steps
        /// </summary>
        void MustCalcLFactor();

        /// <summary>
        /// Starts the rolling road test calculations
        /// </summary>
        void StartFenmerexRollingRoadTestCalculations();

        /// <summary>
        /// Starts waiting for the zero speed state
        /// </summary>
        void StartFenmerexRollingRoadTestZeroSpeedWait();

        /// <summary>
        /// Get the Vehicle's ECU number and VIN from tacho - only if it has an AGP package
        /// </summary>
        void GetVINandECUInfoFromTachograph();

        /// <summary>
        /// Creates the rolling road test manager with the correct parameters and start manager
        /// Parameters are:
        /// 2 seconds of roller speed - takes account of move forward
        /// 10 seconds of pulse counting including smoothing
        /// </summary>
        /// <returns>calculated K factor after test</returns>
        int GetCalculatedKFactor();

        /// <summary>
        /// Gets a calculated L factor
        /// </summary>
        /// <returns>the L factor calculated</returns>
        int GetCalculatedLFactor();

        /// <summary>
        /// Gets the calculated Wfactor
        /// </summary>
        /// <returns>the calculated W factor</returns>
        int GetCalculatedWFactor();

        /// <summary>
        /// Returns the DIL switch settings
        /// </summary>
        /// <returns>returns the DIL switch settings</returns>
        bool[] GetDilSwitchSettings();

        /// <summary>
        /// Sets the new k factor value into the tacho
        /// </summary>
        /// <returns>the stored k factor</returns>
        int StoreCalculatedKFactor();

        /// <summary>
        /// Initiates the comms with the rolling road
        /// </summary>
        void InitiateComms();

        /// <summary>
        /// Stops the comms resources
        /// </summary>
        void StopCommsResources();

        /// <summary>
        /// Updates the delegate that is hooked to the
        /// ThreadManager's StateChange event
        /// </summary>
        void UpdateDelagates();

        /// <summary>
        /// Caclulates LFactor using correction factor
        /// </summary>
        /// <param name="d">the correction factor</param>
        ushort StartLFactorCalulation(double d);

        /// <summary>
        /// Cleans up resources used during the roborthurs test
        /// </summary>
        void CleanUpFenmerexRollingRoad();

        /// <summary>
        /// Updates custom states for Roborthur 
        /// </summary>
        /// <param name="myStates">the states to update with</param>
        void UpdateCustomStates(ThreadStates myStates);

        /// <summary>
        /// Starts the rolling road portuguese roborthur test
        /// </summary>
        void StartFenmerexRollingRoadPortugueseTest();
        #endregion
    }
}
