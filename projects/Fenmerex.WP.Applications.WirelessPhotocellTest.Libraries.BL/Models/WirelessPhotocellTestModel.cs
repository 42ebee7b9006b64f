using System;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.WirelessPhotocellTest.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using static Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureSetup;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;

namespace Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.BL.Models
{
    /// <summary>
    /// Runs the photocell test against the interface board. Each public step takes the com port
    /// through CommsAllocationManager and gives it back in a finally block, so one step never holds
    /// the port while another runs.
    /// </summary>
    public class WirelessPhotocellTestModel : CommsDisposableObject, IWirelessPhotocellTestModel
    {
        
        #region Private Fields

        /// <summary>
        /// The required pulses to pass the test
        /// </summary>
        private const byte REQUIRED_PULSES = 1;

        /// <summary>
        /// Length of the pulse capture message.
        /// </summary>
        private const byte PULSE_CAPTURE_MSG_LENGTH = 51;

        /// <summary>
        /// Wheel Mode data
        /// </summary>
        private readonly Byte[] PHOTOCELL_WHEEL_MODE = new Byte[] { 0x36, 0x4D, 0x00, 0x01, 0x02, 0x86 };

        /// <summary>
        /// Idle mode data
        /// </summary>
        private readonly Byte[] PHOTOCELL_IDLE_MODE = new Byte[] { 0x36, 0x4D, 0x00, 0x01, 0x00, 0x84 };

        /// <summary>
        /// Settings provider data access.
        /// </summary>
        internal ISettingsDataProvider _settingsDataProvider;

        /// <summary>
        /// One cancellation token 
        /// </summary>
        private CancellationTokenSource tokenSource;

        /// <summary>
        ///  One cancellation token 
        /// </summary>
        private CancellationToken token;

        /// <summary>Gets the interface comms class.</summary>
        /// <value>The interface comms class.</value>
        protected IInterfaceComms MyInterfaceComms;

        #endregion

        /// <summary>
        /// Gets or sets the wireless photocell test database provider.
        /// </summary>
        /// <value>The wireless photocell test database provider.</value>
        protected IWirelessPhotocellTestDatabaseProvider WirelessPhotocellTestDatabaseProvider { get; set; }

        #region Constructors

        /// <summary>Class constructor.</summary>
        public WirelessPhotocellTestModel(IWirelessPhotocellTestDatabaseProvider databaseProvider, ISettingsDataProvider settingsProvider)
        {
            if (databaseProvider == null)
            {
                throw new ArgumentNullException("databaseProvider");
            }

            if (settingsProvider == null)
            {
                throw new ArgumentNullException("settingsProvider");
            }

            WirelessPhotocellTestDatabaseProvider = databaseProvider;

            _settingsDataProvider = settingsProvider;

            tokenSource = new CancellationTokenSource ( );

        }
        #endregion

        #region Public Methods

        /// <summary>
        /// RunWirelessPhotocellTest
        /// </summary>
        public void RunWirelessPhotocellTest()
        {
            // A source cancelled when the page was left is replaced, so a test started after the
            // page is shown again can wait for pulses.
            if (tokenSource.IsCancellationRequested)
            {
                tokenSource = new CancellationTokenSource ( );
            }

            // The test runs on a background task, so the caller returns at once and the result
            // arrives only through the published status message. An exception inside the task is
            // not seen by the caller.
            Task.Factory.StartNew(() =>
            {
                bool testPassed = StartPhotocellWheelPulseCapture();
                if (!testPassed)
                {
                    // On failure the processor is reset and the capture is tried once more. Only
                    // the second result is reported.
                    ResetRenesasProcessor ( );
                    testPassed = StartPhotocellWheelPulseCapture();
                }
                // The message says the test is no longer in progress and reports REQUIRED_PULSES
                // as the pulse count even when the test failed.
                EA.Publish(new WirelessPhotocellTestStatusMessage(false, testPassed, REQUIRED_PULSES));

                // The unit is returned to idle after the result has been published, so a failure
                // here does not change the reported outcome.
                testPassed = ReleaseWirelessPhotocellWheelMode();

                if (!testPassed)
                {
                    ResetRenesasProcessor();
                    testPassed = ReleaseWirelessPhotocellWheelMode();
                }

                

            });
        }

        /// <summary>
        /// ReleaseWirelessPhotocellWheelMode
        /// </summary>
        /// <returns>True or false</returns>
        public bool ReleaseWirelessPhotocellWheelMode ( )
        {
            bool theReturnValue = false;
            try
            {
                RequestComms ( );
                MyInterfaceComms.SendMessage ( MessageTypes.ApplyWirelessPhotocellMode, 6, PHOTOCELL_IDLE_MODE );
                // WaitForResponse is negated, so a false return from it counts as a received
                // acknowledgement. The wait is 1000 ms.
                theReturnValue = !MyInterfaceComms.WaitForResponse ( MessageTypes.WirelessPhotocellModeAck, 1000, "Waiting for ReleaseWirelessPhotocellWheelMode ack " );
            }
            finally
            {
                ReleaseComms ( );
            }

            return theReturnValue;
        }

        /// <summary>
        /// StartPhotocellWheelPulseCapture
        /// </summary>
        /// <returns>True or false</returns>
        public bool StartPhotocellWheelPulseCapture ( )
        {
            bool theReturnValue = false;
            try
            {
                RequestComms ( );
                // The mode switch and the pulse capture run under the same port request, so the
                // port is not released between the acknowledgement and the capture.
                MyInterfaceComms.SendMessage ( MessageTypes.ApplyWirelessPhotocellMode, 6, PHOTOCELL_WHEEL_MODE );
                theReturnValue = !MyInterfaceComms.WaitForResponse ( MessageTypes.WirelessPhotocellModeAck, 1000, "Waiting for ApplyWirelessPhotocellWheelMode ack " );
                if ( theReturnValue )
                {
                    theReturnValue = this.CaptureWheelPulses ( );
                }
            }
            finally
            {
                ReleaseComms ( );
            }

            return theReturnValue;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Capture sample pulses 
        /// </summary>
        /// <returns>True if test passed else false</returns>
        private bool CaptureWheelPulses()
        {
            EnumWaitForResponseResult theResult;
            PulseCaptureData.CapturedPulseData theData;
            Byte captureCounts = 0;
            bool isTestPassed = false;

            // Publishes "in progress" with zero pulses before the capture is armed. The 50 wait
            // that follows comes before the capture message is sent.
            EA.Publish(new WirelessPhotocellTestStatusMessage(true, isTestPassed, captureCounts));
            MyInterfaceComms.Wait(50);

            PulseCaptureMessage thePulseCaptureMessage = new PulseCaptureMessage()
            {
                rollerFactor1Start = PulseCaptureStartTypes.WHEEL_SPEED2_SM,
                rollerOnPulse = PulseCaptureOnPulseTypes.Falling,
                rollerFactor1Number = 1,
                rollerFactor1Duration = 0,
                rollerDebounce = PulseCaptureDebounce.PREDIV_251
            };

            MyInterfaceComms.SendMessage(MessageTypes.ApplyWheelPulseCapture, PULSE_CAPTURE_MSG_LENGTH, thePulseCaptureMessage);

            // The token comes from the current source. Once Dispose has cancelled it, every later
            // capture loop sees the Stopped result until the next run replaces the source.
            token = tokenSource.Token;

            // With no cancellation this loop has no limit on attempts. A 3000 timeout or any
            // result other than MessageMatched or Stopped just waits again, so a unit that never
            // pulses keeps the loop running.
            while (captureCounts < REQUIRED_PULSES)
            {
                theResult = MyInterfaceComms.WaitForResponse(MessageTypes.ApplyWheelPulseCapture, 3000, token);
                if (theResult == EnumWaitForResponseResult.MessageMatched)
                {
                    theData = CapturedPulseData(MyInterfaceComms);

                    // A single matched reply counts at most once, even if it reports several
                    // pulses.
                    if (theData.rollerFactor1Count >= 1)
                    {
                        ++captureCounts;                        
                        EA.Publish(new WirelessPhotocellTestStatusMessage(true, isTestPassed, captureCounts));
                    }
                }
                else if (theResult == EnumWaitForResponseResult.Stopped)
                {
                    isTestPassed = false;
                    break;
                }
            }

            // If the loop was stopped after enough pulses were already counted, this still marks
            // the test as passed.
            if (captureCounts >= REQUIRED_PULSES)
            {
                isTestPassed = true;
            }

            // Setup Cancellation means we can just overwrite it's state here, so no need to reset.
            MyInterfaceComms.StopWheelPulseCapture();
            return isTestPassed;
        }
        

        #endregion

        #region DisposableObject

        /// <summary>Ends a capture still waiting for pulses, so it gives the com port back, on
        /// every call, as the page disposes the model each time it is left.</summary>
        public override void Dispose()
        {
            tokenSource.Cancel ( );
            base.Dispose ( );
        }

        /// <summary>Disposes of managed resources.</summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects ( );
        }

        /// <summary>Disposes of unmanaged resources.</summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects ( );
        }

        #endregion

        #region Helper Methods


        /// <summary>
        /// GetWheelPulseCapture
        /// Caution: there is no data - error checking done here.
        /// </summary>
        /// <returns>Captured pulse counts data</returns>
        private static PulseCaptureData.CapturedPulseData CapturedPulseData(IInterfaceComms ic)
        {
            var pd = new PulseCaptureData();

            // ReceivedData is parsed as it stands, with no length or content check, so this must
            // only be called right after a MessageMatched result.
            PulseCaptureData.CapturedPulseData theData = pd.GetPulseData(ic.ReceivedData);

            return theData;
        }

        /// <summary>Releases Comms from this class.</summary>
        public void ReleaseComms()
        {
            CommsAllocationManager.ReleaseComPort(this);
        }

        /// <summary>Request comms for this class.</summary>
        private void RequestComms()
        {
            MyInterfaceComms = CommsAllocationManager.RequestComPort(this);
        }
        #endregion

        private void ResetRenesasProcessor()
        {
            // The cast assumes the container resolves ICalibrationModel to CalibrationModel; any
            // other implementation throws InvalidCastException. The instance is disposed right
            // after use, so it must not be one that is shared elsewhere.
            CalibrationModel calibrationModel = (CalibrationModel)IoC.Get<ICalibrationModel>();
            calibrationModel.InitialiseRenesas();
            calibrationModel.Dispose();            
        }
    }
}
