/*
 * Runs two rolling-road calibration measurements through an interface board. The first works out
 * an automatic L factor from roller and L-factor pulse counts. The second works out an averaged W
 * factor from vehicle pulses over a fixed distance. Each Start method stores its inputs in fields
 * and queues a background worker with CleanUpCalculationThreads as its clean-up action. The worker
 * configures pulse capture, reads capture packets until the computed speed sits inside a band of
 * ±10% of the configured test speed, and publishes speed messages as it goes. It then stores its
 * outcome in cleanUpInfo, runs the clean-up action and raises a result event. Helpers also switch
 * the photocell mode and move tester-present between the PC and the board.
 */
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using static Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureSetup;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.ThreadManager;
using Fenmerex.WP.Common.XCut.ThreadingExtensions;
using System;
using System.Diagnostics;
using System.Threading;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    /// <summary>
    /// Speeds in this class are held in tenths of km/h, so the speed band and every computed speed
    /// are ten times the displayed value.
    /// </summary>
    public class RollingRoadFrenchModelCommsHelper : ModelCommsHelperBase, IRollingRoadFrenchModelCommsHelper
    {
        /// <summary>
        /// Fraction of the configured test speed allowed either side of it before a reading counts
        /// as out of range.
        /// </summary>
        private const float speed_deviation_percentage = 0.1F;

        private const string wheel_pulse_capture_thread_name = "WheelPulseCapture";

        private const string vehicle_pulse_capture_thread_name = "VehiclePulseCapture";

        /// <summary>
        /// Six-byte discrete-control payload sent by SetPhotocellToWheelMode;
        /// SetPhotocellToIdleMode sends the next array in its place.
        /// </summary>
        private readonly byte[] PHOTOCELL_WHEEL_MODE = new byte[] { (byte)'6', (byte)'M', 0x00, 0x01, 0x02, 0x86 };

        private readonly byte[] PHOTOCELL_IDLE_MODE = new byte[] { (byte)'6', (byte)'M', 0x00, 0x01, 0x00, 0x84 };

        #region Fields

        // Db params
        private ISettingsDataProvider myDataProvider;

        /// <summary>
        /// Checked for null in the constructor and used to read the tachograph type before each
        /// photocell command.
        /// </summary>
        private ITachoDataProvider myTachoProvider;

        /// <summary>
        /// Set by StartLFactorCalculation before its worker starts; when true, each L measure is
        /// scaled by myCorrectionFactor.
        /// </summary>
        private bool myUseCorrectionFactor;

        /// <summary>
        /// Correction in tenths: it is multiplied by 10, rounded to a signed byte and subtracted
        /// from 1000 to give the scale in thousandths.
        /// </summary>
        private double myCorrectionFactor;

        /// <summary>
        /// Roller constant from settings, used as a divisor in both the speed formula and the
        /// L-factor formula.
        /// </summary>
        private uint myRollerK;

        /// <summary>
        /// Number of L-factor measures to collect; it also sizes the measure array and sets the
        /// base for the unstable-discard limit.
        /// </summary>
        private int myNumLMeasures;

        /// <summary>
        /// Percentage of myNumLMeasures that may be discarded as outliers before the L factor is
        /// flagged unstable.
        /// </summary>
        private int myMaxDiscard;

        /// <summary>
        /// Allowed deviation of a single L measure from the running average, in whole percent.
        /// </summary>
        private int myMaxLError;

        /// <summary>
        /// Half-width of the accepted speed band in whole km/h, truncated to an int.
        /// </summary>
        private int mySpeedDeviation;

        /// <summary>
        /// Upper and lower band edges are stored in tenths of km/h to match the computed speeds.
        /// </summary>
        private int myUpperSpeedRange;

        private int myLowerSpeedRange;

        // work
        private bool myLFactorUnstable = false;

        /// <summary>
        /// L factor supplied by StartWFactorCalculation; the W-factor worker uses it for both speed
        /// and distance.
        /// </summary>
        private ushort myLFactor = 0;

        /// <summary>
        /// Current W-factor run index, reset by the for loop in CalculateFrenchWFactor on every
        /// call.
        /// </summary>
        private byte myCurrentRun;

        /// <summary>
        /// Number of W-factor runs to average; zero makes CalculateFrenchWFactor return 0 without
        /// starting a run.
        /// </summary>
        private int myNumberOfRuns;

        private readonly IKLineMessageRoutines _kLineMessageRoutines;

        /// <summary>
        /// Set to true by SwitchTesterPresentToInterfaceBoard even when no board message was sent,
        /// and set to false by ReturnTesterPresentToPCSoftware.
        /// </summary>
        private bool usingInterfaceBoardTP = false;

        /// <summary>
        /// Written by a worker just before it invokes its clean-up action, so
        /// CleanUpCalculationThreads can see that run's token and any error.
        /// </summary>
        private Tuple<CancellationToken, Exception> cleanUpInfo = null;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Reads every rolling-road setting once, so settings changed after construction do not
        /// affect this instance.
        /// </summary>
        public RollingRoadFrenchModelCommsHelper(
                IKLineMessageRoutines klineMessageRoutines,
                ITachoDataProvider tachoDataProvider,
                IKLineFingerprint fingerprint,
                ISettingsDataProvider dataProvider)
            : base(klineMessageRoutines, tachoDataProvider, fingerprint)
        {
            // Only dataProvider and tachoDataProvider are checked here; both are dereferenced by
            // later calls.
            if (dataProvider == null)
            {
                throw new ArgumentNullException("dataProvider");
            }
            if (tachoDataProvider == null)
            {
                throw new ArgumentNullException("tachoDataProvider");
            }

            myTachoProvider = tachoDataProvider;
            myDataProvider = dataProvider;

            _kLineMessageRoutines = klineMessageRoutines;

            // Example: test speed 50 gives a deviation of (int)(50 * 0.1F) = 5, an upper range of
            // (50 + 5) * 10 = 550 and a lower range of (50 - 5) * 10 = 450, so only speeds from
            // 45.0 to 55.0 km/h are accepted.
            myRollerK = (uint)myDataProvider.CurrentRollingRoadKFactor;

            myNumLMeasures = myDataProvider.CurrentRollingRoadNumLMeasures;

            myMaxDiscard = myDataProvider.CurrentRollingRoadMaxDiscardPercentage;

            myMaxLError = myDataProvider.CurrentRollingRoadMaxLError;

            mySpeedDeviation = (int)(myDataProvider.CurrentRollingRoadTestSpeed * speed_deviation_percentage);

            //Set the Higher Range
            myUpperSpeedRange = (myDataProvider.CurrentRollingRoadTestSpeed + mySpeedDeviation) * 10;

            //Set the Lower Range
            myLowerSpeedRange = (myDataProvider.CurrentRollingRoadTestSpeed - mySpeedDeviation) * 10;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Reports which side last took over tester-present through this class, not whether the
        /// board is actually sending it.
        /// </summary>
        public bool UsingInterfaceBoardTP
        {
            get { return usingInterfaceBoardTP; }
        }

        #endregion Properties

        #region Event Handling

        /// <summary>
        /// Raised on the worker thread after clean-up, with the L factor (0 when not calculated)
        /// and a flag that is true when the result was judged stable.
        /// </summary>
        public event EventHandler<PulseCountEventArgs> LFactorCalculated;

        /// <summary>
        /// Copying the delegate first means an unsubscribe between the null check and the call
        /// cannot cause a null invocation.
        /// </summary>
        private void OnLFactorCalculated(PulseCountEventArgs e)
        {
            var handler = LFactorCalculated;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raised once per completed W-factor run with that run's W factor, before the average is
        /// known.
        /// </summary>
        public event EventHandler<PulseCountEventArgs> WFactorCalculated;

        private void OnWFactorCalculated(PulseCountEventArgs e)
        {
            var handler = WFactorCalculated;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raised on the worker thread after clean-up with the average W factor, or 0 after a
        /// timeout or failed run; the flag is always true.
        /// </summary>
        public event EventHandler<PulseCountEventArgs> AverageWFactorCalculated;

        private void OnAverageWFactorCalculated(PulseCountEventArgs e)
        {
            var handler = AverageWFactorCalculated;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion Event Handling

        #region Methods

        /// <summary>
        /// The correction values must be stored before the thread is queued, because the worker
        /// reads them from fields rather than taking parameters.
        /// </summary>
        public void StartLFactorCalculation(
            bool useCorrectionFactor,
            double correctionFactor)
        {
            myUseCorrectionFactor = useCorrectionFactor;
            myCorrectionFactor = correctionFactor;

            // The worker receives a token and the clean-up action from ThreadManager; the worker,
            // not ThreadManager, decides when clean-up runs.
            ThreadManager.Instance.AddBackgroundThread(StartWheelPulseCaptureAndAutomaticLFactor, CleanUpCalculationThreads, null, wheel_pulse_capture_thread_name);
        }

        /// <summary>
        /// Runs from the worker after it has stored cleanUpInfo: it stops pulse capture first and
        /// then forwards any stored exception through ThreadManager under the worker's token.
        /// </summary>
        private void CleanUpCalculationThreads()
        {
            CleanUpPulseCaptureAndIB();

            // Only a non-null exception is forwarded, so a successful run cleans up without
            // reporting anything.
            if (cleanUpInfo != null && cleanUpInfo.Item1 != null && cleanUpInfo.Item2 != null)
            {
                ThreadManager.Instance.InvokeThreadException(CancellationTokenFactory.Instance.GetTokenSource(cleanUpInfo.Item1), this,cleanUpInfo.Item2);
            }
        }

        /// <summary>
        /// Does nothing for DTCO1381 tachographs; for every other model it sends the wheel-mode
        /// command and waits for the acknowledgement.
        /// </summary>
        public void SetPhotocellToWheelMode()
        {
            if (myTachoProvider.GetTachoTypeFromDB().TachoId != EnumSupportedTachographModel.DTCO1381)
            {
                // The length argument 6 must match the byte count of PHOTOCELL_WHEEL_MODE.
                myInterfaceComms.SendMessage(MessageTypes.DISCRETE_CONTROL_MSG, 6, PHOTOCELL_WHEEL_MODE); //***WHEEL***
                // Waits up to 1000 for the discrete-control acknowledgement, using the text as the
                // wait description.
                myInterfaceComms.WaitForResponse(MessageTypes.DISCRETE_CONTROL_ACK, 1000, "Waiting for ApplyPhotocellMode ack ");
            }
        }

        /// <summary>
        /// Mirrors SetPhotocellToWheelMode with the idle payload, and is also skipped for DTCO1381.
        /// </summary>
        public void SetPhotocellToIdleMode()
        {
            if (myTachoProvider.GetTachoTypeFromDB().TachoId != EnumSupportedTachographModel.DTCO1381)
            {
                myInterfaceComms.SendMessage(MessageTypes.DISCRETE_CONTROL_MSG, 6, PHOTOCELL_IDLE_MODE); //*** IDLE ***
                myInterfaceComms.WaitForResponse(MessageTypes.DISCRETE_CONTROL_ACK, 1000, "Waiting for ApplyPhotocellMode ack ");
            }
        }

        /// <summary>
        /// PC tester-present is stopped first so the PC and the board are not both sending it; the
        /// board takes over only for radio-style tachographs.
        /// </summary>
        public void SwitchTesterPresentToInterfaceBoard()
        {
            // This stop runs for every tachograph type, including those for which no board message
            // is sent.
            _kLineMessageRoutines.StopTesterPresent();

            // Disable PC tp
            // SYLELIA Interface Board tp 
            if (myDataProvider.CurrentTachographIsRadioStyle)
            {
                // Digital radio-style units get mode 0x01 and other radio-style units get 0x02.
                if (myDataProvider.CurrentTachographIsDigital)
                {
                    myInterfaceComms.SendMessage(MessageTypes.SET_TESTERPRESENT_MSG, 1, new byte[] { 0x01 });
                }
                else
                {
                    myInterfaceComms.SendMessage(MessageTypes.SET_TESTERPRESENT_MSG, 1, new byte[] { 0x02 });
                }
            }
            // Short pause so the board can act on the message before the caller continues.
            myInterfaceComms.Wait(50);
            usingInterfaceBoardTP = true;
        }

        /// <summary>
        /// Sends mode 0x00 to stop board tester-present but does not restart the K-line routine
        /// that SwitchTesterPresentToInterfaceBoard stopped.
        /// </summary>
        public void ReturnTesterPresentToPCSoftware()
        {
            myInterfaceComms.SendMessage(MessageTypes.SET_TESTERPRESENT_MSG, 1, new byte[] { 0x00 });
            myInterfaceComms.Wait(50);
            usingInterfaceBoardTP = false;
        }
        
        /// <summary>
        /// The L factor must already be known, because it sets both the speed check and the
        /// distance each run has to cover.
        /// </summary>
        public void StartWFactorCalculation(
            ushort lFactor,
            int numberOfRuns)
        {
            myLFactor = lFactor;
            myNumberOfRuns = numberOfRuns;
            // Uses the same clean-up action as the L-factor path, so both workers share
            // cleanUpInfo.
            ThreadManager.Instance.AddBackgroundThread(StartVehiclePulseCaptureAndCalculateWFactor, CleanUpCalculationThreads, null, vehicle_pulse_capture_thread_name);
        }

        #endregion Methods

        #region Public Methods

        /// <summary>
        /// Captures the wheel pulses, calculates the L factor automatically and reports the result.
        /// </summary>
        private void StartWheelPulseCaptureAndAutomaticLFactor(CancellationToken cancellationToken, Action cleanUpWorkAndThread, ThreadStates theState)
        {
            // On cancellation the method returns at once, so no clean-up, error report or event
            // comes from this worker.
            bool timeout = false;
            System.Exception exception = null;
            ushort result = CalculateAutomaticLFactor(cancellationToken, ref timeout);
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }
            // A timeout always leaves the result at 0, so the not-calculated error set below
            // replaces this timeout error before it is stored.
            if (timeout == true)
            {
                Trace.WriteLine(string.Format("[FRENCH_RR][ThreadID = {0}][Calculate L Factor()] Comms Timed Out", Thread.CurrentThread.ManagedThreadId));
                exception = new SyleliaCommunicationException("Comms Timed Out", EnumErrorCode.COMMUNICATION_TIMEOUT, new SyleliaAppExtendedExceptionInfo());
            }
            //*** Result = 0 indicates that LFactor was not calculated
            if (result == 0)
            {
                Trace.WriteLine(string.Format("[FRENCH_RR][ThreadID = {0}][Calculate L Factor()] L Factor was not calculated automatically", Thread.CurrentThread.ManagedThreadId));
                exception = new SyleliaCommunicationException("L Factor was not calculated automatically", EnumErrorCode.XRR_LFACTOR_NOT_CALCULATED, new SyleliaAppExtendedExceptionInfo());

            }
            // Must be stored before cleanUpWorkAndThread runs, since CleanUpCalculationThreads
            // reads it to decide whether to report an error.
            cleanUpInfo = new Tuple<CancellationToken, Exception>(cancellationToken, exception);
            Trace.WriteLine(string.Concat(GetType().Name, ".StartWheelPulseCaptureAndAutomaticLFactor() : Calling cleanUpWorkAndThread() callback action=", cleanUpWorkAndThread.Method.Name));
            // Clean-up runs before the event, so handlers see pulse capture already stopped and
            // any error already raised.
            cleanUpWorkAndThread();
            // myLFactorUnstable is only updated after a full calculation, so a 0 result carries
            // the flag left by the previous run.
            OnLFactorCalculated(new PulseCountEventArgs(result, !myLFactorUnstable));
        }


        /// <summary>
        /// Run the W Factor calculation X times.  Tester display will automatically 
        /// cycle between the X instances of W Factor calculation.
        /// </summary>
        private void StartVehiclePulseCaptureAndCalculateWFactor(CancellationToken cancellationToken, Action cleanUpWorkAndThread, ThreadStates theState)
        {
            System.Exception exception = null;
            bool timeout = false;
            // Unlike the L-factor worker, a 0 result with no timeout is not treated as an error
            // here.
            var tempWFactor = CalculateFrenchWFactor(cancellationToken, ref timeout);
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }
            if (timeout == true)
            {
                Trace.WriteLine(string.Format("[FRENCH_RR][ThreadID = {0}][Calculate W Factor()] Comms Timed Out", Thread.CurrentThread.ManagedThreadId));
                exception = new SyleliaCommunicationException("Comms Timed Out", EnumErrorCode.COMMUNICATION_TIMEOUT, new SyleliaAppExtendedExceptionInfo());
            }
            cleanUpInfo = new Tuple<CancellationToken, Exception>(cancellationToken, exception);
            cleanUpWorkAndThread();
            OnAverageWFactorCalculated(new PulseCountEventArgs(tempWFactor, true));
        }

        /// <summary>
        /// Phase one waits for a first L-factor pulse to fix a reference time. Phase two collects
        /// myNumLMeasures measures, each taken from a packet whose speed lies in the band. The
        /// measures are then averaged, outliers are dropped and the stability flag is set. It
        /// returns 0 on cancellation or timeout, and sets timeout through the ref argument.
        /// </summary>
        public ushort CalculateAutomaticLFactor(CancellationToken token, ref bool timeout)
        {
            const int pulse_capture_timeout_milliseconds = 3000;

            ushort automaticLFactor = 0;
            ushort tempSpeed = 0;
            uint wheelPulseCount = 0;
            uint tachoGeneratorPulseTime;
            uint lFactor1count = 0;
            uint oldWheelPulseTime = 0;
            uint newWheelPulseTime = 0;
            uint previousWheelPulseTime = 0;
            byte[] teltonikaPacket;
            // One slot per expected measure; slots are indexed by the running L-pulse count minus
            // one.
            ushort[] lFactorData = new ushort[myNumLMeasures];

            if (token.IsCancellationRequested)
            {
                return 0;
            }
            // Enables roller-factor-1 and L-factor-1 capture; the loops below depend on those two
            // channels.
            StartSpeedPulseCapture();

            do
            {
                teltonikaPacket = WaitForPulseCaptureWithTimeout(true, pulse_capture_timeout_milliseconds, ref timeout, token);
                if (!timeout && !token.IsCancellationRequested)
                {
                    PulseCaptureData pulseCapture = new PulseCaptureData();
                    // Loops until at least one L-factor pulse is seen, keeping that packet's pulse
                    // time as the start of the first interval.
                    lFactor1count += pulseCapture.GetPulseData(teltonikaPacket).lFactor1Count;
                    oldWheelPulseTime = pulseCapture.GetPulseData(teltonikaPacket).lFactor1NewPulseTime;
                }
            }
            while (lFactor1count < 1 && !timeout && !token.IsCancellationRequested);

            if (timeout || token.IsCancellationRequested)
            {
                return 0;
            }

            // The count is reset so that only pulses read after the reference count as measures.
            lFactor1count = 0;

            if (!timeout && !token.IsCancellationRequested)
            {
                while (lFactor1count < myNumLMeasures)
                {
                    PulseCaptureData pulseCapture = new PulseCaptureData();
                    //read in wheel pulses. Pulses seem to stop suddenly after the wheel speed deviation has gone out of range
                    do
                    {
                        teltonikaPacket = WaitForPulseCaptureWithTimeout(true, pulse_capture_timeout_milliseconds, ref timeout, token);
                        if (!timeout && !token.IsCancellationRequested)
                        {
                            // Roller pulses are taken from this packet alone, while the time spans
                            // from the previous packet's L-pulse timestamp.
                            wheelPulseCount = pulseCapture.GetPulseData(teltonikaPacket).rollerFactor1Count;
                            newWheelPulseTime = pulseCapture.GetPulseData(teltonikaPacket).lFactor1NewPulseTime;
                            tachoGeneratorPulseTime = (newWheelPulseTime - oldWheelPulseTime);
                            previousWheelPulseTime = oldWheelPulseTime;
                            oldWheelPulseTime = newWheelPulseTime;
                            // Scales the interval by 2/3 with integer steps; multiplying before
                            // dividing keeps more precision.
                            tachoGeneratorPulseTime *= 2;
                            tachoGeneratorPulseTime /= 3;
                            MyInterfaceComms.Wait(5);//Wait for the message to empty the buffer
                            //calculate speed
                            //speed = factor / time *3600 (seconds per hour) in km/h
                            //factor = [1/m ] tacho generator pulses
                            //time = [nS] time between 2 tacho pulses divided by 3
                            ulong calculatedSpeed = wheelPulseCount * 1000000UL * 3600UL;
                            // Example: a raw interval of 3,000,000 gives 2,000,000; with 100
                            // roller pulses and myRollerK 1800 the speed is 100 * 1e6 * 3600 * 10
                            // / (2,000,000 * 1800) = 1000, that is 100.0 km/h.
                            calculatedSpeed *= 10;
                            calculatedSpeed = calculatedSpeed / ((ulong)tachoGeneratorPulseTime * myRollerK);
                            tempSpeed = (ushort)calculatedSpeed;
                            // An out-of-range speed is first treated as two packets' worth of
                            // pulses being split. A second packet is read and the speed is
                            // recomputed over both.
                            if (tempSpeed < myLowerSpeedRange || tempSpeed > myUpperSpeedRange)
                            {
                                Trace.WriteLine("SPEED OUT OF RANGE - CHECK PACKETISATION");
                                teltonikaPacket = WaitForPulseCaptureWithTimeout(true, pulse_capture_timeout_milliseconds, ref timeout, token);
                                if (!timeout && !token.IsCancellationRequested)
                                {
                                    // Roller counts are summed and the time is measured from
                                    // previousWheelPulseTime, the start of the earlier packet, so
                                    // the recomputation spans both packets.
                                    wheelPulseCount += pulseCapture.GetPulseData(teltonikaPacket).rollerFactor1Count;
                                    newWheelPulseTime = pulseCapture.GetPulseData(teltonikaPacket).lFactor1NewPulseTime;
                                    tachoGeneratorPulseTime = (newWheelPulseTime - previousWheelPulseTime);
                                    oldWheelPulseTime = newWheelPulseTime;
                                    tachoGeneratorPulseTime *= 2;
                                    tachoGeneratorPulseTime /= 3;
                                    MyInterfaceComms.Wait(5);
                                    calculatedSpeed = wheelPulseCount * 1000000UL * 3600UL;
                                    calculatedSpeed *= 10;
                                    calculatedSpeed = calculatedSpeed / ((ulong)tachoGeneratorPulseTime * myRollerK);
                                    tempSpeed = (ushort)calculatedSpeed;
                                }
                                // If the combined speed is still outside the band, the speed
                                // really is wrong rather than split across packets.
                                if (tempSpeed < myLowerSpeedRange || tempSpeed > myUpperSpeedRange)
                                {
                                    Trace.WriteLine("SPEED OUT OF RANGE - PACKETISATION CHECK FAILED");
                                    Trace.WriteLine("OldWheelPulseTime = " + previousWheelPulseTime + ", NewWheelPulseTime = " + newWheelPulseTime + ", CalculatedSpeed = " + tempSpeed);
                                    teltonikaPacket = WaitForPulseCaptureWithTimeout(true, pulse_capture_timeout_milliseconds, ref timeout, token);
                                    if (!timeout && !token.IsCancellationRequested)
                                    {
                                        // Resetting the count throws away every measure collected
                                        // so far, so all myNumLMeasures must be gathered again at
                                        // a good speed.
                                        lFactor1count = 0;
                                        // The fresh packet becomes the new reference time, so the
                                        // next interval does not include the rejected period.
                                        oldWheelPulseTime = pulseCapture.GetPulseData(teltonikaPacket).lFactor1NewPulseTime;
                                        if (tempSpeed < myLowerSpeedRange)
                                        {
                                            //Too Slow - speed below lower range
                                            EA.Publish(new RollingRoadSpeedMessage((ushort)(tempSpeed / 10), false, true /*Below Lower Speed Range*/));
                                        }
                                        else
                                        {
                                            // The false flag marks the speed as above the upper
                                            // range; the displayed value is tempSpeed / 10 in
                                            // whole km/h.
                                            EA.Publish(new RollingRoadSpeedMessage((ushort)(tempSpeed / 10), false, false /*Above Upper Speed Range*/));
                                        }
                                    }
                                }
                                else
                                {
                                    // Halving brings the summed two-packet roller count back to
                                    // about one packet's worth before it feeds the L-factor
                                    // formula.
                                    wheelPulseCount /= 2;
                                    //Packetisation is occuring
                                    EA.Publish(new RollingRoadSpeedMessage((ushort)(tempSpeed / 10), true));
                                }
                            }
                            else
                            {
                                //Rolling Road speed is within range
                                EA.Publish(new RollingRoadSpeedMessage((ushort)(tempSpeed / 10), true));
                            }
                        }
                    }
                    while ((tempSpeed == 0 || tempSpeed < myLowerSpeedRange || tempSpeed > myUpperSpeedRange) && !timeout && !token.IsCancellationRequested);

                    if (!timeout && !token.IsCancellationRequested)
                    {
                        //read in lFactor1 signal
                        lFactor1count += pulseCapture.GetPulseData(teltonikaPacket).lFactor1Count;
                    }
                    if (!timeout && !token.IsCancellationRequested)
                    {
                        //calculate L factor
                        //0.1 Rev/Mile converted to = 62137 or 1/62137 = 1.609344e-5 Rev/Mile is a precision of 5.dp.  Therefore this needs to be multiplied by 10^6 to eliminate floating point arithmetic
                        //LFactor *10 due to speed now in km/h *10
                        ulong tempLFactor = wheelPulseCount * 1000000UL;
                        // Example: 100 roller pulses with myRollerK 1800 gives 100,000,000 / 1800
                        // = 55555.
                        tempLFactor = tempLFactor / myRollerK;

                        if (myUseCorrectionFactor)
                        {
                            // Example: a correction of 1.5 becomes ToSByte(15.0) = 15, so 55555 *
                            // 985 / 1000 = 54721. Convert.ToSByte throws OverflowException when
                            // the scaled value falls outside -128 to 127.
                            tempLFactor *= (ulong)(1000 - System.Convert.ToSByte(myCorrectionFactor * 10));
                            lFactorData[lFactor1count - 1] = (ushort)(tempLFactor / (ulong)1000);
                        }
                        else
                        {
                            // The cast to ushort keeps only the low 16 bits, so a measure above
                            // 65535 would wrap.
                            lFactorData[lFactor1count - 1] = (ushort)tempLFactor;
                        }
                        Trace.WriteLine(string.Format("[FRENCH_RR][ThreadID = {0}][Calculate L Factor()] Exit Function : Success", Thread.CurrentThread.ManagedThreadId));
                    }
                    else
                    {
                        return 0;
                    }
                }

                //process data to get a nominal l factor
                uint lFactorSum = 0;
                byte countDiscarded = 0;
                bool discard = false;
                byte index = 0;
                //Find average (ignore data discarded)
                for (index = 0; index < lFactor1count; index++)
                {
                    lFactorSum += lFactorData[index];
                }
                // Integer average of all collected measures, used as the centre for the outlier
                // test.
                automaticLFactor = (ushort)(lFactorSum / lFactor1count);

                //Discard measures that exceed Max L Error, then find average (ignore data discarded)
                do
                {
                    // Each pass removes at most one outlier, the first found, then recomputes the
                    // average and starts again from index 0. Passes stop when a full scan removes
                    // nothing.
                    index = 0;
                    discard = false;
                    do
                    {
                        // Example with myMaxLError 10 and measures 1000, 1000, 1000, 1300: the
                        // average is 1075 and the band is 967 to 1182, so 1300 is dropped. The new
                        // average is 1000 and nothing else falls out.
                        if ((lFactorData[index] > (((automaticLFactor * (100 + myMaxLError)) / 100))) || (lFactorData[index] < (((automaticLFactor * (100 - myMaxLError)) / 100))))
                        {
                            // Later measures shift left one slot and the last used slot is zeroed,
                            // so the live measures stay packed at the front.
                            for (int shiftIndex = index; shiftIndex < lFactor1count; shiftIndex++)
                            {
                                if (shiftIndex < (lFactor1count - 1))
                                {
                                    lFactorData[shiftIndex] = lFactorData[shiftIndex + 1];
                                }
                                else
                                {
                                    lFactorData[shiftIndex] = 0;
                                }
                            }
                            lFactor1count--;
                            discard = true;
                            countDiscarded++;
                        }
                        index++;
                    }
                    while (index < lFactor1count && discard == false);

                    if (discard == true)    //recalculate lFactorSum
                    {
                        lFactorSum = 0;
                        for (index = 0; index < lFactor1count; index++)
                        {
                            lFactorSum += lFactorData[index];
                        }
                        automaticLFactor = (ushort)(lFactorSum / lFactor1count);
                    }
                }
                while (discard == true);
                // The expression reduces to myNumLMeasures * myMaxDiscard / 100; for example, 10
                // measures at 20% allow 2 discards, and a third marks the result unstable.
                if (countDiscarded > ((myNumLMeasures * (100 - (100 - myMaxDiscard))) / 100))
                {
                    Trace.WriteLine(GetType().Name + ".CalculateAutomaticLFactor(), LFACTOR IS UNSTABLE.");
                    myLFactorUnstable = true;
                }
                else
                {
                    Trace.WriteLine(GetType().Name + ".CalculateAutomaticLFactor(), LFACTOR IS STABLE.");
                    myLFactorUnstable = false;
                }
            }
            return automaticLFactor;
        }

        /// <summary>
        /// Calculates the W factor over the configured number of runs, each run covering a fixed
        /// distance measured by the lFactor pulses, and returns the averaged result.
        /// </summary>
        public int CalculateFrenchWFactor(CancellationToken token, ref bool timeout)
        {
            ulong wFactor = 0;
            ushort wFactorAverageSpeed = 0;
            const int pulse_capture_timeout_milliseconds = 3000;

            if (token.IsCancellationRequested)
            {
                return 0;
            }
            Trace.WriteLine(GetType().Name);
            // Enables W-factor capture from the vehicle source together with both L-factor
            // channels.
            StartVehiclePulseCapture();
            for (myCurrentRun = 0; myCurrentRun < myNumberOfRuns; myCurrentRun++)
            {
                double speed = 0;
                uint lFactorPulseTotal = 0;
                uint currentWFactorCount = 0;
                uint currentLFactorPulseCount = 0;
                uint lFactorDistance = 0;
                // Distance target compared against L pulses times myLFactor; for example, an L
                // factor of 55555 reaches it after 2 pulses (111110).
                uint requiredDistance = 100000;
                uint newLFactorPulseTime = 0;
                uint oldLFactorPulseTime = 0;
                byte[] teltonikaPacket;

                #region Get the first lFactor pulse

                do
                {
                    teltonikaPacket = WaitForPulseCaptureWithTimeout(true, pulse_capture_timeout_milliseconds, ref timeout, token);
                    if (!timeout && !token.IsCancellationRequested)
                    {
                        PulseCaptureData pulseCapture = new PulseCaptureData();
                        lFactorPulseTotal += pulseCapture.GetPulseData(teltonikaPacket).lFactor1Count;
                        oldLFactorPulseTime = pulseCapture.GetPulseData(teltonikaPacket).lFactor1NewPulseTime;
                    }
                }
                while (lFactorPulseTotal < 1 && !timeout && !token.IsCancellationRequested);
                // Pulses seen while finding the reference are not counted towards the run's
                // distance.
                lFactorPulseTotal = 0;

                #endregion Get the first lFactor pulse

                if (!timeout && !token.IsCancellationRequested)
                {
                    while (lFactorDistance < requiredDistance)
                    {
                        PulseCaptureData pulseCapture = new PulseCaptureData();

                        #region Get the current w factor, lfactor and speed

                        do
                        {
                            teltonikaPacket = WaitForPulseCaptureWithTimeout(true, pulse_capture_timeout_milliseconds, ref timeout, token);
                            if (!timeout && !token.IsCancellationRequested)
                            {
                                currentLFactorPulseCount = pulseCapture.GetPulseData(teltonikaPacket).lFactor1Count;
                                newLFactorPulseTime = pulseCapture.GetPulseData(teltonikaPacket).lFactor1NewPulseTime;
                                uint tachoGeneratorPulseTime = (newLFactorPulseTime - oldLFactorPulseTime);
                                oldLFactorPulseTime = newLFactorPulseTime;
                                tachoGeneratorPulseTime *= 2;
                                tachoGeneratorPulseTime /= 3;
                                MyInterfaceComms.Wait(5);//Wait for the message to empty the buffer
                                //calculate speed
                                //speed = factor / time *3600 (seconds per hour) in km/h
                                //factor = [1/m ] tacho generator pulses
                                //time = [nS] time between 2 tacho pulses divided by 3
                                speed = currentLFactorPulseCount * myLFactor * 3600;
                                speed *= 10;	//results in Km/Hr
                                speed = speed / (tachoGeneratorPulseTime);
                                wFactorAverageSpeed = (ushort)speed;
                                // No split-packet retry is made here: an out-of-range speed
                                // rejects the reading straight away.
                                if (wFactorAverageSpeed < myLowerSpeedRange || wFactorAverageSpeed > myUpperSpeedRange)
                                {
                                    teltonikaPacket = WaitForPulseCaptureWithTimeout(true, pulse_capture_timeout_milliseconds, ref timeout, token);
                                    if (!timeout && !token.IsCancellationRequested)
                                    {
                                        // Both the W-pulse and L-pulse totals restart, so the run
                                        // must cover its full distance again at a good speed.
                                        lFactorPulseTotal = 0;
                                        currentWFactorCount = 0;
                                        oldLFactorPulseTime = pulseCapture.GetPulseData(teltonikaPacket).lFactor1NewPulseTime;
                                        if (wFactorAverageSpeed < myLowerSpeedRange)
                                        {
                                            //Too Slow - speed below lower range
                                            Trace.WriteLine("--->" + GetType().Name + ".CalculateFrenchWFactor() : RR SPEED BELOW LOWER LIMIT message.");
                                            EA.Publish(new RollingRoadSpeedMessage((ushort)(wFactorAverageSpeed / 10), false, true));

                                        }
                                        else
                                        {
                                            Trace.WriteLine("--->" + GetType().Name + ".CalculateFrenchWFactor() : RR SPEED ABOVE UPPER LIMIT message.");
                                            EA.Publish(new RollingRoadSpeedMessage((ushort)(wFactorAverageSpeed / 10), false, false));
                                        }
                                    }
                                    else
                                    {
                                        return 0;
                                    }
                                }
                                else
                                {
                                    //Displays Ok or Speed
                                    EA.Publish(new RollingRoadSpeedMessage((ushort)(wFactorAverageSpeed / 10), true));
                                }
                            }
                            else
                            {
                                return 0;
                            }
                        }
                        while (wFactorAverageSpeed == 0 || wFactorAverageSpeed < myLowerSpeedRange || wFactorAverageSpeed > myUpperSpeedRange && !timeout && !token.IsCancellationRequested);

                        #endregion Get the current w factor, lfactor and speed

                        //sum the lFactor
                        if (!timeout)
                        {
                            // Only the accepted in-range packet adds to the totals; packets
                            // rejected above never contribute pulses.
                            lFactorPulseTotal += pulseCapture.GetPulseData(teltonikaPacket).lFactor1Count;
                            currentWFactorCount += pulseCapture.GetPulseData(teltonikaPacket).wFactorCount;
                        }

                        if (!timeout && !token.IsCancellationRequested)
                        {
                            //distance covered = lFactor pulses * L factor
                            lFactorDistance = lFactorPulseTotal * myLFactor;
                            Trace.WriteLine(string.Format("[FRENCH_RR][ThreadID = {0}][Calculate W Factor()] Exit Function : Success", Thread.CurrentThread.ManagedThreadId));
                        }
                        else
                        {
                            //Timed out or User has cancelled
                            Trace.WriteLine("--->[STATE - TIMEOUT OR TASK CANCELLED]" + GetType().Name + ".CalculateFrenchWFactor().");
                            Trace.WriteLine("--->timeout=" + timeout);
                            Trace.WriteLine("--->token.IsCancellationRequested=" + token.IsCancellationRequested);
                            return 0;
                        }
                    }

                    //calculate W Factor
                    if (!timeout && !token.IsCancellationRequested)
                    {
                        // Example: 9000 W pulses over a distance of 111110 gives 9,000,000,000 /
                        // 111110 = 81000 after truncation.
                        speed = currentWFactorCount * 1000000UL;
                        speed /= lFactorDistance;
                        //Sum W Factor pulses
                        wFactor += (uint)speed;
                        // Raised for each run as it completes, so listeners can show each run
                        // before the average is returned.
                        OnWFactorCalculated(new PulseCountEventArgs((int)speed, true));
                    }
                    else
                    {
                        //Timed out or User has cancelled
                        Trace.WriteLine("--->[STATE - TIMEOUT OR TASK CANCELLED]" + GetType().Name + ".CalculateFrenchWFactor().");
                        Trace.WriteLine("--->timeout=" + timeout);
                        Trace.WriteLine("--->token.IsCancellationRequested=" + token.IsCancellationRequested);
                        return 0;
                    }
                }
                else
                {
                    return 0;
                }
            }

            //Return the average W Factor of the runs.
            return myNumberOfRuns > 0 ? (int)(wFactor / (ulong)myNumberOfRuns) : 0;
        }

        /// <summary>
        /// Used by the L-factor calculation: it enables roller factor 1 and L factor 1 and leaves
        /// the W-factor, roller-factor-2, L-factor-2 and f8400 channels disabled.
        /// </summary>
        public void StartSpeedPulseCapture()
        {
            PulseCaptureMessage PulseCaptureMessage = default(PulseCaptureMessage); //declare the capture message

            PulseCaptureMessage.interval = 0;        // Return T+C at 1 Hz

            //wFactor is used to capture the speed of the tacho. It should be clean up at the end
            PulseCaptureMessage.wFactorStart = PulseCaptureStartTypes.START_PULSE_CAPTURE_DISABLED;
            PulseCaptureMessage.wSource = PulseCapturePulseSource.PULSE_CAPTURE_PULSE_SOURCE_NONE;// Pulse capture and bit capture disabled
            PulseCaptureMessage.wFactorOnPulse = (int)PulseCaptureOnPulseTypes.PULSE_CAPTURE_ON_PULSE_ON_LEADING_EDGE;
            PulseCaptureMessage.wFactorNumber = 0;
            PulseCaptureMessage.wFactorDuration = 0;
            PulseCaptureMessage.wFactorBuzzer = (int)PulseCaptureWFactorBuzzerTypes.PULSE_CAPTURE_BUZZER_WFACTOR;
            PulseCaptureMessage.wFactorBuzzerDuration = 0;

            //Tacho factor.low speed
            PulseCaptureMessage.rollerFactor1Start = PulseCaptureStartTypes.START_PULSE_CAPTURE_AT_START;
            PulseCaptureMessage.rollerOnPulse = PulseCaptureOnPulseTypes.PULSE_CAPTURE_ON_PULSE_ON_INPUT;
            PulseCaptureMessage.rollerDebounce = PulseCaptureDebounce.PULSE_CAPTURE_DEBOUNCE_NONE;
            PulseCaptureMessage.rollerFactor1Number = 0;
            PulseCaptureMessage.rollerFactor1Duration = 0;

            //Tacho factor.high speed
            PulseCaptureMessage.rollerFactor2Start = PulseCaptureStartTypes.START_PULSE_CAPTURE_DISABLED;
            PulseCaptureMessage.rollerFactor2Number = 0;
            PulseCaptureMessage.rollerFactor2Duration = 0;

            PulseCaptureMessage.lFactor1Start = PulseCaptureStartTypes.START_PULSE_CAPTURE_AT_START;
            PulseCaptureMessage.lFactor1OnPulse = PulseCaptureOnPulseTypes.PULSE_CAPTURE_ON_PULSE_ON_TRAILING_EDGE;
            PulseCaptureMessage.lFactor1Number = 0;
            PulseCaptureMessage.lFactor1Duration = 0;
            PulseCaptureMessage.lFactor1Buzzer = (int)PulseCaptureLFactor1BuzzerTypes.PULSE_CAPTURE_BUZZER_LFACTOR;
            PulseCaptureMessage.lFactor1BuzzerDuration = 0;

            PulseCaptureMessage.lFactor2Start = PulseCaptureStartTypes.START_PULSE_CAPTURE_DISABLED;
            PulseCaptureMessage.lFactor2OnPulse = PulseCaptureOnPulseTypes.PULSE_CAPTURE_ON_PULSE_ON_LEADING_EDGE;
            PulseCaptureMessage.lFactor2Number = 0;
            PulseCaptureMessage.lFactor2Duration = 0;
            PulseCaptureMessage.lFactor2Buzzer = (int)PulseCaptureLFactor2BuzzerTypes.PULSE_CAPTURE_BUZZER_NONE;
            PulseCaptureMessage.lFactor2BuzzerDuration = 0;


            PulseCaptureMessage.f8400Start = PulseCaptureStartTypes.START_PULSE_CAPTURE_DISABLED;
            PulseCaptureMessage.f8400OnPulse = PulseCaptureOnPulseTypes.PULSE_CAPTURE_ON_PULSE_ON_LEADING_EDGE;
            PulseCaptureMessage.f8400Number = 0;
            PulseCaptureMessage.f8400Duration = 0;
            
            // The length 51 must match the serialized size of PulseCaptureMessage that the board
            // expects.
            MyInterfaceComms.SendMessage(MessageTypes.PULSE_CAPTURE_COMMAND_MSG, 51, PulseCaptureMessage);
            MyInterfaceComms.Wait(10);  // No ack expected.
        }

        /// <summary>
        /// Used by the W-factor calculation. Unlike StartSpeedPulseCapture, it enables W-factor
        /// capture from MyPulseCaptureSource and L factor 2, and disables roller factor 1.
        /// </summary>
        public void StartVehiclePulseCapture()
        {
            PulseCaptureMessage PulseCaptureMessage = default(PulseCaptureMessage); //declare the capture message

            PulseCaptureMessage.interval = 0;        // Return T+C at 1 Hz

            //wFactor is used to capture the speed count. It should be clean up at the end
            PulseCaptureMessage.wFactorStart = PulseCaptureStartTypes.START_PULSE_CAPTURE_AT_START;
            PulseCaptureMessage.wSource = MyPulseCaptureSource; // Vehicle Capture
            PulseCaptureMessage.wFactorOnPulse = (int)PulseCaptureOnPulseTypes.PULSE_CAPTURE_ON_PULSE_ON_LEADING_EDGE;
            PulseCaptureMessage.wFactorNumber = 0;
            PulseCaptureMessage.wFactorDuration = 0;
            PulseCaptureMessage.wFactorBuzzer = (int)PulseCaptureWFactorBuzzerTypes.PULSE_CAPTURE_BUZZER_WFACTOR;
            PulseCaptureMessage.wFactorBuzzerDuration = 0;

            PulseCaptureMessage.rollerFactor1Start = PulseCaptureStartTypes.START_PULSE_CAPTURE_DISABLED;
            PulseCaptureMessage.rollerOnPulse = PulseCaptureOnPulseTypes.PULSE_CAPTURE_ON_PULSE_ON_INPUT;
            PulseCaptureMessage.rollerDebounce = PulseCaptureDebounce.PULSE_CAPTURE_DEBOUNCE_NONE;
            PulseCaptureMessage.rollerFactor1Number = 0;
            PulseCaptureMessage.rollerFactor1Duration = 0;

            PulseCaptureMessage.rollerFactor2Start = PulseCaptureStartTypes.START_PULSE_CAPTURE_DISABLED;
            PulseCaptureMessage.rollerFactor2Number = 0;
            PulseCaptureMessage.rollerFactor2Duration = 0;

            PulseCaptureMessage.lFactor1Start = PulseCaptureStartTypes.START_PULSE_CAPTURE_AT_START;
            PulseCaptureMessage.lFactor1OnPulse = PulseCaptureOnPulseTypes.PULSE_CAPTURE_ON_PULSE_ON_TRAILING_EDGE;
            PulseCaptureMessage.lFactor1Number = 0;
            PulseCaptureMessage.lFactor1Duration = 0;
            PulseCaptureMessage.lFactor1Buzzer = (int)PulseCaptureLFactor1BuzzerTypes.PULSE_CAPTURE_BUZZER_LFACTOR;
            PulseCaptureMessage.lFactor1BuzzerDuration = 0;

            PulseCaptureMessage.lFactor2Start = PulseCaptureStartTypes.START_PULSE_CAPTURE_AT_START;
            PulseCaptureMessage.lFactor2OnPulse = PulseCaptureOnPulseTypes.PULSE_CAPTURE_ON_PULSE_ON_LEADING_EDGE;
            PulseCaptureMessage.lFactor2Number = 0;
            PulseCaptureMessage.lFactor2Duration = 0;
            PulseCaptureMessage.lFactor2Buzzer = (int)PulseCaptureLFactor2BuzzerTypes.PULSE_CAPTURE_BUZZER_NONE;
            PulseCaptureMessage.lFactor2BuzzerDuration = 0;


            PulseCaptureMessage.f8400Start = PulseCaptureStartTypes.START_PULSE_CAPTURE_DISABLED;
            PulseCaptureMessage.f8400OnPulse = PulseCaptureOnPulseTypes.PULSE_CAPTURE_ON_PULSE_ON_LEADING_EDGE;
            PulseCaptureMessage.f8400Number = 0;
            PulseCaptureMessage.f8400Duration = 0;

            // Sent with the same command type and length as StartSpeedPulseCapture, so only the
            // field values tell the two capture modes apart.
            MyInterfaceComms.SendMessage(MessageTypes.PULSE_CAPTURE_COMMAND_MSG, 51, PulseCaptureMessage);
            MyInterfaceComms.Wait(10);  // No ack expected.
        }

        /// <summary>
        /// Adds no disposal of its own; both overrides just pass through to the base class.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }
        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }
        #endregion Public Methods
    }
}
