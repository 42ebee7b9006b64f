using System;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.ThreadManager;
using Fenmerex.WP.Common.XCut.ThreadingExtensions;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.BL.Models
{
    /// <summary>
    /// Description: RPM Sensor model specific comms helper.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [Export(typeof(IRpmSensorModelCommsHelper))]
    public class RpmSensorModelCommsHelperStub : ModelCommsHelperBaseStub, IRpmSensorModelCommsHelper
    {
        /// <summary>
        /// The start Rpm Sensor test thread name.
        /// </summary>
        private const String start_rpm_sensor_test_thread_name = "StartRpmSensorTest";

        /// <summary>
        /// Initialises a new instance of the <see cref="RpmSensorModelCommsHelperStub"/> class.
        /// </summary>
        /// <param name="klineMessageRoutines">Interface to the KLine messaging routines.</param>
        /// <param name="tachoDataProvider">Interface to the tacho data provider.</param>
        /// <param name="fingerprint">The tacho fingerprint.</param>
        [ImportingConstructor]
        public RpmSensorModelCommsHelperStub(
            IKLineMessageRoutines klineMessageRoutines,
            ITachoDataProvider tachoDataProvider,
            [Import(typeof(IKLineFingerprint))]
            IKLineFingerprint fingerprint)
            : base(klineMessageRoutines, tachoDataProvider, fingerprint)
        {
        }

        /// <summary>
        /// This event handler occurs if an Rpm Sensor test completes.
        /// The data indicates the number of pulses per rev.
        /// </summary>
        public event EventHandler<Common.XCut.EventArgs.PulseCountEventArgs> TestCompleted;

        /// <summary>
        /// Raises the Test Completed Event.
        /// </summary>
        /// <param name="e">The event args.</param>
        private void OnTestCompleted(Common.XCut.EventArgs.PulseCountEventArgs e)
        {
            if (TestCompleted != null)
            {
                TestCompleted(this, e);
            }
        }

        /// <summary>
        /// Starts a rpm sensor test.
        /// </summary>
        /// <param name="theStates">Expected thread states.</param>
        public void StartRpmSensorTest(ThreadStates theStates)
        {
            // The work runs on a managed background thread. CleanUpPulseCaptureAndIB is passed in
            // as the cleanup action and is invoked explicitly once the pulse count has been read.
            ThreadManager.Instance.AddBackgroundThread(StartRpmSensorTest, CleanUpPulseCaptureAndIB, theStates, start_rpm_sensor_test_thread_name);
        }

        /// <summary>
        /// Requests the Hz Rpm Count.
        /// 
        /// Xcut defect #639271 Calculation of RPM as number of pulses / (RPM / 60) * duration RPM needs to be decided by the user.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token.</param>
        [ExcludeFromCodeCoverage()]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Catches any exceptions generated within the thread task.")]
        [SuppressMessage("Microsoft.Reliability", "CA2002:DoNotLockOnObjectsWithWeakIdentity", Justification = "Needed with current architecture.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Parameter 'tachoType' should be validate by the caller of this private method.")]
        private void StartRpmSensorTest(CancellationToken cancellationToken, Action cleanUpWorkAndThread, ThreadStates theStates)
        {
            try
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                // The message starts from an all-stop setup, and only the fields below are
                // changed, which turns it into a timed pulse count.
                PulseCaptureSetup.PulseCaptureMessage pulseCaptureMessage = CreatePulseCaptureMessageAllStop();

                //XCPCOM-916 Actions on Pulse Capture Swicth "S" from status "S5" to status "SC"
                pulseCaptureMessage.wFactorStart = PulseCaptureSetup.PulseCaptureStartTypes.NumberOfPulses;

                //XCPCOM-916 Actions on Pulse Capture Swicth "S" from status "E2" to status "E0"
                pulseCaptureMessage.wFactorOnPulse = (byte)PulseCaptureSetup.PulseCaptureOnPulseTypes.None;

                pulseCaptureMessage.wFactorNumber = 0;

                //XCPCOM-916 Actions on Pulse Capture Swicth "D" from status "L" to status "ZF80"
                pulseCaptureMessage.wFactorDuration = 3000;

                //XCPCOM-916 Actions on Pulse Capture Swicth "Z":OFF, set off buzzer and buzzer duration to zero
                pulseCaptureMessage.wFactorBuzzer = (byte)Programmer.Libraries.BL.Models.PulseCaptureWFactorBuzzerTypes.PULSE_CAPTURE_BUZZER_NONE;
                pulseCaptureMessage.wFactorBuzzerDuration = 0;

                pulseCaptureMessage.wSource = MyPulseCaptureSource;

                MyInterfaceComms.SendMessage(MessageTypes.UartData,
                                             PulseCaptureMessageLength,
                                             pulseCaptureMessage);

                // #595372 3rd parameter must be greater than 1000 (Pulse CAP delay value).
                EnumWaitForResponseResult result = MyInterfaceComms.WaitForResponse(MessageTypes.PulseCaptureData,
                                                                                    2000,
                                                                                    cancellationToken,
                                                                                    start_rpm_sensor_test_thread_name,
                                                                                    false);

                if (result != EnumWaitForResponseResult.ResponseReceived)
                {
                    // A cancelled wait ends the thread quietly. Any other failure, such as a
                    // timeout, is raised as a communication error through the catch block below.
                    if (MyInterfaceComms.WaitForResponseResult == EnumWaitForResponseResult.Cancelled)
                    {
                        return;
                    }

                    throw new SyleliaCommunicationException(EnumErrorCode.ERR_PROGRAMMER_ECB_RESPONSE_RECEIVED_EXPECTED);
                }

                Boolean finished = true;
                int pulseCount = 0;
                while (finished)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    // Don't continue until the pulse capture data has been updated
                    while (MyInterfaceComms.ReceivedMessageType != MessageTypes.UartData)
                    {
                        if (cancellationToken.IsCancellationRequested)
                        {
                            return;
                        }
                    }

                    // The received type is cleared before the data is read, so the next pass waits
                    // for a fresh message instead of reusing this one.
                    MyInterfaceComms.ReceivedMessageType = MessageTypes.Unknown;
                    MyInterfaceComms.Wait(10);

                    IPulseCaptureData data = MyInterfaceComms.GetPulseCaptureData();
                    pulseCount = (int)data.GetPulseData(MyInterfaceComms.ReceivedData).wFactorCount;
                    // Setting finished to false ends the loop after a single reading. The loop
                    // only ever takes one sample.
                    finished = false;
                }

                // Cleanup runs before the event is raised, so listeners that start comms again
                // find the pulse capture and interface already released.
                cleanUpWorkAndThread();

                OnTestCompleted(new Common.XCut.EventArgs.PulseCountEventArgs(pulseCount, true));
            }
            catch (Exception ex)
            {
                // Exceptions are handed to the ThreadManager together with this thread's token
                // source, instead of escaping the background thread.
                ThreadManager.Instance.InvokeThreadException(CancellationTokenFactory.Instance.GetTokenSource(cancellationToken), this, ex);
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, 
        /// or resetting managed unmanaged resources.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Need to dispose managed items here.")]
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, 
        /// or resetting unmanaged resources.
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }
    }
}
