/*
 * Declares the low-level side of frequency calibration: starting and stopping the clock test over
 * an IInterfaceComms link, reporting pulses through PulseFired, setting the oscillator pull and
 * storing the result.
 */
using System;
using System.Threading;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.XCut.EventArgs;

namespace Fenmerex.WP.Applications.Calibration.Libraries.DA.Interfaces.DataProviders
{
    /// <summary>
    /// Clock-pulse capture, oscillator pull and storage of the calibration result (implemented by
    /// FrequencyCalibrationDataProvider).
    /// </summary>
    public interface IFrequencyCalibrationDataProvider
    {
        event EventHandler<ClockPulseEventArgs> PulseFired;

        /// <summary>
        /// Takes a CancellationToken so a running test can be cancelled from outside.
        /// </summary>
        void BeginTachoClockTest(CancellationToken token, IInterfaceComms interfaceComms);

        void StopClockTest(IInterfaceComms interfaceComms);

        void SetOscillatorPull(IInterfaceComms interfaceComms, byte[] pullValue);

        /// <summary>
        /// Takes a byte and a date of the same types as the model's AdjustmentValue and
        /// NextCalibrationDueDate, and returns whether storing succeeded.
        /// </summary>
        bool SaveCalibrationValues(byte adjustmentValue, DateTime nextCalibrationDueDate);
    }
}
