using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Fac_IFBoardComms       = Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using dp                     = Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using tachoDataModel         = Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using klineMsg               = Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using pulseCapture           = Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    /// <summary>
    /// Simulates vehicle speed: sends k-factor pulses to the tacho while a background task counts
    /// the pulses coming back and turns them into distance travelled.
    /// </summary>
    public class SpeedDataProviderStub : DisposableObject,  Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders.ISpeedDataProvider
    {
        /// <summary>
        /// Shared handshake between the capture task and every start and stop command; Block resets
        /// it while a command runs, so the capture loop waits and does not read pulses in the
        /// middle of a command.
        /// </summary>
        private readonly ManualResetEventSlim                   resetEvent;
        private readonly tachoDataModel::ITachoType             tachoType;
        private readonly klineMsg::IKLineMessageRoutines        klineRoutine;

        private readonly Fac_IFBoardComms::IInterfaceComms      comms;
        private CancellationTokenSource                         tokenSource;
        private CancellationToken                               token;
        private Task                                            captureTask;
        /// <summary>
        /// Static, so all instances share one duration timer; a new StartSpeed or StopSpeed
        /// replaces the reference without disposing the old timer.
        /// </summary>
        private static Timer                                    duration;
        private Decimal myDistance = 0;


        public SpeedDataProviderStub(ref Fac_IFBoardComms::IInterfaceComms comms,
                                tachoDataModel::ITachoType tachoType,
                                klineMsg::IKLineMessageRoutines klineRoutine)
        {
            this.comms          = comms;
            this.tachoType      = tachoType;
            this.klineRoutine   = klineRoutine;
            resetEvent          = new ManualResetEventSlim         (false);
        }


        public Decimal DistanceTravelled
        {
            get { return myDistance; }
            private set { myDistance = value; }
        }


        /// <summary>
        ///     Starts the speed/distance sim test and distance capture tasks.
        /// </summary>
        /// <param name="speed">The speed that the tacho is required to simulate.</param>
        /// <param name="kFactor">The k-Factor of the rolling road.</param>
        public void StartTest(byte speed, ushort kFactor)
        {
            // A new token for each test; StopTest and the capture loop depend on this token being
            // the one for the running test.
            tokenSource = new CancellationTokenSource();
            token = tokenSource.Token;

            // We should start the tacho pulse capture process first, before we start the distance travelled calculation task.
            captureTask = Task.Factory.StartNew(() => CapturePulses(kFactor, resetEvent), token);

            Trace.WriteLine("Waiting for pulse capture to begin");
            // Blocks until the capture task has sent its first wait or has ended; starting the pulses earlier
            // could send pulses before capture is ready and lose them from the count.
            WaitHandle.WaitAny(new WaitHandle[] { resetEvent.WaitHandle, ((IAsyncResult)captureTask).AsyncWaitHandle });
            if (captureTask.IsFaulted)
                captureTask.Wait();
            Trace.WriteLine("Pulse capture started - it is now safe to begin pulse generation");

            StartSpeed(speed, kFactor);
        }

        /// <summary>
        /// Runs in a continuous loop, reading any captured pulses and calculate from the K-Factor how
        ///     far the tacho has travelled.
        /// </summary>
        /// <param name="kfactor">The k-factor of the Rolling Road.</param>
        /// <param name="mres">A class representing a manual reset event that will be blocked until pulse
        /// capture is successfully initialised.</param>
        private void CapturePulses(ushort kfactor, ManualResetEventSlim mres)
        {
            // Distance per pulse in millionths of a unit of the k-factor; for example a k-factor
            // of 8000 gives 1000000 / 8000 = 125 per pulse.
            var distance = (decimal)1000000 / kfactor;

            // Counts consecutive timeouts; three in a row end the loop.
            int cntTo = 0;
            pulseCapture::PulseCaptureData.CapturedPulseData cpd = new pulseCapture::PulseCaptureData.CapturedPulseData();
            DistanceTravelled = 0;

            Fac_IFBoardComms::InterfaceCommsExtensions.StartTachoPulseCapture(comms, tachoType.TachoId);

            Fac_IFBoardComms::EnumWaitForResponseResult res = Fac_IFBoardComms::EnumWaitForResponseResult.E_CommsError;
            do
            {
                if (!token.IsCancellationRequested)
                    res = comms.WaitForResponse(Fac_IFBoardComms::MessageTypes.TachoSimStartPulseCaptureRsp, 1000, token, "SpeedSim_PulseCapture", false);

                // Set on every pass so that StartTest is released after the first wait, even when
                // that wait timed out.
                mres.Set();
                if (comms.TimeoutState)
                {
                    ++cntTo;
                }
                else
                {
                    cntTo = 0;

                    cpd = Fac_IFBoardComms::InterfaceCommsExtensions.GetCapturedPulses(comms);

                    // The running total is recomputed from the board's cumulative count each time,
                    // not added to; for example 16000 pulses at 125 gives 2000000, which is 2.000
                    // km after dividing by 1000000.
                    DistanceTravelled = (cpd.wFactorTotalCount * distance);

                    decimal distance_km = Math.Round(DistanceTravelled / 1000000, 3, MidpointRounding.AwayFromZero);

                    // Nothing is published while the rounded distance is still zero.
                    if (distance_km > 0)
                        EA.Publish(new DistanceTravelledMessageStub(distance_km));

                    if (token.IsCancellationRequested)
                        break; // can't return, need to reset the mres.

                    // Waits here while a start or stop command holds the event reset, so the board
                    // is not polled during that command.
                    mres.Wait();
                }
            } while (!token.IsCancellationRequested && cntTo < 3);

            // One last wait after the loop picks up pulses counted after cancellation, so the
            // final distance includes them.
            comms.WaitForResponse(Fac_IFBoardComms::MessageTypes.TachoSimStartPulseCaptureRsp, 3000, null, false);

            cpd = Fac_IFBoardComms::InterfaceCommsExtensions.GetCapturedPulses(comms);

            DistanceTravelled = (cpd.wFactorTotalCount * distance);

            decimal distance_kmTenToSix = Math.Round(DistanceTravelled / 1000000, 3, MidpointRounding.AwayFromZero);

            if (distance_kmTenToSix > 0)
            {
                EA.Publish(new DistanceTravelledMessageStub(distance_kmTenToSix));
            }

            // Capture is stopped only after the final count has been read.
            TryStopCapture(3);

            // Left reset so that any later wait on the event blocks until a new capture task sets
            // it.
            mres.Reset();
            Trace.WriteLine("SpeedSimulator: CapturePulses() - Leaving CapturePulses()");
        }


        private void TryStopCapture(int tries)
        {
            try
            {
                // Let the IF board and process know we have stopped
                Trace.WriteLine("SpeedSimulatorModel.StopTachoPulseCapture");
                Fac_IFBoardComms::InterfaceCommsExtensions.StopTachoPulseCapture(comms);
            }
            catch (SyleliaCommunicationException e)
            {
                Trace.WriteLine("SpeedSimulatorModel.StopTachoPulseCapture: Timed out on an attempt");
                // Only a timeout is turned into the E_Unknown exception; other communication
                // errors are rethrown unchanged. The tries argument is not used, so only one
                // attempt is made.
                if (e.ErrorCode != EnumErrorCode.E_Timeout)
                    throw;

                throw new SyleliaCommunicationException("Tried to stop sending speed to the tacho, timed out, and getting no love in return. I'm outta here!", EnumErrorCode.E_Unknown);
            }
        }


        /// <summary>
        /// Stops the speed sim test and distance capture tasks.
        /// </summary>
        public void StopTest()
        {
            // Does nothing unless a test was started and is not already cancelled, so repeated
            // calls are harmless.
            if (tokenSource != null && !tokenSource.IsCancellationRequested && captureTask != null)
            {
                try
                {
                    StopSpeed();

                    Trace.WriteLine("SpeedSimulator: StopTest() Stopping Speed...done!");
                }
                catch (AggregateException ae)
                {
                    // We can expect that the first exception is the one we want to rethrow or log as generating a failure.
                    var throwException = ae.Flatten().InnerExceptions.First();

                    if (throwException is SyleliaException)
                        throw throwException;
                    
                    // Wrap all other exceptions in an SyleliaExceptions...
                    throw new SyleliaException("Speed Simulator background task choked! See inner exception", throwException, EnumErrorCode.E_Unknown);
                }
                finally
                {
                    // We need to cancel the task from capturing pulses, and wait for this to complete.
                    tokenSource.Cancel();
                    // Waits up to one second; if the task is still running, execution goes on
                    // anyway and only the trace line is skipped.
                    bool success = captureTask.IsCompleted || captureTask.Wait(1000);
                    Trace.WriteIf(success, "SpeedSimulator: StopTest() capture pulse task completed successfully!");
                }
            }
        }


        /// <summary>
        /// Stops the speed sim test and distance capture tasks.
        /// </summary>
        public void CancelTest()
        {
            // Stops only the pulse output; the capture token is not cancelled, so the capture task
            // keeps running until StopTest or CleanUp.
            try
            {
                StopSpeed();

                Trace.WriteLine("SpeedDataProvider: CancelTest() Stopping Speed...done!");
            }
            catch (AggregateException ae)
            {
                // We can expect that the first exception is the one we want to rethrow or log as generating a failure.
                var throwException = ae.Flatten().InnerExceptions.First();

                if (throwException is SyleliaException)
                    throw throwException;
                
                // Wrap all other exceptions in an SyleliaExceptions...
                throw new SyleliaException("Speed Simulator background task choked! See inner exception", throwException, EnumErrorCode.E_Unknown);
            }
        }

        /// <summary>
        /// Starts sending the speed and runs the continuation after a duration, stopping the speed first if it is the final speed.
        /// </summary>
        /// <param name="speed">The speed to simulate.</param>
        /// <param name="kFactor">The kFactor.</param>
        /// <param name="durationInSeconds">The duration in seconds.</param>
        /// <param name="continuation">The next task to perform after durationInSeconds.</param>
        /// <param name="isFinalSpeed">Indicates that the speed is stopped after the duration.</param>
        public void StartSpeed(byte speed, ushort kFactor, int durationInSeconds, Action continuation, bool isFinalSpeed)
        {
            Trace.WriteLine("Setting Speed to  : " + speed);
            Trace.WriteLine("durationInSeconds : " + durationInSeconds);

            // One-shot timer that fires after durationInSeconds; with isFinalSpeed, speed is
            // stopped before the continuation runs.
            Timer timer = null;
            timer = new Timer(dummy =>
            {
                AutoResetEvent wait = new AutoResetEvent(false);
                if (isFinalSpeed)
                {
                    Trace.WriteLine("SpeedSimulator: Stopping after specified duration.");
                    StopSpeed();
                }

                Task.Factory.StartNew(() =>
                {
                    // The continuation waits until the timer signals that its disposal is
                    // complete, so it never runs while this callback is still inside the timer.
                    wait.WaitOne();
                    // Clears the shared static field only if it still refers to this timer.
                    Interlocked.CompareExchange(ref duration, null, timer);
                    wait.Dispose();
                    Trace.WriteLine("Duration timer disposed");

                    continuation();
                });

                Trace.WriteLine("Disposing duration timer");
                if (!timer.Dispose(wait))
                    wait.Set();

            }, null, Timeout.Infinite, Timeout.Infinite);
            duration = timer;
            timer.Change(durationInSeconds * 1000, Timeout.Infinite);

            // Pulses begin at once; the timer only controls what happens at the end of the
            // duration.
            StartSpeed(speed, kFactor);
        }

        public void StopSpeed(int durationInSeconds, Action continuation)
        {
            Trace.WriteLine("Setting Speed to: 0 for " + durationInSeconds);

            StopSpeed();

            // One-shot timer: the continuation runs once on a thread-pool thread after the pause
            // at zero speed.
            duration = new Timer(dummy =>
            {
                Debug.WriteLine("SpeedSimulator: Continuing after specified duration.");

                continuation();

            }, null, durationInSeconds * 1000, Timeout.Infinite);
        }

        public void StartSpeed(byte speed, ushort kFactor)
        {
            // The board command runs while the event is reset, so the capture loop pauses until it
            // returns.
            resetEvent.Block(() => Fac_IFBoardComms::InterfaceCommsExtensions.StartSendingKFactorPulses(comms, kFactor, speed));
        }

        public void StopSpeed()
        {
            resetEvent.Block(() => Fac_IFBoardComms::InterfaceCommsExtensions.StopSendingKFactorPulses(comms));
        }

        /// <summary>
        /// Cleans up the provider after use.
        /// </summary>
        /// <param name="kLineInitialisationFailed">Indicates that the kline initilisation process has failed.</param>
        public void CleanUp(bool kLineInitialisationFailed)
        {
            try
            {
                StopTest();
            }
            finally
            {
                // Polls until the capture task ends; if the task never finishes, this loop never
                // returns.
                while ((captureTask != null) && (!captureTask.IsCanceled) && (!captureTask.IsCompleted))
                {
                    Thread.Sleep(250);
                    Trace.WriteLine("Waiting for captureTask to complete");
                }
                // An empty task list is passed, so the faulted-task reporting in CleanUpCore finds
                // nothing here.
                CleanUpCore(new Task[] { }, kLineInitialisationFailed);
            }
        }

        /// <summary>
        /// Handles the core clean up operations for the sub-class.
        /// </summary>
        /// <param name="tasks">The tasks associated with clean-up.</param>
        /// <param name="kLineInitialisationFailed">Indicates if the KLinem was not succesfully initilialised.</param>
        private void CleanUpCore(IEnumerable<Task> tasks, bool kLineInitialisationFailed)
        {
            if (duration != null)
            {
                duration.Dispose();
                duration = null;
            }

            Trace.WriteLine("SpeedSimulator: CleanUpCore(), disposing timer...done!");

            // The K-Line stop is wrapped in Block so capture polling pauses while it runs, and it
            // is skipped when K-Line initialisation failed.
            resetEvent.Block(() =>
                             {
                                 if (tachoType.KLine && !kLineInitialisationFailed)
                                    klineRoutine.StopCommsResourcesFromReadState(comms, tachoType.TachoNameId, true);
                             });

            Trace.WriteLine("SpeedSimulator: CleanUpCore(), closing Kline comms...done!");

            // Publishes only the first inner exception of each faulted task.
            foreach (var task in tasks.Where(task => task.IsFaulted && task.Exception != null && task.Exception.InnerExceptions.Count > 0))
                EA.Publish(new ThreadingExceptionMessage(this, task.Exception.InnerExceptions[0]));
            Trace.WriteLine("SpeedSimulator: CleanUpCore(), looking for exceptions....done");
        }

        #region IDisposable Pattern Members

        protected override void DisposeOfManagedObjects()
        {
            Trace.WriteLine("SpeedSimulatorProvider: DisposeOfManagedObjects(), looking for exceptions....done");

            // The timer is static, so disposing one instance also disposes a timer that another
            // instance may be using.
            if (duration != null)
            {
                duration.Dispose();
                duration = null;
            }

            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }

        #endregion
    }

    static class ManualResetEventSlimExtensions
    {
            internal static void Block(this ManualResetEventSlim mres, Action action)
            {
                // Reset before the action and Set in finally, so waiters are released even when
                // the action throws; an event that was unset before the call ends up set
                // afterwards.
                mres.Reset();
                try { action(); }
                finally { mres.Set(); }
            }
    }


}
