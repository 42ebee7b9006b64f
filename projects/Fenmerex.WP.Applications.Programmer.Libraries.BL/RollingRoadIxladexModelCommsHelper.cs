/*
 * Drives a rolling-road rig through the interface board: it configures pulse capture, reads the
 * capture packets that come back, and turns roller and wheel pulse counts into speed, W and L
 * factors and distance, passing each result to EA.Publish. Two long-running loops do the work:
 * CalculateRollingRoadFactors, started by StartRollingRoadCalculations, and RunVerificationTest,
 * started by StartVerificationTest. Each runs as a ThreadManager background thread, and its
 * CancellationTokenSource is kept in the single tokenSource field that both End methods cancel.
 * Every measured value passes through one correction ratio built from globalFactor, linearFactor
 * and IxladexSpecificFactor. The verification loop is steered by UI calls that add events to a
 * queue, which the loop turns into state changes through the transitions table.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using static Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureSetup;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.ThreadManager;
using Fenmerex.WP.Common.XCut.ThreadingExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using System.Diagnostics;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    /// <summary>
    /// Works the rolling road for Ixladex units. It drives the interface board's pulse capture,
    /// turns roller and wheel pulse counts into speed, W and L factors and verification distances,
    /// and publishes the results on the event aggregator. Calculation and verification each run on
    /// a ThreadManager background thread and share the one tokenSource field, so only one of them
    /// can be cancelled at a time.
    /// </summary>
    public class RollingRoadIxladexModelCommsHelper : ModelCommsHelperBase, IRollingRoadIxladexModelCommsHelper
    {
        //Class structures to aid with creation of Dictionary for Behaviour based programming/decision making
        private class StateEventCombo
        {
            private readonly VerificationTestStates vtState;
            private readonly VerificationTestEvents vtEvent;

            public StateEventCombo(VerificationTestStates testState, VerificationTestEvents testEvent)
            {
                vtState = testState;
                vtEvent = testEvent;
            }

            /// <summary>
            /// Two combos are equal only when both the state and the event match, which is what
            /// lets a freshly built combo find its entry in the transitions dictionary.
            /// </summary>
            public override bool Equals(object obj)
            {
                StateEventCombo combo = obj as StateEventCombo;
                return (combo != null) && (vtState == combo.vtState) && (vtEvent == combo.vtEvent);
            }

            /// <summary>
            /// XOR of the two enum hashes: small enum values collide (state 1 with event 0 and
            /// state 0 with event 1 give the same hash), but Equals still separates them, so
            /// collisions only cost lookup speed.
            /// </summary>
            public override int GetHashCode()
            {
                return vtState.GetHashCode() ^ vtEvent.GetHashCode();
            }
        }

        /// <summary>
        /// Events fed to the verification state machine; the UI adds the Pressed and SpeedTooLow
        /// events through the Create*Transition methods, while RunVerificationTest adds the Started
        /// and AutomaticTestComplete events itself.
        /// </summary>
        private enum VerificationTestEvents
        {
            ManualTestStarted,
            ManualTestComplete,
            AutomaticTestComplete,
            AutomaticTestStarted,
            TestManualPressed,
            TestAutoPressed,
            IntermediateMeasurementPressed,
            SpeedTooLow
        }

        /// <summary>
        /// Public because the current state is sent out in
        /// RollingRoadIxladexVerificationStateMessage after every packet.
        /// </summary>
        public enum VerificationTestStates
        {
            NoTestRunning,
            ManualTestStarting,
            ManualTestRunning,
            ManualTestPaused,
            AutomaticTestStarting,
            AutomaticTestRunning,
            AutomaticTestPaused
        }

        /// <summary>
        /// Default duration (ms) for in-between commands
        /// </summary>
        const int DEFAULT_DURATION = 20;

        /// <summary>
        /// Number of "v-pulses" from the wheel sensor that should be recorded before the 
        /// module publishes a CalculatedValuesMessage
        /// </summary>
        const uint WHEEL_PULSES_PER_UPDATE = 20;

        /// <summary>
        /// Thread name for the CalculateRollingRoadFactors thread
        /// </summary>
        const string ROLLING_ROAD_CALCULATE_THREAD_NAME = "IxladexRollingRoadCalculateThread";

        /// <summary>
        /// Thread name for the RunVerificationTest thread
        /// </summary>
        const string ROLLING_ROAD_VERIFICATION_THREAD_NAME = "IxladexRollingRoadVerificationThread";

        /// <summary>
        /// Default Periega roller K-Factor for Ixladex units
        /// </summary>
        const uint ROLLER_PULSES_FOR_ONE_HUNDRED_METERS = 10000;

        /// <summary>
        /// Count of roller pulses for 1500 m at the same 100 pulses per metre rate as the 100 m
        /// constant.
        /// </summary>
        const uint ROLLER_PULSES_FOR_ONE_THOUSAND_FIVE_HUNDRED_METERS = 150000;

        /// <summary>
        /// Divisor that turns rollerK into pulses per metre in the verification distance sums: with
        /// rollerK 100000 the divisor is 100.
        /// </summary>
        const uint METERS_PER_KILOMETER = 1000;

        /// <summary>
        /// Timeout handed to WaitForPulseCaptureWithTimeout by both loops; a timeout ends the loop
        /// it happens in.
        /// </summary>
        const int PULSE_TIMEOUT = 3000;

        /// <summary>
        /// Number of "K-pulses" from the rollers per console update. Set equal to
        /// the number of pulses the rollers generate in one second at 10kph.
        /// </summary>
        const ushort ROLLER_PULSES_PER_CONSOLE_UPDATE = 512;

        /// <summary>
        /// Command bytes to request front or rear axle data
        /// </summary>
        readonly byte[] REQUEST_FRONT_AXLE_DATA = new byte[6] { 0x37, 0x4E, 0x00, 0x01, 0x00, 0x86 };
        readonly byte[] REQUEST_REAR_AXLE_DATA = new byte[6] { 0x37, 0x4E, 0x00, 0x01, 0x01, 0x87 };

        /// <summary>
        /// Command bytes to toggle axle-brake
        /// </summary>
        readonly byte[] BRAKE_OFF_MSG = new byte[6] { 0x30, 0x47, 0x00, 0x01, 0x00, 0x78 };
        readonly byte[] BRAKE_ON_MSG = new byte[6] { 0x30, 0x47, 0x00, 0x01, 0x01, 0x79 };

        /// <summary>
        /// Command bytes to determine whether the console is connected via the Bluetooth dongle or USB cable
        /// </summary>
        readonly byte[] REQUEST_WIRELESS_DONGLE_STATUS = new byte[] { 0x01 };



        /// <summary>
        /// The FactoryCommsLibraryService container and payload data for
        /// the RollingRoadDetails
        /// </summary>
        internal ISettingsDataProvider _settingsDataProvider;
        /// <summary>
        /// Read once from the settings provider in the constructor; rollerK, globalFactor,
        /// linearFactor and the correction-enabled flag all come from this object.
        /// </summary>
        internal IRollingRoadDetails _rollingRoadDetails;

        /// <summary>
        /// Shared with GetExistingLFactorFromTachograph; GetLocalTimeOffsetFromTachograph builds
        /// its own local instance instead.
        /// </summary>
        FormatDisplayAnnex1bParameters annex1bParams;

        /// <summary>
        /// Set at the start of each calculation run by DeterimineTachoConnectionMethod; when true,
        /// the wireless calculator shortens each step period by DONGLE_UPDATE_PERIOD.
        /// </summary>
        bool wirelessDonglePresent = false;

        /// <summary>
        /// Fixed in the constructor, so a later change to the correction-enabled setting changes
        /// IxladexUseDefaultSpecificFactor but not this value.
        /// </summary>
        readonly uint globalFactor;
        /// <summary>
        /// Multiplied by 1000 in the correction ratio: a linear factor of 1.02 adds 1020 to the
        /// numerator before the 10000 roller count is taken away.
        /// </summary>
        readonly double linearFactor;

        /// <summary>
        /// Not read anywhere in this class; it is only stored for callers.
        /// </summary>
        public bool FreezeDisplayedDistanceMeasurement { get; set; } = false;
        public ushort IxladexSpecificFactor { get; set; }
        public ushort IxladexSingleAxleSpecificFactor { get; set; }
        public ushort IxladexDualAxleSpecificFactor { get; set; }
        /// <summary>
        /// Reads the live flag on _rollingRoadDetails on every call, while globalFactor only took
        /// its value once, in the constructor.
        /// </summary>
        public bool IxladexUseDefaultSpecificFactor
        {
            get
            {
                return !(_rollingRoadDetails.CurrentRollingRoadIxladexCorrectionFactorEnabled);
            }
        }

        /// <summary>
        /// Exposes the 20-pulse L factor window size so callers can scale their own progress
        /// display.
        /// </summary>
        public uint WheelPulsesPerTest
        {
            get
            {
                return WHEEL_PULSES_PER_UPDATE;
            }
        }

        /// <summary>
        /// Transmission delay fed to CalculateCorrectionForWirelessTransmission for every packet
        /// that has roller pulses.
        /// </summary>
        const decimal WIRELESS_CONSOLE_TRANSMISSION_TIME = 0.042m;
        /// <summary>
        /// Subtracted from each step period when a dongle was detected: a step period of 0.5
        /// becomes 0.435.
        /// </summary>
        const decimal DONGLE_UPDATE_PERIOD = 0.065m;

        /// <summary>
        /// Restarted whenever a packet carries L1 pulses; less than 5000 ms elapsed is published as
        /// an L1 pulse stream being present. Both watches are started at the top of
        /// CalculateRollingRoadFactors and reset at its end.
        /// </summary>
        Stopwatch stwL1 = new Stopwatch();

        Stopwatch stwL2 = new Stopwatch();

        /// <summary>
        /// Set by SwitchTesterPresentToInterfaceBoard and cleared by
        /// ReturnTesterPresentToPCSoftware; read only through UsingInterfaceBoardTP.
        /// </summary>
        bool usingInterfaceBoardTP = false;

        public bool UsingInterfaceBoardTP
        {
            get
            {
                return usingInterfaceBoardTP;
            }
        }

        /// <summary>
        /// CleanUpCalculationThreads hands an exception to ThreadManager only when this holds both
        /// a token and an exception.
        /// </summary>
        Tuple<CancellationToken, Exception> cleanUpInfo = null;

        /// <summary>
        /// Holds whichever background thread was started last; starting verification after
        /// calculation overwrites the calculation thread's source, so the End methods can only
        /// cancel the newer one.
        /// </summary>
        CancellationTokenSource tokenSource;
        /// <summary>
        /// Created fresh by RunVerificationTest when it starts; before that it is null, and the
        /// Create*Transition methods throw NullReferenceException when they call Enqueue on it.
        /// </summary>
        private ConcurrentQueue<VerificationTestEvents> queue;

        /// <summary>
        /// Lookup table for the verification state machine: a state and event pair that has no
        /// entry here is dropped by RunVerificationTest and the state stays as it was. SpeedTooLow
        /// returns every state to NoTestRunning, a manual press during an automatic test keeps the
        /// automatic state, and an automatic press always restarts the automatic test.
        /// </summary>
        private Dictionary<StateEventCombo, VerificationTestStates> transitions = new Dictionary<StateEventCombo, VerificationTestStates>
        {
            { new StateEventCombo (VerificationTestStates.NoTestRunning, VerificationTestEvents.TestManualPressed), VerificationTestStates.ManualTestStarting },
            { new StateEventCombo (VerificationTestStates.NoTestRunning, VerificationTestEvents.TestAutoPressed), VerificationTestStates.AutomaticTestStarting },

            { new StateEventCombo (VerificationTestStates.ManualTestStarting, VerificationTestEvents.ManualTestStarted), VerificationTestStates.ManualTestRunning },

            { new StateEventCombo (VerificationTestStates.ManualTestRunning, VerificationTestEvents.ManualTestComplete), VerificationTestStates.NoTestRunning },
            { new StateEventCombo (VerificationTestStates.ManualTestRunning, VerificationTestEvents.TestManualPressed), VerificationTestStates.ManualTestStarting },
            { new StateEventCombo (VerificationTestStates.ManualTestRunning, VerificationTestEvents.IntermediateMeasurementPressed), VerificationTestStates.ManualTestPaused },
            { new StateEventCombo (VerificationTestStates.ManualTestRunning, VerificationTestEvents.TestAutoPressed), VerificationTestStates.AutomaticTestStarting },

            { new StateEventCombo (VerificationTestStates.ManualTestPaused, VerificationTestEvents.TestManualPressed), VerificationTestStates.ManualTestStarting },
            { new StateEventCombo (VerificationTestStates.ManualTestPaused, VerificationTestEvents.IntermediateMeasurementPressed), VerificationTestStates.ManualTestRunning },
            { new StateEventCombo (VerificationTestStates.ManualTestPaused, VerificationTestEvents.TestAutoPressed), VerificationTestStates.AutomaticTestStarting },

            { new StateEventCombo (VerificationTestStates.AutomaticTestStarting, VerificationTestEvents.AutomaticTestStarted), VerificationTestStates.AutomaticTestRunning },

            { new StateEventCombo (VerificationTestStates.AutomaticTestRunning, VerificationTestEvents.AutomaticTestComplete), VerificationTestStates.NoTestRunning },
            { new StateEventCombo (VerificationTestStates.AutomaticTestRunning, VerificationTestEvents.IntermediateMeasurementPressed), VerificationTestStates.AutomaticTestPaused },
            { new StateEventCombo (VerificationTestStates.AutomaticTestRunning, VerificationTestEvents.TestManualPressed), VerificationTestStates.AutomaticTestRunning },
            { new StateEventCombo (VerificationTestStates.AutomaticTestRunning, VerificationTestEvents.TestAutoPressed), VerificationTestStates.AutomaticTestStarting },

            { new StateEventCombo (VerificationTestStates.AutomaticTestPaused, VerificationTestEvents.IntermediateMeasurementPressed), VerificationTestStates.AutomaticTestRunning },
            { new StateEventCombo (VerificationTestStates.AutomaticTestPaused, VerificationTestEvents.TestManualPressed), VerificationTestStates.AutomaticTestPaused },
            { new StateEventCombo (VerificationTestStates.AutomaticTestPaused, VerificationTestEvents.TestAutoPressed), VerificationTestStates.AutomaticTestStarting },

            { new StateEventCombo (VerificationTestStates.NoTestRunning, VerificationTestEvents.SpeedTooLow), VerificationTestStates.NoTestRunning },
            { new StateEventCombo (VerificationTestStates.ManualTestStarting, VerificationTestEvents.SpeedTooLow), VerificationTestStates.NoTestRunning },
            { new StateEventCombo (VerificationTestStates.ManualTestRunning, VerificationTestEvents.SpeedTooLow), VerificationTestStates.NoTestRunning },
            { new StateEventCombo (VerificationTestStates.ManualTestPaused, VerificationTestEvents.SpeedTooLow), VerificationTestStates.NoTestRunning },
            { new StateEventCombo (VerificationTestStates.AutomaticTestStarting, VerificationTestEvents.SpeedTooLow), VerificationTestStates.NoTestRunning },
            { new StateEventCombo (VerificationTestStates.AutomaticTestRunning, VerificationTestEvents.SpeedTooLow), VerificationTestStates.NoTestRunning },
            { new StateEventCombo (VerificationTestStates.AutomaticTestPaused, VerificationTestEvents.SpeedTooLow), VerificationTestStates.NoTestRunning }
        };

        /// <summary>
        /// Fails early when no settings provider is given, because every factor and threshold the
        /// loops use is read from it.
        /// </summary>
        public RollingRoadIxladexModelCommsHelper(
            IKLineMessageRoutines klineMessageRoutines,
            ITachoDataProvider tachoDataProvider,
            IKLineFingerprint fingerprint,
            ISettingsDataProvider settingsDataProvider)
            : base(klineMessageRoutines, tachoDataProvider, fingerprint)
        {
            // The ArgumentNullException is wrapped as the inner exception of a SyleliaException
            // with error code Error.
            if (settingsDataProvider == null)
            {
                throw new SyleliaException("ISettingsDataProvider is null", new ArgumentNullException(), EnumErrorCode.Error, new SyleliaAppExtendedExceptionInfo());
            }
            _settingsDataProvider = settingsDataProvider;
            // The correction-enabled flag read next comes from this details object, so it must be
            // assigned before the branch below.
            _rollingRoadDetails = _settingsDataProvider.CurrentRollingRoadDetails;
            annex1bParams = new FormatDisplayAnnex1bParameters();


            // With correction disabled, the global factor is the 100 m roller count. The
            // correction ratio then reduces to linearFactor × 1000 / IxladexSpecificFactor.
            if (IxladexUseDefaultSpecificFactor)
            {
                Trace.WriteLine("Ixladex correction disabled - setting GlobalFactor = 10000");
                globalFactor = ROLLER_PULSES_FOR_ONE_HUNDRED_METERS; //retrieve from properties & settings for "new" / perodical automation
            }
            else
            {
                // With correction enabled, the stored global factor is cast to uint; for example,
                // 10050 adds 50 to the numerator of every correction ratio.
                globalFactor = (uint)_rollingRoadDetails.CurrentRollingRoadGlobalFactor;
            }

            // Stored once; later edits to the settings do not reach the correction methods until a
            // new helper is built.
            linearFactor = _rollingRoadDetails.CurrentRollingRoadLinearFactor;
            
        }

        /// <summary>
        /// Returns null when K-line comms fail to start; otherwise reads the L factor through
        /// annex1bParams, casts it to ushort and stops the comms session.
        /// </summary>
        public ushort? GetExistingLFactorFromTachograph()
        {
            ushort? lFactor = null;
            // Opens the K-line session whose status gates everything below; comms are stopped only
            // on the success path.
            responseMesssage response = myKlineMessageRoutines.StartKlineComms(myInterfaceComms, 6000);

            //Change for JB09 support. Fetching the label parameters requires a Kline programming session

            if (_settingsDataProvider.CurrentTacograph.TachoId == EnumSupportedTachographModel.JB09 && response.status)
            {
                // For the one tachograph model matched on TachoId just above, a programming
                // session is opened before the label parameters are read, and only if comms
                // started.
                this.StartKlineProgrammingSession();
            }

            // The programming session is opened before this read, so the read happens inside that
            // session for the matched model.
            if (response.status)
            {
                // The formatted value is cast straight to ushort, so the caller receives a 16-bit
                // L factor.
                lFactor = (ushort)annex1bParams.FormatLFactor(myInterfaceComms, _settingsDataProvider.CurrentTacograph.TachoNameId);
                response = myKlineMessageRoutines.StopKlineComms(myInterfaceComms);
            }
            return lFactor;
        }

        /// <summary>
        /// Turns an error response into an exception through CheckForException, then pauses
        /// DEFAULT_DURATION (20) before the next command is sent.
        /// </summary>
        private void CheckResponse(responseMesssage response)
        {
            myKlineMessageRoutines.CheckForException(response);
            myInterfaceComms.Wait(DEFAULT_DURATION);
        }

        /// <summary>
        /// Hands the tester present duty from this software to the interface board: the software
        /// timer stops first, then the board is told which mode to use.
        /// </summary>
        public void SwitchTesterPresentToInterfaceBoard()
        {
            // The software tester present stops first so the PC and the board do not both send it
            // once the board takes over.
            myKlineMessageRoutines.StopTesterPresent();

            // A HEX660STEP also needs its Tester Present Tick to be disabled here, which is not required for the other radio tachos
            if (_settingsDataProvider.CurrentTachographIsRadioStyle)
            {
                // Only radio-style tachographs get a Test_Cmd here, and the digital flag picks
                // which one-byte payload is sent; other tachographs only have the software timer
                // stopped.
                if (_settingsDataProvider.CurrentTachographIsDigital)
                {
                    myInterfaceComms.SendMessage(Common.Services.Libraries.IFBoardComms.MessageTypes.Test_Cmd, 1, new byte[] { 0x01 });
                }
                else
                {
                    // Radio v1000s (Analogue, Old and New), HEX660STEPs
                    myInterfaceComms.SendMessage(Common.Services.Libraries.IFBoardComms.MessageTypes.Test_Cmd, 1, new byte[] { 0x02 });
                }
                
            }
            // Gives the board 50 before the flag is set and the caller moves on.
            myInterfaceComms.Wait(50);
            // Set even when no Test_Cmd was sent, because the software timer has already been
            // stopped above.
            usingInterfaceBoardTP = true;
        }

        /// <summary>
        /// Undoes SwitchTesterPresentToInterfaceBoard: it always sends the 0x00 Test_Cmd and clears
        /// the flag, and restarts the software tester present only when asked to.
        /// </summary>
        public void ReturnTesterPresentToPCSoftware(bool restartSoftwareTP)
        {
            // Sent whatever the tachograph type is, unlike the switch method, which sends only for
            // radio styles.
            myInterfaceComms.SendMessage(Common.Services.Libraries.IFBoardComms.MessageTypes.Test_Cmd, 1, new byte[] { 0x00 });
            myInterfaceComms.Wait(50);
            usingInterfaceBoardTP = false;
            // For tachographs that are not radio style, nothing is restarted here even when
            // restartSoftwareTP is true.
            if (restartSoftwareTP)
            {
                // A HEX660STEP also needs its Tester Present Tick to be re-enabled here, which is not required for the other radio tachos
                if (_settingsDataProvider.CurrentTachographIsRadioStyle)
                {
                    // The digital flag picks the Test value passed to StartTesterPresent, matching
                    // the payload choice made when the duty was handed to the board.
                    if (_settingsDataProvider.CurrentTachographIsDigital)
                    {
                        myKlineMessageRoutines.StartTesterPresent(MyInterfaceComms, KLineMessageRoutines.Test.IBTestingDigitalTacho);
                    }
                    else
                    {
                        // Radio v1000s (Analogue, Old and New), HEX660STEPs
                        myKlineMessageRoutines.StartTesterPresent(MyInterfaceComms, KLineMessageRoutines.Test.IBTestingNonDigitalTacho);
                    }
                }
            }
        }

        /// <summary>
        /// Does not start or stop K-line comms itself, so a session must already be open when this
        /// is called.
        /// </summary>
        public string GetLocalTimeOffsetFromTachograph()
        {
            // This local instance hides the annex1bParams field within this method.
            FormatDisplayAnnex1bParameters annex1bParams = new FormatDisplayAnnex1bParameters();
            return annex1bParams.FormatTimeOffset(myInterfaceComms, _settingsDataProvider.CurrentTacograph.TachoNameId);
        }

        /// <summary>
        /// This method is used to interrupt communications between interface board and console 
        /// and force a reset of the K line - to be used if signal lost from vehicle during calibration
        /// (unfortunately the Interface board has no way of identifying when the signal is lost - 
        /// some tachographs retain supply from the console battery)
        /// </summary>
        public bool ForceKlineReset()
        {
            // Returns false without sending anything when there is no interface comms object.
            if (myInterfaceComms == null) return false; //serial port not opened yet (e.g. during testing)
            // Cleared before sending so that an earlier Ok_Resp still stored cannot be taken as
            // the reply to this reset.
            myInterfaceComms.ReceivedMessageType = Common.Services.Libraries.IFBoardComms.MessageTypes.None;
            myInterfaceComms.SendMessage(Common.Services.Libraries.IFBoardComms.MessageTypes.ForceReset_Cmd, 1, (System.Byte)1);
            // Waits 600 for the board's Ok_Resp; the result is read from TimeoutState on the next
            // line rather than from the return value.
            myInterfaceComms.WaitForResponse(Common.Services.Libraries.IFBoardComms.MessageTypes.Ok_Resp, 600, null, false);
            // True means an Ok_Resp arrived before the wait timed out.
            return (!myInterfaceComms.TimeoutState);
        }

        #region Thread and pulse capture setup

        /// <summary>
        /// Passed to ThreadManager as the clean-up action for both the calculation and the
        /// verification thread, so it has to suit whichever loop ended.
        /// </summary>
        private void CleanUpCalculationThreads()
        {
            // Stops the pulse capture and interface board work for either loop before any
            // exception is passed on.
            CleanUpPulseCaptureAndIB();

            // Forwards the stored exception only when cleanUpInfo and both of its items are set.
            if ((!(cleanUpInfo == null)) && (!(cleanUpInfo.Item1 == null)) && (!(cleanUpInfo.Item2 == null)))
            {
                ThreadManager.Instance.InvokeThreadException(CancellationTokenFactory.Instance.GetTokenSource(cleanUpInfo.Item1), this, cleanUpInfo.Item2);
            }
        }

        /// <summary>
        /// Returns right after queuing the thread; the work runs in
        /// StartPulseCaptureAndCalculateRollingRoadFactors until EndRollingRoadCalculations cancels
        /// it or a packet times out.
        /// </summary>
        public void StartRollingRoadCalculations()
        {
            Trace.WriteLine(GetType().Name + " StartRollingRoadCalculations");
            // Replaces any source stored earlier, including one from a verification test still
            // running.
            tokenSource = ThreadManager.Instance.AddBackgroundThread(StartPulseCaptureAndCalculateRollingRoadFactors, CleanUpCalculationThreads, null, ROLLING_ROAD_CALCULATE_THREAD_NAME);
        }

        /// <summary>
        /// Cancels whatever source tokenSource now holds, which may be a verification thread if
        /// that was started later; calling it twice or before any start does nothing.
        /// </summary>
        public void EndRollingRoadCalculations()
        {
            Trace.WriteLine(GetType().Name + " EndRollingRoadCalculations");
            try
            {
                // Null until one of the Start methods has run.
                if (tokenSource != null)
                {
                    // Skips Cancel once a cancel has already been requested, so repeated calls are
                    // harmless.
                    if (tokenSource.IsCancellationRequested != true)
                    {
                        tokenSource.Cancel();
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Runs StartPulseCaptureAndVerificationTest on a background thread, with the same clean-up
        /// action as the calculation thread.
        /// </summary>
        public void StartVerificationTest()
        {
            Trace.WriteLine(GetType().Name + " StartVerificationTest");
            // Overwrites tokenSource, so EndRollingRoadCalculations would now cancel this
            // verification thread.
            tokenSource = ThreadManager.Instance.AddBackgroundThread(StartPulseCaptureAndVerificationTest, CleanUpCalculationThreads, null, ROLLING_ROAD_VERIFICATION_THREAD_NAME);
        }

        /// <summary>
        /// Stops the software tester present, waits 5000, then opens a new K-line session; the
        /// status of that start is not checked.
        /// </summary>
        public void StartNewDigitalComms()
        {
            myKlineMessageRoutines.StopTesterPresent();
            // The 5000 pause sits between stopping tester present and starting the new session.
            myInterfaceComms.Wait(5000);
            myKlineMessageRoutines.StartKlineComms(myInterfaceComms, 6000);
        }

        /// <summary>
        /// Same body as EndRollingRoadCalculations: it cancels the most recently stored source,
        /// whichever loop that belongs to.
        /// </summary>
        public void EndVerificationCalculations()
        {
            Trace.WriteLine(GetType().Name + " EndVerificationCalculations");
            try
            {
                if (tokenSource != null)
                {
                    if (tokenSource.IsCancellationRequested != true)
                    {
                        tokenSource.Cancel();
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Order matters here: the dongle check runs before pulse capture starts, capture is then
        /// configured, and only then does the calculation loop read packets.
        /// </summary>
        private void StartPulseCaptureAndCalculateRollingRoadFactors(CancellationToken token, Action cleanUpWorkAndThread, ThreadStates theState)
        {
            //determine here which interface will be used as the subsequent retreival of console version
            //will differ in the way the request message is set out
            wirelessDonglePresent = DeterimineTachoConnectionMethod();

            // Sets up all four wheel and roller sources at interval 1000, which the calculation
            // loop needs because it waits for W, L1 and L2 pulses.
            StartRollingRoadPulseCapture();

            // Blocks this background thread until a packet timeout or cancellation.
            CalculateRollingRoadFactors(token);
        }

        /// <summary>
        /// Returns true only when the board replies and bit 0 of the first reply byte is set; no
        /// reply or an empty reply both count as no dongle.
        /// </summary>
        private bool DeterimineTachoConnectionMethod()
        {
            bool dongleDetected = false;
            // The single 0x01 byte is the query payload from REQUEST_WIRELESS_DONGLE_STATUS.
            myInterfaceComms.SendMessage(Common.Services.Libraries.IFBoardComms.MessageTypes.QueryDongle_Cmd, REQUEST_WIRELESS_DONGLE_STATUS.Length, REQUEST_WIRELESS_DONGLE_STATUS);
            // Resets the received type so the wait below matches a fresh QueryDongle_Cmd reply.
            myInterfaceComms.ReceivedMessageType = Common.Services.Libraries.IFBoardComms.MessageTypes.None;
            // The data is read only when WaitForResponse returns false;
            // RequestChangeOfMeasuredAxle uses the same sense when it returns !WaitForResponse.
            if (!myInterfaceComms.WaitForResponse(Common.Services.Libraries.IFBoardComms.MessageTypes.QueryDongle_Cmd, 1000))
            {
                // Guards the index below against an empty reply.
                if (myInterfaceComms.ReceivedData.Length >= 1)
                {
                    // Only bit 0 is tested: a first byte of 0x03 gives true and 0x02 gives false.
                    dongleDetected = Convert.ToBoolean(myInterfaceComms.ReceivedData[0] & 0x01);
                }
            }

            // The result is kept in wirelessDonglePresent, which the calculation loop checks on
            // every packet that has roller pulses.
            return dongleDetected;
        }

        /// <summary>
        /// Works out the wheel pulse target for the automatic test, starts verification capture,
        /// then runs the state-machine loop until timeout or cancel.
        /// </summary>
        private void StartPulseCaptureAndVerificationTest(CancellationToken token, Action cleanUpWorkAndThread, ThreadStates theState)
        {
            int pulsesForSpeedTest;
            // Only radio-style tachographs replace the starting value of 1 with the W factor read
            // from the tachograph.
            int wFactor = 1; //should never be sent to 1, the field can't be empty or NULL due to business rules

            //Change for a digital tacho requires a Kline programming session to be open
            if (_settingsDataProvider.CurrentTachographIsRadioStyle)
            {
                // The W factor is read before pulse capture is set up, while the tachograph
                // connection is still free for the read.
                wFactor = GetExistingWFactorFromTachograph(_settingsDataProvider.CurrentTacograph);
            }

            // The target is 1.5 times the W factor, rounded up: 8000 gives 12000 pulses, and the
            // default 1 gives 2.
            pulsesForSpeedTest = (int)Math.Ceiling(wFactor * 1.5m);

            // Uses interval 500 and turns off the lFactor2 source, unlike the calculation setup.
            StartVerificationTestPulseCapture();

            RunVerificationTest(token, pulsesForSpeedTest);
        }

        /// <summary>
        /// Each Create*Transition method only enqueues an event; RunVerificationTest takes at most
        /// one event per packet, so presses are applied in order, one packet apart.
        /// </summary>
        public void CreateTestManualTransition()
        {
            queue.Enqueue(VerificationTestEvents.TestManualPressed);
        }

        public void CreateTestAutoTransition()
        {
            queue.Enqueue(VerificationTestEvents.TestAutoPressed);
        }

        public void CreateIntermediateMeasurementTransition()
        {
            queue.Enqueue(VerificationTestEvents.IntermediateMeasurementPressed);
        }

        /// <summary>
        /// SpeedTooLow has an entry for every state, and each one leads to NoTestRunning, so it
        /// always ends a test.
        /// </summary>
        public void CreateSpeedTooLowTransition()
        {
            queue.Enqueue(VerificationTestEvents.SpeedTooLow);
        }

        /// <summary>
        /// Assumes the rollers are turning and returns false only when a packet arrives whose
        /// roller1 count is zero; a timeout leaves the answer true.
        /// </summary>
        public bool FastCheckForRollersTurning(bool testInProgress)
        {
            // A timeout, or any packet with roller pulses, keeps this value true.
            bool rollerDetected = true; //assume detected
            byte[] data;
            bool timeoutState = false;
            CancellationTokenSource cancelToken = new CancellationTokenSource();
            Common.Services.Libraries.PulseCapture.PulseCaptureData pulsedata = new Common.Services.Libraries.PulseCapture.PulseCaptureData();
            
            // During a test the capture already running is reused, so no new capture setup is sent
            // that could disturb it.
            if (testInProgress)
            data = WaitForPulseCaptureWithTimeout(false, 1000, ref timeoutState, cancelToken.Token);
            else
            {
                // Outside a test a short roller-only capture is sent first, so that a packet will
                // arrive to check.
                ShortRollerPulseCapture();
                data = WaitForPulseCaptureWithTimeout(true, 1000, ref timeoutState, cancelToken.Token);
            }
            // On timeout the data is not parsed, so the true default is returned.
            if (!timeoutState)
            {
                // The packet is parsed again here; only roller1 pulses are counted, and roller2
                // and the wheel sources are ignored.
                if (pulsedata.GetPulseData(data).rollerFactor1Count == 0) 
                {
                    rollerDetected = false;
                }
            }
            return rollerDetected;
        }

        /// <summary>
        /// Turns one packet into a corrected speed: roller pulses times 1,000,000 times 3600 times
        /// 10, divided by the scaled update time times rollerK, rounded, then passed through
        /// GetCorrectedSpeed.
        /// </summary>
        private ushort GetSpeedFromPulseData(Common.Services.Libraries.PulseCapture.PulseCaptureData rxData, byte[] data, uint rollerK)
        {
            Decimal speed;
            // The packet is parsed twice, once for the pulse count and once for the update time.
            uint rollerPulsesInPacket = rxData.GetPulseData(data).rollerFactor1Count;
            uint updatetime = rxData.GetPulseData(data).updateTime;

            // Scales the board's time by two thirds, the same scaling applied to every pulse time
            // in this class; the integer division drops any remainder.
            updatetime *= 2;
            updatetime /= 3;

            // Pauses 5 on the interface comms before the arithmetic; this sits on the path of
            // every packet in both loops.
            MyInterfaceComms.Wait(5);

            // The product is formed in ulong and then held in decimal, so the divisions below keep
            // their fractions until the rounding step.
            speed = rollerPulsesInPacket * 1000000UL * 3600UL;

            speed *= 10;

            // With 512 pulses, an update time of 1,500,000 (1,000,000 after scaling) and rollerK
            // 100000, speed is 512 × 3.6e10 / 1e11 = 184.32. A zero update time or a zero rollerK
            // throws DivideByZeroException.
            speed /= (decimal)updatetime * rollerK;

            // Midpoints round away from zero, so 184.5 becomes 185 rather than 184.
            speed = Math.Round(speed, 0, MidpointRounding.AwayFromZero);

            // The decimal-to-ushort cast throws OverflowException above 65535; otherwise the
            // rounded speed is scaled by the correction ratio.
            return GetCorrectedSpeed((ushort)speed);
        }

        /// <summary>
        /// Runs in two phases. First it waits until W, L1 and L2 have each given at least two
        /// pulses, working out start fractions so that partial wheel periods at the edges of a
        /// window are counted. Then it adds up pulses per packet, closing a W window every 10000
        /// roller pulses and each L window every 20 wheel pulses, and publishes speed, detect
        /// flags, progress and computed factors.
        /// </summary>
        private void CalculateRollingRoadFactors(CancellationToken token)
        {
            byte[] data;
            ushort speed = 0, wFactorCorrectedValue = 0;
            double newPeriod = 0, newPeriodStart = 0, oldPeriodStart = 0, correctionFactor = 0, newCorrectionFactor = 0, wFactorFraction = 0;

            double lFactor2FractionStart = 0, lFactor1FractionStart = 0, wFactorFractionStart = 0;
            double lFactor1NewFraction = 0, lFactor2NewFraction = 0, lFactor2OldFraction = 0, lFactor1OldFraction = 0, wFactorNewFraction = 0, wFactorOldFraction = 0;
            double lFactor2CorrectionFactor = 0, lFactor2Fraction = 0, lFactor2NewCorrectionFactor = 0;
            double lFactor1CorrectionFactor = 0, lFactor1Fraction = 0, lFactor1NewCorrectionFactor = 0;

            ushort startSpeed = 0, endSpeed = 0, lFactorLeft = 0, lFactorRight = 0;
            bool timeoutState = false;
            uint lFactor2Pulses = 0, lFactor1Pulses = 0, wFactorPulses = 0, rollerPulsesForWFactorCalc = 0, rollerPulsesForLeftLFactorCalc = 0, rollerPulsesForRightLFactorCalc = 0;
            bool rollerWFactorCorrectionApplied = false;
            bool publishCalculatedValuesMessage = false, publishLFactorLeftMessage = false, publishLFactorRightMessage = false;
            // The roller K factor from settings, used in speed, in W factor (multiplied) and in L
            // factor (divided).
            uint rollerK = (uint)_rollingRoadDetails.CurrentRollingRoadKFactor;
            byte percentageComplete = 0;
            // Frequency state for the wireless calculator: oldFrequency is taken from the start
            // packet and then moved forward on every packet that has roller pulses.
            decimal oldFrequency = 0.0m, newFrequency = 0.0m, deltaF = 0.0m, stepPeriod = 0.0m, noOfSteps = 0.0m;
            // Wireless corrections are summed over a W window and applied to its roller count when
            // the window closes, then cleared.
            decimal wireless_d_factor_correction = 0.0m, wireless_console_packet_correction = 0.0m, wireless_d_factor_correction_for_console_transmission_time = 0.0m, wireless_console_time_shift_correction = 0.0m;
            
            // Started here so that, in the first 5000 ms, both L streams are reported as present
            // even before any L pulse arrives.
            stwL1.Start();
            stwL2.Start();

            // One parser is reused for every packet in both phases.
            Common.Services.Libraries.PulseCapture.PulseCaptureData rawData = new Common.Services.Libraries.PulseCapture.PulseCaptureData();

            // Phase one: runs until W, L1 and L2 each report a total of at least 2, or until a
            // timeout or cancel.
            do
            {
                // A timeout ends phase one, and the check after the loop then skips phase two as
                // well.
                data = WaitForPulseCaptureWithTimeout(true, PULSE_TIMEOUT, ref timeoutState, token);

                // Nothing is parsed or published after a timeout or a cancel.
                if (!timeoutState && !token.IsCancellationRequested)
                {
                    Common.Services.Libraries.PulseCapture.PulseCaptureData.CapturedPulseData pdata = rawData.GetPulseData(data);

                    #region /Code to detect a stream of pulses from rollers and wheels - but not v & R pulses

                    // Restarts the L watches for any wheel that pulsed in this packet.
                    CheckForWheelsTurning(pdata);

                    // Start fractions need two pulses from every source, roller1 included, so that
                    // each source has both an old and a new pulse time.
                    if (pdata.wFactorTotalCount > 1 && pdata.lFactor1TotalCount > 1 && pdata.lFactor2TotalCount > 1 && pdata.rollerFactor1Count > 1)
                    {
                        //Calculate start fractions
                        Trace.WriteLine("Calculating start fractions");
                        // Each pulse time is scaled by two thirds, as the update time is, so that
                        // fractions and periods share one time scale.
                        lFactor2NewFraction = (double)pdata.lFactor2NewPulseTime / 3;
                        lFactor2NewFraction *= 2;

                        lFactor1NewFraction = (double)pdata.lFactor1NewPulseTime / 3;
                        lFactor1NewFraction *= 2;

                        wFactorNewFraction = (double)pdata.wFactorNewPulseTime / 3;
                        wFactorNewFraction *= 2;

                        newPeriodStart = (double)pdata.rollerFactor1NewPulseTime / 3;
                        newPeriodStart *= 2;

                        lFactor2OldFraction = (double)pdata.lFactor2OldPulseTime / 3;
                        lFactor2OldFraction *= 2;

                        lFactor1OldFraction = (double)pdata.lFactor1OldPulseTime / 3;
                        lFactor1OldFraction *= 2;

                        wFactorOldFraction = (double)pdata.wFactorOldPulseTime / 3;
                        wFactorOldFraction *= 2;

                        oldPeriodStart = (double)pdata.rollerFactor1OldPulseTime / 3;
                        oldPeriodStart *= 2;

                        //fractions for use with rollerK
                        lFactor2FractionStart = lFactor2NewFraction - lFactor2OldFraction;
                        // New minus old pulse time gives that source's last pulse period, which
                        // the correction factors below divide by.
                        lFactor1FractionStart = lFactor1NewFraction - lFactor1OldFraction;
                        wFactorFractionStart = wFactorNewFraction - wFactorOldFraction;

                        //Correct start fractions if necessary
                        if (newPeriodStart < wFactorNewFraction)
                        {
                            // When the last roller edge comes before the last wheel edge, the next
                            // roller edge is estimated by adding the last roller period: new 1050
                            // and old 1000 give 1100.
                            newPeriod = newPeriodStart + (newPeriodStart - oldPeriodStart);
                            // The fraction of a wheel period between the wheel edge and the roller
                            // edge: roller 1100, wheel 1050 and wheel period 100 give 0.5.
                            correctionFactor = (newPeriod - wFactorNewFraction) / wFactorFractionStart;
                        }
                        else
                        {
                            // Roller edge at or after the wheel edge: the roller edge 1050, wheel
                            // edge 1000 and period 100 give 0.5 with no estimate needed.
                            correctionFactor = (newPeriodStart - wFactorNewFraction) / wFactorFractionStart;
                        }

                        // Negated because this start fraction is taken away from the first
                        // window's wheel count when that window closes.
                        correctionFactor *= -1;

                        // Same edge correction for L2, kept in lFactor2CorrectionFactor for the
                        // first left L window.
                        if (newPeriodStart < lFactor2NewFraction)
                        {
                            newPeriod = newPeriodStart + (newPeriodStart - oldPeriodStart);
                            lFactor2CorrectionFactor = (newPeriod - lFactor2NewFraction) / lFactor2FractionStart;
                        }
                        else
                        {
                            lFactor2CorrectionFactor = (newPeriodStart - lFactor2NewFraction) / lFactor2FractionStart;
                        }

                        lFactor2CorrectionFactor *= -1;

                        // Same edge correction for L1, kept in lFactor1CorrectionFactor for the
                        // first right L window.
                        if (newPeriodStart < lFactor1NewFraction)
                        {
                            newPeriod = newPeriodStart + (newPeriodStart - oldPeriodStart);
                            lFactor1CorrectionFactor = (newPeriod - lFactor1NewFraction) / lFactor1FractionStart;
                        }
                        else
                        {
                            lFactor1CorrectionFactor = (newPeriodStart - lFactor1NewFraction) / lFactor1FractionStart;
                        }

                        lFactor1CorrectionFactor *= -1;

                        //start speed is not required to be corrected due to roller pulses
                        //it is, however, an important "start" value to test against measured speed post-program to determine specific factor
                        Decimal updatetime;
                        // The update time is scaled by two thirds and divided by 1,000,000 before
                        // the time per pulse is taken.
                        Decimal pp;
                        updatetime = pdata.updateTime;
                        updatetime /= 3;
                        updatetime *= 2;
                        updatetime /= 1000000;
                        pp = updatetime / pdata.rollerFactor1Count;
                        // Gives pulses per scaled time unit: an update time of 1,500,000 gives
                        // 1.0, and 1024 pulses then give 1024. The check above makes sure
                        // rollerFactor1Count is more than 1, so this never divides by zero.
                        oldFrequency = 1 / pp;
                        Trace.Write("OldFrequency = " + oldFrequency);
                    }
                    else
                    {
                        // A source is missing, so the UI still gets speed, rear-roller and
                        // pulse-stream flags, but no fractions are computed.
                        Trace.WriteLine("Missing a pulse source - display UI but do not calculate");
                        //Missing a pulse source - display UI but do not calculate
                        speed = GetSpeedFromPulseData(rawData, data, rollerK);
                        Trace.WriteLine("Publish RollingRoadSpeedMessage");
                        EA.Publish(new RollingRoadSpeedMessage(speed, false, false));
                        Trace.WriteLine("Publish roller detect message");
                        //Publish a RollingRoadRearRollerDetectMessage
                        if (pdata.rollerFactor2Count > 5)
                        {
                            // More than 5 roller2 pulses in a packet count as a rear roller being
                            // present; the verification loop uses any non-zero count instead.
                            EA.Publish(new RollingRoadIxladexRearRollerDetectMessage(true));
                        }
                        else
                        {
                            EA.Publish(new RollingRoadIxladexRearRollerDetectMessage(false));
                        }
                        Trace.WriteLine("Publish pulse stream detect message, L2 = " + pdata.lFactor2Count + ", L1 = " + pdata.lFactor1Count + ", W = " + pdata.wFactorCount);
                        //Publish a RollingRoadIxladexPulseStreamDetectMessage
                        EA.Publish(new RollingRoadIxladexPulseStreamDetectMessage((stwL2.ElapsedMilliseconds < 5000), (stwL1.ElapsedMilliseconds < 5000), (pdata.wFactorCount != 0)));
                    }
                    #endregion
                }
            } while ((timeoutState == false && !token.IsCancellationRequested) && ((rawData.GetPulseData(data).wFactorTotalCount < 2) || (rawData.GetPulseData(data).lFactor1TotalCount < 2) || (rawData.GetPulseData(data).lFactor2TotalCount < 2))); //Wait for 2 pulses from all 3 sources

            // Phase two runs only when phase one ended because all sources had pulsed, not because
            // of a timeout or a cancel.
            if (timeoutState == false && !token.IsCancellationRequested)
            {
                Trace.WriteLine("Start fractions calculated, entering main loop");
                // All three streams are reported present once, as the main loop starts.
                EA.Publish(new RollingRoadIxladexPulseStreamDetectMessage(true, true, true));
                // Phase two: runs until a packet times out or the token is cancelled.
                do
                {
                    Trace.WriteLine("Main loop - waiting for packet");
                    // A timeout here ends the run; the stopwatches are then reset below.
                    data = WaitForPulseCaptureWithTimeout(true, PULSE_TIMEOUT, ref timeoutState, token);

                    if (timeoutState == false && !token.IsCancellationRequested)
                    {
                        // Speed is taken before the counters are added to, so the first packet of
                        // a W window gives that window's startSpeed.
                        speed = GetSpeedFromPulseData(rawData, data, rollerK);
                        // The counter is zero only on the first packet and right after a W window
                        // closes, so startSpeed is taken again for each window.
                        if (rollerPulsesForWFactorCalc == 0)
                        {
                            startSpeed = speed;
                        }

                        Trace.WriteLine("Publish RollingRoadSpeedMessage");
                        EA.Publish(new RollingRoadSpeedMessage(speed, false, false));

                        Common.Services.Libraries.PulseCapture.PulseCaptureData.CapturedPulseData pdata = rawData.GetPulseData(data);
                        
                        // Both L watches are refreshed before the stream flags below are worked
                        // out from their elapsed times.
                        CheckForWheelsTurning(pdata);
                        
                        //Publish a RollingRoadRearRollerDetectMessage
                        if(pdata.rollerFactor2Count > 5)
                        {
                            EA.Publish(new RollingRoadIxladexRearRollerDetectMessage(true));
                        }
                        else
                        {
                            EA.Publish(new RollingRoadIxladexRearRollerDetectMessage(false));
                        }

                        //Publish a RollingRoadIxladexPulseStreamDetectMessage
                        EA.Publish(new RollingRoadIxladexPulseStreamDetectMessage((stwL2.ElapsedMilliseconds < 5000), (stwL1.ElapsedMilliseconds < 5000), (pdata.wFactorCount != 0) ));

                        //Lets start accumulating the pulses so that once we've reached either 20 wfactor pulses or 
                        //100 metres of rollers, we can update the UI with latest W and L values.

                        newPeriodStart = (double)pdata.rollerFactor1NewPulseTime / 3;
                        // The roller edge times of this packet are the reference for whichever
                        // windows close in it.
                        newPeriodStart *= 2;

                        oldPeriodStart = (double)pdata.rollerFactor1OldPulseTime / 3;
                        oldPeriodStart *= 2;

                        // Wheel pulses for the left (L2) and right (L1) windows, and the W window,
                        // are summed separately, because each window closes at its own threshold.
                        lFactor2Pulses += pdata.lFactor2Count;

                        lFactor1Pulses += pdata.lFactor1Count;

                        wFactorPulses += pdata.wFactorCount;

                        // Every roller pulse is added to all three roller counters, and each
                        // counter is reset only when its own window closes.
                        rollerPulsesForWFactorCalc += pdata.rollerFactor1Count;
                        rollerPulsesForLeftLFactorCalc += pdata.rollerFactor1Count;
                        rollerPulsesForRightLFactorCalc += pdata.rollerFactor1Count;
                        // Share of the 10000-pulse W window so far: 2500 pulses give 25. It is
                        // capped by the byte cast, and the window closes at 10000.
                        percentageComplete = (byte)(((double)rollerPulsesForWFactorCalc / ROLLER_PULSES_FOR_ONE_HUNDRED_METERS) * 100);
                        Trace.WriteLine("Distance in meters = " + percentageComplete);

                        #region "Wireless" calculator - accumulates the corrections for console packet timing
                        // Skipped for packets without roller pulses, so the time per pulse below
                        // never divides by zero.
                        if (pdata.rollerFactor1Count != 0)
                        {
                            Decimal updatetime, pp;
                            updatetime = pdata.updateTime;
                            updatetime /= 3;
                            updatetime *= 2;
                            updatetime /= 1000000;
                            // Time per roller pulse on the same scaled time as in phase one.
                            pp = updatetime / pdata.rollerFactor1Count;
                            newFrequency = 1 / pp;
                            // Steps of 512 roller pulses in this packet: 1024 pulses give 2 steps.
                            noOfSteps = (decimal)pdata.rollerFactor1Count / ROLLER_PULSES_PER_CONSOLE_UPDATE;
                            // Frequency change per step: going from 1000 to 1024 over 2 steps
                            // gives 12.
                            deltaF = (newFrequency - oldFrequency) / noOfSteps;
                            // Scaled time per step: 1.0 over 2 steps gives 0.5, or 0.435 once the
                            // dongle period is taken off below.
                            stepPeriod = updatetime / noOfSteps;
                            // The dongle flag from the start of the run decides whether the step
                            // period is shortened.
                            if (wirelessDonglePresent)
                            {
                                stepPeriod -= DONGLE_UPDATE_PERIOD;
                            }
                            // With 2 steps, a step period of 0.5 and deltaF 12, the packet
                            // correction adds 2 × 0.5 × 12 / 2 = 6.
                            wireless_console_packet_correction += CalculateCorrectionForWirelessPacket(noOfSteps, stepPeriod, deltaF);
                            // Adds the transmission-delay term worked out with the fixed 0.042
                            // transmission time.
                            wireless_d_factor_correction_for_console_transmission_time += CalculateCorrectionForWirelessTransmission(noOfSteps, stepPeriod, deltaF, WIRELESS_CONSOLE_TRANSMISSION_TIME);
                            // Adds the time-shift term, built from half a step period and half a
                            // deltaF.
                            wireless_console_time_shift_correction += CalculateCorrectionForConsoleTimeShift(noOfSteps, stepPeriod, deltaF);
                            // The next packet's frequency change is measured from this packet's
                            // frequency.
                            oldFrequency = newFrequency;
                        }
                        #endregion

                        #region Calculations to correct W Factor if passed 100 meters from rollers - publishes new CaculatedRollingRoadValuesMessage when appropriate
                        // A W window closes after 10000 roller pulses, whatever rollerK is; the W
                        // factor is then computed from the wheel pulses summed over that window.
                        if (rollerPulsesForWFactorCalc >= ROLLER_PULSES_FOR_ONE_HUNDRED_METERS)
                        {
                            Trace.WriteLine("Measured 100m from rollers, calculating W");
                            
                            // Makes sure the summary message goes out at the end of this packet.
                            publishCalculatedValuesMessage = true;

                            // Paired with the startSpeed taken when this window opened, both for
                            // the wireless check and for CheckSpeedIsStable.
                            endSpeed = speed;

                            wFactorNewFraction = (double)pdata.wFactorNewPulseTime / 3;
                            wFactorNewFraction *= 2;

                            wFactorOldFraction = (double)pdata.wFactorOldPulseTime / 3;
                            wFactorOldFraction *= 2;
                            
                            // The last wheel period at the closing edge of the window.
                            wFactorFractionStart = wFactorNewFraction - wFactorOldFraction;

                            // The same edge rule as in phase one, now at the closing edge of the
                            // window.
                            if (newPeriodStart < wFactorNewFraction)
                            {
                                // The next roller edge is estimated from the last roller period,
                                // as in phase one.
                                newPeriod = newPeriodStart + (newPeriodStart - oldPeriodStart);
                                newCorrectionFactor = (newPeriod - wFactorNewFraction) / wFactorFractionStart;
                                // When the estimated edge is used, one roller pulse is added to
                                // this window's count to match it.
                                rollerPulsesForWFactorCalc++;
                                Trace.WriteLine("***** Manually added roller pulse to W calculation *****");
                            }
                            else
                            {
                                newCorrectionFactor = (newPeriodStart - wFactorNewFraction) / wFactorFractionStart;
                            }
                            // Window fraction = the start fraction carried over (already negated)
                            // + the closing fraction: -0.3 and 0.5 give 0.2 extra wheel pulses.
                            wFactorFraction = correctionFactor + newCorrectionFactor;
                            // The closing fraction, negated, becomes the start fraction of the
                            // next window.
                            correctionFactor = newCorrectionFactor * -1;

                            // The wireless correction is applied only when speed changed by 10 or
                            // more across the window; ushort operands are promoted to int, so the
                            // difference can be negative before Abs.
                            if (Math.Abs(startSpeed - endSpeed) >= 10)
                            {
                                if (wirelessDonglePresent)
                                {
                                    wireless_d_factor_correction = wireless_console_packet_correction + wireless_console_time_shift_correction;
                                }
                                wireless_d_factor_correction = wireless_console_packet_correction + wireless_d_factor_correction_for_console_transmission_time + wireless_console_time_shift_correction;
                                Trace.WriteLine ("***** WIRELESS CORRECTION *****");
                                Trace.WriteLine ("RollerPulsesPerWCalculation: " + rollerPulsesForWFactorCalc);
                                // The summed correction is rounded to a whole pulse count and
                                // taken from or added to the window's roller count.
                                if (wireless_d_factor_correction < 0)
                                {
                                    // Math.Round uses banker's rounding: -2.6 takes 3 pulses away
                                    // and -2.5 takes 2.
                                    rollerPulsesForWFactorCalc -= (uint)Math.Abs(Math.Round(wireless_d_factor_correction));
                                }
                                else
                                {
                                    rollerPulsesForWFactorCalc += (uint)Math.Round(wireless_d_factor_correction);
                                }
                                Trace.WriteLine("CorrectedRollerPulsesPerWCalculation: " + rollerPulsesForWFactorCalc);
                                Trace.WriteLine("*******************************");
                            }

                            // Wheel pulses plus fraction times rollerK: 800 pulses, a fraction of
                            // 0 and rollerK 100000 give 80,000,000.
                            newPeriod = ((double)wFactorPulses + wFactorFraction) * (double)rollerK;

                            // Divided by the window's roller count: 80,000,000 / 10000 = 8000, the
                            // uncorrected W factor.
                            newPeriod /= rollerPulsesForWFactorCalc;

                            // With no wheel pulses the window reports 0, not a W factor made only
                            // from the fraction.
                            if (wFactorPulses != 0)
                            {
                                // The double is truncated to ushort and then scaled down by the
                                // correction ratio.
                                wFactorCorrectedValue = GetCorrectedWFactor((ushort)newPeriod);
                            }
                            else
                            {
                                Trace.WriteLine("No vehicle pulses received");
                                wFactorCorrectedValue = 0;
                            }

                            Trace.WriteLine("Corrected W Factor = " + wFactorCorrectedValue);

                            // Marks this packet's summary message as carrying a fresh W; the flag
                            // is cleared once the message is sent.
                            rollerWFactorCorrectionApplied = true;

                            // Clears the W window's counters and wireless sums; the next packet
                            // then sets a new startSpeed because the roller count is zero.
                            wFactorPulses = 0;
                            rollerPulsesForWFactorCalc = 0;
                            wireless_d_factor_correction = 0.0m;
                            wireless_console_packet_correction = 0.0m;
                            wireless_d_factor_correction_for_console_transmission_time = 0.0m;
                            wireless_console_time_shift_correction = 0.0m;
                        }
                        #endregion

                        #region Calculations to correct left L Factor if passed 20 v-pulses from rollers - publishes new CaculatedRollingRoadValuesMessage when appropriate
                        // The left L window closes after 20 L2 pulses; a larger packet can
                        // overshoot, and all of its pulses go into this window.
                        if (lFactor2Pulses >= WHEEL_PULSES_PER_UPDATE)
                        {
                            lFactor2NewFraction = (double)pdata.lFactor2NewPulseTime / 3;
                            lFactor2NewFraction *= 2;

                            lFactor2OldFraction = (double)pdata.lFactor2OldPulseTime / 3;
                            lFactor2OldFraction *= 2;

                            // Last L2 period, the divisor for the edge fraction just below.
                            lFactor2FractionStart = lFactor2NewFraction - lFactor2OldFraction;

                            if (newPeriodStart < lFactor2NewFraction)
                            {
                                newPeriod = newPeriodStart + (newPeriodStart - oldPeriodStart);
                                lFactor2NewCorrectionFactor = (newPeriod - lFactor2NewFraction) / lFactor2FractionStart;
                                // When the estimated roller edge is used, one roller pulse is
                                // added to the left window, as in the W window.
                                rollerPulsesForLeftLFactorCalc++;
                                Trace.WriteLine("***** Manually added roller pulse to left wheel calculation *****");
                            }
                            else
                            {
                                lFactor2NewCorrectionFactor = (newPeriodStart - lFactor2NewFraction) / lFactor2FractionStart;
                            }
                            // Carried start fraction plus closing fraction; the negated closing
                            // part carries into the next left window.
                            lFactor2Fraction = lFactor2CorrectionFactor + lFactor2NewCorrectionFactor;
                            lFactor2CorrectionFactor = lFactor2NewCorrectionFactor * -1;

                            // Roller pulses times 1,000,000 divided by rollerK and then by wheel
                            // pulses plus fraction: 2000 pulses with rollerK 100000 give 20000,
                            // and 20 wheel pulses then give 1000.
                            newPeriod = rollerPulsesForLeftLFactorCalc * 1000000UL;
                            newPeriod /= rollerK;
                            // The wheel count includes the edge fraction, so 20 pulses with a
                            // fraction of 0.2 divide by 20.2.
                            newPeriod /= (double)lFactor2Pulses + lFactor2Fraction;

                            // Truncated to ushort, then scaled up by the correction ratio; W is
                            // scaled down by the same ratio.
                            lFactorLeft = GetCorrectedLFactor((ushort)newPeriod);

                            Trace.WriteLine("Corrected L(L) Factor = " + lFactorLeft);
                            publishLFactorLeftMessage = true;

                            // The left window's counters restart, but roller pulses already
                            // counted toward W and the right window are kept.
                            lFactor2Pulses = 0;
                            rollerPulsesForLeftLFactorCalc = 0;

                            // An L window closing is enough on its own to send the summary
                            // message.
                            publishCalculatedValuesMessage = true;
                        }
                        #endregion

                        #region Calculations to correct right L Factor if passed 20 v-pulses from rollers - publishes new CaculatedRollingRoadValuesMessage when appropriate
                        // The right L window uses L1 pulses and follows the same steps as the left
                        // window.
                        if (lFactor1Pulses >= WHEEL_PULSES_PER_UPDATE)
                        {
                            lFactor1NewFraction = (double)pdata.lFactor1NewPulseTime / 3;
                            lFactor1NewFraction *= 2;

                            lFactor1OldFraction = (double)pdata.lFactor1OldPulseTime / 3;
                            lFactor1OldFraction *= 2;

                            lFactor1FractionStart = lFactor1NewFraction - lFactor1OldFraction;

                            if (newPeriodStart < lFactor1NewFraction)
                            {
                                newPeriod = newPeriodStart + (newPeriodStart - oldPeriodStart);
                                lFactor1NewCorrectionFactor = (newPeriod - lFactor1NewFraction) / lFactor1FractionStart;
                                rollerPulsesForRightLFactorCalc++;
                                Trace.WriteLine("***** Manually added roller pulse to right wheel calculation *****");
                            }
                            else
                            {
                                lFactor1NewCorrectionFactor = (newPeriodStart - lFactor1NewFraction) / lFactor1FractionStart;
                            }
                            lFactor1Fraction = lFactor1CorrectionFactor + lFactor1NewCorrectionFactor;
                            lFactor1CorrectionFactor = lFactor1NewCorrectionFactor * -1;

                            // Same formula as the left window, using the right window's roller
                            // count and L1 pulses.
                            newPeriod = rollerPulsesForRightLFactorCalc * 1000000UL;
                            newPeriod /= rollerK;
                            newPeriod /= (double)lFactor1Pulses + lFactor1Fraction;

                            // The result is held in lFactorRight and is sent in every later
                            // summary message until the next right window closes.
                            lFactorRight = GetCorrectedLFactor((ushort)newPeriod);

                            Trace.WriteLine("Corrected L(R) Factor = " + lFactorRight);
                            publishLFactorRightMessage = true;

                            lFactor1Pulses = 0;
                            rollerPulsesForRightLFactorCalc = 0;

                            publishCalculatedValuesMessage = true;
                        }
                        #endregion


                        //This is the bit that publishes a new Roller/W/L Factors if any of the calculations performed above occur
                        if (publishCalculatedValuesMessage)
                        {
                            // Sent after any window closes; the W and L values are the latest from
                            // any window, not only the one that closed here.
                            Trace.WriteLine("Publish CalculatedValuesMessage");
                            Trace.WriteLine(string.Format("StartSpeed = {0}, EndSpeed = {1}, WFactor = {2}, LLeft = {3}, LRight = {4}", startSpeed, endSpeed, wFactorCorrectedValue, lFactorLeft, lFactorRight));
                            // endSpeed stays 0 until the first W window closes, so a message from
                            // an L window before then compares startSpeed with 0 in
                            // CheckSpeedIsStable.
                            EA.Publish(new RollingRoadIxladexCalculatedValuesMessage(rollerWFactorCorrectionApplied, CheckSpeedIsStable(startSpeed, endSpeed), wFactorCorrectedValue, lFactorLeft, lFactorRight));
                            // Both flags are cleared so the next packet sends a summary only if
                            // another window closes.
                            publishCalculatedValuesMessage = false;
                            rollerWFactorCorrectionApplied = false;
                        }

                        Trace.WriteLine("Publish ixladex progress update message");
                        // Each L slot shows the current L pulse count (0–19); in the packet where
                        // that L window closed, it shows the value of DEFAULT_DURATION (20) in
                        // place of the count just reset.
                        EA.Publish(new RollingRoadIxladexProgressUpdateMessage(!publishLFactorLeftMessage ? (ushort)lFactor2Pulses : (ushort)DEFAULT_DURATION,
                                                                            !publishLFactorRightMessage ? (ushort)lFactor1Pulses : (ushort)DEFAULT_DURATION,
                                                                            percentageComplete));

                        // Cleared after the progress message so the value 20 is shown for that one
                        // packet only.
                        publishLFactorLeftMessage = false;
                        publishLFactorRightMessage = false;
                        
                    }
                } while (timeoutState == false && !token.IsCancellationRequested);
            }
            
            // Stops and zeroes both watches, so the next run starts them again from 0 at its top.
            stwL1.Reset();
            stwL2.Reset();
        }

        /// <summary>
        /// Restarts each L watch when its wheel pulsed in the packet; a watch then passes 5000 ms
        /// only after 5000 ms with no pulses from that wheel.
        /// </summary>
        private void CheckForWheelsTurning(Common.Services.Libraries.PulseCapture.PulseCaptureData.CapturedPulseData pulseData)
        {
            // Any non-zero count counts, so one pulse is enough to keep the stream flag on.
            if (pulseData.lFactor1Count != 0)
            {
                stwL1.Restart();
            }
            if (pulseData.lFactor2Count != 0)
            {
                stwL2.Restart();
            }
        }

        /// <summary>
        /// Publishes speed and the rear-roller flag for every packet, applies at most one queued
        /// event, publishes the state, and then counts roller and wheel pulses according to that
        /// state. Starting states reset the counters and queue their Started event, so the test
        /// runs from the next packet on.
        /// </summary>
        private void RunVerificationTest(CancellationToken token, int targetPulseCount)
        {
            byte[] data;
            bool timeoutState = false;
            ushort speed = 0;
            uint distance = 0, totalRollerPulses = 0, totalWheelPulses = 0, wheelPulsesInPacket = 0;
            ushort leftWheelPulsesInPacket = 0, rightWheelPulsesInPacket = 0;
            // Distance below divides by rollerK / 1000 in integer arithmetic, so a rollerK below
            // 1000 makes that divisor zero and throws DivideByZeroException.
            uint rollerK = (uint)_rollingRoadDetails.CurrentRollingRoadKFactor;

            Common.Services.Libraries.PulseCapture.PulseCaptureData rawData = new Common.Services.Libraries.PulseCapture.PulseCaptureData();
            // A new queue per run, so events left from an earlier run are dropped.
            queue = new ConcurrentQueue<VerificationTestEvents>();

            // Each run begins idle; no counting happens until a Test press arrives.
            VerificationTestStates currentState = VerificationTestStates.NoTestRunning;

            do
            {
                // A timeout or a cancel ends the run; counters are not kept after it.
                data = WaitForPulseCaptureWithTimeout(true, PULSE_TIMEOUT, ref timeoutState, token);

                if (!timeoutState && !token.IsCancellationRequested)
                {
                    // Speed is published in every state, NoTestRunning included.
                    speed = GetSpeedFromPulseData(rawData, data, rollerK);

                    Trace.WriteLine("Publish RollingRoadSpeedMessage");
                    EA.Publish(new RollingRoadSpeedMessage(speed, false, false));
                    //Publish a RollingRoadRearRollerDetectMessage
                    if (rawData.GetPulseData(data).rollerFactor2Count != 0)
                    {
                        EA.Publish(new RollingRoadIxladexRearRollerDetectMessage(true));
                    }
                    else
                    {
                        EA.Publish(new RollingRoadIxladexRearRollerDetectMessage(false));
                    }

                    VerificationTestEvents vtEvent;
                    StateEventCombo transition;

                    // At most one event is applied per packet, so events queued together take
                    // effect over several packets.
                    if (queue.Count > 0)
                    {
                        // TryDequeue can still fail if the queue was emptied after the Count
                        // check, and then the state is left as it is.
                        if (queue.TryDequeue(out vtEvent))
                        {
                             // A new combo with the same values matches the table key through the
                             // Equals override.
                             transition = new StateEventCombo(currentState, vtEvent);
                        
                            try
                            {
                                // A pair with no table entry throws KeyNotFoundException, which is
                                // caught and ignored, so the state does not change; for example,
                                // IntermediateMeasurementPressed while no test is running.
                                currentState = transitions[transition];
                            }
                            catch (KeyNotFoundException)
                            {
                            }
                        }
                    }
                    

                    string state = Enum.GetName(typeof(VerificationTestStates), currentState);
                    Trace.WriteLine("CurrentState = " + state);
                    // The state is sent after every packet, even when it did not change.
                    EA.Publish(new RollingRoadIxladexVerificationStateMessage(currentState));

                    // Each state decides what happens to the counters for this packet.
                    switch (currentState)
                    {
                        case VerificationTestStates.NoTestRunning:
                            break;
                        case VerificationTestStates.ManualTestStarting:
                            // Counters are cleared here, but the distance already shown is not
                            // cleared until the next running packet publishes a new one.
                            distance = 0;
                            totalRollerPulses = 0;
                            leftWheelPulsesInPacket = 0;
                            rightWheelPulsesInPacket = 0;
                            totalWheelPulses = 0;
                            wheelPulsesInPacket = 0;

                            // If another event is already waiting, it is dequeued first; in a
                            // Starting state most events have no entry and are dropped, and the
                            // state then stays Starting and queues a further Started.
                            queue.Enqueue(VerificationTestEvents.ManualTestStarted);
                            break;
                        case VerificationTestStates.ManualTestRunning:
                            // Distance comes from roller pulses only; the wheel counts read here
                            // are not used for the display.
                            totalRollerPulses += rawData.GetPulseData(data).rollerFactor1Count;
                            leftWheelPulsesInPacket = (ushort)rawData.GetPulseData(data).lFactor1Count;
                            rightWheelPulsesInPacket = (ushort)rawData.GetPulseData(data).lFactor2Count;
                            // With rollerK 100000 the divisor is 100, so 25000 roller pulses give
                            // 250 before correction.
                            distance = totalRollerPulses / (rollerK / METERS_PER_KILOMETER);
                            // The cast to ushort keeps only the low 16 bits of larger values, then
                            // the correction ratio is applied.
                            distance = GetCorrectedDistance((ushort)distance);
                            EA.Publish(new RollingRoadDistanceMessage(distance));
                            // Progress toward 1500: 750 gives 50. Above 3825 the value passes 255,
                            // and the decimal-to-byte cast then throws OverflowException.
                            EA.Publish(new RollingRoadIxladexProgressUpdateMessage((byte)((decimal)distance / 1500 * 100)));

                            break;
                        case VerificationTestStates.ManualTestPaused:
                            //Keep accumulating pulses, dont' update display
                            totalRollerPulses += rawData.GetPulseData(data).rollerFactor1Count;
                            leftWheelPulsesInPacket = (ushort)rawData.GetPulseData(data).lFactor1Count;
                            rightWheelPulsesInPacket = (ushort)rawData.GetPulseData(data).lFactor2Count;
                            // While paused, pulses and distance keep adding up so that the test
                            // can resume without a gap, but nothing is published.
                            distance = totalRollerPulses / (rollerK / METERS_PER_KILOMETER);
                            distance = GetCorrectedDistance((ushort)distance);

                            break;
                        case VerificationTestStates.AutomaticTestStarting:
                            distance = 0;
                            totalRollerPulses = 0;
                            leftWheelPulsesInPacket = 0;
                            rightWheelPulsesInPacket = 0;
                            totalWheelPulses = 0;
                            wheelPulsesInPacket = 0;

                            // Same reset as the manual start, followed by AutomaticTestStarted for
                            // the next packet.
                            queue.Enqueue(VerificationTestEvents.AutomaticTestStarted);
                            break;
                        case VerificationTestStates.AutomaticTestRunning:
                            totalRollerPulses += rawData.GetPulseData(data).rollerFactor1Count;
                            // The automatic test counts vehicle W pulses toward the target set
                            // from 1.5 times the W factor.
                            wheelPulsesInPacket = rawData.GetPulseData(data).wFactorCount;
                            totalWheelPulses += wheelPulsesInPacket;
                            distance = totalRollerPulses / (rollerK / METERS_PER_KILOMETER);
                            distance = GetCorrectedDistance((ushort)distance);

                            // Completion is queued and takes effect on the next packet, which
                            // moves to NoTestRunning and leaves the counters at their final
                            // values.
                            if (totalWheelPulses >= targetPulseCount)
                            {
                                queue.Enqueue(VerificationTestEvents.AutomaticTestComplete);
                            }
                            EA.Publish(new RollingRoadDistanceMessage(distance));
                            // Decimal division: 6000 of 12000 gives 50; a packet that overshoots
                            // gives a little over 100, which the byte cast cuts to 100.
                            EA.Publish(new RollingRoadIxladexProgressUpdateMessage((byte)((decimal)totalWheelPulses / targetPulseCount * 100)));
                            break;
                        case VerificationTestStates.AutomaticTestPaused:
                            //Keep accumulating pulses, dont' update display
                            totalRollerPulses += rawData.GetPulseData(data).rollerFactor1Count;
                            wheelPulsesInPacket = rawData.GetPulseData(data).wFactorCount;
                            totalWheelPulses += wheelPulsesInPacket;
                            distance = totalRollerPulses / (rollerK / METERS_PER_KILOMETER);
                            distance = GetCorrectedDistance((ushort)distance);

                            // A paused automatic test can still finish; when it does, distance and
                            // progress are published once more.
                            if (totalWheelPulses >= targetPulseCount)
                            {
                                queue.Enqueue(VerificationTestEvents.AutomaticTestComplete);
                                EA.Publish(new RollingRoadDistanceMessage(distance));
                                // Here the division is in integers, so any total at or above the
                                // target gives 100: 12500 / 12000 is 1, times 100.
                                EA.Publish(new RollingRoadIxladexProgressUpdateMessage((byte)((long)totalWheelPulses / targetPulseCount * 100)));
                            }
                            break;
                    }
                }
            } while (timeoutState == false && !token.IsCancellationRequested);
            

        }

        #endregion
        /// <summary>
        /// Stable means endSpeed lies strictly within 100 of startSpeed: for a start of 500, any
        /// end from 401 to 599.
        /// </summary>
        private bool CheckSpeedIsStable(ushort startSpeed, ushort endSpeed)
        {
            // The ushort operands are promoted to int, so startSpeed - 100 can go below zero
            // without wrapping.
            return (endSpeed > (startSpeed - 100) && endSpeed < (startSpeed + 100));
        }

        /// <summary>
        /// Divides by the correction ratio (globalFactor + linearFactor × 1000 − 10000) /
        /// IxladexSpecificFactor, while L, speed and distance are multiplied by it.
        /// </summary>
        private ushort GetCorrectedWFactor(ushort wFactor)
        {
            // The specific factor is multiplied in first; with 8000 and a specific factor of 1000
            // this gives 8,000,000.
            double correctedWFactor = (double)wFactor * IxladexSpecificFactor;

            // globalFactor 10000 and linearFactor 1.02 give a divisor of 1020, so 8,000,000 / 1020
            // = 7843.1, which is truncated to 7843.
            correctedWFactor /= (globalFactor + (linearFactor * 1000) - (ROLLER_PULSES_FOR_ONE_HUNDRED_METERS));

            return (ushort)correctedWFactor;
        }

        /// <summary>
        /// Multiplies by the correction ratio: with a ratio of 1020 / 1000, an L factor of 1000
        /// becomes 1020.
        /// </summary>
        private ushort GetCorrectedLFactor(ushort lFactor)
        {
            double correctedLFactor = (double)lFactor * (globalFactor + (linearFactor * 1000) - (ROLLER_PULSES_FOR_ONE_HUNDRED_METERS));

            correctedLFactor /= IxladexSpecificFactor;

            return (ushort)correctedLFactor;
        }

        /// <summary>
        /// Same ratio as for L; IxladexSpecificFactor defaults to 0, and a zero divisor makes the
        /// double infinite before the cast.
        /// </summary>
        private ushort GetCorrectedSpeed(ushort speed)
        {
            double correctedSpeed = (double)speed * (globalFactor + (linearFactor * 1000) - (ROLLER_PULSES_FOR_ONE_HUNDRED_METERS));

            correctedSpeed /= IxladexSpecificFactor;

            return (ushort)correctedSpeed;
        }

        /// <summary>
        /// Same ratio, applied to the whole-metre distance from the verification loop; the result
        /// is truncated toward zero.
        /// </summary>
        private ushort GetCorrectedDistance(ushort distance)
        {
            double correctedDistance = (double)distance * (globalFactor + (linearFactor * 1000) - (ROLLER_PULSES_FOR_ONE_HUNDRED_METERS));

            correctedDistance /= IxladexSpecificFactor;

            return (ushort)correctedDistance;
        }

        #region Expiremental code to try and consider console comms error correction
         /*
         * Prelim discussion on Hz/kHz Conversion and how this relates to the UART reception lag:
         * Originally the  D Factor was calculated using information about the Hz (frequency) from the PDSL and the KHz from the console
         * The PDSL Hz is a high frequency which is passed easily via a USB cable/connection, but over the Bluetooth dongle, theres a lag which adds additional and specific variation
         * a. For example the console data rate is 65ms, give or take an ms or 2, but cannot be locatated exactly due to transmission delays from a Tacho/rollers and also the UART receipt.
         * b. During the data rate of 65s, there will be a discovery of the frequency from the PDSL.  
         * c. Initial work shows an average lag of 42ms; i.e minus 23ms and no more than 23ms over IE9/9 iterations (this is near 1 cycle). This lag difference is created by the UART receipt of the console pulses Hz to kHz.
         * d. Therefore 42ms can be confirmed as a lag that should be removed from the the console response time, and therefore used in the KHz conversion, which should bring us back to a more linear recording of pulses from the 2 peripherals.
         * e. The following calculations have been placed over the typical flat-line D Factor calculation to maintain the fundamental calculations are accurate, but to include the experiemental code for "wireless" correction to be proven.
         * 
         * This gives rise to the the "wireless" calculators' fundamental changes  to the expected console response time correction from the fundamental calculations.
         * Which in turn lead to the discovery of a correction pulse for the general W Factor (at the time down to overal difficulty accumulating enough data for an sensible W Factor)
         * 
         */
        #endregion
        private decimal CalculateCorrectionForWirelessPacket(decimal noOfSteps, decimal stepPeriod, decimal deltaF)
        {
            // Half of steps × step period × deltaF: 2 steps, a step period of 0.5 and deltaF 12
            // give 6 pulses.
            decimal errorValue = noOfSteps * stepPeriod * deltaF / 2;
            return errorValue;
        }

        /// <summary>
        /// Base times height of a parallelogram: the base spans the packet's total time and total
        /// frequency change, and the height uses the transmission time and the frequency change
        /// that time covers.
        /// </summary>
        private decimal CalculateCorrectionForWirelessTransmission(decimal noOfSteps, decimal stepPeriod, decimal deltaF, decimal transmissionTime)
        {
            decimal errorValue = 0;
            decimal newDeltaFM = 0;

            // The frequency change over the transmission time, in proportion to the packet: 0.042
            // of a 1.0 span with a total change of 24 gives 1.008.
            newDeltaFM = transmissionTime / (noOfSteps * stepPeriod); //new delta F
            newDeltaFM *= noOfSteps * deltaF;
            // Base from the packet's total time (steps × step period) and total frequency change
            // (steps × deltaF).
            decimal baseOfParallelogram = CalculateBaseForParallelogram(noOfSteps * stepPeriod, noOfSteps * deltaF);
            // Height from the transmission time and the frequency change just worked out.
            decimal heightOfParallelogram = CalculateHeightForParallelogram(transmissionTime, newDeltaFM);
            errorValue = baseOfParallelogram * heightOfParallelogram;

            return errorValue;
        }

        /// <summary>
        /// The same parallelogram area, with the height built from half a step period and half a
        /// deltaF.
        /// </summary>
        private decimal CalculateCorrectionForConsoleTimeShift(decimal noOfSteps, decimal stepPeriod, decimal deltaF)
        {
            decimal errorValue = 0;


            // Base from the total time and total frequency change across all steps.
            decimal baseOfParallelogram = CalculateBaseForParallelogram(stepPeriod * noOfSteps, deltaF * noOfSteps);
            // Using half of each step value sets the height for a shift of half a step.
            decimal heightOfParallelogram = CalculateHeightForParallelogram(stepPeriod / 2, deltaF / 2);
            errorValue = baseOfParallelogram * heightOfParallelogram;

            return errorValue;
        }

        /// <summary>
        /// Returns a × b / √(a² + b²): sides 3 and 4 give 12 / 5 = 2.4. If both sides are zero, the
        /// decimal division by zero throws DivideByZeroException.
        /// </summary>
        private decimal CalculateHeightForParallelogram(decimal sideA, decimal sideB)
        {
            decimal height = 0;

            height = sideA * sideB;
            // The square root is taken in double and converted back to decimal, so this step is
            // limited to double precision.
            height /= (decimal)Math.Sqrt((double)(sideA * sideA + sideB * sideB));

            return height;
        }

        /// <summary>
        /// Returns √(a² + b²), the hypotenuse length: sides 3 and 4 give 5.
        /// </summary>
        private decimal CalculateBaseForParallelogram(decimal sideA, decimal sideB)
        {
            decimal baseOfParrallel = 0;

            // Worked in double for Math.Sqrt and converted back to decimal.
            baseOfParrallel = (decimal)Math.Sqrt((double)(sideA * sideA + sideB * sideB));

            return baseOfParrallel;
        }

        /// <summary>
        /// Capture set-up for the calculation loop: the W, roller1, roller2, L1 and L2 sources are
        /// all started and f8400 is off.
        /// </summary>
        public void StartRollingRoadPulseCapture()
        {
            Common.Services.Libraries.PulseCapture.PulseCaptureSetup.PulseCaptureMessage pulseCaptureMessage = new Common.Services.Libraries.PulseCapture.PulseCaptureSetup.PulseCaptureMessage();

            // Packets are requested at interval 1000; the verification set-up asks for 500.
            pulseCaptureMessage.interval = 1000;

            // The W source follows MyPulseCaptureSource, while ShortRollerPulseCapture fixes it to
            // the interface board.
            pulseCaptureMessage.wFactorStart = PulseCaptureStartTypes.Pulse_Capture_New_Response;
            pulseCaptureMessage.wSource = MyPulseCaptureSource;
            pulseCaptureMessage.wFactorOnPulse = (int)PulseCaptureOnPulseTypes.Pulse_Capture_No_Change;
            pulseCaptureMessage.wFactorNumber = 0;
            pulseCaptureMessage.wFactorDuration = 0;
            pulseCaptureMessage.wFactorBuzzer = 0;
            pulseCaptureMessage.wFactorBuzzerDuration = 0;

            // Roller1 runs with no debounce; its pulses drive speed, distance and every window
            // count.
            pulseCaptureMessage.rollerFactor1Start = PulseCaptureStartTypes.Pulse_Capture_New_Response;
            pulseCaptureMessage.rollerOnPulse = PulseCaptureOnPulseTypes.Pulse_Capture_No_Change;
            pulseCaptureMessage.rollerDebounce = PulseCaptureDebounce.Pulse_Capture_Debounce_None;
            pulseCaptureMessage.rollerFactor1Number = 0;
            pulseCaptureMessage.rollerFactor1Duration = 0;

            pulseCaptureMessage.rollerFactor2Start = PulseCaptureStartTypes.Pulse_Capture_New_Response;
            pulseCaptureMessage.rollerFactor2Number = 0;
            pulseCaptureMessage.rollerFactor2Duration = 0;

            pulseCaptureMessage.lFactor1Start = PulseCaptureStartTypes.Pulse_Capture_New_Response;
            pulseCaptureMessage.lFactor1OnPulse = PulseCaptureOnPulseTypes.Pulse_Capture_No_Change;
            pulseCaptureMessage.lFactor1Number = 0;
            pulseCaptureMessage.lFactor1Duration = 0;
            // Only L1 has its buzzer set, for DEFAULT_DURATION (20); L2 and W leave theirs at 0.
            pulseCaptureMessage.lFactor1Buzzer = 1;
            pulseCaptureMessage.lFactor1BuzzerDuration = DEFAULT_DURATION;

            pulseCaptureMessage.lFactor2Start = PulseCaptureStartTypes.Pulse_Capture_New_Response;
            pulseCaptureMessage.lFactor2OnPulse = PulseCaptureOnPulseTypes.Pulse_Capture_No_Change;
            pulseCaptureMessage.lFactor2Number = 0;
            pulseCaptureMessage.lFactor2Duration = 0;
            pulseCaptureMessage.lFactor2Buzzer = 0;
            pulseCaptureMessage.lFactor2BuzzerDuration = 0;

            // f8400 is off in all three capture set-ups.
            pulseCaptureMessage.f8400Start = PulseCaptureStartTypes.Pulse_Capture_Off;
            pulseCaptureMessage.f8400OnPulse = PulseCaptureOnPulseTypes.Pulse_Capture_No_Change;
            pulseCaptureMessage.f8400Number = 0;
            pulseCaptureMessage.f8400Duration = 0;

            // The fixed length 51 is sent with the whole message object in the same way in all
            // three set-ups.
            myInterfaceComms.SendMessage(Common.Services.Libraries.IFBoardComms.MessageTypes.PulseCapture_Cmd,
                                         51,
                                         pulseCaptureMessage);

            // A short pause after sending, before packets are waited for.
            myInterfaceComms.Wait(10);
        }

        /// <summary>
        /// Verification capture: the same as the calculation set-up except interval 500 and L2 off,
        /// so L2 counts in verification packets come from a source that is not started.
        /// </summary>
        public void StartVerificationTestPulseCapture()
        {
            Common.Services.Libraries.PulseCapture.PulseCaptureSetup.PulseCaptureMessage pulseCaptureMessage = new Common.Services.Libraries.PulseCapture.PulseCaptureSetup.PulseCaptureMessage();

            // A shorter interval than the 1000 used for calculation.
            pulseCaptureMessage.interval = 500;
            pulseCaptureMessage.wFactorStart = PulseCaptureStartTypes.Pulse_Capture_New_Response;
            pulseCaptureMessage.wSource = MyPulseCaptureSource;
            pulseCaptureMessage.wFactorOnPulse = (int)PulseCaptureOnPulseTypes.Pulse_Capture_No_Change;
            pulseCaptureMessage.wFactorNumber = 0;
            pulseCaptureMessage.wFactorDuration = 0;
            pulseCaptureMessage.wFactorBuzzer = 0;
            pulseCaptureMessage.wFactorBuzzerDuration = 0;

            pulseCaptureMessage.rollerFactor1Start = PulseCaptureStartTypes.Pulse_Capture_New_Response;
            pulseCaptureMessage.rollerOnPulse = PulseCaptureOnPulseTypes.Pulse_Capture_No_Change;
            pulseCaptureMessage.rollerDebounce = PulseCaptureDebounce.Pulse_Capture_Debounce_None;
            pulseCaptureMessage.rollerFactor1Number = 0;
            pulseCaptureMessage.rollerFactor1Duration = 0;

            pulseCaptureMessage.rollerFactor2Start = PulseCaptureStartTypes.Pulse_Capture_New_Response;
            pulseCaptureMessage.rollerFactor2Number = 0;
            pulseCaptureMessage.rollerFactor2Duration = 0;

            pulseCaptureMessage.lFactor1Start = PulseCaptureStartTypes.Pulse_Capture_New_Response;
            pulseCaptureMessage.lFactor1OnPulse = PulseCaptureOnPulseTypes.Pulse_Capture_No_Change;
            pulseCaptureMessage.lFactor1Number = 0;
            pulseCaptureMessage.lFactor1Duration = 0;
            pulseCaptureMessage.lFactor1Buzzer = 1;
            pulseCaptureMessage.lFactor1BuzzerDuration = DEFAULT_DURATION;

            // L2 is off here; the verification loop still reads lFactor2Count into a local that is
            // never published.
            pulseCaptureMessage.lFactor2Start = PulseCaptureStartTypes.Pulse_Capture_Off;
            pulseCaptureMessage.lFactor2OnPulse = PulseCaptureOnPulseTypes.Pulse_Capture_No_Change;
            pulseCaptureMessage.lFactor2Number = 0;
            pulseCaptureMessage.lFactor2Duration = 0;
            pulseCaptureMessage.lFactor2Buzzer = 0;
            pulseCaptureMessage.lFactor2BuzzerDuration = 0;

            pulseCaptureMessage.f8400Start = PulseCaptureStartTypes.Pulse_Capture_Off;
            pulseCaptureMessage.f8400OnPulse = PulseCaptureOnPulseTypes.Pulse_Capture_No_Change;
            pulseCaptureMessage.f8400Number = 0;
            pulseCaptureMessage.f8400Duration = 0;

            myInterfaceComms.SendMessage(Common.Services.Libraries.IFBoardComms.MessageTypes.PulseCapture_Cmd,
                                         51,
                                         pulseCaptureMessage);

            myInterfaceComms.Wait(10);

        }

        /// <summary>
        /// Roller-only capture used by FastCheckForRollersTurning outside a test: every wheel
        /// source and roller2 are off.
        /// </summary>
        private void ShortRollerPulseCapture()
        {
            Common.Services.Libraries.PulseCapture.PulseCaptureSetup.PulseCaptureMessage pulseCaptureMessage = new Common.Services.Libraries.PulseCapture.PulseCaptureSetup.PulseCaptureMessage();

            // Interval 0 here; only roller1 is started, with a duration of 250.
            pulseCaptureMessage.interval = 0;

            // W is off but its source is still set to the interface board, not
            // MyPulseCaptureSource.
            pulseCaptureMessage.wFactorStart = PulseCaptureStartTypes.Pulse_Capture_Off;
            pulseCaptureMessage.wSource = PulseCapturePulseSource.Pulse_Capture_wSource_Interface_Board;
            pulseCaptureMessage.wFactorOnPulse = (int)PulseCaptureOnPulseTypes.Pulse_Capture_No_Change;
            pulseCaptureMessage.wFactorNumber = 0;
            pulseCaptureMessage.wFactorDuration = 0;
            pulseCaptureMessage.wFactorBuzzer = 0;
            pulseCaptureMessage.wFactorBuzzerDuration = 0;

            pulseCaptureMessage.rollerFactor1Start = PulseCaptureStartTypes.Pulse_Capture_New_Response;
            pulseCaptureMessage.rollerOnPulse = PulseCaptureOnPulseTypes.Pulse_Capture_No_Change;
            pulseCaptureMessage.rollerDebounce = PulseCaptureDebounce.Pulse_Capture_Debounce_None;
            pulseCaptureMessage.rollerFactor1Number = 0;
            // The only set-up in this class that gives roller1 a non-zero duration.
            pulseCaptureMessage.rollerFactor1Duration = 250;

            pulseCaptureMessage.rollerFactor2Start = PulseCaptureStartTypes.Pulse_Capture_Off;
            pulseCaptureMessage.rollerFactor2Number = 0;
            pulseCaptureMessage.rollerFactor2Duration = 0;

            pulseCaptureMessage.lFactor1Start = PulseCaptureStartTypes.Pulse_Capture_Off;
            pulseCaptureMessage.lFactor1OnPulse = PulseCaptureOnPulseTypes.Pulse_Capture_No_Change;
            pulseCaptureMessage.lFactor1Number = 0;
            pulseCaptureMessage.lFactor1Duration = 0;
            pulseCaptureMessage.lFactor1Buzzer = 0;
            pulseCaptureMessage.lFactor1BuzzerDuration = 0;

            pulseCaptureMessage.lFactor2Start = PulseCaptureStartTypes.Pulse_Capture_Off;
            pulseCaptureMessage.lFactor2OnPulse = PulseCaptureOnPulseTypes.Pulse_Capture_No_Change;
            pulseCaptureMessage.lFactor2Number = 0;
            pulseCaptureMessage.lFactor2Duration = 0;
            pulseCaptureMessage.lFactor2Buzzer = 0;
            pulseCaptureMessage.lFactor2BuzzerDuration = 0;

            pulseCaptureMessage.f8400Start = PulseCaptureStartTypes.Pulse_Capture_Off;
            pulseCaptureMessage.f8400OnPulse = PulseCaptureOnPulseTypes.Pulse_Capture_No_Change;
            pulseCaptureMessage.f8400Number = 0;
            pulseCaptureMessage.f8400Duration = 0;

            // The same command and length as the other two set-ups, so sending this one replaces
            // whichever capture was running.
            myInterfaceComms.SendMessage(Common.Services.Libraries.IFBoardComms.MessageTypes.PulseCapture_Cmd,
                                         51,
                                         pulseCaptureMessage);

            myInterfaceComms.Wait(10);

        }

        /// <summary>
        /// Single sends the front-axle request and Dual the rear; any other value sends nothing but
        /// still waits for an Ok_Resp. The method returns true when WaitForResponse returns false.
        /// </summary>
        public bool RequestChangeOfMeasuredAxle(EnumAxleSetting axle)
        {
            Trace.WriteLine(GetType().Name + " RequestChangeOfMeasuredAxle");

            // The axle setting picks the byte array sent with RequestAccelerometerMode_Cmd.
            if (axle == EnumAxleSetting.Single)
            {
                myInterfaceComms.SendMessage(Common.Services.Libraries.IFBoardComms.MessageTypes.RequestAccelerometerMode_Cmd, REQUEST_FRONT_AXLE_DATA.Length, REQUEST_FRONT_AXLE_DATA);
            }
            else if (axle == EnumAxleSetting.Dual)
            {
                myInterfaceComms.SendMessage(Common.Services.Libraries.IFBoardComms.MessageTypes.RequestAccelerometerMode_Cmd, REQUEST_REAR_AXLE_DATA.Length, REQUEST_REAR_AXLE_DATA);
            }

            // The pause comes before the received type is cleared, so a reply that arrives within
            // these 10 is cleared too.
            myInterfaceComms.Wait(10);

            // Cleared so that only an Ok_Resp arriving after this point ends the wait.
            myInterfaceComms.ReceivedMessageType = Common.Services.Libraries.IFBoardComms.MessageTypes.None;
            // Waits up to 1000; the result is inverted, as in the dongle check.
            return (!myInterfaceComms.WaitForResponse(Common.Services.Libraries.IFBoardComms.MessageTypes.Ok_Resp, 1000));
        }

        /// <summary>
        /// true sends the brake-on bytes and false the brake-off bytes, both with
        /// ToggleAxleBrake_Cmd; the reply is handled as in RequestChangeOfMeasuredAxle.
        /// </summary>
        public bool SendEjectVehicleMessage(bool eject)
        {
            Trace.WriteLine(GetType().Name + " SendEjectVehicleMessage");

            // The flag alone chooses between the two brake byte arrays.
            if (eject)
            {
                myInterfaceComms.SendMessage(Common.Services.Libraries.IFBoardComms.MessageTypes.ToggleAxleBrake_Cmd, BRAKE_ON_MSG.Length, BRAKE_ON_MSG);
            }
            else
            {
                myInterfaceComms.SendMessage(Common.Services.Libraries.IFBoardComms.MessageTypes.ToggleAxleBrake_Cmd, BRAKE_OFF_MSG.Length, BRAKE_OFF_MSG);
            }

            myInterfaceComms.Wait(10);

            // Cleared after sending and the 10 pause, as in the axle request, before waiting for
            // Ok_Resp.
            myInterfaceComms.ReceivedMessageType = Common.Services.Libraries.IFBoardComms.MessageTypes.None;
            // Returns true when WaitForResponse returns false within 1000.
            return (!myInterfaceComms.WaitForResponse(Common.Services.Libraries.IFBoardComms.MessageTypes.Ok_Resp, 1000));
        }

        /// <summary>
        /// Only hands on to the base class; this class adds nothing of its own to dispose.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// Only hands on to the base class; this class holds no unmanaged resources of its own.
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }
    }
}
