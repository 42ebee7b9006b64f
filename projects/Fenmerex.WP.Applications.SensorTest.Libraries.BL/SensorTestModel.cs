/*
 * Runs a timed sensor test over a SensorTestDataProvider and reports progress through events.
 * StartSensorTest opens comms, arms a 10-second timeout and starts a background thread through
 * ThreadManager that runs the provider's test loop. A first pulse from the provider moves the
 * state from Test1 to Test2, and a calculated speed is stored and raised again as SpeedCalculated;
 * either one stops the timeout. If the timer fires first, the test is stopped and SensorTestFailed
 * is raised. StopSensorTest cancels the thread's token and closes comms.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.ThreadingExtensions;
using Fenmerex.WP.Common.XCut.ThreadManager;
using Fenmerex.WP.Applications.SensorTest.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SensorTest.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SensorTest.Libraries.DA.DataProviders;
using Timer = System.Timers.Timer;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.BL.Models
{
    public class SensorTestModel : DisposableObject, ISensorTestModel
    {
        private Timer _testTimer;
        /// <summary>
        /// Timeout in milliseconds: 10000 ms, so a test with no pulse or speed fails after 10
        /// seconds.
        /// </summary>
        private const int TIMER_TIMEOUT = 10000;
        private const string run_sensor_test_thread_name = "RunSensorTest";
        private readonly SensorTestDataProvider _dataProvider;

        private EnumSensorTestState _state;
        private Double _speed;
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Handed to ThreadManager.AddBackgroundThread together with the worker and clean-up
        /// methods.
        /// </summary>
        private readonly ThreadStates _sensorTestThreadStates = new ThreadStates(
            new List<Int32>
                    {
                        0,
                        1,
                        2
                    });

        #region ISensorTest Members

        public SensorTestModel(ISensorTestDataProvider dataProvider)
        {
            if (dataProvider == null)
                throw new ArgumentNullException("dataProvider");

            _dataProvider = (SensorTestDataProvider) dataProvider;
            // The pulse handler is attached once here, while the speed handler is attached in
            // beginPulseCapture on each start.
            _dataProvider.SensorTest_OnePulseReceived += sensorTest1PulseReceivedHandler;
            // Every new model starts in Test1 with speed 0; no other shown code calls resetState.
            resetState();
        }

        public EnumSensorTestState CurrentState
        {
            get { return _state; }
        }

        public double Speed
        {
            get { return _speed; }
        }

        public event EventHandler SensorTestFailed;
        public event EventHandler<SensorTestEventArgs> SpeedCalculated;
        public event EventHandler StateChanged;

        #endregion

        #region Event Methods

        private void OnSpeedCalculated(SensorTestEventArgs e)
        {
            if (SpeedCalculated != null)
                SpeedCalculated(this, e);
        }

        private void OnStateChanged(EventArgs e)
        {
            if (StateChanged != null)
                StateChanged(this, e);
        }

        #endregion Event Methods

        #region Event Handlers

        private void sensorTestSpeedCalculatedHandler(object sender, SensorTestEventArgs e)
        {
            // After the timeout is stopped, a fresh SensorTestEventArgs is built from the stored
            // speed rather than forwarding the provider's args.
            StopTimer();
            _speed = e.Speed;
            OnSpeedCalculated(new SensorTestEventArgs(_speed));
        }

        private void sensorTest1PulseReceivedHandler(object sender, EventArgs e)
        {
            // A pulse cancels the timeout, then the state moves to Test2 and StateChanged is
            // raised with empty args.
            StopTimer();
            _state = EnumSensorTestState.Test2;
            OnStateChanged(new EventArgs());
        }

        #endregion Event Handlers

        
        public void StartSensorTest()
        {
            // Comms open before the worker starts. The timer is armed before capture begins, so a
            // test that never reports fails after TIMER_TIMEOUT.
            _dataProvider.InitiateComms();
            StartTimer();
            beginPulseCapture();
        }

        public void StopSensorTest()
        {
            // A stopped test no longer times out. Cancellation is requested at most once, before
            // comms close, so the worker's token is already set when StopComms runs.
            StopTimer();
            if (_cancellationTokenSource != null)
                if(!_cancellationTokenSource.IsCancellationRequested)
                    _cancellationTokenSource.Cancel();
            stopSensorTest();
        }

        private void beginPulseCapture()
        {
            _dataProvider.SensorTest_SpeedCalculated += sensorTestSpeedCalculatedHandler;
            start();
        }

        #region Thread

        private void start()
        {
            // StopSensorTest cancels the returned source; stopSensorTest is passed as the thread's
            // clean-up action.
            _cancellationTokenSource = ThreadManager.Instance.AddBackgroundThread(startSensorTest,
                                                                                  stopSensorTest,
                                                                                  _sensorTestThreadStates,
                                                                                  run_sensor_test_thread_name);
        }

        private void startSensorTest(CancellationToken cancellationToken, Action cleanUp, ThreadStates states)
        {
            // A token that is already cancelled, e.g. by StopSensorTest before the thread ran,
            // ends the worker without touching the provider.
            if (cancellationToken.IsCancellationRequested)
                return;

            try
            {
                _dataProvider.BeginSensorTest(cancellationToken, states);
            }
            catch (Exception ex)
            {
                // Exceptions from the test loop are not rethrown on the background thread. They go
                // to ThreadManager along with the token source looked up from the token.
                ThreadManager.Instance.InvokeThreadException(CancellationTokenFactory.Instance.GetTokenSource(cancellationToken), 
                                                             this, 
                                                             ex);
            }
        }

        private void stopSensorTest()
        {
            _dataProvider.StopComms();
        }

        #endregion

        private void resetState()
        {
            _speed = 0;
            _state = EnumSensorTestState.Test1;
        }

        #region DisposableObject Members

        /// <summary>
        ///     Override this to disposed of any managed resources in derived classes.
        /// </summary> <remarks>It is mandatory to override this for derived objects.</remarks>
        protected override void DisposeOfManagedObjects()
        {
            _dataProvider.Dispose();
        }

        #endregion

        #region Timer

        /// <summary>
        /// Starts the timer.
        /// </summary>
        private void StartTimer()
        {
            // StopTimer clears the field first, so the null check always passes and each call
            // replaces any running timer with a new one.
            StopTimer();
            if (_testTimer == null)
            {
                // System.Timers.Timer repeats by default and raises Elapsed on a thread-pool
                // thread every 10 seconds until it is stopped.
                _testTimer = new Timer
                {
                    Interval = TIMER_TIMEOUT
                };
                _testTimer.Elapsed += TestTimerElapsedHandler;
                _testTimer.Start();
            }
        }

        /// <summary>
        /// Handles the test timing out.
        /// </summary>
        private void TestTimerElapsedHandler(object sender, System.Timers.ElapsedEventArgs e)
        {
            Trace.WriteLine("Sensor Test Timed out. No Sensor Detected.");
            // StopSensorTest stops the timer first, so it cannot fire again while the test shuts
            // down.
            StopSensorTest();
            // Raised with null event args, after comms have been asked to stop.
            if (SensorTestFailed != null)
                SensorTestFailed.Invoke(this, null);
        }

        /// <summary>
        /// Stops the timer.
        /// </summary>
        private void StopTimer()
        {
            if (_testTimer != null)
            {
                // The timer is stopped and dropped, not disposed; StartTimer builds a new one next
                // time.
                _testTimer.Stop();
                _testTimer = null;
            }
        }
        #endregion
    }
}
