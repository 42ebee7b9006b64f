/*
 * Runs the Portuguese rolling-road calibration on a background thread. It measures roller speed,
 * then an L factor and a W factor from pulse-capture buffers read over the interface comms, and
 * reports the results through two events and a speed message for each buffer.
 * StartFenmerexRollingRoadPortugueseTest stores the K factor, correction factor and rolling-road
 * settings in fields, then hands the state loop to the thread manager together with the caller's
 * ThreadStates. The loop dispatches on the shared state on each pass. Only code outside the loop,
 * such as UpdateState or whatever holds the ThreadStates, moves it between the speed wait, the L
 * factor and the W factor. Each measurement first sends a pulse-capture configuration, then reads
 * buffers until it has enough pulses, times out or is cancelled.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading;

    using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
    using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
    using static Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureSetup;
    using Fenmerex.WP.Common.XCut.EventArgs;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
    using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;

    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
    using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
    using Fenmerex.WP.Common.XCut.ThreadManager;
    using Applications.Programmer.BL.Interfaces.Models.Messages;

    /// <summary>
    /// The comms object, pulse timeout, clean-up method and cleanUpInfo are inherited from the base
    /// helper; this class adds the Portuguese state loop and its calculations.
    /// </summary>
    public class FenmerexRollingRoadPortugueseModelCommsHelper : FenmerexRollingRoadModelCommsHelper, IFenmerexRollingRoadPortugueseModelCommsHelper
    {
        #region Constants

        /// <summary>
        /// External identifying name of this thread.
        /// </summary>
        private const string START_FENMEREX_ROLLING_ROAD_Portuguese_TEST_CALCULATIONS_THREAD_NAME =
            "StartFenmerexRollingRoadPortugueseTestCalculations";

        #endregion Constants

        #region Delegates
        /// <summary>
        /// Raised after each completed L-factor pass with the computed value; handlers run on the
        /// calculation thread, not on the thread that started the test.
        /// </summary>
        public event EventHandler<PulseCountEventArgs> LFactorCalculated;

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        internal void OnLFactorCalculated(PulseCountEventArgs e)
        {
            if (LFactorCalculated != null)
            {
                LFactorCalculated(this, e);
            }
        }

        /// <summary>
        /// Raised from the loop's finally block, so it fires after clean-up on every exit: normal
        /// finish, exception or cancellation. The value is 0 unless a W-factor pass computed one.
        /// </summary>
        public event EventHandler<PulseCountEventArgs> WFactorCalculated;

        internal void OnWFactorCalculated(PulseCountEventArgs e)
        {
            if (WFactorCalculated != null)
            {
                WFactorCalculated(this, e);
            }
        }
        #endregion Delegates

        #region States

        /// <summary>
        ///  Main state queue.
        /// </summary>
        private ThreadStates theStates = new ThreadStates(
            new List<int>
                {
                    (int)EnumRollingRoadFenmerexState.BaseSpeedCalibration,
                });

        #endregion States

        #region Constructors and Destructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public FenmerexRollingRoadPortugueseModelCommsHelper(
            IKLineMessageRoutines klineMessageRoutines,
            ITachoDataProvider tachoDataProvider,
            IKLineFingerprint fingerprint)
            : base(klineMessageRoutines, tachoDataProvider, fingerprint)
        {
            Trace.WriteLine("FenmerexRollingRoadPortugueseModelCommsHelper");
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Parameters go into fields before the thread starts because the background thread reads
        /// them. When no settings provider is given, _rollingRoadDetails keeps whatever it already
        /// held, and CalculateLFactor and CalculateWFactor read its members, so it must be set
        /// before those states run.
        /// </summary>
        public void StartFenmerexRollingRoadPortugueseTest(ThreadStates states, uint currentRollingRoadKFactor, double correctionFactor, ISettingsDataProvider SettingsDataProvider = null)
        {
            myCurrentRollingRoadKFactor = currentRollingRoadKFactor;
            _correctionFactor = correctionFactor;
            _settingsDataProvider = SettingsDataProvider;

            if (_settingsDataProvider != null)
            {
                _rollingRoadDetails = _settingsDataProvider.CurrentRollingRoadDetails;
            }


            Trace.WriteLine(GetType().Name + ".StartFenmerexRollingRoadPortugueseTest(), starting background thread.");

            // The thread manager supplies the cancellation token and clean-up action that the
            // calculation method receives, along with the states given here; the name identifies
            // the thread to the manager.
            Fenmerex.WP.Common.XCut.ThreadManager.ThreadManager.Instance.AddBackgroundThread(
                StartFenmerexRollingRoadPortugueseTestCalculations,
                CleanUpFenmerexRollingRoad,
                states,
                START_FENMEREX_ROLLING_ROAD_Portuguese_TEST_CALCULATIONS_THREAD_NAME);
        }

        /// <summary>
        /// Only the correction factor is stored. It takes effect the next time the loop enters the
        /// LFactor state, because CalculateLFactor is handed the field at that point.
        /// </summary>
        public void StartLFactorCalculation(bool useCorrectionFactor, double correctionFactor)
        {
            _correctionFactor = correctionFactor;
        }

        /// <summary>
        /// Update ThreadStates to prevent CancelAction hiding thread
        /// </summary>
        public void UpdateState(Fenmerex.WP.Common.XCut.ThreadManager.ThreadStates myThreadStates)
        {
            // The state loop and WaitForSpeed read this field afresh on each pass, so a new
            // ThreadStates takes effect at the next state check without restarting the thread.
            TheStates = myThreadStates;
        }

        #endregion

        #region Protected Properties
        protected ThreadStates TheStates
        {
            get
            {
                return theStates;
            }
            set
            {
                theStates = value;
            }
        }
        #endregion Protected Properties

        #region Private Methods

        /// <summary>
        /// Complete Fenmerex test operations
        /// </summary>
        /// <param name="cancellationToken">Token for cancelling asynchronous operation.</param>
        /// <param name="cleanUpWorkAndThread">Clean up operation.</param>
        /// <param name="states">Roller test states</param>
        private void StartFenmerexRollingRoadPortugueseTestCalculations(CancellationToken cancellationToken, Action cleanUpWorkAndThread, ThreadStates states)
        {
            // This exception is only used in the Finally block
            Exception exceptionDuringRollerCalibration = null;

            ushort lFactorValue = new ushort();
            int wFactorValue = 0;
            // Loop-continue flag: true keeps the loop running, and only the WFactor case clears
            // it.
            bool finished = true;
            // Set by the calculations when a buffer does not arrive within _pulseTimeout; only the
            // LFactor case turns it into an exception.
            bool resetTimeOut = false;
            // Cleared once an L-factor or W-factor pass has run, so the settle delay before the W
            // factor happens only when the W factor is the first measurement on this thread.
            bool initCommsForNewSpeed = true;

            // Adopting the caller's states means this loop and any outside code that changes those
            // states share one object.
            TheStates = states;
            #region Roller test
            try
            {
                while (finished)
                {
                    // Checked at the top of every pass so cancellation ends the thread within one
                    // pass; returning from inside the try still runs the finally block.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    // The loop never changes the state itself. A state left unchanged is processed
                    // again on the next pass, so LFactor repeats its measurement until something
                    // outside moves the state on.
                    switch ((EnumRollingRoadFenmerexState)TheStates.CurrentState)
                    {
                        case EnumRollingRoadFenmerexState.LFactor:
                            {
                                // lFactorValue lives across passes, so a later WFactor pass uses
                                // the most recent L factor; it is 0 if no L-factor pass ran.
                                lFactorValue = CalculateLFactor(_correctionFactor, myCurrentRollingRoadKFactor, cancellationToken, ref resetTimeOut);
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    return;
                                }
                                if (resetTimeOut)
                                {
                                    // The catch block records this exception, and the finally
                                    // block hands it to clean-up.
                                    throw new SyleliaCommunicationException("Timed out waiting for L pulses", EnumErrorCode.Communications, new SyleliaAppExtendedExceptionInfo());
                                }
                                initCommsForNewSpeed = false;
                                //Post complete message
                                OnLFactorCalculated(new PulseCountEventArgs(lFactorValue, true));
                                break;
                            }
                        case EnumRollingRoadFenmerexState.WFactor:
                            {
                                // N.B. Experimentation shows that for proper operation that it
                                // is necessary for the roller to spin down between these two tests.
                                if (initCommsForNewSpeed)
                                {
                                    // Ten 100 ms sleeps give about one second of settling while
                                    // still reacting to cancellation every 100 ms.
                                    for (byte i = 0; i < 10; i++)
                                    {
                                        if (cancellationToken.IsCancellationRequested)
                                        {
                                            return;
                                        }

                                        Thread.Sleep(100);
                                    }
                                }

                                // A W-factor timeout is not turned into an exception;
                                // CalculateWFactor then returns 0 and the loop still finishes
                                // normally.
                                wFactorValue = CalculateWFactor(myCurrentRollingRoadKFactor, lFactorValue, cancellationToken, ref resetTimeOut);
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    return;
                                }
                                initCommsForNewSpeed = false;
                                // Clearing the flag ends the loop after this single W-factor pass,
                                // which then reaches the finally block.
                                finished = false;
                                break;
                            }
                        case EnumRollingRoadFenmerexState.BaseSpeedCalibration:
                            {
                                // Blocks until something outside moves the state off
                                // BaseSpeedCalibration; the main loop's clean-up runs once at the
                                // end.
                                StartFenmerexRollingRoadTestSpeedWait(cancellationToken);
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    return;
                                }
                                break;
                            }

                        // Idle does no work; the loop keeps polling the state and the token until
                        // one of them changes.
                        case EnumRollingRoadFenmerexState.Idle:
                            {
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    return;
                                }
                                break;
                            }
                        default:
                            // Any other state ends the thread with an exception that the catch
                            // block records.
                            throw new InvalidOperationException(
                                "Unexpected EnumRollingRoadFenmerexState given in StartFenmerexRollingRoadTest ThreadStates.");
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception is caught here rather than escaping the thread, so the finally
                // block sees it through this variable.
                exceptionDuringRollerCalibration = ex;
            }
            finally
            {
                // Assigned before the clean-up action runs, so anything that reads cleanUpInfo
                // during clean-up sees this run's token and the recorded exception, which is null
                // on a normal finish.
                cleanUpInfo = new Tuple<CancellationToken, Exception>(cancellationToken, exceptionDuringRollerCalibration);
                cleanUpWorkAndThread();

                // Notification - Success
                OnWFactorCalculated(new PulseCountEventArgs(wFactorValue, true));
            }
            #endregion Roller test
        }

        /// <summary>
        /// Complete Fenmerex test operations while waiting for a good speed.
        /// </summary>
        /// <param name="cancellationToken">Token for cancelling asynchronous operation.</param>
        private void StartFenmerexRollingRoadTestSpeedWait(CancellationToken cancellationToken)
        {
            #region Base calibration
            // An exception goes to the caller, which records it and runs the clean-up.
            var resetTimeOut = false;
            Trace.WriteLine("---> Pre WaitForSpeed() call.");
            WaitForSpeed(cancellationToken, myCurrentRollingRoadKFactor, ref resetTimeOut);
            Trace.WriteLine("---> Post WaitForSpeed() call.");
            #endregion Base calibration
        }

        /// <summary>
        /// Isolate the L Factor calculation process.
        /// </summary>
        public ushort CalculateLFactor(
            double correctionFactor, uint rollerK, CancellationToken token, ref bool timeout)
        {
            // Stays 0 if the measurement times out or is cancelled before the target count is
            // reached.
            ushort value = 0;
            uint L = 0, W = 0;
            ulong tempValue;
            byte[] pulseData;

            // The target number of L pulses, read from the rolling-road details, which must
            // already be set.
            int noOfLMeasures = _rollingRoadDetails.CurrentRollingRoadNumLMeasures;

            // Enables the roller and L-factor channels so each buffer carries both counts.
            StartPulseCaptureForSpeedAndLFactor();

            // Wait until the first L pulses arrive
            do
            {
                pulseData = WaitForPulseCaptureWithTimeout(true, _pulseTimeout, ref timeout, token);
                if (!timeout && !token.IsCancellationRequested)
                {
                    PulseCaptureData pulseDataObject = new PulseCaptureData();
                    // Here W only detects the first L pulse. It is reset to 0 afterwards and
                    // roller counts are not summed, so the measured window starts at a buffer that
                    // contained an L pulse.
                    W = W + pulseDataObject.GetPulseData(pulseData).lFactor1Count;
                    // Process pulse data for roller speed
                    DetermineSpeed(pulseData, rollerK);
                }
            }
            while ((W < 1) && (!timeout) && !token.IsCancellationRequested);

            W = 0;
            if (!timeout && !token.IsCancellationRequested)
            {
                //Collect all pulseData count until conditition of measuring the exact number of L-Measure achieved
                do
                {
                    pulseData = WaitForPulseCaptureWithTimeout(true, _pulseTimeout, ref timeout, token);
                    if (!timeout && !token.IsCancellationRequested)
                    {
                        PulseCaptureData pulseDataObject = new PulseCaptureData();
                        // Over the same buffers, W sums L pulses and L sums roller pulses until W
                        // reaches noOfLMeasures. W can overshoot when one buffer carries several L
                        // pulses.
                        W = W + pulseDataObject.GetPulseData(pulseData).lFactor1Count;
                        L = L + pulseDataObject.GetPulseData(pulseData).rollerFactor1Count;
                        // Process pulse data for roller speed
                        DetermineSpeed(pulseData, rollerK);
                    }
                }
                while (((long)W < noOfLMeasures) && (!timeout) && !token.IsCancellationRequested);

                if (!timeout && !token.IsCancellationRequested)
                {
                    Trace.WriteLine(string.Format("[SRE_RR][ThreadID = {1}][Calculate L Factor()] Exit Function : Success", -1, Thread.CurrentThread.ManagedThreadId));

                    // Gives roller pulses per L pulse, scaled by one million and divided by the
                    // roller K factor. For example, L = 500, rollerK = 1000 and W = 10 give
                    // 500,000,000, then 500,000, then 50,000. Multiplying before dividing keeps
                    // precision in integer arithmetic.
                    tempValue = (ulong)L * 1000000;
                    tempValue = (tempValue / rollerK);
                    tempValue = tempValue / (W);

                    // The uncorrected value, kept so the automatic correction can be applied to it
                    // in place of the supplied one.
                    ulong rlineInitialTachkpp = tempValue;

                    // Brazil applies only the supplied correction. Other countries apply the same
                    // arithmetic, plus an automatic correction for two named rolling roads.
                    if (_settingsDataProvider != null && _settingsDataProvider.CurrentCountryId == EnumSupportedCountry.Brazil)
                    {
                        // The factor acts as a percentage reduction. With 1.5 it becomes 15, and
                        // 50,000 × 985 / 1000 = 49,250. The double is truncated when cast, so 1.55
                        // gives 984.5 and then 984: only tenths of a percent count.
                        correctionFactor = correctionFactor * 10;

                        tempValue = tempValue * (ulong)(1000 - correctionFactor);
                        value = (ushort)(tempValue / 1000);
                    }
                    else
                    {
                        // Same percentage reduction as in the Brazil branch.
                        correctionFactor = correctionFactor * 10;

                        tempValue = tempValue * (ulong)(1000 - correctionFactor);
                        value = (ushort)(tempValue / 1000);
                        if (_rollingRoadDetails != null)
                        {
                            // For these two roads only, a corrected value below the road's
                            // threshold is recomputed from the uncorrected value using the road's
                            // own auto-correction percentage instead. For example, 50,000 with 2.0
                            // gives 50,000 × 980 / 1000 = 49,000.
                            if ((_rollingRoadDetails.RollingRoadName == "SRE 9400") || (_rollingRoadDetails.RollingRoadName == "SRE 9600"))
                            {
                                if (value < _rollingRoadDetails.CurrentRollingRoadLFactAutoCorrThresh)
                                {
                                    correctionFactor = _rollingRoadDetails.CurrentRollingRoadAutoCorrFact;
                                    correctionFactor = correctionFactor * 10;

                                    tempValue = rlineInitialTachkpp;
                                    tempValue = tempValue * (ulong)(1000 - correctionFactor);
                                    value = (ushort)(tempValue / 1000);
                                }
                            }
                        }
                    }
                }
                else
                {
                    Trace.WriteLine(string.Format("[SRE_RR][ThreadID = {1}][Calculate L Factor()] Timed out or cancelled", _pulseTimeout, Thread.CurrentThread.ManagedThreadId));
                }
            }
            else
            {
                Trace.WriteLine(string.Format("[SRE_RR][ThreadID = {1}][Calculate L Factor()] Timed out or cancelled", _pulseTimeout, Thread.CurrentThread.ManagedThreadId));
            }

            return value;
        }

        /// <summary>
        /// Isolate the W Factor calculation process. This may take a vehicle up to 35 secs to reach the required operating speed.
        /// </summary>
        private int CalculateWFactor(
            uint rollerK, ushort lFactor, CancellationToken token, ref bool timeout)
        {
            // Stays 0 when any read times out or is cancelled, because the final calculation runs
            // only on the last loop iteration.
            uint wFactorValue = 0;
            double wFactorCalc = 0;
            double avgRollerPeriod = 0;
            double newPeriod = 0;
            double oldPeriod = 0;
            double rollerPeriod = 0;
            double calcFacPeriod = 0;
            double calcFacPeriodDiff = 0;
            uint rollerCount = 0;
            uint wFactorCount = 0;

            // The roller calibration has been deemed to complete after 10 capture loop iterations.
            const byte LOOP_SIZE = 10;

            // One parser instance is reused for every buffer in this method.
            PulseCaptureData pulseDataObject = new PulseCaptureData();

            StartPulseCaptureForSpeedAndWFactor();

            // The first buffer after capture starts supplies only the starting fractional offset;
            // its counts are not added.
            var pulseData = WaitForPulseCaptureWithTimeout(true, _pulseTimeout, ref timeout, token);

            if (!timeout && !token.IsCancellationRequested)
            {
                // there seems to be a factor 3 discrepancy in the rline pulse width
                // this modification seems to make it work properly
                newPeriod = (double)(pulseDataObject.GetPulseData(pulseData).wFactorNewPulseTime / 3d);
                newPeriod *= 2;

                oldPeriod = (double)(pulseDataObject.GetPulseData(pulseData).wFactorOldPulseTime /
                                       3d);
                oldPeriod *= 2;

                rollerPeriod = (double)(pulseDataObject.GetPulseData(pulseData).rollerFactor1NewPulseTime / 3d);
                rollerPeriod *= 2;

                calcFacPeriod = (double)(pulseDataObject.GetPulseData(pulseData).rollerFactor1OldPulseTime / 3d);
                calcFacPeriod *= 2;

                // The difference between the new and old W pulse times is the divisor for both
                // offsets.
                calcFacPeriodDiff = newPeriod - oldPeriod;
                if (rollerPeriod < newPeriod)
                {
                    // it is possible (even likely) that the exact read coincided
                    // with the corresponding roller time change we would be
                    // short by one pulse. to obviate this we need to add one rollerperiod
                    // (which is the old period) the new period will be the new
                    // periods value.
                    rollerPeriod += (rollerPeriod - calcFacPeriod);
                }

                // The start offset is negated so that, once the end offset is added on the last
                // iteration, avgRollerPeriod holds the end offset minus the start offset.
                avgRollerPeriod = (rollerPeriod - newPeriod) / calcFacPeriodDiff;
                avgRollerPeriod *= -1;  // must negate this value

                DetermineSpeed(pulseData, rollerK);
            }

            // A WFactor request of 10 loop iterations is the equivalent of acquiring 1 L Factor sample
            // The rline will ignore the first loop iteration send by the wFeactor command
            // so in fact we will never get the 10 cycles on the first capture request
            if (!timeout && !token.IsCancellationRequested)
            {
                // Each iteration sums the W and roller pulse counts. After a read times out or is
                // cancelled, the remaining iterations only log.
                for (byte i = 0; i < LOOP_SIZE; i++)
                {
                    if (!timeout && !token.IsCancellationRequested)
                    {
                        pulseData = WaitForPulseCaptureWithTimeout(true, _pulseTimeout, ref timeout, token);
                    }

                    if (!timeout && !token.IsCancellationRequested)
                    {
                        Trace.WriteLine(string.Format("[SRE_RR][ThreadID = {1}][Calculate W Factor()] Loop Iteration - Success", _pulseTimeout, Thread.CurrentThread.ManagedThreadId));

                        wFactorCount += pulseDataObject.GetPulseData(pulseData).wFactorCount;

                        rollerCount += pulseDataObject.GetPulseData(pulseData).rollerFactor1Count;

                        // Process pulse data for roller speed
                        DetermineSpeed(pulseData, rollerK);

                        // Only the last buffer supplies the end offset and the final result.
                        if (i == (LOOP_SIZE - 1))
                        {
                            // there seems to be a factor 3 discrepancy in the rline pulse width this modification seems to make it work properly.
                            newPeriod = (double)(pulseDataObject.GetPulseData(pulseData).wFactorNewPulseTime / 3d);
                            newPeriod *= 2;

                            oldPeriod = (double)(pulseDataObject.GetPulseData(pulseData).wFactorOldPulseTime / 3d);
                            oldPeriod *= 2;

                            rollerPeriod = (double)(pulseDataObject.GetPulseData(pulseData).rollerFactor1NewPulseTime / 3d);
                            rollerPeriod *= 2;

                            calcFacPeriod = (double)(pulseDataObject.GetPulseData(pulseData).rollerFactor1OldPulseTime / 3d);
                            calcFacPeriod *= 2;

                            calcFacPeriodDiff = newPeriod - oldPeriod;
                            if (rollerPeriod < newPeriod)
                            {
                                // it is possible (even likely) that the exact read coincided
                                // with the corresponding roller time change we would be
                                // short by one pulse. to obviate this we need to add one
                                // rollerperiod (which is the old period) the new period will
                                // be the new periods value.
                                rollerPeriod += (rollerPeriod - calcFacPeriod);

                                // Here the roller count also gains the pulse that straddled the
                                // read, whereas for the first buffer only the period is adjusted.
                                rollerCount++;
                            }

                            avgRollerPeriod += (rollerPeriod - newPeriod) / calcFacPeriodDiff;

                            // For example, wFactorCount = 200, offset sum 0.25, rollerK = 1000 and
                            // rollerCount = 400 give 200.25 × 1000 / 400 = 500.625, which the cast
                            // truncates to 500.
                            wFactorCalc = (wFactorCount + avgRollerPeriod) * rollerK;
                            wFactorValue = (uint)(wFactorCalc / rollerCount);
                        }
                    }
                    else
                    {
                        Trace.WriteLine(string.Format("[SRE_RR][ThreadID = {1}][Calculate W Factor - FOR()] Timed out or cancelled", _pulseTimeout, Thread.CurrentThread.ManagedThreadId));
                    }
                }
            }
            else
            {
                Trace.WriteLine(string.Format("[SRE_RR][ThreadID = {1}][Calculate W Factor()] Timed out or cancelled", _pulseTimeout, Thread.CurrentThread.ManagedThreadId));
            }

            // For the SRE 9600 the result is scaled by the road's multiplication factor; a 0
            // result stays 0.
            if (_rollingRoadDetails.RollingRoadName == "SRE 9600")
            {
                wFactorValue = wFactorValue * (uint)_rollingRoadDetails.CurrentRollingRoadMultiplicationFactor;
            }
            Trace.WriteLine(@"[Test]: " + wFactorValue);
            return (int)wFactorValue;
        }

        /// <summary>
        /// Wait for a speed read from the RR while the base speed calibration state is active.
        /// </summary>
        private void WaitForSpeed(
            CancellationToken token, uint rollerK, ref bool timeout)
        {
            // Used only for logging; the first logged value is ushort.MaxValue, before any buffer
            // has been read.
            ushort currentSpeed = ushort.MaxValue;

            // Throws a communications exception if the rolling road does not answer within 1000,
            // which reaches the state loop's catch block.
            StartSpeedPulseCapture();

            do
            {
                Trace.WriteLine(" Portuguese CalculatedSpeed :" + currentSpeed);
                // An untimed read, unlike the _pulseTimeout reads used by the calculations.
                var buffer = WaitForPulseCapture(true, token);
                Trace.WriteLine(GetType().Name + " pulse capture complete - determine speed");

                // Process pulse data for roller speed
                if (!token.IsCancellationRequested)
                {

                    // Each buffer publishes a speed message. The loop exits once the shared state
                    // leaves BaseSpeedCalibration or cancellation is requested, checked after each
                    // buffer.
                    currentSpeed = DetermineSpeed(buffer, rollerK);
                    Trace.WriteLine("Portuguese CalculatedSpeed afer DetermineSpeed :" + currentSpeed);
                }
            }
            while (theStates.CurrentState == (int)EnumRollingRoadFenmerexState.BaseSpeedCalibration && !token.IsCancellationRequested);
        }

        /// <summary>
        /// Make use of the speed data reported from the RR.
        /// </summary>
        /// <param name="data">The collected pulse capture message</param>
        /// <param name="rollerK">The K-factor of the RR roller</param>
        /// <returns>The determined speed in km/hr.</returns>
        private ushort DetermineSpeed(byte[] data, uint rollerK)
        {
            Trace.WriteLine(GetType().Name + " method entry");
            uint rollerTicks;
            uint time;
            ulong speed;
            ushort speed64 = 0;

            PulseCaptureData pulseDataObject = new PulseCaptureData();

            Trace.WriteLine(GetType().Name + " getting roller data");
            rollerTicks = pulseDataObject.GetPulseData(data).rollerFactor1Count;

            Trace.WriteLine(GetType().Name + " getting time");
            time = pulseDataObject.GetPulseData(data).updateTime;

            // Correct a systematic error in the reported time.
            time *= 2;
            // Multiplying before dividing keeps precision in integer arithmetic; for example,
            // 1,500,000 becomes 3,000,000 and then 1,000,000.
            time /= 3;

            // Give the connection a break.
            MyInterfaceComms.Wait(5);

            // Computed in ulong so the product cannot overflow uint. For example, 10 ticks ×
            // 1,000,000 × 3600 = 36,000,000,000, divided by 1,000,000 × 1000, gives 36. A zero
            // time or K factor makes the integer division throw.
            speed = ((ulong)rollerTicks * 1000000 * 3600);
            speed /= ((ulong)time * rollerK);
            speed64 = (ushort)speed;
            Trace.WriteLine(GetType().Name + " publish speed message");
            // Published for every buffer, including those read inside the L and W calculations, so
            // subscribers see the speed throughout the test.
            Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA.Publish<RollingRoadSpeedMessage>(new RollingRoadSpeedMessage(speed64, true, false));

            return speed64;
        }

        public void StartPulseCaptureForSpeedAndLFactor()
        {
            // Starting from an all-stop message means every channel not set here is sent as
            // stopped.
            PulseCaptureMessage myPulseMessage = ModelCommsHelperBase.CreatePulseCaptureMessageAllStop();

            myPulseMessage.rollerFactor1Start = PulseCaptureStartTypes.START_NOW;
            myPulseMessage.lFactor1Start = PulseCaptureStartTypes.START_NOW;

            myPulseMessage.lFactor1OnPulse = PulseCaptureOnPulseTypes.ON_PULSE;

            // Re-enable general stream
            MyInterfaceComms.SendMessage(ModelCommsHelperBase.PULSE_CAPTURE_MESSAGE_TYPE, 51, myPulseMessage);

            // A short pause after sending; no response is awaited, unlike in
            // StartSpeedPulseCapture.
            MyInterfaceComms.Wait(10);
        }

        public void StartPulseCaptureForSpeedAndWFactor()
        {
            // The same configuration as for the L factor, plus the W channel, whose source comes
            // from MyPulseCaptureSource.
            PulseCaptureMessage myPulseMessage = ModelCommsHelperBase.CreatePulseCaptureMessageAllStop();

            // Additional start for wFactor
            myPulseMessage.wFactorStart = PulseCaptureStartTypes.START_NOW;
            myPulseMessage.wSource = MyPulseCaptureSource;
            myPulseMessage.rollerFactor1Start = PulseCaptureStartTypes.START_NOW;
            myPulseMessage.lFactor1Start = PulseCaptureStartTypes.START_NOW;

            myPulseMessage.lFactor1OnPulse = PulseCaptureOnPulseTypes.ON_PULSE;

            // Re-enable general stream
            MyInterfaceComms.SendMessage(ModelCommsHelperBase.PULSE_CAPTURE_MESSAGE_TYPE, 51, myPulseMessage);

            MyInterfaceComms.Wait(10);
        }

        public void StartSpeedPulseCapture()
        {
            // Only the roller channel is started, with an interval of 500. This is the one start
            // method that waits for the device's reply.
            PulseCaptureMessage myPulseMessage = ModelCommsHelperBase.CreatePulseCaptureMessageAllStop();

            myPulseMessage.interval = 500;
            myPulseMessage.rollerFactor1Start = PulseCaptureStartTypes.START_NOW;
            myPulseMessage.lFactor1OnPulse = PulseCaptureOnPulseTypes.ON_PULSE;

            // Re-enable general stream
            MyInterfaceComms.SendMessage(ModelCommsHelperBase.PULSE_CAPTURE_MESSAGE_TYPE, 51, myPulseMessage);

            MyInterfaceComms.WaitForResponse(ModelCommsHelperBase.PULSE_CAPTURE_MESSAGE_TYPE, 1000);
            if (MyInterfaceComms.TimeoutState)
            {
                throw new SyleliaCommunicationException(
                    string.Format("Timed out waiting for roller pulses"),
                    EnumErrorCode.Pcan_RR_NoResponse,
                    new SyleliaAppExtendedExceptionInfo());
            }
        }
        #endregion Private Methods
    }
}
