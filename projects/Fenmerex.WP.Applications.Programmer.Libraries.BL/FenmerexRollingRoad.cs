/*
 * Runs rolling-road tests over an interface board. Background workers set up pulse capture, read
 * pulse counts, and either compute an L factor followed by a W factor or wait until the rollers
 * read zero speed three times, publishing a speed message on every read. The public start methods
 * store the run's settings in fields and hand a private worker plus the shared
 * CleanUpFenmerexRollingRoad delegate to ThreadManager. Each worker catches its own exceptions,
 * stores its token and exception in cleanUpInfo, and runs the clean-up delegate, which forwards
 * any exception to the thread manager; it then raises its completion event. A derived helper opens
 * and closes K-line comms for the 2400 with a fixed pause after each response check.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public partial class FenmerexRollingRoadModelCommsHelper : ModelCommsHelperBase,
        Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.IFenmerexRollingRoadModelCommsHelper,
        Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.IModelCommsHelperBase
    {
        #region Constants

        private const byte MULTIPLICATION_FACTOR = 2;
        /// <summary>
        /// Used only in CalculateWFactor, and only when the current road name equals the literal
        /// tested there and the run was started with dualAxleVehicle true. It doubles the already
        /// scaled W factor.
        /// </summary>
        private const byte DUAL_AXLE_RATIO = 2;
        /// <summary>
        /// These names are passed to AddBackgroundThread with the calculation worker and the
        /// zero-speed worker respectively.
        /// </summary>
        private const string start_fenmerex_rolling_road_test_calculations_thread_name = "StartFenmerexRollingRoadTestCalculations";
        private const string start_fenmerex_rolling_road_test_zero_speed_wait_thread_name = "StartFenmerexRollingRoadTestZeroSpeedWait";

        #endregion

        // members
        internal uint myCurrentRollingRoadKFactor;
        /// <summary>
        /// Set on every StartFenmerexRollingRoadTestCalculations call and may be null.
        /// CalculateLFactor checks it before reading the country, and a null provider takes the
        /// non-USA path.
        /// </summary>
        internal Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders.ISettingsDataProvider _settingsDataProvider;
        /// <summary>
        /// Refreshed only when a provider is supplied, so a run started without one keeps the
        /// details and the pulse timeout from an earlier run on this instance. CalculateLFactor and
        /// CalculateWFactor both test it for null before use.
        /// </summary>
        internal Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels.IRollingRoadDetails _rollingRoadDetails;
        /// <summary>
        /// Percentage reduction applied to the L factor. CalculateLFactor multiplies it by ten and
        /// scales by (1000 - value) / 1000, so 2.5 keeps 975 parts in 1000 of the raw result.
        /// </summary>
        public double _correctionFactor = 0d;
        /// <summary>
        /// Passed to every WaitForPulseCaptureWithTimeout call. When a provider is given,
        /// StartFenmerexRollingRoadTestCalculations sets it to 10000 for one road name and to 3000
        /// for any other.
        /// </summary>
        internal ushort _pulseTimeout = 3000;
        /// <summary>
        /// Copied from the start call and read only after the road-name check in CalculateWFactor.
        /// </summary>
        private bool _dualAxleVehicle = false;
        /// <summary>
        /// Set in each worker's finally block just before the clean-up delegate runs, so
        /// CleanUpFenmerexRollingRoad reads the token and exception of the thread that is ending.
        /// </summary>
        internal Tuple<CancellationToken, Exception> cleanUpInfo = null;

        public FenmerexRollingRoadModelCommsHelper(
            Fenmerex.WP.Common.Services.Libraries.KLine.Messaging.IKLineMessageRoutines klineMessageRoutines,
            Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders.ITachoDataProvider tachoDataProvider,
            Fenmerex.WP.Common.Services.Contracts.KLine.Messaging.IKLineFingerprint fingerprint)
            : base(klineMessageRoutines, tachoDataProvider, fingerprint)
        {
        }

        #region Event[LFactorCalculated](EventHandler<PulseCountEventArgs>)

        /// <summary>
        /// Raised on the calculation worker's thread once the L factor is computed without timeout
        /// or cancellation, so handlers that touch the UI must marshal themselves. The args carry
        /// the L factor as an int.
        /// </summary>
        public event EventHandler<Fenmerex.WP.Common.XCut.EventArgs.PulseCountEventArgs> LFactorCalculated;

        private void OnLFactorCalculated(Fenmerex.WP.Common.XCut.EventArgs.PulseCountEventArgs e)
        {
            if (LFactorCalculated != null)
            {
                LFactorCalculated.Invoke(this, e);
            }
        }

        #endregion

        #region Event[WFactorCalculated](EventHandler<PulseCountEventArgs>)

        /// <summary>
        /// Raised from the calculation worker's finally block after clean-up, so it also fires on
        /// cancellation, timeout or exception, carrying 0 when no W factor was computed.
        /// </summary>
        public event EventHandler<Fenmerex.WP.Common.XCut.EventArgs.PulseCountEventArgs> WFactorCalculated;

        internal void OnWFactorCalculated(Fenmerex.WP.Common.XCut.EventArgs.PulseCountEventArgs e)
        {
            if (WFactorCalculated != null)
            {
                WFactorCalculated.Invoke(this, e);
            }
        }

        #endregion

        #region Event[SpeedZeroed](EventHandler)

        /// <summary>
        /// Raised from the zero-speed worker's finally block whenever the serial port is still
        /// present, including after a timeout or a cancelled wait.
        /// </summary>
        public event EventHandler SpeedZeroed;

        private void OnSpeedZeroed(System.EventArgs e)
        {
            if (SpeedZeroed != null)
            {
                SpeedZeroed.Invoke(this, e);
            }
        }

        #endregion

        /// <summary>
        /// Every argument is stored in a field before the thread is queued, because the worker
        /// reads the fields rather than parameters. A second call on the same instance overwrites
        /// them for any worker still running.
        /// </summary>
        public void StartFenmerexRollingRoadTestCalculations(Fenmerex.WP.Common.XCut.ThreadManager.ThreadStates theStates, uint currentRollingRoadKFactor, double correctionFactor, bool dualAxleVehicle, Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders.ISettingsDataProvider SettingsDataProvider = null)
        {
            myCurrentRollingRoadKFactor = currentRollingRoadKFactor;
            _runningStates = theStates;
            _correctionFactor = correctionFactor;
            _settingsDataProvider = SettingsDataProvider;
            _dualAxleVehicle = dualAxleVehicle;

            // no provider means the defaults are used
            if (_settingsDataProvider != null)
            {
                _rollingRoadDetails = _settingsDataProvider.CurrentRollingRoadDetails;

                // Exact, case-sensitive string equality; any other name, including one differing
                // only in spacing, gets the 3000 timeout.
                if (_rollingRoadDetails.RollingRoadName == "SRE 9600")
                {
                    _pulseTimeout = 10000;
                }
                else
                {
                    _pulseTimeout = 3000;
                }
            }

            // The thread manager receives the private worker overload, the clean-up delegate, the
            // caller's state object and the thread name.
            Fenmerex.WP.Common.XCut.ThreadManager.ThreadManager.Instance.AddBackgroundThread(
                new Action<CancellationToken, Action, Fenmerex.WP.Common.XCut.ThreadManager.ThreadStates>(StartFenmerexRollingRoadTestCalculations),
                new Action(CleanUpFenmerexRollingRoad),
                theStates,
                start_fenmerex_rolling_road_test_calculations_thread_name);
        }

        public void StartFenmerexRollingRoadTestZeroSpeedWait()
        {
            // The zero-speed worker never reads its state argument, so null is passed here.
            Fenmerex.WP.Common.XCut.ThreadManager.ThreadManager.Instance.AddBackgroundThread(
                new Action<CancellationToken, Action, Fenmerex.WP.Common.XCut.ThreadManager.ThreadStates>(StartFenmerexRollingRoadTestZeroSpeedWait),
                new Action(CleanUpFenmerexRollingRoad),
                (Fenmerex.WP.Common.XCut.ThreadManager.ThreadStates)null, // theStates
                start_fenmerex_rolling_road_test_zero_speed_wait_thread_name);
        }

        public void StartLFactorCalculation(bool useCorrectionFactor, double correctionFactor)
        {
            // Only the correction factor is stored. CalculateLFactor reads it the next time the
            // calculation worker enters its L state.
            _correctionFactor = correctionFactor;
        }

        public void CancelRollingRoadThreads()
        {
            try
            {
                // Workers react at the token checks they make between pulse reads and through the
                // token they pass to WaitForPulseCaptureWithTimeout.
                Fenmerex.WP.Common.XCut.ThreadManager.ThreadManager.Instance.CancelAllThreads();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void CleanUpFenmerexRollingRoad()
        {
            // Pulse-capture clean-up is skipped when there is no interface comms object, so this
            // delegate can still run after comms are gone.
            if (MyInterfaceComms != null)
            {
                CleanUpPulseCaptureAndIB();
            }

            // if anything foul happened
            if (cleanUpInfo != null && cleanUpInfo.Item2 != null)
            {
                // Only a caught exception is forwarded; a cancelled or successful run leaves Item2
                // null. The token source matching the stored token is handed over with the
                // exception.
                Fenmerex.WP.Common.XCut.ThreadManager.ThreadManager.Instance.InvokeThreadException(
                    Fenmerex.WP.Common.XCut.ThreadingExtensions.CancellationTokenFactory.Instance.GetTokenSource(cleanUpInfo.Item1),
                    this,
                    cleanUpInfo.Item2);
            }
        }

        /// <summary>
        /// Runs on the background thread, making one loop pass per state until the W step finishes
        /// and returning early at each cancellation check. Any exception, including the L-factor
        /// timeout and an unexpected state, is caught and handed to clean-up rather than escaping
        /// the thread.
        /// </summary>
        private void StartFenmerexRollingRoadTestCalculations(CancellationToken cancellationToken,
                                                                Action cleanUpWorkAndThread,
                                                                Fenmerex.WP.Common.XCut.ThreadManager.ThreadStates theStates)
        {
            Exception cleanupException = null;

            // Kept across loop passes so the W step receives the L factor computed in the earlier
            // pass. It stays 0 if the thread starts directly in the W state.
            ushort calculatedLFactor = ushort.MinValue;

            int wFactorResult = 0;
            bool loop = true;
            bool wFactorTimeoutOccurred = false;
            // Cleared only after the L step, so the one-second pause below runs only when the
            // thread begins in the W state.
            bool stage1 = true;

            try // finally
            {
                try // catch exception
                {
                    while (loop)
                    {
                        // [code] cancellation check - enter loop
                        if (cancellationToken.IsCancellationRequested)
                        {
                            return;
                        }

                        // A null theStates throws here and is caught as the thread's exception.
                        switch ((Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum.EnumRollingRoadFenmerexState)theStates.CurrentState)
                        {
                            case Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum.EnumRollingRoadFenmerexState.CalculatingLFactor:
                                Trace.WriteLine("[States] EnumRollingRoadFenmerexState.CalculatingLFactor:");

                                // The ref flag reports a pulse timeout; the W step reuses the same
                                // flag.
                                calculatedLFactor = CalculateLFactor(_correctionFactor, myCurrentRollingRoadKFactor, cancellationToken, ref wFactorTimeoutOccurred);

                                // [code] cancellation check - LFactor calculation
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    return;
                                }

                                if (wFactorTimeoutOccurred)
                                {
                                    // Throwing here leaves the state unadvanced and the W step
                                    // unrun. The catch below stores the exception so clean-up
                                    // reports it.
                                    throw new Fenmerex.WP.Common.XCut.SyleliaExceptions.SyleliaCommunicationException(
                                        "Timed out waiting for L pulses",
                                        Fenmerex.WP.Common.XCut.Enum.EnumErrorCode.Communications,
                                        new Fenmerex.WP.Common.XCut.SyleliaExceptions.SyleliaAppExtendedExceptionInfo());
                                }

                                // The state is advanced before the event fires, so a handler sees
                                // the W state as current, and the next loop pass enters that case.
                                theStates.MoveToNextStep();
                                stage1 = false;
                                OnLFactorCalculated(new Fenmerex.WP.Common.XCut.EventArgs.PulseCountEventArgs((int)calculatedLFactor, true));
                                break;

                            case Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum.EnumRollingRoadFenmerexState.CalculatingWFactor:
                                Trace.WriteLine("[States] EnumRollingRoadFenmerexState.CalculatingWFactor:");

                                // Delay to allow the rollers to stop completely
                                if (stage1)
                                {
                                    for (byte i = 0; i < 10; i++)
                                    {
                                        // [code] cancellation check
                                        if (cancellationToken.IsCancellationRequested)
                                        {
                                            return;
                                        }

                                        Thread.Sleep(100);
                                    }
                                }

                                // Unlike the L step, a timeout here raises no exception. The flag
                                // is set, and the result is 0 when CalculateWFactor did not reach
                                // its last read.
                                wFactorResult = CalculateWFactor(myCurrentRollingRoadKFactor, calculatedLFactor, cancellationToken, ref wFactorTimeoutOccurred);

                                // [code] cancellation check - WFactor Calculation
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    return;
                                }

                                // This is the only normal exit; returning on cancellation also
                                // passes through the finally block.
                                loop = false;
                                break;

                            default:
                                throw new InvalidOperationException("Unexpected EnumRollingRoadFenmerexState given in StartFenmerexRollingRoadTest ThreadStates.");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception never leaves the thread and is reported through cleanUpInfo
                    // instead.
                    cleanupException = ex;
                }
            }
            finally
            {
                // Must be assigned before the clean-up delegate runs, since
                // CleanUpFenmerexRollingRoad reads this shared field rather than taking arguments.
                cleanUpInfo = new Tuple<CancellationToken, Exception>(cancellationToken, cleanupException);

                //[code] this is why we're here, to let the thread end on a good note
                cleanUpWorkAndThread.Invoke();

                // Fires after clean-up has run, with wFactorResult still 0 on cancellation,
                // exception or L timeout.
                OnWFactorCalculated(new Fenmerex.WP.Common.XCut.EventArgs.PulseCountEventArgs(wFactorResult, true));
            }
        }

        /// <summary>
        /// Waits for three zero-speed readings. After clean-up it raises SpeedZeroed when the
        /// serial port exists, or cancels its own token source when it does not.
        /// </summary>
        private void StartFenmerexRollingRoadTestZeroSpeedWait(CancellationToken cancellationToken,
                                                                 Action cleanUpWorkAndThread,
                                                                 Fenmerex.WP.Common.XCut.ThreadManager.ThreadStates theStates)
        {
            Exception cleanupException = null;

            bool state1;
            try
            {
                try
                {
                    state1 = false;
                    // The ref flag receives a pulse timeout. A timeout ends the wait without an
                    // exception, so the finally block treats it like success.
                    WaitForZeroSpeed(cancellationToken, myCurrentRollingRoadKFactor, ref state1);
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }
                }
                catch (Exception ex)
                {
                    cleanupException = ex;
                }
            }
            finally
            {
                cleanUpInfo = new Tuple<CancellationToken, Exception>(cancellationToken, cleanupException);

                // [code] this is why we're here, to let the thread end on a good note
                cleanUpWorkAndThread.Invoke();

                // SerialPortIsNull is read after the clean-up delegate has run.
                if (!MyInterfaceComms.SerialPortIsNull)
                {
                    try
                    {
                        OnSpeedZeroed(new System.EventArgs());
                    }
                    catch (Exception ex)
                    {
                        // Handler exceptions are published on the event aggregator as
                        // ThreadingExceptionMessage instead of propagating out of the finally
                        // block on the background thread.
                        Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA.Publish<Fenmerex.WP.Common.XCut.Messages.ThreadingExceptionMessage>(
                            new Fenmerex.WP.Common.XCut.Messages.ThreadingExceptionMessage(this, ex));
                    }
                }
                else
                {
                    // With no serial port, SpeedZeroed is not raised and the token source for this
                    // worker's token is cancelled instead.
                    Fenmerex.WP.Common.XCut.ThreadingExtensions.CancellationTokenFactory.Instance.GetTokenSource(cancellationToken).Cancel();
                }
            }
        }

        /// <summary>
        /// Starts from the message returned by CreatePulseCaptureMessageAllStop and switches on
        /// roller and L counting immediately, with L pulses set to Ignore for their on-pulse
        /// action. Unlike StartSpeedPulseCapture, it sends without waiting for a reply and only
        /// pauses through Wait(10).
        /// </summary>
        public void StartPulseCaptureForSpeedAndLFactor()
        {
            Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureSetup.PulseCaptureMessage PCMessage = CreatePulseCaptureMessageAllStop();
            PCMessage.rollerFactor1Start = Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureSetup.PulseCaptureStartTypes.Immediately;
            PCMessage.lFactor1Start      = Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureSetup.PulseCaptureStartTypes.Immediately;
            PCMessage.lFactor1OnPulse    = Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureSetup.PulseCaptureOnPulseTypes.Ignore;

            MyInterfaceComms.SendMessage(Fenmerex.WP.Common.Services.Libraries.IFBoardComms.MessageTypes.PulseCaptureMessage,
                                         PulseCaptureMessageLength,
                                         PCMessage);
            MyInterfaceComms.Wait(10);
        }

        /// <summary>
        /// Same as the L set-up plus the W channel, whose source is MyPulseCaptureSource. The W new
        /// and old pulse times read by CalculateWFactor come from this capture.
        /// </summary>
        public void StartPulseCaptureForSpeedAndWFactor()
        {
            Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureSetup.PulseCaptureMessage PCMessage = CreatePulseCaptureMessageAllStop();
            PCMessage.wFactorStart       = Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureSetup.PulseCaptureStartTypes.Immediately;
            PCMessage.wSource            = MyPulseCaptureSource;
            PCMessage.rollerFactor1Start = Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureSetup.PulseCaptureStartTypes.Immediately;
            PCMessage.lFactor1Start      = Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureSetup.PulseCaptureStartTypes.Immediately;
            PCMessage.lFactor1OnPulse    = Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureSetup.PulseCaptureOnPulseTypes.Ignore;

            MyInterfaceComms.SendMessage(Fenmerex.WP.Common.Services.Libraries.IFBoardComms.MessageTypes.PulseCaptureMessage,
                                         PulseCaptureMessageLength,
                                         PCMessage);
            MyInterfaceComms.Wait(10);
        }

        public void StartSpeedPulseCapture()
        {
            // represents a slightly shortened version of the capture message, as we're only caring about the speed
            Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureSetup.PulseCaptureMessage PCMessageStart = CreatePulseCaptureMessageAllStop();
            // capture at a rate of twice capture for sae rounding
            PCMessageStart.interval           = 500;
            // Only the roller channel is enabled, which is all DetermineSpeed reads.
            PCMessageStart.rollerFactor1Start = Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureSetup.PulseCaptureStartTypes.Immediately;

            MyInterfaceComms.SendMessage(Fenmerex.WP.Common.Services.Libraries.IFBoardComms.MessageTypes.PulseCaptureMessage,
                                         PulseCaptureMessageLength,
                                         PCMessageStart);
            // Unlike the two set-ups above, this one waits for the board's reply to the capture
            // message and turns a timeout into an exception. WaitForZeroSpeed lets that exception
            // propagate to the zero-speed worker's catch.
            MyInterfaceComms.WaitForResponse(Fenmerex.WP.Common.Services.Libraries.IFBoardComms.MessageTypes.PulseCaptureMessage, 1000, (string)null, false);

            if (MyInterfaceComms.TimeoutState)
            {
                throw new Fenmerex.WP.Common.XCut.SyleliaExceptions.SyleliaCommunicationException(
                    "Timed out waiting for roller pulses",
                    Fenmerex.WP.Common.XCut.Enum.EnumErrorCode.Communications,
                    new Fenmerex.WP.Common.XCut.SyleliaExceptions.SyleliaAppExtendedExceptionInfo());
            }
        }

        /// <summary>
        /// Works in two phases. It reads capture blocks until at least one L pulse has been
        /// counted, then resets and accumulates roller and L counts until five or more L pulses are
        /// seen, and turns the totals into an average distance per L pulse scaled by the
        /// correction. It returns 0 on timeout or cancellation, with a timeout reported through the
        /// ref flag.
        /// </summary>
        public ushort CalculateLFactor(double correctionFactor, uint rollerK, CancellationToken token, ref bool timeout)
        {
            ushort calcLFactor = ushort.MinValue;

            uint rollerFactorTotal = 0u;
            uint lFactorTotal = 0u;

            StartPulseCaptureForSpeedAndLFactor();

            byte[] data;
            Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureData pulseData;

            // if there's NO L-Factor to use, capture until there IS one
            do
            {
                // Retrieve data from the IF Board
                data = WaitForPulseCaptureWithTimeout(true, _pulseTimeout, ref timeout, token);

                // read test data only if we didn't timeout and the token isn't cancelled
                if (!timeout && !token.IsCancellationRequested)
                {
                    // Decode pulse capture data returned from the IF Board
                    pulseData = new Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureData();

                    // Only the L count matters in this phase. Roller pulses read here are shown as
                    // speed but not added to rollerFactorTotal.
                    lFactorTotal = lFactorTotal + pulseData.GetPulseData(data).lFactor1Count;

                    // Decode speed and update display
                    DetermineSpeed(data, rollerK);
                }
            }
            while (lFactorTotal < 1u && !timeout && !token.IsCancellationRequested);

            // Resetting here means the measured phase starts counting only after an L pulse has
            // already been seen.
            lFactorTotal = 0u;
            if (!timeout && !token.IsCancellationRequested)
            {
                // Start measuring pulses
                do
                {
                    // Retrieve data from the IF Board
                    data = WaitForPulseCaptureWithTimeout(true, _pulseTimeout, ref timeout, token);

                    // read test data only if we didn't timeout and the token isn't cancelled
                    if (!timeout && !token.IsCancellationRequested)
                    {
                        // Decode pulse capture data returned from the IF Board
                        pulseData = new Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureData();

                        // We seem to occasionally get a read timeout immediately after sending the capture settings.
                        // To fix this we should take the receive time interval into account in the average speed calc.
                        // This would make the L Factor calc more robust and possibly fix the problem as well.
                        lFactorTotal = lFactorTotal + pulseData.GetPulseData(data).lFactor1Count;

                        // The loop may overshoot five L pulses when one block holds several; the
                        // division below uses the actual total.
                        rollerFactorTotal = rollerFactorTotal + pulseData.GetPulseData(data).rollerFactor1Count;

                        // Decode speed and update display
                        DetermineSpeed(data, rollerK);
                    }
                }
                while (lFactorTotal < 5u && !timeout && !token.IsCancellationRequested);

                if (!timeout && !token.IsCancellationRequested)
                {
                    Trace.WriteLine(string.Format("[SRE_RR][ThreadID = {0}][Calculate L Factor()] Exit Function : Success", Thread.CurrentThread.ManagedThreadId));

                    // Worked example: 300 roller pulses, rollerK 8000 and 5 L pulses give 300 *
                    // 1000000 = 300000000, then / 8000 = 37500, then / 5 = 7500. All divisions
                    // truncate.
                    ulong LFactor64 = 0UL;
                    LFactor64 = rollerFactorTotal * 1000000UL; // convert mm to km to allow for correction skipping decimals
                    LFactor64 = LFactor64 / rollerK; // Divide by number of traversal pulses counted to arrive at Average
                    LFactor64 = LFactor64 / lFactorTotal; // Convert to Average Distance per Pulse

                    // uncorrected value, kept for the auto correction
                    ulong lFactorAutoCorrection = LFactor64;

                    // Both branches apply the same correction. Only the non-USA branch, which a
                    // null provider also takes, goes on to the auto-correction check.
                    if (_settingsDataProvider != null && _settingsDataProvider.CurrentCountryId == Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry.USA)
                    {
                        // With correction 2.5 this gives 25, then 7500 * 975 = 7312500 and / 1000
                        // = 7312. The cast to ulong drops any fraction, so 2.55 gives 974 rather
                        // than 974.5.
                        correctionFactor = correctionFactor * 10d; // ((float)correctionFactor / 100.0) * (float)1000
                        LFactor64 = LFactor64 * (ulong)(1000.0 - correctionFactor);
                        calcLFactor = (ushort)(LFactor64 / 1000UL);
                    }
                    else
                    {
                        correctionFactor = correctionFactor * 10d; // ((float)correctionFactor / 100.0) * (float)1000
                        LFactor64 = LFactor64 * (ulong)(1000.0 - correctionFactor);
                        calcLFactor = (ushort)(LFactor64 / 1000UL);

                        // check 9400/9600 rollers
                        if (_rollingRoadDetails != null && (_rollingRoadDetails.RollingRoadName == "SRE 9400" || _rollingRoadDetails.RollingRoadName == "SRE 9600"))
                        {
                            // auto correction check
                            if (calcLFactor < _rollingRoadDetails.CurrentRollingRoadLFactAutoCorrThresh)
                            {
                                // The auto factor replaces the operator's correction rather than
                                // stacking on it, because the calculation restarts from the
                                // uncorrected value. With a threshold of 8000 and an auto factor
                                // of 1.2, the 7312 result is below the threshold, so 7500 * 988 /
                                // 1000 = 7410 is returned instead.
                                correctionFactor = _rollingRoadDetails.CurrentRollingRoadAutoCorrFact;
                                correctionFactor = correctionFactor * 10d; // ((float)correctionFactor / 100.0) * (float)1000

                                LFactor64 = lFactorAutoCorrection;
                                LFactor64 = LFactor64 * (ulong)(1000.0 - correctionFactor);

                                calcLFactor = (ushort)(LFactor64 / 1000UL);
                            }
                        }
                    }
                }
                else
                {
                    // calcLFactor stays 0 here. The caller learns of a timeout from the ref flag,
                    // not from the value.
                    Trace.WriteLine(string.Format("[SRE_RR][ThreadID = {0}][Calculate L Factor()] Timed out or cancelled", Thread.CurrentThread.ManagedThreadId, _pulseTimeout));
                }
            }
            else
            {
                Trace.WriteLine(string.Format("[SRE_RR][ThreadID = {0}][Calculate L Factor()] Timed out or cancelled", Thread.CurrentThread.ManagedThreadId, _pulseTimeout));
            }

            return calcLFactor;
        }

        /// <summary>
        /// Reads one capture block to get a starting fraction of a W pulse period, then ten more
        /// blocks summing whole W and roller pulse counts. It adds the ending fraction from the
        /// last block and scales W pulses per roller pulse by rollerK. Any timeout or cancellation
        /// before the tenth read leaves the result 0 before the road-specific scaling below.
        /// </summary>
        private int CalculateWFactor(uint rollerK, ushort lFactor, CancellationToken token, ref bool timeout)
        {
            uint wFactorResult = 0u;

            double wPeriodTotal      = 0.0;
            double result            = 0.0;
            double wPeriod           = 0.0;
            double wPeriod2400       = 0.0;
            double rPeriod           = 0.0;
            double rPeriod2400       = 0.0;
            double difference        = 0.0;
            uint rollerFactorTotal   = 0u;
            uint wFactorTotal        = 0u;
            byte count               = 0;
            Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureData pulseData = new Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureData();

            // start pulse capture
            StartPulseCaptureForSpeedAndWFactor();

            // Retrieve data from the IF Board
            byte[] data = WaitForPulseCaptureWithTimeout(true, _pulseTimeout, ref timeout, token);

            // read test data only if we didn't timeout or cancellation not requested
            if (!timeout && !token.IsCancellationRequested)
            {
                // Raw times are turned into milliseconds by * 2 / 3 in doubles, so a raw 300
                // becomes 200.
                wPeriod = pulseData.GetPulseData(data).wFactorNewPulseTime / 3.0; // Convert to milliseconds
                wPeriod *= 2.0;
                wPeriod2400 = pulseData.GetPulseData(data).wFactorOldPulseTime / 3.0; // Convert to milliseconds
                wPeriod2400 *= 2.0;

                rPeriod = pulseData.GetPulseData(data).rollerFactor1NewPulseTime / 3.0; // Convert to milliseconds
                rPeriod *= 2.0;
                rPeriod2400 = pulseData.GetPulseData(data).rollerFactor1OldPulseTime / 3.0; // Convert to milliseconds
                rPeriod2400 *= 2.0;

                difference = wPeriod - wPeriod2400;
                // When the roller's new period is shorter than the W period, the roller period is
                // lengthened by its change from the old period before the fraction is taken.
                if (rPeriod < wPeriod)
                {
                    rPeriod += rPeriod - rPeriod2400;
                }

                // With wPeriod 200, wPeriod2400 100 and rPeriod 250 (not shorter, so unchanged),
                // the fraction is (250 - 200) / 100 = 0.5, negated to -0.5. A zero difference
                // gives an infinite or NaN double rather than an exception.
                result = (rPeriod - wPeriod) / difference; // Convert to % of L Factor completed for the current round of rollers
                result *= -1.0;

                // Decode speed and update display
                DetermineSpeed(data, rollerK);
            }

            // continue capture
            if (!timeout && !token.IsCancellationRequested)
            {
                // Start measuring pulses
                for (count = 0; count < 10; count++)
                {
                    // After a timeout or cancellation the remaining passes skip reading and only
                    // log, so the loop always makes ten passes.
                    if (!timeout && !token.IsCancellationRequested)
                    {
                        // Retrieve data from the IF Board
                        data = WaitForPulseCaptureWithTimeout(true, _pulseTimeout, ref timeout, token);
                    }

                    if (!timeout && !token.IsCancellationRequested)
                    {
                        Trace.WriteLine(string.Format("[SRE_RR][ThreadID = {0}][Calculate W Factor()] Loop Iteration - Success", Thread.CurrentThread.ManagedThreadId));

                        wFactorTotal      += pulseData.GetPulseData(data).wFactorCount;
                        rollerFactorTotal += pulseData.GetPulseData(data).rollerFactor1Count;

                        // Decode speed and update display
                        DetermineSpeed(data, rollerK);

                        // Only the tenth read closes the measurement. Its end fraction is added to
                        // the negated start fraction, so the total is whole W pulses plus the
                        // partial period gained over the run.
                        if (count == 9)
                        {
                            wPeriod = pulseData.GetPulseData(data).wFactorNewPulseTime / 3.0; // Convert to milliseconds
                            wPeriod *= 2.0;
                            wPeriod2400 = pulseData.GetPulseData(data).wFactorOldPulseTime / 3.0; // Convert to milliseconds
                            wPeriod2400 *= 2.0;

                            rPeriod = pulseData.GetPulseData(data).rollerFactor1NewPulseTime / 3.0; // Convert to milliseconds
                            rPeriod *= 2.0;
                            rPeriod2400 = pulseData.GetPulseData(data).rollerFactor1OldPulseTime / 3.0; // Convert to milliseconds
                            rPeriod2400 *= 2.0;

                            difference = wPeriod - wPeriod2400;
                            if (rPeriod < wPeriod)
                            {
                                rPeriod += rPeriod - rPeriod2400;
                                // In this end case the roller total is also raised by one to match
                                // the lengthened roller period.
                                rollerFactorTotal++;
                            }

                            result += (rPeriod - wPeriod) / difference; // Convert to % of L Factor completed for the current round of rollers

                            // Example: 40 W pulses, fraction 0.5, rollerK 8000 and 400 roller
                            // pulses give 40.5 * 8000 = 324000, then / 400 = 810.
                            wPeriodTotal = (wFactorTotal + result) * rollerK;
                            wPeriodTotal /= rollerFactorTotal;
                            wFactorResult = (uint)wPeriodTotal;
                        }
                    }
                    else
                    {
                        Trace.WriteLine(string.Format("[SRE_RR][ThreadID = {0}][Calculate W Factor - FOR()] Timed out or cancelled", Thread.CurrentThread.ManagedThreadId, _pulseTimeout));
                    }
                }
            }
            else
            {
                Trace.WriteLine(string.Format("[SRE_RR][ThreadID = {0}][Calculate W Factor()] Timed out or cancelled", Thread.CurrentThread.ManagedThreadId, _pulseTimeout));
            }

            // Applies only for one exact road name. The result is multiplied by the road's
            // configured multiplication factor and, for a dual-axle run, by DUAL_AXLE_RATIO, so
            // 810 with factor 3 on a dual-axle run becomes 4860.
            if (_rollingRoadDetails != null && _rollingRoadDetails.RollingRoadName == "SRE 9600")
            {
                // From Environment Developer Guide R8.0
                // WF = ((Wfactor Pulse Count + Average Rear Axle Speed Pulse Count) * L / DC) * 2
                wFactorResult *= (uint)_rollingRoadDetails.CurrentRollingRoadMultiplicationFactor;

                if (_dualAxleVehicle)
                {
                    wFactorResult *= DUAL_AXLE_RATIO;
                }
            }

            Trace.WriteLine("[States] : " + wFactorResult);

            return (int)wFactorResult;
        }

        /// <summary>
        /// Counts down from three on each zero reading. Non-zero readings do not reset the count,
        /// so the three zeros need not be consecutive. The wait ends early on a timeout, reported
        /// through the ref flag, or on cancellation.
        /// </summary>
        private void WaitForZeroSpeed(CancellationToken token, uint rollerK, ref bool timeout)
        {
            // Starts at the ushort maximum so it never reads as zero before a block has been
            // decoded.
            ushort lRollerSpeed = 65535;
            byte[] data;
            int zeroSpeedCount = 3;

            StartSpeedPulseCapture();

            // continue testing until the speed has been zero often enough
            do
            {
                // Retrieve data from the IF Board
                data = WaitForPulseCaptureWithTimeout(true, _pulseTimeout, ref timeout, token);

                // read test data only if we didn't timeout or token wasn't cancelled
                if (!timeout && !token.IsCancellationRequested)
                {
                    // Determine the speed of the rollers
                    lRollerSpeed = DetermineSpeed(data, rollerK);

                    // does my roller speed equal zero if it does count down
                    if (lRollerSpeed == 0)
                    {
                        zeroSpeedCount = zeroSpeedCount - 1;
                    }
                }
            }
            while (zeroSpeedCount > 0 && !timeout && !token.IsCancellationRequested);
        }

        /// <summary>
        /// Decodes the roller pulse count and update time from a capture block, converts the time
        /// to milliseconds and computes speed in one 64-bit integer expression. It publishes the
        /// speed as a RollingRoadSpeedMessage and returns it; every read in the L, W and zero-speed
        /// loops passes through here.
        /// </summary>
        private ushort DetermineSpeed(byte[] data, uint rollerK)
        {
            // Returns a ushort value representing current roller speed
            Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureData pulseData = new Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureData();
            uint rollerFactorCount = pulseData.GetPulseData(data).rollerFactor1Count; // Pulse count in K Factors
            uint updateTime = pulseData.GetPulseData(data).updateTime;                // Pulse count time

            // Integer arithmetic: a raw 751 becomes 1502, then 500 after the truncating division.
            updateTime *= 2u; // As the pulse has already been capture for 100mS
            updateTime /= 3u; // Convert to milliseconds applied by x 2 above

            // Breathing space for the Interface Board
            MyInterfaceComms.Wait(5);

            // Speed was suffering integer rounding when the factors combined... so
            // instead we're going to bulk it all up with the time so that the speed stays in the bubble

            // speed = (rollerdistance(mm) / time(ms)) * kfactorspermm(mm) * hrtoms(ms)
            ulong speedAccuracy = rollerFactorCount * 1000000UL * 3600UL;
            // Example: 40 roller pulses in 500 ms with rollerK 8000 give 40 * 1000000 * 3600 =
            // 144000000000, then / (500 * 8000) = 36000. A zero update time or rollerK throws
            // DivideByZeroException, which reaches the calling worker's catch.
            speedAccuracy /= (ulong)updateTime * (ulong)rollerK;

            ushort lRollerSpeed = (ushort)speedAccuracy;
            Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA.Publish<Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages.RollingRoadSpeedMessage>(
                new Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages.RollingRoadSpeedMessage(lRollerSpeed, true, false));

            return lRollerSpeed;
        }

        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }
    }

    /// <summary>
    /// Adds K-line session handling for the 2400 on top of the rolling-road helper. Comms are
    /// opened, optionally with a programming session, security step and fingerprint write, and
    /// closed along the matching read or write path.
    /// </summary>
    public class FenmerexRollingRoad2400ModelCommsHelper : FenmerexRollingRoadModelCommsHelper
    {
        #region Constants

        /// <summary>
        /// Pause passed to myInterfaceComms.Wait after every response check in PerformWait.
        /// </summary>
        private const int DEFAULT_DURATION = 20;

        #endregion

        public FenmerexRollingRoad2400ModelCommsHelper(
            Fenmerex.WP.Common.Services.Libraries.KLine.Messaging.IKLineMessageRoutines klineMessageRoutines,
            Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders.ITachoDataProvider tachoDataProvider,
            Fenmerex.WP.Common.Services.Contracts.KLine.Messaging.IKLineFingerprint fingerprint)
            : base(klineMessageRoutines, tachoDataProvider, fingerprint)
        {
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        public override bool InitiateComms(bool openForWriting = false)
        {
            // Stored so StopCommsResources can later choose the write-state stop path.
            myCommsOpenForWriting = openForWriting;

            // enter comms mode
            Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader.responseMesssage response = myKlineMessageRoutines.StartKlineComms(myInterfaceComms, Convert.ToUInt16(6000));

            PerformWait(response);
            // Marked open before the optional write steps, so StopCommsResources still treats
            // comms as open if one of those steps ends in an exception.
            myCommsOpen = true;

            if (openForWriting)
            {
                // Start Programming Session
                response = myKlineMessageRoutines.StartKlineSession(myInterfaceComms, Convert.ToByte(2), true);
                PerformWait(response);

                // Each step's response goes through PerformWait before the next request is sent,
                // keeping the order session, security, fingerprint.
                response = myKlineMessageRoutines.SecurityProcess(myInterfaceComms, "2400", "");
                PerformWait(response);

                response = myKlineMessageRoutines.WriteFingerPrint(myInterfaceComms, "2400", myFingerprint);
                PerformWait(response);
            }

            // Only the last response's status is returned. For read-only comms that is the start
            // response; when opened for writing it is the fingerprint response.
            return response.status;
        }

        public override bool StopCommsResources()
        {
            bool cont = true;
            if (myCommsOpen)
            {
                // Cleared before the stop request, so a second call returns true without sending
                // anything even if this stop fails.
                myCommsOpen = false;
                Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader.responseMesssage response;
                if (myCommsOpenForWriting)
                {
                    response = myKlineMessageRoutines.StopCommsResourcesFromWriteState(myInterfaceComms, "2400");
                    PerformWait(response);
                }
                else
                {
                    response = myKlineMessageRoutines.StopCommsResourcesFromReadState(myInterfaceComms, "2400", false);
                    PerformWait(response);
                }

                cont = response.status;
            }

            // True when comms were not open.
            return cont;
        }

        /// <summary>
        /// The response check comes before the fixed DEFAULT_DURATION pause. Every K-line step in
        /// this class goes through here.
        /// </summary>
        private void PerformWait(Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader.responseMesssage response)
        {
            myKlineMessageRoutines.CheckForException(response);
            myInterfaceComms.Wait(DEFAULT_DURATION);
        }
    }
}
