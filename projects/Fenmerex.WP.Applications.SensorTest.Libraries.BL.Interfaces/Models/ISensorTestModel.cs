/*
 * Contract for a sensor test that is started and stopped on demand and exposes its state and
 * measured speed. It reports state changes, calculated speeds and failure through events, and
 * callers must dispose it.
 */
using System;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.EventArgs;

namespace Fenmerex.WP.Applications.SensorTest.BL.Interfaces.Models
{
    /// <summary>
    /// The motion-sensor pulse test (implemented by SensorTestModel).
    /// </summary>
    public interface ISensorTestModel : IDisposable
    {
        EnumSensorTestState CurrentState { get; }

        double Speed { get; }

        event EventHandler SensorTestFailed;

        event EventHandler<SensorTestEventArgs> SpeedCalculated;

        event EventHandler StateChanged;

        void StartSensorTest();

        void StopSensorTest();
    }
}
