/*
 * Drives a tacho's speed simulation and measures the distance it reports. StartTest starts
 * CapturePulses on a background task, which reads pulse-capture replies from the shared interface
 * comms and publishes DistanceTravelledMessage events. Meanwhile StartSpeed and StopSpeed send
 * k-factor pulse commands on the same comms. The resetEvent takes turns between the two sides: the
 * capture loop holds it reset while it waits for a reply, and Block holds it reset while a command
 * runs. Duration timers kept in a static field chain timed speed steps through continuation
 * callbacks. CleanUp or dispose releases that timer.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Messages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders {
  using System.Collections.Generic;

  /// <summary>
  /// This object only function at being used in conjuction with the PulseCaptureService
  /// </summary>
  public class SpeedDataProvider : DisposableObject, ISpeedDataProvider {
    /// <summary>
    /// Static, so one duration timer is shared by every SpeedDataProvider instance; each timed
    /// StartSpeed or StopSpeed replaces the reference, and CleanUpCore and dispose clear it.
    /// </summary>
    private static Timer duration;
    private readonly IInterfaceComms comms;

    private readonly ITachoType tachoType;

    private readonly IKLineMessageRoutines klineRoutine;

    private CancellationTokenSource tokenSource;

    private CancellationToken token;

    private Task captureTask;

    /// <summary>
    /// Signalled means the comms are free. Reset means either the capture loop is waiting on a
    /// reply or a command is running inside Block.
    /// </summary>
    private readonly ManualResetEventSlim resetEvent;

    /// <summary>
    /// Read by the radio-style distance calculation in CapturePulses; StartSpeed sets it after the
    /// pulse command is sent and StopSpeed sets it to 0.
    /// </summary>
    private byte simulatedSpeed;

    public SpeedDataProvider(ref IInterfaceComms comms, ITachoType tachoType, IKLineMessageRoutines klineRoutine) {
      this.comms = comms;
      this.tachoType = tachoType;
      this.klineRoutine = klineRoutine;
      // Starts signalled so StartSpeed and StopSpeed do not block when no capture loop is running.
      this.resetEvent = new ManualResetEventSlim(true);
    }

    /// <summary>
    /// Non-radio distance, worked out from pulse count times pulseRate and reset to 0 each time
    /// CapturePulses starts.
    /// </summary>
    public decimal DistanceTravelled { get; private set; }

    /// <summary>
    /// Starts test...
    /// </summary>
    /// <param name="speed">The speed.</param>
    /// <param name="kFactor">The k factor.</param>
    public void StartTest(byte speed, ushort kFactor) {
      // Resetting before the task starts makes StartSpeed below wait until the capture loop has
      // finished its first reply wait and set the event again.
      this.resetEvent.Reset();
      this.tokenSource = new CancellationTokenSource();
      this.token = this.tokenSource.Token;
      // The finally sets the event even if CapturePulses throws, so later StartSpeed or StopSpeed
      // calls do not wait forever.
      this.captureTask = Task.Factory.StartNew(() => { try { this.CapturePulses(kFactor, this.resetEvent); } finally { this.resetEvent.Set(); } }, this.token);
      this.StartSpeed(speed, kFactor);
    }

    /// <summary>
    /// Captures the pulses.
    /// </summary>
    /// <param name="kfactor">The kfactor.</param>
    /// <param name="mres">The resetEvent.</param>
    private void CapturePulses(ushort kfactor, ManualResetEventSlim mres) {
      // Distance per pulse: with kfactor 8000 this gives 125, so 8000 pulses make 1,000,000, which
      // the /1000000 below turns into 1.000 km.
      var pulseRate = 1000000 / (decimal)kfactor;
      var timeoutCount = 0;
      var pulsesPerSample = new PulseCaptureData.CapturedPulseData();
      decimal tempDistanceTravelled = 0;
      decimal updatePeriod = 0; // in millseconds
      decimal distInMetresPerSec = 0;
      var resultBuffer = new byte[0];
      var pulseData = new PulseCaptureData();
      this.DistanceTravelled = 0;
      this.comms.StartTachoPulseCapture(this.tachoType.TachoId);
      var result = EnumWaitForResponseResult.InterfaceCommandSucceeded;
      do {
        if (this.token.IsCancellationRequested == false) {
          mres.Reset();
          // Waits up to 1000 ms for a pulse-capture reply while the event is reset, so commands
          // wait until the comms are free.
          result = this.comms.WaitForResponse(MessageTypes.PULSE_CAPTURE_MESSAGE, 1000, this.token, "SpeedSim_PulseCapture");
          if (result == EnumWaitForResponseResult.InterfaceCommandSucceeded) {
            resultBuffer = this.comms.ReceivedData;
          }
        }
        // Lets a waiting StartSpeed or StopSpeed run its command between replies.
        mres.Set();
        // Only consecutive failures count; any success resets the count, and three failures in a
        // row end the loop.
        if (result != EnumWaitForResponseResult.InterfaceCommandSucceeded) {
          timeoutCount++;
          Trace.WriteLine("TimeoutCount = " + timeoutCount);
        }
        else {
          timeoutCount = 0;
          pulsesPerSample = pulseData.GetPulseData(resultBuffer);
          if (this.tachoType.IsRadioStyle == false) {
            // Uses the running total count, so each message carries the total distance so far, not
            // an increment.
            this.DistanceTravelled = pulsesPerSample.wFactorTotalCount * pulseRate; //  distance in mm travelled so far...
            tempDistanceTravelled = Math.Round(this.DistanceTravelled / 1000000, 3, MidpointRounding.AwayFromZero); // convert to km and round off so that the continua does not get it
          }
          else {
            // Radio style has no pulse total: with updateTime 1500 the period becomes 1000, and at
            // speed 90 that is 1000 × 0.025 / 1000000 = 0.000025.
            updatePeriod = pulsesPerSample.updateTime;
            updatePeriod *= 2;
            updatePeriod /= 3;
            distInMetresPerSec = this.simulatedSpeed / (decimal)3600;
            tempDistanceTravelled = (updatePeriod * distInMetresPerSec) / 1000000; // gives us distance as km...
            Trace.WriteLine("speedForCurrentPacket = " + this.simulatedSpeed + ", TempDistanceTravelled = " + tempDistanceTravelled);
          }
          // Zero results, such as a radio tacho at speed 0, are not published.
          if (tempDistanceTravelled > 0) {
            EA.Publish(new DistanceTravelledMessage(tempDistanceTravelled, this.tachoType));
          }
        }

        Thread.Yield();
        // Blocks here while a command inside Block holds the event reset, so the next reply wait
        // does not overlap it.
        mres.Wait();
      } while ((this.token.IsCancellationRequested == false) && timeoutCount < 3);
      // After the loop ends, waits once more, up to 3000 ms, and reads the last captured pulses
      // for a final non-radio total.
      this.comms.WaitForResponse(MessageTypes.PULSE_CAPTURE_MESSAGE, 3000);
      pulsesPerSample = this.comms.GetCapturedPulses();
      if (this.tachoType.IsRadioStyle == false) {
        this.DistanceTravelled = pulsesPerSample.wFactorTotalCount * pulseRate; //  distance in mm travelled so far...
        tempDistanceTravelled = Math.Round(this.DistanceTravelled / 1000000, 3, MidpointRounding.AwayFromZero); // convert to km and round off so that the continua does not get it
      } else {
        tempDistanceTravelled = 0;
      }
      if (tempDistanceTravelled > 0) {
        EA.Publish(new DistanceTravelledMessage(tempDistanceTravelled, this.tachoType));
      }
      // A SerialCancelFailure from stopping capture is turned into an UnexpectedErrors exception.
      // Any other SyleliaCommunicationException is rethrown unchanged.
      this.TryStopCapture(3);
      Trace.WriteLine("SpeedSimulator: CapturePulses() - Leaving CapturePulses()");
    }
    #region Private Methods

    private void TryStopCapture(int tries) {
      try {
        Trace.WriteLine("SpeedSimulatorModel.StopTachoPulseCapture");
        this.comms.StopTachoPulseCapture();
      }
      catch(SyleliaCommunicationException ex) {
        Trace.WriteLine("SpeedSimulatorModel.StopTachoPulseCapture: Timed out on an attempt");
        if (ex.ErrorCode != EnumErrorCode.SerialCancelFailure) throw;
        throw new SyleliaCommunicationException(
          "Tried to stop sending speed to the tacho, timed out, and getting no love in return. I'm outta here!", EnumErrorCode.UnexpectedErrors, new SyleliaAppExtendedExceptionInfo());
      }
    }

    /// <summary>
    /// Stops test...
    /// </summary>
    public void StopTest() {
      // Does nothing if no test was started or it is already cancelled.
      if (this.tokenSource == null 
        || this.tokenSource.IsCancellationRequested 
        || this.captureTask == null)
        return;

      try{
        this.StopSpeed();
        Trace.WriteLine("SpeedSimulator: StopTest() Stopping Speed...done!");
      }
      catch (AggregateException e) {
        // Only the first inner exception of the flattened aggregate is kept; a SyleliaException is
        // rethrown as it is, and anything else is wrapped with the tacho id.
        var handled = e.Flatten().InnerExceptions.First();
        if (handled is SyleliaException) throw handled;
        throw new SyleliaException("Speed Simulator background task choked! See inner exception", 
          handled,
          EnumErrorCode.UnexpectedErrors, 
          new SyleliaAppExtendedExceptionInfo() { TachoType = this.tachoType.TachoId });
      }
      finally {
        this.tokenSource.Cancel();
        // Skips waiting if the task has already finished; otherwise waits at most 1000 ms and only
        // traces on success.
        var wait = this.captureTask.IsCompleted || this.captureTask.Wait(1000);
        Trace.WriteIf(wait, "SpeedSimulator: StopTest() capture pulse task completed successfully!");
      }
    }

    /// <summary>
    /// Cancels test...
    /// </summary>
    public void CancelTest() {
      try {
        this.StopSpeed();
        Trace.WriteLine("SpeedDataProvider: CancelTest() Stopping Speed...done!");
      }
      catch (AggregateException e) {
        var handled = e.Flatten().InnerExceptions.First();
        if (handled is SyleliaException) throw handled;
        throw new SyleliaException("Speed Simulator background task choked! See inner exception",handled, EnumErrorCode.UnexpectedErrors, new SyleliaAppExtendedExceptionInfo() { TachoType = this.tachoType.TachoId });
      }
      finally {
        if (this.tokenSource != null) {
          this.tokenSource.Cancel();
          // Unlike StopTest this runs without checking for an earlier cancel, but only when a test
          // has created a token source.
          var wait = this.captureTask.Wait(1000);
          Trace.WriteIf(wait, "SpeedSimulator: StopTest() capture pulse task completed successfully!");
        }
      }
    }

    #endregion
    #region StartSpeed (with duration)...
    public void StartSpeed(byte speed, ushort kFactor, int durationInSeconds, Action continuation, bool isFinalSpeed) {
      Trace.WriteLine("Setting Speed to  : " + speed);
      Trace.WriteLine("durationInSeconds : " + durationInSeconds);
      Timer timer = null;
      // The callback optionally stops speed, then disposes its own timer and runs the continuation
      // on a separate task.
      timer = new Timer((x) => {
        if (isFinalSpeed) {
          Trace.WriteLine("SpeedSimulator: Stopping after specified duration.");
          this.StopSpeed();
        }
        // The continuation waits on this handle, which Dispose signals once the timer is disposed,
        // so it runs only after this callback has returned.
        var wait = new AutoResetEvent(false);
        Task.Factory.StartNew(() => {
          wait.WaitOne();
          // Clears the shared field only if it still refers to this timer, so a timer set up later
          // by another call is kept.
          Interlocked.CompareExchange(ref duration, null, timer);
          wait.Dispose();
          Trace.WriteLine("Duration timer disposed");
          continuation();
        });
        Trace.WriteLine("Disposing duration timer");
        timer.Dispose(wait);
      }, null, Timeout.Infinite, 0);
      duration = timer;
      // One-shot: period 0, due after durationInSeconds × 1000 ms.
      timer.Change(durationInSeconds * 1000, 0);

      this.StartSpeed(speed, kFactor);
    }
    #endregion
    #region StopSpeed...
    public void StopSpeed(int durationInSeconds, Action continuation) {
      Trace.WriteLine("Setting Speed to: 0 for " + durationInSeconds);
      this.StopSpeed();
      // Speed is 0 for the duration, then this one-shot timer runs the continuation; this timer is
      // not disposed by its own callback.
      duration = new Timer((x) => {
        Debug.WriteLine("SpeedSimulator: Continuing after specified duration.");
        continuation();
      }, null, durationInSeconds * 1000, 0);
    }
    #endregion
    #region StartSpeed (without duration)...
    /// <summary>
    /// Starts the speed.
    /// </summary>
    /// <param name="speed">The speed.</param>
    /// <param name="kFactor">The k factor.</param>
    public void StartSpeed(byte speed, ushort kFactor) {
      Trace.WriteLine("Waiting to start speed at: " + speed);
      // Waits until the capture loop is between replies and no other command is running.
      this.resetEvent.Wait();
      // Block keeps the event reset while the command runs, so the capture loop pauses at
      // mres.Wait until it finishes.
      this.resetEvent.Block(() => this.comms.StartSendingKFactorPulses(kFactor, speed));
      this.simulatedSpeed = speed;
      Trace.WriteLine("Speed started at: " + speed);
    }
    #endregion
    #region StopSpeed...
    public void StopSpeed() {
      Trace.WriteLine("Waiting to stop speed");
      this.resetEvent.Wait();
      this.resetEvent.Block(() => this.comms.StopSendingKFactorPulses());
      this.simulatedSpeed = 0;
      Trace.WriteLine("Speed stopped");
    }
    #endregion

    public void CleanUp(bool kLineInitialisationFailed) {
      try {
        this.StopTest();
      } finally {
        // IsCompleted is also true for a cancelled or faulted task, so this polls every 250 ms
        // until the capture task ends by any route.
        while (this.captureTask != null && this.captureTask.IsCanceled == false && this.captureTask.IsCompleted == false) {
          Thread.Sleep(250);
          Trace.WriteLine("Waiting for captureTask to complete");
        }
        // The empty task list means no threading exceptions are published from this path.
        this.CleanUpCore(new Task[] { }, kLineInitialisationFailed);
      }
    }

    #region Cleanup routines

    private void CleanUpCore(IEnumerable<Task> tasks, bool kLineInitialisationFailed) {
      if (duration != null) {
        duration.Dispose();
        duration = null;
      }
      Trace.WriteLine("SpeedSimulator: CleanUpCore(), disposing timer...done!");
      // dispose of KLine stuff...
      this.resetEvent.Block(() => {
        // KLine comms are stopped only for KLine tachos whose initialisation succeeded; Block
        // stops this running at the same time as a capture reply wait or a speed command.
        if ((this.tachoType.KLine) && (kLineInitialisationFailed == false))
          this.klineRoutine.StopCommsResourcesFromReadState(this.comms,
            this.tachoType.TachoNameId, true);
      });
      Trace.WriteLine("SpeedSimulator: CleanUpCore(), closing Kline comms...done!");
      // For each faulted task with inner exceptions, only the first one is published.
      foreach (var task in from task in tasks where task.IsFaulted && task.Exception != null && task.Exception.InnerExceptions.Count > 0 select task) EA.Publish(new ThreadingExceptionMessage(this, task.Exception.InnerExceptions[0]));
      Trace.WriteLine("SpeedSimulator: CleanUpCore(), looking for exceptions....done");
    }

    /// <summary>
    /// Disposes of managed objects.
    /// </summary>
    protected override void DisposeOfManagedObjects() {
      Trace.WriteLine("SpeedSimulatorProvider: DisposeOfManagedObjects(), looking for exceptions....done");
      if (duration != null) {
        duration.Dispose();
        duration = null;
      }

      base.DisposeOfManagedObjects();
    }

    /// <summary>
    /// Disposes of unmanaged objects.
    /// </summary>
    protected override void DisposeOfUnmanagedObjects() {
      base.DisposeOfUnmanagedObjects();
    }

    #endregion
  }

  internal static class ManualResetEventSlimExtensions {

    /// <summary>
    /// Blocks the specified action.
    /// </summary>
    /// <param name="mres">The manualresetslim.</param>
    /// <param name="action">The action.</param>
    internal static void Block(this ManualResetEventSlim mres, Action action) {
      // Setting the event in finally keeps it from staying reset when the action throws, which
      // would block every later Wait.
      mres.Reset();
      try {
        action();
      } finally {
        mres.Set();
      }
    }
  }
}
