using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Ixladex Fixed Distance Model Interface
    /// </summary>
    public interface IIxladexFixedDistanceModel
    {
        /// <summary>
        /// gets and sets the W plus 1 percent flag
        /// </summary>
        bool WPlus1Percent { get; set; }

        /// <summary>
        /// Gets a value indicating whether [current tachograph has dil switches].
        /// </summary>
        bool CurrentTachographHasDilSwitches { get; }

        /// <summary>
        /// Gets a value indicating whether [current tachograph is M1N1].
        /// </summary>
        bool CurrentTachographIsM1N1 { get; }

        /// <summary>
        /// Gets a value indicating whether [current tachograph is actia].
        /// </summary>
        bool CurrentTachographIsActia { get; }

        /// <summary>
        /// Gets a value indicating whether [current tachograph is 1314].
        /// </summary>
        bool CurrentTachographIs1314 { get; }

        /// <summary>
        /// Gets a value indicating whether [current tachograph is 1C].
        /// </summary>
        bool CurrentTachographIs1C { get; }

        /// <summary>
        /// gets the calculated W factor
        /// </summary>
        ushort CalculatedWFactor { get; }

        /// <summary>
        /// gets the calculated W plus 1 percent
        /// </summary>
        ushort CalculatedWPlus1Percent { get; }

        /// <summary>
        /// gets the calculated K factor
        /// </summary>
        ushort CalculatedKFactor { get; }

        /// <summary>
        /// gets the calculated L factor
        /// </summary>
        ushort CalculatedLFactor { get; }

        /// <summary>
        /// gets the manual track length
        /// </summary>
        ushort ManualTrackLength { get; }

        /// <summary>
        /// gets the automatic track length
        /// </summary>
        ushort AutomaticTrackLength { get; }

        /// <summary>
        /// gets the next calibration date
        /// </summary>
        string GetNextCalibDate { get; }

        /// <summary>
        /// gets and sets the UTC time and date
        /// </summary>
        DateTime UtcTimeDate { get; set; }

        /// <summary>
        /// gets the test status
        /// </summary>
        EnumIxladexFixedDistanceStatus TestStatus { get; }

        /// <summary>
        /// gets the W factors
        /// </summary>
        List<ushort> WFactors { get; }

        /// <summary>
        /// gets the L factors
        /// </summary>
        List<ushort> LFactors { get; }

        /// <summary>
        /// gets and sets a value indicating whether the front L factors have been measured
        /// </summary>
        bool HaveMeasuredFrontLFactors { get; set; }

        /// <summary>
        /// gets and sets a value indicating whether the rear L factors have been measured
        /// </summary>
        bool HaveMeasuredRearLFactors { get; set; }

        /// <summary>
        /// gets the current run
        /// </summary>
        byte CurrentRun { get; }

        /// <summary>
        /// Calculates the average L factor.
        /// </summary>
        /// <returns></returns>
        ushort CalculateAverageLFactor();

        /// <summary>
        /// Calculates the average W factor.
        /// </summary>
        /// <returns></returns>
        ushort CalculateAverageWFactor();

        /// <summary>
        /// Calculates the W plus 1 percent.
        /// </summary>
        /// <returns></returns>
        ushort CalculateWPlus1Percent();

        /// <summary>
        /// Sends the results to tachograph.
        /// </summary>
        void SendResultsToTachograph();

        /// <summary>
        /// Resets the test state.
        /// </summary>
        void ResetTestState();

        /// <summary>
        /// Starts or stops the test.
        /// </summary>
        void StartStopTest();

        /// <summary>
        /// Starts the fixed distance manual test.
        /// </summary>
        void StartFixedDistanceManualTest();

        /// <summary>
        /// Ends the fixed distance manual test.
        /// </summary>
        void EndFixedDistanceManualTest();

        /// <summary>
        /// Starts the fixed distance automatic test.
        /// </summary>
        void StartFixedDistanceAutomaticTest();

        /// <summary>
        /// Ends the fixed distance automatic test.
        /// </summary>
        void EndFixedDistanceAutomaticTest();

        /// <summary>
        /// Starts the fixed distance L measurement test.
        /// </summary>
        void StartFixedDistanceLMeasurementTest();

        /// <summary>
        /// Ends the fixed distance L measurement test.
        /// </summary>
        void EndFixedDistanceLMeasurementTest();

        /// <summary>
        /// Sets the W reference value.
        /// </summary>
        /// <param name="wRef">The W reference.</param>
        void SetWReferenceValue(ushort wRef);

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
        /// Disposes this instance.
        /// </summary>
        void Dispose();
    }
}
