using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Annex1bDataDefinitions;
using Fenmerex.WP.Common.Services.Contracts;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Legal;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    /// <summary>
    /// Model that tracks the actual distance travelled during a France or Italy 1000m test with the photocell
    /// </summary>
    public sealed class OneThousandMeterTestFranceItalyTrackModel : CommsDisposableObject, IOneThousandMeterTestFranceItalyTrackModel
    {
        /// <summary>
        /// Fixed six-byte command frames; they are sent with length 6 and must stay exactly this
        /// long.
        /// </summary>
        private readonly byte[] PHOTOCELL_IDLE_MODE = { 0x36, 0x4D, 0x00, 0x01, 0x00, 0x84 };
        private readonly byte[] PHOTOCELL_FD_MODE = { 0x36, 0x4D, 0x00, 0x01, 0x01, 0x85 };

        private readonly IKLineMessageRoutines kLine;

        private readonly IInterfaceComms comms;

        private readonly IFormatDisplayAnnex1bParameters annexParameters;

        private readonly string tachoNameId;

        /// <summary>
        /// Set by CleanUpComms after the comms are shut down, so StopTest can block until the
        /// photocell is back to idle.
        /// </summary>
        private readonly ManualResetEventSlim resetEvent;

        private CancellationTokenSource testCancellationTokenSource;
        private CancellationToken testCancellationToken;

        public OneThousandMeterTestFranceItalyTrackModel(IKLineMessageRoutines kLine, ITachoDataProvider tachoType, IFormatDisplayAnnex1bParameters annexParameters)
        {
            this.kLine = kLine;
            comms = CommsAllocationManager.RequestComPort(this);
            this.annexParameters = annexParameters;
            tachoNameId = tachoType.GetTachoTypeFromDB().TachoNameId;
            
            resetEvent = new ManualResetEventSlim(false);
        }        

        /// <summary>
        /// Returns at once if no test was ever started; otherwise it cancels and blocks until
        /// cleanup has run, so it must not be called from the thread that runs cleanup.
        /// </summary>
        public void StopTest()
        {
            if (testCancellationTokenSource == null)
            {
                return;
            }

            testCancellationTokenSource.Cancel();
            resetEvent.Wait();
        }

        /// <summary>
        /// Sets the photocell to FD mode.
        /// </summary>
        public void SetPhotocellToFDMode()
        {
            // Each mode change waits up to 1000 for the ApplyPhotocellMode acknowledgement before
            // going on.
            comms.SendMessage(MessageTypes.PhotocellMode, 6, PHOTOCELL_FD_MODE);
            comms.WaitForResponse(MessageTypes.ApplyPhotocellModeResponse, 1000, "Waiting for ApplyPhotocellMode ack ");
        }

        /// <summary>
        /// Sets the photocell to idle mode.
        /// </summary>
        public void SetPhotocellToIdleMode()
        {
            comms.SendMessage(MessageTypes.PhotocellMode, 6, PHOTOCELL_IDLE_MODE);
            comms.WaitForResponse(MessageTypes.ApplyPhotocellModeResponse, 1000, "Waiting for ApplyPhotocellMode ack ");
        }

        /// <summary>
        /// Despite the name, setting the photocell mode and starting K-line comms happen
        /// synchronously and may throw; only the pulse waits run in the background.
        /// </summary>
        public void StartTestAsync()
        {
            SetPhotocellToFDMode();

            // start comms
            var resp = kLine.InitiateComms(comms, KlineMessage.KlineIoControlTypes.None);
            if (!resp.status)
            {
                throw new SyleliaCommunicationException("Unable to initiate comms", kLine.DetermineKlineResponseError(resp, true), new SyleliaAppExtendedExceptionInfo());
            }

            // A fresh token source is created for each start, so StopTest cancels only the current
            // run.
            testCancellationTokenSource = new CancellationTokenSource();
            testCancellationToken = testCancellationTokenSource.Token; // Create cancellationspace
            
            var firstPulse = Task<decimal>.Factory.StartNew(WaitForFirstFlexiSwitchPulse, testCancellationToken);
            // The second wait starts only after the first has produced the initial odometer
            // reading; cancelling before that skips it.
            var secondPulse = firstPulse.ContinueWith(tsk => WaitForSecondFlexiSwitchPulse(tsk.Result), testCancellationToken);

            // Cleanup runs whether the tasks completed, faulted or were cancelled.
            Task.Factory.ContinueWhenAll(new[] { firstPulse, secondPulse }, CleanUpComms);
        }

        private decimal WaitForFirstFlexiSwitchPulse()
        {
            // Cancellation before the capture starts ends the task as cancelled rather than
            // faulted.
            testCancellationToken.ThrowIfCancellationRequested(); // Check cancellationtoken state

            comms.StartFlexiSwitchPulseCapture(2);

            if (!WaitForFlexiSwitch())
                return 0;

            // The first reading (tenths of a km) in km is published and used as the baseline;
            // PublishTestResults takes the second to km likewise.
            var odo = annexParameters.FormatOdometerToKm(comms, tachoNameId);
            odo = odo / 10M;

            Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA.Publish(new OneThousandMeterTestInitialValuesMessage(odo));

            return odo;
        }

        /// <summary>
        /// Returns false only on cancellation; a wrong message type throws and faults the calling
        /// task.
        /// </summary>
        private bool WaitForFlexiSwitch()
        {
            testCancellationToken.ThrowIfCancellationRequested(); // Check cancellationtoken state

            // A timeout of -1 waits indefinitely, so only a pulse or a cancellation ends this
            // wait.
            comms.WaitForResponse(MessageTypes.PulseCaptureDataResponse, -1, testCancellationToken);

            if (testCancellationToken.IsCancellationRequested) // If cancelled, return
                return false;

            // Verify that it was a flexi pulse
            if (comms.ReceivedMessageType != MessageTypes.PulseCaptureDataResponse)
                throw new SyleliaCommunicationException("Wrong type of pulse or, no pulse received from the flexi switch!", EnumErrorCode.Slave, new SyleliaAppExtendedExceptionInfo());

            // Read 00 00 and end of buffer - ensure that the flexi pulse is done before deleting the buffer
            comms.Wait(1);
            comms.GetPulseCaptureData().GetPulseData(comms.ReceivedData);

            // Clearing the type stops the next wait from matching this pulse a second time.
            comms.ReceivedMessageType = MessageTypes.None; // clear message type
            comms.Wait(10); // pause after the response

            return true;
        }

        /// <summary>
        /// A zero first reading from a cancelled first wait still reaches here, but the
        /// cancellation check inside WaitForFlexiSwitch stops it before any results are published.
        /// </summary>
        private void WaitForSecondFlexiSwitchPulse(decimal firstReading)
        {
            // Check the return value because if it is false it means that the
            // test application wizard has been exited early, no pulses have arrived.
            if (!WaitForFlexiSwitch())
                return;

            var odo = annexParameters.FormatOdometerToKm(comms, tachoNameId);

            // Results are published from the background task, not the UI thread.
            OneThousandMeterTestModel.PublishTestResults(firstReading, odo);
        }

        private void CleanUpComms(Task[] tasks)
        {
            try
            {
                // stop the comms
                kLine.StopCommsResourcesFromProgrammingState(comms, tachoNameId);

                // The photocell is returned to idle before resetEvent is set, so StopTest returns
                // only after idle mode is acknowledged.
                SetPhotocellToIdleMode();
            }
            finally
            {
                // Set even when a cleanup command throws, so StopTest cannot hang.
                resetEvent.Set();
            }

            // Only the first faulted task's first inner exception is published; the break stops
            // any further reports.
            foreach (var task in tasks.Where(task => task.IsFaulted && task.Exception != null && task.Exception.InnerExceptions.Count > 0))
            {
                Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA.Publish(new ThreadingExceptionMessage(this, task.Exception.InnerExceptions[0]));
                break;
            }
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
}
