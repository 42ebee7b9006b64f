/*
 * Runs a tachograph clock test. It subscribes to the data provider's pulse events and starts the
 * provider's test on a background thread from the thread manager. Each pulse interval becomes a
 * width estimate by a rule chosen by the tacho type, which is read once from the database at
 * construction. In-range widths are averaged over the whole run and turned into a signed
 * deviation, which is raised through ClockTestCompleted after enough near-equal results.
 * ClockTestFailed covers two cases: no first pulse within 20 seconds of BeginTachoClockTest, or
 * 120 counted pulses.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Annex1bDataDefinitions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Threading;
    using System.Timers;
    using DA.Interfaces.DataProviders;
    using WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
    using Common.XCut.EventArgs;
    using Common.XCut.Messages;

    public class ClockTestActionModel : Common.Services.Libraries.ResourceDisposal.DisposableObject, Programmer.BL.Interfaces.Models.IClockTestActionModel
    {
        /// <summary>
        /// Exclusive bounds on one width estimate, 1389 either side of 1,000,000. A deviation of
        /// 1389 scaled by 864/1000 and rounded gives 1200, the pass limit applied when the result
        /// is raised.
        /// </summary>
        private const int MIN_PULSE_WIDTH = 998611;
        private const int MAX_PULSE_WIDTH = 1001389;
        /// <summary>
        /// Count of stable comparisons needed before ClockTestCompleted is raised.
        /// </summary>
        private const int STABLE_PULSE_COUNT = 5;
        private CancellationTokenSource _cancellationTokenSource;
        public event EventHandler<ClockTestResultsArgs> ClockTestCompleted;
        public event EventHandler ClockTestFailed;

        private System.Timers.Timer _pulseTimer;
        /// <summary>
        /// Counts handled pulses. The handler takes back the increment for pulses that only feed an
        /// accumulator, and from 120 on each pulse fails the test.
        /// </summary>
        private int _retry;
        private int _stable;
        private int _count;
        /// <summary>
        /// _count1319 and _1319Val collect four thirds of interval for the 1381 model.
        /// </summary>
        private int _count1319;
        private double _1319Val;
        /// <summary>
        /// _firstVal and _isSecondPulse pair consecutive flexi pulses for the other non-analogue
        /// tachos.
        /// </summary>
        private double _firstVal;
        private double _previousPulseWidth;
        /// <summary>
        /// Running total of in-range widths, divided by _count for the average. Neither is cleared
        /// in this class.
        /// </summary>
        private double _pulseWidthSum;
        private bool _timerRequired;
        private bool _isSecondPulse;

        private readonly IClockTestActionDataProvider _dataProvider;
        private readonly ITachoDataProvider _tachoDataProvider;
        private readonly ITachoType _currentTacho;
        public bool TestViewLoaded { get; set; }
        /// <summary>
        /// Culture of the constructing thread. It is copied onto the background thread and used to
        /// format the result text.
        /// </summary>
        private readonly CultureInfo _ci = Thread.CurrentThread.CurrentCulture;
        /// <summary>
        /// Time of the first of two 64-count analogue pulses; zero means no first pulse is waiting.
        /// </summary>
        private double lolPulse = 0;

        public ClockTestActionModel(IClockTestActionDataProvider dataProvider, ITachoDataProvider tachoDataProvider)
        {
            Trace.WriteLine("[ClockTestActionModel][CTOR]");
            if (dataProvider == null) throw new ArgumentNullException("dataProvider");
            if (tachoDataProvider == null) throw new ArgumentNullException("tachoDataProvider");
            _dataProvider = dataProvider;
            _tachoDataProvider = tachoDataProvider;
            // Read once; every later call uses this cached tacho type.
            _currentTacho = _tachoDataProvider.GetTachoTypeFromDB();
        }

        public ITachoType GetCurrentTachoType()
        {
            return _currentTacho;
        }

        public void BeginTachoClockTest()
        {
            // Only set here, so the no-pulse timeout applies just to tests started through this
            // method.
            _timerRequired = true;
            Start();
        }

        private void Start()
        {
            // Subscribed before the thread starts, so pulses raised as soon as the provider begins
            // are handled.
            _dataProvider.PulseFired += PulseFiredHandler;
            Trace.WriteLine("[ClockTestActionModel][Start]");
            // The returned token source is what CancelClockTest cancels and what RunClockTest's
            // exceptions are reported against.
            _cancellationTokenSource = Common.XCut.ThreadManager.ThreadManager.Instance.AddBackgroundThread(RunClockTest, StopTachoClockTest, null, "CT Thread");
        }


        void RunClockTest(CancellationToken token, Action cleanUp, Common.XCut.ThreadManager.ThreadStates states)
        {
            try
            {
                Trace.WriteLine("[ClockTestActionModel][RunClockTest]");
                // A background thread does not take the caller's culture, so the captured one is
                // applied here.
                Thread.CurrentThread.CurrentUICulture = _ci;
                Thread.CurrentThread.CurrentCulture = _ci;
                if (token.IsCancellationRequested) return;

                // The timer starts before the provider begins, so the 20 seconds cover the wait
                // for the first pulse.
                if (_timerRequired) StartTimer();
                _dataProvider.BeginTachoClockTest(token, _currentTacho);
            }
            catch (Exception e)
            {
                // Exceptions are not rethrown; they go to the thread manager with this test's
                // token source.
                Common.XCut.ThreadManager.ThreadManager.Instance.InvokeThreadException(_cancellationTokenSource, this, e);
            }
        }

        public void StopTachoClockTest()
        {
            Trace.WriteLine("[ClockTestActionModel][StopTachoClockTest]");
            try
            {
                 _dataProvider.StopClockTest(_currentTacho);
            }
            catch (Exception exception)
            {
                // Failures are published as a ThreadingExceptionMessage rather than thrown.
                EA.Publish(new ThreadingExceptionMessage(this, exception));
            }
        }

        public void CancelClockTest()
        {
            Trace.WriteLine("[ClockTestActionModel][CancelClockTest]");
            // Null until Start has run; a repeated cancel is ignored.
            if (_cancellationTokenSource == null)
                return;

            if (_cancellationTokenSource.IsCancellationRequested) return;
            Trace.WriteLine("[ClockTestActionModel][CancelClockTest] Calling Token.Cancel()");
            _cancellationTokenSource.Cancel();
        }

        public void PulseFiredHandler(object sender, Common.XCut.EventArgs.ClockPulseEventArgs pulseData)
        {
            Trace.WriteLine("Pulse Received");
            // Every pulse stops the timer, including ones skipped below, and nothing restarts it.
            // The timeout therefore covers only the wait for the first pulse.
            StopTimer();
            // No previous time means no interval, so the pulse is neither measured nor counted.
            if (pulseData.OldPulseTime == 0) return;
            _retry++;

            if (_retry < 120)
            {
                double pulseWidth = 0;
                if (pulseData.UsesFlexiPulses)
                {
                    if (_currentTacho.TachoId == EnumSupportedTachographModel.TACHO_MODEL_ANALOGUE)
                    {
                        // Pulses with any other count leave the width at 0. That fails the range
                        // check but still counts toward the 120.
                        if (pulseData.Count == 64)
                        {
                            if (lolPulse <= 0)
                            {
                                lolPulse = pulseData.NewPulseTime;
                                // The first pulse of the pair only stores its time and is not
                                // counted.
                                _retry--;
                            }
                            else
                            {
                                pulseWidth = pulseData.NewPulseTime - lolPulse;
                                pulseWidth = pulseWidth/3;
                                lolPulse = 0;
                            }
                        }                        
                    }
                    else if (_currentTacho.TachoId != EnumSupportedTachographModel.TACHO_MODEL_MODEL1381)
                    {
                        // For example, intervals of 1,500,000 and 1,500,300 give thirds of 500,000
                        // and 500,100. The second pulse sums them to 1,000,100. The first pulse's
                        // single third goes on to the range check on its own.
                        pulseWidth = pulseData.NewPulseTime - pulseData.OldPulseTime;
                        pulseWidth = pulseWidth/3;
                        if (!_isSecondPulse)
                        {
                            _firstVal = pulseWidth;
                            _isSecondPulse = true;
                        }
                        else
                        {
                            pulseWidth += _firstVal;
                            _isSecondPulse = false;
                            Trace.WriteLine("Flexi Pulse Width : " + pulseWidth);
                        }
                    }
                    else if (_currentTacho.TachoId == EnumSupportedTachographModel.TACHO_MODEL_MODEL1381)
                    {
                        // Three pulses only add their third and return uncounted. The fourth
                        // completes the sum; for example, four intervals of 750,000 give 250,000
                        // each, for 1,000,000.
                        _count1319++;
                        if (_count1319 < 4)
                        {
                            double thirdOfInterval = pulseData.NewPulseTime - pulseData.OldPulseTime;
                            thirdOfInterval = thirdOfInterval/3;
                            _1319Val += thirdOfInterval;
                            _retry--;
                            return;
                        }
                        double lastThirdOfInterval = pulseData.NewPulseTime - pulseData.OldPulseTime;
                        lastThirdOfInterval = lastThirdOfInterval/3;
                        _1319Val += lastThirdOfInterval;
                        pulseWidth = _1319Val;
                        Trace.WriteLine("1319 Actual Pulse Width : " + _1319Val);
                        _1319Val = 0;
                        _count1319 = 0;
                    }
                }
                else
                {
                    // Two thirds of one interval; for example, 1,500,600 gives 1,000,400.
                    pulseWidth = pulseData.NewPulseTime - pulseData.OldPulseTime;
                    pulseWidth = pulseWidth*2;
                    pulseWidth = pulseWidth/3;
                    Trace.WriteLine("Non-Flexi Pulse Width : " + pulseWidth);
                }
                Trace.WriteLine("Pulse width must be within MIN : " + MIN_PULSE_WIDTH + " and MAX : " + MAX_PULSE_WIDTH);
                
                // Strict bounds, so a width of exactly a bound or 0 is ignored.
                if (pulseWidth < MAX_PULSE_WIDTH && pulseWidth > MIN_PULSE_WIDTH)
                {
                    _count++;
                    _pulseWidthSum += pulseWidth;
                    // From here pulseWidth is the average of all in-range widths so far, not this
                    // pulse's own width.
                    pulseWidth = _pulseWidthSum/_count;

                    int sign;
                    const int full = 1000000;
                    // An average of 1,000,500 gives 500 with sign 0, shown as "-". An average of
                    // 999,700 gives 300 with sign 1, shown as "+".
                    if (pulseWidth >= full)
                    {
                        pulseWidth = pulseWidth - full;
                        sign = 0;
                    }
                    else
                    {
                        pulseWidth = full - pulseWidth;
                        sign = 1;
                    }
                    pulseWidth = Math.Round(pulseWidth, 0);

                    // 500 becomes 432; 300 becomes 259.2, rounded to 259.
                    pulseWidth = pulseWidth*864;
                    pulseWidth = pulseWidth/1000;
                    pulseWidth = Math.Round(pulseWidth, 0);

                    Trace.WriteLine("Pulse Width 2 : " + pulseWidth);

                    // Stable means within one of the last unstable value. That value starts at 0,
                    // so a first result of 0 or 1 already counts as stable.
                    if (pulseWidth == _previousPulseWidth
                        || pulseWidth == _previousPulseWidth - 1
                        || pulseWidth == _previousPulseWidth + 1)
                    {
                        //We have a STABLE pulse
                        Trace.WriteLine("[ClockTestModel] : Stable Pulse Found : " + pulseWidth);
                        _stable++;
                        // Completion does not reset _stable, so each further stable pulse raises
                        // ClockTestCompleted again.
                        if (_stable >= STABLE_PULSE_COUNT)
                        {
                            if (ClockTestCompleted != null)
                            {
                                Trace.WriteLine(_ci.DisplayName);
                                // 432 gives 43.2, reported as "-43.2" with the culture's decimal
                                // separator. It passes because 432 < 1200.
                                double delta1 = pulseWidth / 10.0;
                                ClockTestCompleted(this, new ClockTestResultsArgs((pulseWidth < 1200),
                                                                                  ((sign == 0) ? "-" : "+") +
                                                                                  delta1.ToString(_ci)));
                            }
                        }
                    }
                    else
                    {
                        // An unstable result becomes the new reference and restarts the stable
                        // count.
                        _previousPulseWidth = pulseWidth;
                        _stable = 0;
                    }
                }
            }
            else
            {
                // _retry keeps growing, so each later pulse raises ClockTestFailed again.
                Trace.WriteLine("Clock Test Timed out. Exceeded 120 retries");
                if (ClockTestFailed != null)
                    ClockTestFailed(this, null);
            }
        }

        public void StartTimer()
        {
            // A running timer is kept, so repeated calls do not stack timers.
            if (_pulseTimer != null) return;
            // Elapsed is raised on a thread-pool thread, not the test thread.
            _pulseTimer = new System.Timers.Timer {Interval = 20000.0};
            _pulseTimer.Elapsed += PulseTimerElapsed;
            _pulseTimer.Start();
        }

        private void PulseTimerElapsed(object sender, ElapsedEventArgs e)
        {
            Trace.WriteLine("Clock Test Timed out. No Pulses Received.");
            StopTimer();
            // Cancels the background test before reporting failure.
            CancelClockTest();
            if (ClockTestFailed != null) ClockTestFailed(this, null);
        }

        public void StopTimer()
        {
            if (_pulseTimer != null)
            {
                _pulseTimer.Stop();
                // Cleared so StartTimer can create a fresh timer.
                _pulseTimer = null;
            }
        }

        public void ConfigureComms()
        {
            Trace.WriteLine("ClockTestActionModel is calling ConfigureComms");
            // Comms setup, inheritance and closing are all passed straight to the data provider.
            _dataProvider.ConfigureComms();    
        }

        public void InheritComms(Common.Services.Libraries.IFBoardComms.IInterfaceComms comms)
        {
            _dataProvider.InheritComms(comms);
        }
        public void CloseComms()
        {
            Trace.WriteLine("ClockTestActionModel is calling CloseInterfaceComms");
            _dataProvider.CloseInterfaceComms();
        }

        #region IDisposable Member Functions

        /// <summary>
        /// Both overrides only defer to the base class.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }

        #endregion IDisposable Member Functions
    }

}
