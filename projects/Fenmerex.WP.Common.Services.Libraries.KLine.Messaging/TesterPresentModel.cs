/*
 * Keeps a K-line session alive by sending a tester-present request whenever the line has been idle
 * too long. Start stops any earlier timer, then stores the comms object and the analog or digital
 * mode and starts a 2000 ms repeating timer. Each tick reads the comms idle clock and sends the
 * one- or two-byte payload that matches the mode. Pause and Resume switch the timer's auto-repeat
 * off and on. Stop disposes the timer and clears the mode, and the static running flag gates all
 * of these steps.
 */
using System;
using System.Diagnostics;
using System.Timers;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Timer = System.Timers.Timer;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Messaging
{
    /// <summary>
    /// Manages the length of time within which Tester Present Ioctrl event must be called.
    /// Monitors the idle time since the last Kline command, checked every 2000ms.
    /// </summary>
    internal sealed class TesterPresentModel
    {
        Timer TesterPresentTimer;

        /// <summary>
        /// Set only by Start; every tick reads its idle clock and sends through it.
        /// </summary>
        IInterfaceComms comms;

        /// <summary>
        /// Null while stopped; a null or unmatched value falls to the switch's default branch and
        /// only logs.
        /// </summary>
        KLineMessageRoutines.Test? mode;

        /// <summary>
        /// Ticks come every 2000 ms, so after the last K-line message at t=0, the 2000 ms tick sees
        /// 2000 ms idle and sends nothing, while the 4000 ms tick sees 4000 ms and sends.
        /// </summary>
        const int TESTER_PRESENT_THRESHOLD = 2400; // [ms] limit time in between network requests

        /// <summary>
        /// Upper limit for the tester present interval.
        /// </summary>
        const int TIMER_INTERVAL = 2000; // [ms] limit time in between network requests

        readonly byte[] TESTER_PRESENT_D = { 0x3E, 0x02 };

        readonly byte[] TESTER_PRESENT_A = { 0x3E };

        // Object used for thread safety
        static object _lockObject = new object();

        /// <summary>
        /// Static and public, so it is shared by every caller; Start sets it and Stop clears it.
        /// </summary>
        public static bool TesterPresentRunning;

        private static TesterPresentModel instance = new TesterPresentModel();

        /// <summary>
        /// These three fields are written only by the phase-adjust callback.
        /// </summary>
        int _millisecondsInterval;
        int _millisecondsWaitShift;
        int _adjustedInterval;

        public static TesterPresentModel Instance
        {
            get
            {
                // The static initializer already creates the instance, so this null check only
                // rebuilds it if the field has been cleared.
                lock (_lockObject)
                {
                    if (instance == null)
                    {
                        instance = new TesterPresentModel();
                    }
                }
                return instance;
            }
        }

        internal void StartTesterPresent(IInterfaceComms interfaceComms, KLineMessageRoutines.Test start)
        {
            Start(interfaceComms, start);
        }

        internal void StopTesterPresent()
        {
            Stop();
        }
        /// <summary>
        /// Callback used to adjust Tester Present interval when phase shift is necessary.
        /// </summary>
        public void AdjustTesterPresentPhaseAndInterval(int millisecondsInterval, int millisecondsWaitShift)
        {
            Trace.WriteLine("[CALLBACK] " + GetType().Name + ".AdjustTesterPresentPhaseAndInterval() : millisecondsInterval=" + millisecondsInterval + ", millisecondsWaitShift=" + millisecondsWaitShift);
            // Caps the interval at 2000 ms, otherwise rounds it down to the largest multiple that
            // fits in 2000 ms; for example, 700 gives (2000/700)*700 = 2*700 = 1400, and 2500
            // gives 2000.
            if (millisecondsInterval >= TIMER_INTERVAL)
                millisecondsInterval = TIMER_INTERVAL;
            else
                millisecondsInterval = (TIMER_INTERVAL / millisecondsInterval) * millisecondsInterval;

            Trace.WriteLine("Adjusted tester present interval for phase shift to sync with pulse capture response packets = " + millisecondsInterval);
            _millisecondsInterval = millisecondsInterval;
            _millisecondsWaitShift = millisecondsWaitShift;
            _adjustedInterval = _millisecondsInterval;
        }

        void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (TesterPresentRunning)
            {
                TesterPresent();
            }
        }

        private void TesterPresent()
        {
            if (TesterPresentRunning)
            {
                // Compared in milliseconds against the 2400 ms threshold.
                var processClock = comms.TimeSinceLastKlineMessage;

                if (processClock > TESTER_PRESENT_THRESHOLD)
                {
                    Trace.WriteLine("[TesterPresent] --  TesterPresent() mode : " + mode);
                    switch (mode)
                    {
                        case KLineMessageRoutines.Test.AnalogStart:
                            {
                                // write TesterPresent message                                
                                comms.SendMessage(MessageTypes.KLineShortMessage, TESTER_PRESENT_A.Length + 5, 0x13, TESTER_PRESENT_A, false, AdjustTesterPresentPhaseAndInterval);
                            }
                            break;

                        case KLineMessageRoutines.Test.DigitalStart:
                            {
                                comms.SendMessage(MessageTypes.KLineShortMessage, TESTER_PRESENT_D.Length + 5, 0x13, TESTER_PRESENT_D, false, AdjustTesterPresentPhaseAndInterval);
                            }
                            break;

                        default:
                            Trace.WriteLine("[TesterPresent] --  TesterPresent() mode ===  " + mode);
                            break;
                    }
                }
            }
        }

        void Stop()
        {
            if (TesterPresentTimer != null)
            {
                // Does nothing unless running, so calling it twice, or before any Start, is
                // harmless.
                if (TesterPresentRunning)
                {
                    TesterPresentTimer.AutoReset = false;
                    TesterPresentTimer.Stop();
                    //Clear the event handler prior to disposal
                    TesterPresentTimer.Elapsed -= timer_Elapsed;
                    TesterPresentTimer.Dispose();
                    TesterPresentRunning = false;
                    mode = null;
                    Trace.WriteLine("[TesterPresent] -- Stop TesterPresent");
                }

            }
        }

        void Start(IInterfaceComms boardComms, KLineMessageRoutines.Test start)
        {
            if (boardComms == null)
            {
                Trace.WriteLine("interface comms is null");
            }
            else
            {
                // Ensures at most one timer from this instance is live before a new one is
                // created.
                Stop();
                comms = boardComms;
                mode = start;
                // The same 2000 ms as TIMER_INTERVAL.
                TesterPresentTimer = new Timer(2000);
                TesterPresentTimer.Elapsed += timer_Elapsed;
                TesterPresentTimer.Start();
                TesterPresentTimer.AutoReset = true;
                TesterPresentRunning = true;
                Trace.WriteLine("[TesterPresent] -- Started TesterPresents");
            }
        }

        internal void ResumeTesterPresent()
        {
            if (TesterPresentRunning)
            {
                // Turning AutoReset back on and enabling the timer again also restarts a paused
                // timer that has already fired once and stopped.
                TesterPresentTimer.AutoReset = true;
                TesterPresentTimer.Start();
                Trace.WriteLine("[TesterPresent] -- ResumeTesterPresent()");
            }
        }

        internal void PauseTesterPresent()
        {
            if (TesterPresentRunning)
            {
                // With AutoReset off, the timer raises Elapsed once more and then disables itself,
                // so at most one more tester present can go out after a pause.
                TesterPresentTimer.AutoReset = false;
                Trace.WriteLine("[TesterPresent] -- PauseTesterPresent()");
            }
        }
    }

}
