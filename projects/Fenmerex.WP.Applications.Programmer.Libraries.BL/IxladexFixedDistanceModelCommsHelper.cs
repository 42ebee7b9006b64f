using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.ThreadingExtensions;
using Fenmerex.WP.Common.XCut.ThreadManager;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using SyleliaExceptions = Fenmerex.WP.Common.XCut.SyleliaExceptions;
using static Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureSetup;
using static Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureData;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    /// <summary> 
    /// Handles Fixed Distance Calculation test on Ixladex <para/>
    /// Revision: 19/12/17
    /// </summary>
    public class IxladexFixedDistanceModelCommsHelper : ModelCommsHelperBase, IIxladexFixedDistanceModelCommsHelper
    {
        #region CONSTANTS

        private const string FIXED_DISTANCE_MANUAL_THREAD_NAME = "IxladexFixedDistanceManualCalculateThread";
        private const string FIXED_DISTANCE_AUTOMATIC_THREAD_NAME = "IxladexFixedDistanceAutomaticCalculateThread";
        private const string FIXED_DISTANCE_L_MEASURE_THREAD_NAME = "IxladexFixedDistanceLCalculateThread";

        public const byte W_FACTOR_BUZZER_COUNT = 1;
        public const byte W_FACTOR_BUZZER_DURATION = 20;

        private const int PULSE_TIMEOUT = 3000;
        private const int WHEEL_PULSE_TIMEOUT = 10000;

        internal readonly ISettingsDataProvider _settingsDataProvider;
        #endregion

        #region FIELDS

        private CancellationTokenSource tokenSource;
        private ushort wReferenceValue;

        private readonly ushort METRES_PER_KILOMETRE = 1000;
        private readonly ushort AUTOMATIC_TRACK_LENGTH = 20;
        private Tuple<CancellationToken, Exception> cleanUpInfo = null;

        #endregion

        #region PROPERTIES
        /// <summary>
        /// Used as a divisor in the wheel measurement, so it must be set to a non-zero value before
        /// that test starts.
        /// </summary>
        public ushort WReferenceValue
        {
            get { return wReferenceValue; }
            set { wReferenceValue = value; }
        }

        public ushort AutomaticTrackLength { get; private set; }

        public ushort ManualTrackLength { get; private set; }
        #endregion

        #region CONSTRUCTOR

        public IxladexFixedDistanceModelCommsHelper(IKLineMessageRoutines klineMessageRoutines, ITachoDataProvider tachoDataProvider, IKLineFingerprint fingerprint, ISettingsDataProvider settingsDataProvider)
            : base(klineMessageRoutines, tachoDataProvider, fingerprint)
        {
            if (settingsDataProvider == null)
            {
                throw new SyleliaExceptions.SyleliaException("ISettingsDataProvider is null", new ArgumentNullException(), Fenmerex.WP.Common.XCut.Enum.EnumErrorCode.UnExpectedAppException, new SyleliaExceptions.SyleliaAppExtendedExceptionInfo());
            }
            _settingsDataProvider = settingsDataProvider;
            // Read once at construction; later changes to the setting are not seen by this
            // instance.
            ManualTrackLength = (ushort)_settingsDataProvider.FixedDistanceTrackLength;
            AutomaticTrackLength = AUTOMATIC_TRACK_LENGTH;
        }

        #endregion

        #region PUBLIC METHODS

        /// <summary> 
        /// Gets the local time offset from the tachograph <para/> 
        /// 18/10/17
        /// </summary>
        public string GetLocalTimeOffsetFromTachograph()
        {
            FormatDisplayAnnex1bParameters _devFormat = new FormatDisplayAnnex1bParameters();
            // Only formats and returns the time offset read through the interface connection.
            return _devFormat.FormatTimeOffset(myInterfaceComms, _settingsDataProvider.CurrentTacograph.TachoNameId);
        }
        #endregion

        #region PRIVATE METHODS

        /// <summary> 
        /// Starts the fixed distance manual test. <para/>
        /// </summary>
        /// <remarks>
        /// Once the test have started, this wont be stopped until the time out has finished or if the method EndFixedDistanceTest is called<para/>
        /// 15/12/17
        /// </remarks>
        /// <param name="theState">State for controlling the fixed distance calculation test</param>
        public void StartFixedDistanceManualTest(ThreadStates theState)
        {
            Trace.WriteLine("*********************" + GetType().Name + " StartFixedDistanceManualTest");
            // Each Start method overwrites tokenSource, so the matching End method cancels only
            // the most recently started test; starting a second test first leaves the earlier one
            // without a handle here.
            tokenSource = ThreadManager.Instance.AddBackgroundThread((token, cleanUpWorkAndThread, state) => StartPulseCaptureAndManualWFactorCalculation(token, cleanUpWorkAndThread, state), CleanUpCalculationThreads, theState, FIXED_DISTANCE_MANUAL_THREAD_NAME);
        }

        /// <summary> 
        /// Stops the ManualT est. <para/>
        /// </summary>
        /// <remarks>
        /// 15/12/17
        /// </remarks>
        public void EndFixedDistanceManualTest()
        {
            Trace.WriteLine("*********************" + GetType().Name + " EndFixedDistanceManualTest");
            // Must follow a Start call, since tokenSource is only assigned there.
            tokenSource.Cancel();
        }

        public void StartFixedDistanceAutomaticTest(ThreadStates theState)
        {
            Trace.WriteLine("*********************" + GetType().Name + " StartFixedDistanceAutomaticTest");
            tokenSource = ThreadManager.Instance.AddBackgroundThread((token, cleanUpWorkAndThread, state) => StartPulseCaptureAndAutomaticWFactorCalculation(token, cleanUpWorkAndThread, state), CleanUpCalculationThreads, theState, FIXED_DISTANCE_AUTOMATIC_THREAD_NAME);
        }

        public void EndFixedDistanceAutomaticTest()
        {
            Trace.WriteLine("*********************" + GetType().Name + " EndFixedDistanceAutomaticTest");
            tokenSource.Cancel();
        }

        public void StartFixedDistanceLMeasurementTest(ThreadStates theState)
        {
            Trace.WriteLine("*********************" + GetType().Name + " StartFixedDistanceLMeasurementTest");
            tokenSource = ThreadManager.Instance.AddBackgroundThread((token, cleanUpWorkAndThread, state) => StartPulseCaptureAndAutomaticLMeasurementCalculation(token, cleanUpWorkAndThread, state), CleanUpCalculationThreads, theState, FIXED_DISTANCE_L_MEASURE_THREAD_NAME);
        }

        public void EndFixedDistanceLMeasurementTest()
        {
            Trace.WriteLine("*********************" + GetType().Name + " EndFixedDistanceLMeasurementTest");
            tokenSource.Cancel();
        }

        public void SwitchTesterPresentToInterfaceBoard()
        {
            // The PC's own tester-present is stopped before the board takes over, so the two do
            // not run at once.
            myKlineMessageRoutines.StopTesterPresent();

            //Gen2 tachographs need to send a message to the interface board to enable the radio frequencies
            if (_settingsDataProvider.CurrentTachographIsRadioStyle)
            {
                // Radio-style tachographs get register C set to 1 when digital and 2 otherwise;
                // other tachographs get no register write.
                if (_settingsDataProvider.CurrentTachographIsDigital)
                    myInterfaceComms.SendMessage(MessageTypes.ID_SET_TACH_REG_C, 1, new byte[] { 1 });
                else
                    myInterfaceComms.SendMessage(MessageTypes.ID_SET_TACH_REG_C, 1, new byte[] { 2 });
            }
            // Gives the board 50 ms before any further traffic.
            myInterfaceComms.Wait(50);
        }

        public void ReturnTesterPresentToPCSoftware(bool restartSoftwareTP)
        {
            // Register C is set to 0 for every tachograph, unlike the switch, which only writes it
            // for radio-style ones.
            myInterfaceComms.SendMessage(MessageTypes.ID_SET_TACH_REG_C, 1, new byte[] { 0 });
            myInterfaceComms.Wait(50);

            // The PC tester-present is only restarted when asked and only for radio-style
            // tachographs, in the mode matching digital or analogue.
            if (restartSoftwareTP)
            {
                if (_settingsDataProvider.CurrentTachographIsRadioStyle)
                {
                    if (_settingsDataProvider.CurrentTachographIsDigital)
                    {
                        // give the Interface board a software TP
                        myKlineMessageRoutines.StartTesterPresent(MyInterfaceComms, KLineMessageRoutines.Test.Digital);
                    }
                    else
                    {
                        // give the Interface board a software TP
                        myKlineMessageRoutines.StartTesterPresent(MyInterfaceComms, KLineMessageRoutines.Test.Analogue);
                    }
                }
            }
        }

        private void CleanUpCalculationThreads()
        {
            // Pulse capture and the interface board are released first, so the board is idle
            // before any exception stops the state machine.
            CleanUpPulseCaptureAndIB();

            //Throwing an exception after all cleanup is finished so the state machines doesn't proceed further and attempts to close the whole process
            if (cleanUpInfo is { Item1: { }, Item2: { } }) ThreadManager.Instance.InvokeThreadException(CancellationTokenFactory.Instance.GetTokenSource(cleanUpInfo.Item1), this, cleanUpInfo.Item2);

            // Published last, so listeners only see completion once cleanup and any rethrow have
            // happened.
            EA.Publish(new IxladexFixedDistanceCleanUpCompleteMessage());
        }

        /// <summary> 
        /// Starts the pulse capture and manual W factor calculation. <para/>
        /// </summary>
        /// <remarks>
        /// This is passed in to the ThreadManager as a thread using the ThreadManager.StartBackgroundThread<para/>
        /// 15/12/17
        /// </remarks>
        /// <param name="token">TKE TOKEN</param>
        /// <param name="cleanUpWorkAndThread">ACTION TO EXECUTE ONCE THREAD COMPLETES</param>
        /// <param name="theState">SET STATE FOR PULSE CAPTURE</param>
        private void StartPulseCaptureAndManualWFactorCalculation(CancellationToken token, Action cleanUpWorkAndThread, ThreadStates theState)
        {
            StartFixedDistanceManualPulseCapture();
            RunManualWFactorCalculation(token, theState);

            // Cleanup runs here only on a natural exit; a cancelled run is left to the
            // ThreadManager, which was given CleanUpCalculationThreads as its cleanup action.
            if (!token.IsCancellationRequested)
            {
                cleanUpWorkAndThread();
            }
        }

        /// <summary> 
        /// Starts the fixed distance automatic calculation test. <para/>
        /// </summary>
        /// <remarks>
        /// Once the test have started, this wont be stopped until the time out has finished or if the method EndFixedDistanceTest is called<para/>
        /// 15/12/17
        /// </remarks>
        /// <param name="theState">State for controlling the fixed distance calculation test</param>
        private void StartPulseCaptureAndAutomaticWFactorCalculation(CancellationToken token, Action cleanUpWorkAndThread, ThreadStates theState)
        {
            StartFixedDistanceAutomaticPulseCapture();
            RunAutomaticWFactorCalculation(token, theState);

            if (!token.IsCancellationRequested)
            {
                cleanUpWorkAndThread();
            }
        }

        private void StartPulseCaptureAndAutomaticLMeasurementCalculation(CancellationToken token, Action cleanUpWorkAndThread, ThreadStates theState)
        {
            StartAutomaticLMeasurePulseCapture();
            RunAutomaticLFactorCalculation(token, theState);

            if (!token.IsCancellationRequested)
            {
                cleanUpWorkAndThread();
            }
        }

        /// <summary> 
        /// Performs the manual W factor calculation. <para/> 
        /// Revision: 15/12/17
        /// </summary>
        /// <param name="token">TOKEN</param>
        /// <param name="theState">THE STATE.</param>
        private void RunManualWFactorCalculation(CancellationToken token, ThreadStates theState)
        {
            byte[] pulseCaptureRaw;
            bool timeout = false;
            // A single decoder instance is reused for every sample in the run.
            PulseCaptureData pulseCaptureData = new PulseCaptureData();

            do
            {
                // Idles until the UI moves the state out of Initial, polling every 10 ms so
                // cancellation is still noticed.
                while (theState.CurrentState == (int)EnumIxladexFixedDistanceManualState.Ready && !token.IsCancellationRequested)
                {
                    Thread.Sleep(10);
                }
                // Both totals restart on every pass, so each run's result covers only pulses
                // counted since that run began.
                ushort mmPerWPulse = 0;
                ushort wFactor = 0;
                if (!token.IsCancellationRequested)
                {
                    do
                    {
                        pulseCaptureRaw = WaitForPulseCaptureWithTimeout(true, PULSE_TIMEOUT, ref timeout, token);
                        // Samples that arrive after the state has dropped back to Initial are
                        // discarded, so a reset run does not add stray counts.
                        if (!timeout && !token.IsCancellationRequested && theState.CurrentState != (int)EnumIxladexFixedDistanceManualState.Ready)
                        {
                            PulseCaptureData.CapturedPulseData pCData = pulseCaptureData.GetPulseData(pulseCaptureRaw);

                            wFactor += (ushort)pCData.wFactorCount;
                            // The W count is scaled from the manual track length to one kilometre.
                            // Example: a 40 m track and 500 counted pulses give 1000 / 40 * 500 =
                            // 12500.
                            mmPerWPulse = (ushort)((float)METRES_PER_KILOMETRE / (float)ManualTrackLength * wFactor);

                            EA.Publish(new IxladexFixedDistanceUpdateMessage(wFactor, 0));
                        }
                    } while (!token.IsCancellationRequested && theState.CurrentState != (int)EnumIxladexFixedDistanceManualState.Processing && theState.CurrentState != (int)EnumIxladexFixedDistanceManualState.Ready);
                    // The final result is published only when the loop ended because the UI asked
                    // for results, not because of a reset or cancellation.
                    if (!token.IsCancellationRequested && theState.CurrentState != (int)EnumIxladexFixedDistanceManualState.Ready)
                    {
                        EA.Publish(new IxladexFixedDistanceUpdateMessage(wFactor, mmPerWPulse));
                        // Returning to Initial re-arms the outer loop for another run with the
                        // same capture setup.
                        theState.ResetState();
                    }
                }
            } while (!token.IsCancellationRequested);
        }

        private void RunAutomaticWFactorCalculation(CancellationToken token, ThreadStates theState)
        {
            byte[] pulseCaptureRaw;
            bool timeout = false;
            PulseCaptureData pulseCaptureData = new PulseCaptureData();
            PulseCaptureData.CapturedPulseData pCData;
            ushort mmPerWPulse;
            ushort wFactor = 0;
            double wFactorTotal = 0.0;
            double newPulseTime;
            double newWPulseTime = 0.0;
            double oldWPulseTime = 0.0;
            double buff2_DeltaPulseTime = 0.0;
            double deltaPulseTime = 0.0;
            double newCalPulsePeriod = 0.0;
            double calcPulseTime = 0.0;

            do
            {
                // While in Initial, each sample is checked for the first roller edge, which starts
                // the timed run.
                while (theState.CurrentState == (int)EnumIxladexFixedDistanceManualState.Ready && !token.IsCancellationRequested)
                {
                    pulseCaptureRaw = WaitForPulseCaptureWithTimeout(true, PULSE_TIMEOUT, ref timeout, token);

                    if (!timeout && !token.IsCancellationRequested)
                    {
                        pCData = pulseCaptureData.GetPulseData(pulseCaptureRaw);

                        if (pCData.rollerFactor1Count >= 1)
                        {
                            mmPerWPulse = 0;
                            wFactor = 0;

                            //Convert to us as Roller counter in us, and mult by 2 as GPT counter counts double speed
                            newPulseTime = ((pCData.rollerFactor1NewPulseTime / 3.0) * 2);

                            //Convert to us as W counter in 3*us
                            newWPulseTime = ((pCData.wFactorNewPulseTime / 3.0) * 2);
                            oldWPulseTime = ((pCData.wFactorOldPulseTime / 3.0) * 2);

                            //W Counter is ticking over at 2x rate
                            calcPulseTime = (newWPulseTime - oldWPulseTime);

                            // The roller edge time is expressed as a fraction of the current W
                            // pulse period and negated, giving the part of a W pulse to take off
                            // at the start. Example: roller 900, W new 800, W old 400 gives (900 -
                            // 800) / 400 = 0.25, stored as -0.25.
                            buff2_DeltaPulseTime = ((newPulseTime - newWPulseTime) / calcPulseTime);
                            buff2_DeltaPulseTime *= -1;

                            // The first roller edge moves the state to Start, which ends this loop
                            // and enters the counting loop.
                            theState.MoveToNextStep();

                            //Turn W Counter back on now we have some values for calculation
                            myInterfaceComms.SendMessage(MessageTypes.ID_START_W_COUNT, 2, new byte[] { 0, 0x7F });
                            EA.Publish(new IxladexFixedDistanceStatusMessage(EnumIxladexFixedDistanceStatus.Pass));
                        }
                    }
                }
                while (theState.CurrentState == (int)EnumIxladexFixedDistanceManualState.Running && !token.IsCancellationRequested)
                {
                    pulseCaptureRaw = WaitForPulseCaptureWithTimeout(true, PULSE_TIMEOUT, ref timeout, token);

                    if (!timeout && !token.IsCancellationRequested)
                    {
                        pCData = pulseCaptureData.GetPulseData(pulseCaptureRaw);

                        // Whole W pulses keep adding up on every sample until the second roller
                        // edge arrives.
                        wFactor += (ushort)pCData.wFactorCount;

                        if (pCData.rollerFactor1Count >= 1)
                        {
                            //Convert values to us as Roller counter is in us, but mult by 2 as GPT counter counts double speed
                            newPulseTime = ((pCData.rollerFactor1NewPulseTime / 3.0) * 2);
                            //Convert to us as W counter in 3*us
                            newWPulseTime = (pCData.wFactorNewPulseTime / 3.0) * 2;
                            oldWPulseTime = (pCData.wFactorOldPulseTime / 3.0) * 2;

                            //W Counter is ticking over at 2x rate
                            calcPulseTime = (newWPulseTime - oldWPulseTime);

                            deltaPulseTime = ((newPulseTime - newWPulseTime) / calcPulseTime);
                            // The start and end fractions are combined with the whole count.
                            // Example: start -0.25, end 0.6, 160 whole pulses give 160 + 0.35 =
                            // 160.35.
                            newCalPulsePeriod = buff2_DeltaPulseTime + deltaPulseTime;
                            wFactorTotal = wFactor + newCalPulsePeriod;

                            // The second roller edge resets the state, so the next sample goes
                            // back to waiting for a first edge.
                            theState.ResetState();
                            myInterfaceComms.SendMessage(MessageTypes.ID_START_W_COUNT, 2, new byte[] { 0, 0x7F });
                            EA.Publish(new IxladexFixedDistanceStatusMessage(EnumIxladexFixedDistanceStatus.Fail));
                        }
                        else
                        {
                            // Before the second edge only the start correction is applied, so the
                            // running figure is whole pulses minus the start fraction.
                            wFactorTotal = wFactor + buff2_DeltaPulseTime;
                        }

                        // Negative totals, possible early in a run when few pulses have been
                        // counted, are not published.
                        if (wFactorTotal >= 0)
                        {
                            // While still in Start only a running total is shown; the mm figure is
                            // sent once the run has ended.
                            if (theState.CurrentState == (int)EnumIxladexFixedDistanceManualState.Running)
                            {
                                EA.Publish(new IxladexFixedDistanceUpdateMessage(wFactorTotal, 0));
                            }
                            else
                            {
                                // METRES_PER_KILOMETRE / AUTOMATIC_TRACK_LENGTH is integer
                                // division, 1000 / 20 = 50. Example: 160.35 * 50 = 8017.5,
                                // truncated to 8017.
                                mmPerWPulse = (ushort)((METRES_PER_KILOMETRE / AUTOMATIC_TRACK_LENGTH) * wFactorTotal);
                                EA.Publish(new IxladexFixedDistanceUpdateMessage(wFactorTotal, mmPerWPulse));
                            }
                        }
                    }
                }
            } while (!token.IsCancellationRequested);

            // Leaves the state in Initial after cancellation, ready for a later test.
            theState.ResetState();
        }

        private void RunAutomaticLFactorCalculation(CancellationToken token, ThreadStates theState)
        {
            byte[] pulseCaptureRaw;
            bool timeout = false;
            PulseCaptureData pulseCaptureData = new PulseCaptureData();
            PulseCaptureData.CapturedPulseData pCData;
            ushort lCounts = 0;
            ushort wFactor = 0;
            ushort mmPerWPulse = 0;
            double rFactor = 0.0;
            double lFactor = 0.0;
            double lFactorTotal = 0.0;
            double newPulseTime;
            double newWPulseTime;
            double oldWPulseTime;
            double calcPulseTime;
            double buff2_DeltaPulseTime = 0.0;
            double deltaPulseTime;
            ushort lPulse = 0;

            do
            {
                // Cleared before every wait so one timeout does not make every later sample look
                // timed out.
                timeout = false;
                pulseCaptureRaw = WaitForPulseCaptureWithTimeout(true, WHEEL_PULSE_TIMEOUT, ref timeout, token);
                if (!timeout && !token.IsCancellationRequested)
                {
                    pCData = pulseCaptureData.GetPulseData(pulseCaptureRaw);

                    // Needs two new edges on the wheel input beyond the count saved after the
                    // previous run, so the wheel must move again before a new measurement starts.
                    if (pCData.lFactor1TotalCount >= lPulse + 2)
                    {
                        theState.MoveToNextStep();

                        //Convert values to us as Roller counter is in us, but mult by 2 as GPT counter counts double speed
                        newPulseTime = ((pCData.lFactor1NewPulseTime / 3.0) * 2);
                        //Convert to us as W counter in 3*us
                        newWPulseTime = ((pCData.wFactorNewPulseTime / 3.0) * 2);
                        oldWPulseTime = ((pCData.wFactorOldPulseTime / 3.0) * 2);

                        //W Counter is ticking over at 2x rate
                        calcPulseTime = newWPulseTime - oldWPulseTime;

                        // Start correction in the same form as the automatic W test: the wheel
                        // edge time as a negated fraction of the W period.
                        buff2_DeltaPulseTime = ((newPulseTime - newWPulseTime) / calcPulseTime);
                        buff2_DeltaPulseTime *= -1;

                        EA.Publish(new IxladexFixedDistanceStatusMessage(EnumIxladexFixedDistanceStatus.Pass));
                        // Zeroes the displayed figures at the start of a wheel measurement.
                        EA.Publish(new IxladexFixedDistanceUpdateMessage(0, 0, 0));

                        do
                        {
                            timeout = false;
                            pulseCaptureRaw = WaitForPulseCaptureWithTimeout(true, WHEEL_PULSE_TIMEOUT, ref timeout, token);
                            if (!timeout && !token.IsCancellationRequested)
                            {
                                pCData = pulseCaptureData.GetPulseData(pulseCaptureRaw);

                                lCounts += (ushort)pCData.lFactor1Count;

                                //Get W count
                                wFactor += (ushort)pCData.wFactorCount;

                                newPulseTime = ((pCData.lFactor1NewPulseTime / 3.0) * 2);
                                newWPulseTime = ((pCData.wFactorNewPulseTime / 3.0) * 2);
                                oldWPulseTime = ((pCData.wFactorOldPulseTime / 3.0) * 2);

                                //W Counter is ticking over at 2x rate
                                calcPulseTime = (newWPulseTime - oldWPulseTime);

                                deltaPulseTime = ((newPulseTime - newWPulseTime) / calcPulseTime);
                                lFactor = buff2_DeltaPulseTime + deltaPulseTime;
                                lFactorTotal = wFactor + lFactor;

                                // Total W pulses are scaled by the reference value to give
                                // rFactor, then divided per wheel count. Example: 40 W pulses,
                                // reference 8000 gives 40 / 8000 * 1000000 = 5000; with 5 wheel
                                // counts, 5000 / 5 = 1000.
                                rFactor = (lFactorTotal / wReferenceValue) * 1000000;
                                mmPerWPulse = (ushort)Math.Round(rFactor / lCounts);

                                EA.Publish(new IxladexFixedDistanceUpdateMessage(lFactorTotal, lCounts, 0));
                            }
                        } while (lCounts < 5 && !token.IsCancellationRequested);
                        if (!token.IsCancellationRequested)
                        {
                            // Only the final publish carries mmPerWPulse; the in-loop updates send
                            // 0 for it.
                            EA.Publish(new IxladexFixedDistanceUpdateMessage(lFactorTotal, lCounts, mmPerWPulse));
                            // Counters are cleared so the next wheel measurement starts from zero.
                            lCounts = 0;
                            wFactor = 0;
                            mmPerWPulse = 0;

                            EA.Publish(new IxladexFixedDistanceStatusMessage(EnumIxladexFixedDistanceStatus.Fail));

                            //Wait for driver to stop
                            while (theState.CurrentState == (int)EnumIxladexFixedDistanceManualState.Running && !token.IsCancellationRequested)
                            {
                                timeout = false;
                                pulseCaptureRaw = WaitForPulseCaptureWithTimeout(true, 1000, ref timeout, token);

                                if (!timeout && !token.IsCancellationRequested)
                                {
                                    pCData = pulseCaptureData.GetPulseData(pulseCaptureRaw);
                                }
                            }
                            // The running wheel edge total is remembered as the baseline that the
                            // next start check must exceed by two.
                            lPulse = (ushort)pCData.lFactor1TotalCount;
                        }
                    }
                }
            } while (!token.IsCancellationRequested);
        }

        public void StartFixedDistanceManualPulseCapture()
        {
            PulseCaptureSetup.PulseCaptureMessage data = new PulseCaptureSetup.PulseCaptureMessage();
            // 500 ms interval gives two samples per second; the manual and automatic W tests use
            // this rate.
            data.interval = 500; //2 values per second
                                 //Buzzer
            data.wFactorStart = PulseCaptureStartTypes.withBuzzer;
            data.wSource = MyPulseCaptureSource; //shouldn't matter, for tacho it should be Gpio
            data.wFactorOnPulse = 0; //on rising edge
            data.wFactorNumber = 0;
            data.wFactorDuration = 0;
            data.wFactorBuzzer = 0;
            data.wFactorBuzzerDuration = 0;

            //Factor 1 is calibration 1
            data.rollerFactor1Start = PulseCaptureStartTypes.noBuzzerAllow; //never start pulse capture, must have some sort of run setting.
            data.rollerOnPulse = 0; //on rising edge
            data.rollerDebounce = 0;
            data.rollerFactor1Number = 0;
            data.rollerFactor1Duration = 0; //all pulses

            //Factor 2 is calibration 2  -  DISABLED
            data.rollerFactor2Start = PulseCaptureStartTypes.noBuzzerAllow; //never start pulse capture, must have some sort of run setting.
            data.rollerFactor2Number = 0;
            data.rollerFactor2Duration = 0; //all pulses

            //Factor 3 is L factor  -  DISABLED
            data.lFactor1Start = PulseCaptureStartTypes.noBuzzerAllow; //never start pulse capture, must have some sort of run setting.
            data.lFactor1OnPulse = 0; //on rising edge
            data.lFactor1Number = 0;
            data.lFactor1Duration = 0; //all pulses
            data.lFactor1Buzzer = 0;
            data.lFactor1BuzzerDuration = 0;

            //Factor 4 is Reverse speed
            data.lFactor2Start = PulseCaptureStartTypes.noBuzzerAllow; //never start pulse capture, must have some sort of run setting.
            data.lFactor2OnPulse = 0; //on rising edge
            data.lFactor2Number = 0;
            data.lFactor2Duration = 0;
            data.lFactor2Buzzer = 0;
            data.lFactor2BuzzerDuration = 0;

            //Factor 5 is 8400 signal
            data.f8400Start = PulseCaptureStartTypes.noBuzzerAllow; //never start pulse capture, must have some sort of run setting.
            data.f8400OnPulse = 0;
            data.f8400Number = 0;
            data.f8400Duration = 0; //all 

            // Setup is sent with length 51, followed by a 10 ms wait before the calculation starts
            // reading samples.
            myInterfaceComms.SendMessage(MessageTypes.ID_PULSECAPTURE_SETUP, 51, data);
            myInterfaceComms.Wait(10);
        }

        private void StartFixedDistanceAutomaticPulseCapture()
        {
            PulseCaptureSetup.PulseCaptureMessage data = new PulseCaptureSetup.PulseCaptureMessage();
            data.interval = 500; //2 values per second
                                 //Buzzer
            data.wFactorStart = PulseCaptureStartTypes.withBuzzer;
            data.wSource = MyPulseCaptureSource; //shouldn't matter, for tacho it should be Gpio
            data.wFactorOnPulse = 0; //on rising edge
            data.wFactorNumber = 0;
            data.wFactorDuration = 0;
            data.wFactorBuzzer = 0;
            data.wFactorBuzzerDuration = 0;

            //Factor 1 is calibration 1  -  ENABLED
            data.rollerFactor1Start = PulseCaptureStartTypes.withBuzzer;
            data.rollerOnPulse = PulseCaptureOnPulseTypes.RisingOrFallingEdge;
            data.rollerDebounce = PulseCaptureDebounce.No_Debounce; //standard debounce turned off
            // Roller input is captured on both edges with debounce off, so edge times reach the
            // timing arithmetic unfiltered.
            data.rollerFactor1Number = 2;
            data.rollerFactor1Duration = 0; //all pulses

            //Factor 2 is calibration 2  -  DISABLED
            data.rollerFactor2Start = PulseCaptureStartTypes.noBuzzerAllow; //never start pulse capture, must have some sort of run setting.
            data.rollerFactor2Number = 0;
            data.rollerFactor2Duration = 0; //all pulses

            //Factor 3 is L factor  -  DISABLED
            data.lFactor1Start = PulseCaptureStartTypes.noBuzzerAllow;
            data.lFactor1OnPulse = 0;
            data.lFactor1Number = 0;
            data.lFactor1Duration = 0;
            data.lFactor1Buzzer = 0;
            data.lFactor1BuzzerDuration = 0;

            //Factor 4 is Reverse speed
            data.lFactor2Start = PulseCaptureStartTypes.noBuzzerAllow;
            data.lFactor2OnPulse = 0;
            data.lFactor2Number = 0;
            data.lFactor2Duration = 0;
            data.lFactor2Buzzer = 0;
            data.lFactor2BuzzerDuration = 0;

            //Factor 5 is 8400 signal
            data.f8400Start = PulseCaptureStartTypes.noBuzzerAllow; //never start pulse capture, must have some sort of run setting.
            data.f8400OnPulse = 0; //on rising edge
            data.f8400Number = 0;
            data.f8400Duration = 0; //all pulses
            myInterfaceComms.SendMessage(MessageTypes.ID_PULSECAPTURE_SETUP, 51, data);
            myInterfaceComms.Wait(10);
        }

        private void StartAutomaticLMeasurePulseCapture()
        {
            PulseCaptureSetup.PulseCaptureMessage data = new PulseCaptureSetup.PulseCaptureMessage();
            // Interval 0 here, unlike the 500 ms of the W tests.
            data.interval = 0;
                               //WFactors
            data.wFactorStart = PulseCaptureStartTypes.withBuzzer;
            data.wSource = MyPulseCaptureSource; //shouldn't matter, for tacho it should be Gpio
            data.wFactorOnPulse = 0; //on rising edge
            data.wFactorNumber = 0;
            data.wFactorDuration = 0;
            data.wFactorBuzzer = 0;
            data.wFactorBuzzerDuration = 0;

            //Factor 1 is calibration 1  -  DISABLED
            data.rollerFactor1Start = PulseCaptureStartTypes.noBuzzerAllow;
            data.rollerOnPulse = 0;
            data.rollerDebounce = 0;
            data.rollerFactor1Number = 0;
            data.rollerFactor1Duration = 0;

            //Factor 2 is calibration 2  -  DISABLED
            data.rollerFactor2Start = PulseCaptureStartTypes.noBuzzerAllow;
            data.rollerFactor2Number = 0;
            data.rollerFactor2Duration = 0;

            //Factor 3 is L factor  -  ENABLED
            data.lFactor1Start = PulseCaptureStartTypes.withBuzzer; //capture from dataport
            data.lFactor1OnPulse = PulseCaptureOnPulseTypes.RisingOrFallingEdge; //rising & falling edge
            data.lFactor1Number = 0;
            data.lFactor1Duration = 0; //all pulses
            // These literals equal W_FACTOR_BUZZER_COUNT and W_FACTOR_BUZZER_DURATION; the two
            // need to be changed together.
            data.lFactor1Buzzer = 1;
            data.lFactor1BuzzerDuration = 20;

            //Factor 4 is Reverse speed
            data.lFactor2Start = PulseCaptureStartTypes.noBuzzerAllow;
            data.lFactor2OnPulse = 0;
            data.lFactor2Number = 0;
            data.lFactor2Duration = 0;
            data.lFactor2Buzzer = 0;
            data.lFactor2BuzzerDuration = 0;

            //Factor 5 is 8400 signal
            data.f8400Start = PulseCaptureStartTypes.noBuzzerAllow;
            data.f8400OnPulse = 0;
            data.f8400Number = 0;
            data.f8400Duration = 0;

            myInterfaceComms.SendMessage(MessageTypes.ID_PULSECAPTURE_SETUP, 51, data);
            myInterfaceComms.Wait(10);
        }
        #endregion

        #region OVERRIDES

        /// <summary>
        /// <see cref="ModelsHelperBase.DisposeOfManagedObjects()"/>
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// <see cref="ModelsHelperBase.DisposeOfUnmanagedObjects()"/>
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }
        #endregion
    }
}
