using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Interface for the Model for the Ixladex Rolling Road wizard
    /// </summary>
    public interface IRollingRoadIxladexModel : IDisposable
    {
        /// <summary>
        /// Property to set/get the axle configuration
        /// </summary>
        EnumIxladexAxleConfiguration AxleConfig { get; set; }
       
        /// <summary>
        /// Property to set/get the tyre size
        /// </summary>
        EnumIxladexSelectedTyreSize TyreSize { get; set; }

        /// <summary>
        /// Property to set/get the vehicle weight
        /// </summary>
        EnumIxladexVehicleWeight VehicleWeight { get; set; }

        /// <summary>
        /// Property to set/get the low speed mode
        /// </summary>
        bool LowSpeedMode { get; set; }

        /// <summary>
        /// Property to set/get w plus 1% mode
        /// </summary>
        bool WPlus1Percent { get; set; }

        /// <summary>
        /// Property to freeze display of distance(not calculation)
        /// during measurement
        /// </summary>
        bool FreezeDisplayedDistanceMeasurement { get; set; }

        /// <summary>
        /// property to check whether or not the tacho has dil switches
        /// </summary>
        bool CurrentTachographHasDilSwitches { get; }

        /// <summary>
        /// Property to check whether or not the tacho is type M1N1
        /// </summary>
        bool CurrentTachographIsM1N1 { get; }

        /// <summary>
        /// Property to check whether or not the tacho is ActiaCal2
        /// </summary>
        bool CurrentTachographIsActia { get; }

        /// <summary>
        /// Property to check whether or not the tacho is type 1314
        /// </summary>
        bool CurrentTachographIs1314 { get; }

        /// <summary>
        /// Property to check whether or not the tacho is
        /// radio style
        /// </summary>
        bool CurrentTachographIsRadioStyle { get; }

        /// <summary>
        /// Property to check whether or not the tacho is
        /// type 1C
        /// </summary>
        bool CurrentTachographIs1C { get; }

        /// <summary>
        /// Get setting for whether to register speed or not
        /// </summary>
        bool GetRegisterSpeedSetting { get; }

        /// <summary>
        /// set whether rear axle is being measured
        /// </summary>
        bool RearAxleMeasured { get; set; }

        /// <summary>
        /// Property to get the W factor
        /// </summary>
        ushort CalculatedWFactor { get;  }

        /// <summary>
        /// Property to get the w plus 1% value
        /// </summary>
        ushort CalculatedWPlus1Percent { get; }

        /// <summary>
        /// Property to get the K factor
        /// </summary>
        ushort CalculatedKFactor { get;  }

        /// <summary>
        /// Property to get the L factor
        /// </summary>
        ushort CalculatedLFactor { get;  }

        /// <summary>
        /// the number of tacho pulses counted
        /// during the last test
        /// </summary>
        uint WheelPulsesPerTest { get; }

        /// <summary>
        /// property to get the next calibration date, in string format
        /// </summary>
        string GetNextCalibDate { get; }

        /// <summary>
        /// Property to set the UTC time date
        /// </summary>
        DateTime UtcTimeDate { get; set; }
        /// <summary>
        /// Returns the DIL switch settings
        /// </summary>
        /// <returns>returns the DIL switch settings</returns>
        bool[] GetDilSwitchSettings();

        /// <summary>
        /// property to determine if test is in chained sub wizard
        /// </summary>
        bool InSubWizard { get; set; }

        /// <summary>
        /// The W factors recorded
        /// </summary>
        List<ushort> WFactors { get; }

        /// <summary>
        /// The L Factors recorded
        /// </summary>
        List<ushort> LFactors { get; }

        /// <summary>
        /// The Current run
        /// </summary>
        byte CurrentRun { get; }

        /// <summary>
        /// Initiates the comms with the rolling road
        /// </summary>
        void InitiateComms();

        /// <summary>
        /// Calculates the average LFactor from a set of runs
        /// </summary>
        /// <returns>the average LFactor or zero if no valid factors found</returns>
        ushort CalculateAverageLFactor();

        /// <summary>
        /// Calculates the average WFactor from a set of runs
        /// </summary>
        /// <returns>the average WFactor or zero if no valid factors found</returns>
        ushort CalculateAverageWFactor();

        /// <summary>
        /// Calcualtes the WPlus1 percent value
        /// </summary>
        /// <returns>the calculated value</returns>
        ushort CalculateWPlus1Percent();

        /// <summary>
        /// corrects the LFactor for a specified rear or front axle
        /// </summary>
        /// <param name="rearAxle">if true indicates the rear axle</param>
        /// <param name="measuredLFactor">LFactor measured</param>
        /// <returns>corrected L factor factor for the specified axle</returns>
        ushort CorrectLFactorForSpecifiedAxle(bool rearAxle, ushort measuredLFactor);

        /// <summary>
        /// Checks the measured LFactor is within the selected limits
        /// </summary>
        /// <param name="measuredLFactor">the measured Lfactor</param>
        /// <returns>true if the factor is valid</returns>
        bool CheckTyreSizeWithinSelectedLimits(ushort measuredLFactor);

        /// <summary>
        /// Send the results of the test to the tachograph
        /// </summary>
        void SendResultsToTachograph();

        /// <summary>
        /// Request for the ixladex rolling road to change the axle being tested
        /// </summary>
        /// <param name="axle">the axle to change to</param>
        void RequestChangeOfMeasuredAxle(EnumAxleSetting axle);

        /// <summary>
        /// Sends the message to the ixladex rolling road to eject the vehicle
        /// </summary>
        /// <param name="eject">flag to indicate if the roller should jack up</param>
        void SendEjectVehicleMessage(bool eject);

        /// <summary>
        /// Sets the speed download start time
        /// </summary>
        /// <param name="startTime">the start time</param>
        void SetSpeedDownloadStartTime(DateTime startTime);

        /// <summary>
        /// Adds a speed recorded
        /// </summary>
        /// <param name="recordedSpeed">the recorded speed</param>
        void AddSpeedDownloadDataPoint(byte recordedSpeed);

        /// <summary>
        /// Creates the speed download file to be captured night file
        /// </summary>
        void CreateSpeedDownloadFromRecordedData();

        /// <summary>
        /// Sets the specific factor used for the Ixladex RR
        /// </summary>
        /// <param name="lowSpeed">the speed type of the measurement</param>
        void SetIxladexSpecificFactor(bool lowSpeed);

        /// <summary>
        /// Sets the specific factor used from the selected axle
        /// </summary>
        /// <param name="dualAxle">the selected axle type</param>
        void SetIxladexSpecificFactorFromSelectedAxle(bool dualAxle);
       
        /// <summary>
        /// Requests the Rolling road current state and figure out what
        /// to display
        /// </summary>
        void StartRollingRoadCalculations();
        
        /// <summary>
        /// Requests the rolling road to go into stop test
        /// </summary>
        void EndRollingRoadCalculations();

        /// <summary>
        /// highly specialised method for calibration RPM sensors and using the
        /// tacho speed pulses for verification of the LFactor(SCT350)
        /// </summary>
        void EndVerificationCalculations();

        /// <summary>
        /// clears any calculated values for the rolling road
        /// </summary>
        void ClearCalculatedValues();

        /// <summary>
        /// Checks if rollers are turning during manual test or not
        /// </summary>
        /// <param name="testInProgress">test type flag</param>
        /// <returns>true if rollers turning</returns>
        bool FastCheckForRollersTurning(bool testInProgress);

        /// <summary>
        /// Creates a manual transtion for the specified rolling road type
        /// </summary>
        void CreateTestManualTransition();

        /// <summary>
        /// Creates a automatic transtion for the specified rolling road type
        /// </summary>
        void CreateTestAutoTransition();

        /// <summary>
        /// Creates a transition for intermediate measurement of the
        /// specified rolling road type
        /// </summary>
        void CreateIntermediateMeasurementTransition();

        /// <summary>
        /// Creates a speed to low transition for the specified
        /// rolling road type
        /// </summary>
        void CreateSpeedTooLowTransition();

        /// <summary>
        /// Using the Test Facility, start the Speed Verification Test
        /// </summary>
        void StartVerificationTest();
    }
}
