/*
 * Declares a clock frequency calibration run. One call starts testing, and three events report a
 * single result, a failure, and the combined results. Further calls cancel a test, save the values
 * and set the next due date.
 */
using System;
using Fenmerex.WP.Common.XCut.EventArgs;

namespace Fenmerex.WP.Applications.Calibration.Libraries.BL.Interfaces
{
    /// <summary>
    /// The interface-box clock frequency calibration (implemented by FrequencyCalibrationModel).
    /// </summary>
    public interface IFrequencyCalibrationModel : IDisposable
    {
        int NumberOfTestsToRun { get; }

        double ClockAccuracy { get; }

        byte AdjustmentValue { get; }

        DateTime NextCalibrationDueDate { get; }

        event EventHandler<ClockTestResultsArgs> ClockTestCompleted;

        /// <summary>
        /// Carries no result data, unlike the two completion events.
        /// </summary>
        event EventHandler ClockTestFailed;

        event EventHandler<ClockTestsResultsArgs> ClockTestsCompleted;

        void BeginFrequencyCalibrationTest();

        void CancelFrequencyCalibrationTest(bool performNextTest);

        void SaveCalibrationValues();

        bool SetNextCalibrationDueDate(DateTime nextCalibrationDueDate);
    }
}
