using System;
using System.Threading;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.ThreadManager;

namespace Fenmerex.WP.Applications.SensorTest.DA.Interfaces.DataModels
{
    /// <summary>
    /// Drives the motion-sensor pulse test on the interface box (implemented by SensorTestDataProvider).
    /// </summary>
    public interface ISensorTestDataProvider : IDisposable
    {
        event EventHandler<EventArgs> SensorTest_OnePulseReceived;

        event EventHandler<SensorTestEventArgs> SensorTest_SpeedCalculated;

        void InitiateComms();

        void StopComms();

        void BeginSensorTest(CancellationToken cancellationToken, ThreadStates states);
    }
}
