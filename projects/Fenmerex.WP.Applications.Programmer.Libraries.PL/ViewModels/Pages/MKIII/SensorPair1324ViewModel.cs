#region

using System;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using DataCaptureForThirdParty;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.ThreadingTpl;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Resources;

#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
  /// <summary>
  /// ViewModel for the Page containing Sensor Pair control 1324.
  /// </summary>
  public class SensorPair1324ViewModel : PageViewModel, ISensorPair1324ViewModel
  {
    #region Constructor
    // ----------------------------------------------------------
    //
    //
    // Constructor methods
    //
    //
    // ----------------------------------------------------------

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="model"></param>
    /// <param name="pageViewContext"></param>
    public SensorPair1324ViewModel(ISensorPair1324Model model, IPageViewContext pageViewContext)
    {
      sensorPair1324Model = model;

      Description = string.Format(WPResources.PairingSensor);

      ConfigureTimer();
    }
    #endregion

    #region Fields

    // ----------------------------------------------------------
    //
    //
    // Private variables
    //
    //
    // ----------------------------------------------------------


    private double circle1Opacity = 1.0;
    private double circle2Opacity = 1.0;
    private double circle3Opacity = 1.0;
    private double circle4Opacity = 1.0;
    private double circle5Opacity = 1.0;
    private string circle3Visible = ElementVisible;

    private string tachographImage = string.Empty;
    private string tachoName = string.Empty;

    private TimeSpan pairingDuration;
    private int progressConfiguration;
    private string tickVisible = ElementHidden;
    private string pairingStatus = Utils.Translate("PairingSensor", null) + "......" + Utils.Translate("PleaseWait", null);
    /// <summary>
    /// A DispatcherTimer raises Tick on the UI thread, so the tick handlers may set bound
    /// properties directly.
    /// </summary>
    private readonly DispatcherTimer dispatcherTimer = new DispatcherTimer();

    private readonly ISensorPair1324Model sensorPair1324Model;
    private string buttonVisible = ElementHidden;
    private bool threadRunning;
    private SynchronizationContext synchronizationContext;
    private Task pairSenderBackgroundTask;

    private const string ElementVisible = "Visible";
    private const string ElementHidden = "Hidden";

    private CancellationTokenSource cancellationTokenSource;
    private CancellationToken token;

    #endregion

    #region Properties
    #region Caliburn Micro Properties

    /// <summary>
    /// The status of the tick
    /// </summary>
    public string TickVisible
    {
      get { return tickVisible; }
      set
      {
        tickVisible = value;
        if (TickVisible != null)
        {
          NotifyOfPropertyChange(() => TickVisible);
        }
      }
    }

    /// <summary>
    /// The status of the reset button
    /// </summary>
    public string ButtonVisible
    {
      get { return buttonVisible; }
      set
      {
        buttonVisible = value;
        if (ButtonVisible != null)
        {
          NotifyOfPropertyChange(() => ButtonVisible);
        }
      }
    }

    /// <summary>
    /// The status of the red circle
    /// </summary>
    public string Circle3Visible
    {
      get { return circle3Visible; }
      set
      {
        circle3Visible = value;
        if (Circle3Visible != null)
        {
          NotifyOfPropertyChange(() => Circle3Visible);
        }
      }
    }

    /// <summary>
    /// Tachograph image
    /// </summary>
    public string TachographImage
    {
      get { return tachographImage; }
      set
      {
        tachographImage = value;
        if (TachographImage != null)
        {
          NotifyOfPropertyChange(() => TachographImage);
        }
      }
    }

    /// <summary>
    /// The current status of the pairing process.
    /// </summary>
    public string PairingStatus
    {
      get { return pairingStatus; }
      set
      {
        pairingStatus = value;
        if (PairingStatus != null)
        {
          NotifyOfPropertyChange(() => PairingStatus);
        }
      }
    }

    /// <summary>
    /// Tachograph name.
    /// </summary>
    public string TachoName
    {
      get { return tachoName; }
      set
      {
        tachoName = value;
        if (TachoName != null)
        {
          NotifyOfPropertyChange(() => TachoName);
        }
      }
    }

    /// <summary>
    /// Opacity of Circle 1
    /// </summary>
    public double Circle1Opacity
    {
      get { return circle1Opacity; }
      set
      {
        circle1Opacity = value;
        NotifyOfPropertyChange(() => Circle1Opacity);
      }
    }

    /// <summary>
    /// Opacity of Circle 2
    /// </summary>
    public double Circle2Opacity
    {
      get { return circle2Opacity; }
      set
      {
        circle2Opacity = value;
        NotifyOfPropertyChange(() => Circle2Opacity);
      }
    }

    /// <summary>
    /// Opacity of Circle 3
    /// </summary>
    public double Circle3Opacity
    {
      get { return circle3Opacity; }
      set
      {
        circle3Opacity = value;
        NotifyOfPropertyChange(() => Circle3Opacity);
      }
    }

    /// <summary>
    /// Opacity of Circle 4
    /// </summary>
    public double Circle4Opacity
    {
      get { return circle4Opacity; }
      set
      {
        circle4Opacity = value;
        NotifyOfPropertyChange(() => Circle4Opacity);
      }
    }

    /// <summary>
    /// Opacity of Circle 5
    /// </summary>
    public double Circle5Opacity
    {
      get { return circle5Opacity; }
      set
      {
        circle5Opacity = value;
        NotifyOfPropertyChange(() => Circle5Opacity);
      }
    }

    private ManualResetEvent _mres;

    private string _counterLabel;
    private DispatcherTimer _timerDuration = new DispatcherTimer();
    /// <summary>
    /// The countdown shows 180 down to 1 once per second, then stops on the tick after that; it is
    /// not tied to the pairing timeout below.
    /// </summary>
    private int _iCountdownDuration = 180; //(specification says 180 seconds)
    /// <summary>
    /// The timeout check uses a strict greater-than, so with 800 ms steps it fires on tick 226
    /// (180.8 s), not at exactly 180 s.
    /// </summary>
    private TimeSpan timeout = new TimeSpan(0, 0, 0, 180);//180 seconds for SensorPair1324
   
    public string CounterLabel
    {
      get
      {
        return _counterLabel;
      }
      protected set
      {
        _counterLabel = value;
        NotifyOfPropertyChange(() => CounterLabel);
      }
    }
    #endregion
    #endregion

    #region Overrides

    // ----------------------------------------------------------
    //
    //
    // Overridden methods
    //
    //
    // ----------------------------------------------------------

    protected override Task OnActivateAsync(CancellationToken cancellationToken)
    {
      CanCancel = false;
      // Clears the model's comms closure flags each time the page is activated, so a new pairing
      // attempt can open comms again.
      sensorPair1324Model.ResetCommsClosureFlags();

      return base.OnActivateAsync(cancellationToken);
    }

    /// <summary>
    /// Called when the view is loaded.
    /// </summary>
    /// <param name="view"></param>
    protected override void OnViewLoaded(object view)
    {
      // Captured on the UI thread when the view loads.
      synchronizationContext = SynchronizationContext.Current;

      // threadRunning stays set until SensorPairingComplete runs, so reloading the view during a
      // pairing does not start a second background task.
      if (!threadRunning)
      {
        // Ensure that the wizard content free busy indicator is NOT displayed.
        EA.Publish(new WizardContentBusyIndicatorMessage(false));

        //Ensure that the wizard cannot proceed to the next page.
        AllowWizardNext(false);

        // Hide Reset Button
        ButtonVisible = ElementHidden;

        // Resets the animation step to 800 ms; it must match the 800 ms added per tick in
        // DispatcherTimerTick, or the timeout will drift from real time.
        dispatcherTimer.Interval = TimeSpan.FromMilliseconds(800);
        threadRunning = true;

        // A new event and token source are made for each run, so a token cancelled in an earlier
        // run does not abort this one.
        _mres = new ManualResetEvent(false);
        cancellationTokenSource = new CancellationTokenSource();
        token = cancellationTokenSource.Token;

        // Timeout and countdown start from zero for each run.
        pairingDuration = TimeSpan.Zero;
        _iCountdownDuration = 180; //(specification says 180 seconds)
        dispatcherTimer.Start();
        _timerDuration.Start();


        // Start the pairing process in the background.
        pairSenderBackgroundTask = ThreadTaskFactory.Instance.StartNew(PairSender, token, CleanUpComms);
      }
    }
    #endregion

    #region Methods
    // ----------------------------------------------------------
    //
    //
    // Private methods
    //
    //
    // ----------------------------------------------------------

    private void CleanUpComms()
    {
      Trace.WriteLine("----->" + GetType().Name + ".CleanUpComms entered.");
      Trace.WriteLine("-----> Thread Id=" + Thread.CurrentThread.ManagedThreadId);
      // The null check is missing because pairSenderBackgroundTask is assigned only after StartNew
      // returns; a direct call from PairingComplete or Cancel before any view load would throw
      // here.
      Trace.WriteLine("Task faulted, status=" + pairSenderBackgroundTask.IsFaulted);

      if (pairSenderBackgroundTask.IsFaulted)
      {
        // A faulted task is recorded on the model, so later pages can see that pairing ended in an
        // exception.
        sensorPair1324Model.SensorPairingExceptionPending = true;
      }

      // This may run on the pool thread through PairSender, and the DispatcherTimer belongs to the
      // UI thread.
      if (dispatcherTimer.IsEnabled)
      {
        dispatcherTimer.Stop();
      }


      Trace.WriteLine(GetType().Name + " calling sensorPair1324Model.CloseComms().");
      sensorPair1324Model.CloseComms();

    }

    /// <summary>
    /// Configures the dispatcher timer.
    /// </summary>
    private void ConfigureTimer()
    {
      dispatcherTimer.Tick += DispatcherTimerTick;
      dispatcherTimer.Interval = TimeSpan.FromMilliseconds(800);

      _timerDuration.Tick += countdownTimer_Tick;
      _timerDuration.Interval = TimeSpan.FromMilliseconds(1000);
    }

    /// <summary>
    /// Handles the dispatcher timer tick.
    /// </summary>
    private void DispatcherTimerTick(object sender, EventArgs e)
    {
      // The timer stops at the start of each tick and restarts only on the still-running paths, so
      // ticks never overlap and the timeout path leaves it stopped.
      dispatcherTimer.Stop();

      // Elapsed time is summed from the nominal interval, not from a clock, so a slow UI thread
      // stretches the real timeout.
      pairingDuration = pairingDuration.Add(new TimeSpan(0, 0, 0, 0, 800));

      // Cycles the step through 1..8: 1,2,3,4,5,6,7,8,1... The first tick after construction gives
      // 1.
      if (progressConfiguration < 8)
      {
        progressConfiguration++;
      }
      else
      {
        progressConfiguration = 1;
      }

      // Once the token is cancelled, the timeout branch cannot run again, so the timeout is
      // handled only once.
      if (!token.IsCancellationRequested)
      {
        if (pairingDuration.TotalSeconds > timeout.TotalSeconds)
        {
          Trace.WriteLine("**************************************************");
          Trace.WriteLine("Sensor Pairing has timed out");
          Trace.WriteLine("**************************************************");

          // Update the Sensor Pairing Model so that the pairing process will be aborted.
          sensorPair1324Model.SensorPairingHasTimedOut = true;

          Trace.WriteLine(GetType().Name + ".DispatcherTimerTick() : Cancelling PairSender task.");
          cancellationTokenSource.Cancel();

          // The failure result is shown and recorded here on the UI thread; PairSender then skips
          // SensorPairingComplete because its token is cancelled.
          SensorPairingComplete(false);
          // Passing false resets all circles to full opacity, with no highlighted step.
          UpdateSensorPairingDisplay(false);
        }
        else
        {
          UpdateSensorPairingDisplay(true);
          dispatcherTimer.Start();
        }
      }
      else
      {
        UpdateSensorPairingDisplay(true);
        dispatcherTimer.Start();
      }

    }

    /// <summary>
    /// Handles the dispatcher timer tick.
    /// </summary>
    private void countdownTimer_Tick(object sender, EventArgs e)
    {
      // At zero the countdown stops on the next tick and keeps the last label, "1s".
      if (_iCountdownDuration == 0)
      {
        _timerDuration.Stop();
      }
      else
      {
        CounterLabel = string.Format("{0}s", _iCountdownDuration.ToString());
        _iCountdownDuration--;
      }
    }

    /// <summary>
    /// Instructs the Main Project page to allow / prevent the proceeding to the next page.
    /// </summary>
    /// <param name="allowNext">TRUE to allow Wizard to proceed to next page</param>
    private void AllowWizardNext(bool allowNext)
    {
      CanNext = allowNext;
      ParentRefresh();
    }

    /// <summary>
    /// Performs the sender pairing procedure.
    /// </summary>
    private void PairSender()
    {
      Trace.WriteLine(GetType().Name + ".PairSender() : Entered.");
      // The flags are reset at the start of every attempt, so the result of an earlier run does
      // not carry over.
      sensorPair1324Model.SensorPairingHasTimedOut = false;
      sensorPair1324Model.SensorPairingExceptionPending = false;

      var isOk = false;
      try
      {
        Trace.WriteLine("Pair VM : Calling start comms procedure");
        sensorPair1324Model.StartComms();
        Trace.WriteLine("Pair VM : Calling function to pair the sender");

        //First check the cancellation token has been cancelled.
        if (!token.IsCancellationRequested)
        {
          // The token lets the model stop pairing early when the timeout cancels it.
          isOk = sensorPair1324Model.PairSender(token);
        }

        //Check the cancellation token has been cancelled again - note that pair sender code will also have protection to stop going on forever
        //if comms not working.
        if (!token.IsCancellationRequested)
        {
          // Update the page display w.r.t. pairing process outcome, on the UI thread.
          synchronizationContext.Send(_ =>
          {
            if (!token.IsCancellationRequested)
            {
              SensorPairingComplete(isOk);
            }
          }, null);
        }

        Trace.WriteLine(".PairSender() - calling CleanUpComms");
        // Comms are closed on the normal path before the event is set.
        CleanUpComms();

        Trace.WriteLine(".PairSender() - setting reset event");
        // On the exception path this event is never set, so any wait on it would block forever.
        _mres.Set();
      }
      catch (Exception e)
      {
        Trace.WriteLine("--->" + GetType().Name + ".PairSender() - Exception caught from" + e.Source);
        Trace.WriteLine("Current thread id=" + Thread.CurrentThread.ManagedThreadId);
        Trace.WriteLine("--->" + GetType().Name +
                        ".PairSender() - Cancelling pairSenderBackgroundTask, with subsequent exception aggregation enabled.");
        // Cancel(true) throws the exceptions of registered callbacks at once as an
        // AggregateException instead of after all callbacks run.
        cancellationTokenSource.Cancel(true);
        sensorPair1324Model.CommsHasFailed = true;
        Trace.WriteLine("--->" + GetType().Name + ".PairSender() - Re-throwing exception.");
        Trace.WriteLine("---> pairSenderBackgroundTask.Status=" + pairSenderBackgroundTask.Status);
        // The rethrow faults the task, so CleanUpComms, run as the cleanup callback, sees
        // IsFaulted and sets SensorPairingExceptionPending.
        throw;
      }
    }

    /// <summary>
    /// Instructs the Main Project page to allow / prevent the current page being canceled.
    /// </summary>
    /// <param name="canCancel">TRUE to allow current page cancellation.</param>
    private void SetCanCancel(bool canCancel)
    {
      CanCancel = canCancel;
      ParentRefresh();
    }

    /// <summary>
    /// Resets the pairing circles' opacities.
    /// </summary>
    /// <param name="setOpacity">TRUE if the circles should be set to an opacity consistent with the pairing process.</param>
    private void UpdateSensorPairingDisplay(bool setOpacity)
    {
      Circle1Opacity = 1;
      Circle2Opacity = 1;
      Circle3Opacity = 1;
      Circle4Opacity = 1;
      Circle5Opacity = 1;

      // With false, all circles are left at opacity 1.
      if (!setOpacity) return;

      // Steps 1..8 map to circles 1,2,3,4,5,4,3,2, so the dimmed circle moves back and forth
      // across the five.
      switch (progressConfiguration)
      {
        case 1:
          Circle1Opacity = 0.3;
          break;
        case 2:
        case 8:
          Circle2Opacity = 0.3;
          break;
        case 3:
        case 7:
          Circle3Opacity = 0.3;
          break;
        case 4:
        case 6:
          Circle4Opacity = 0.3;
          break;
        case 5:
          Circle5Opacity = 0.3;
          break;

      }
    }

    /// <summary>
    /// Concludes the Sensor Pairing procedures.
    /// </summary>
    /// <param name="isPairingOk">TRUE if pairing procedure was sucessful.</param>
    private void SensorPairingComplete(bool isPairingOk)
    {
      Trace.WriteLine(GetType().Name + ".SensorParingComplete() entered, isPairingOk=" + isPairingOk);

      // Called on the UI thread when pairing ends and from the timer tick on timeout.
      dispatcherTimer.Stop();
      UpdateSensorPairingDisplay(false);

      // Cleared so the next view load may start a new pairing run.
      threadRunning = false;

      // Stop Countdown
      CounterLabel = string.Empty;
      _timerDuration.Stop();

      if (!isPairingOk)
      {
        TickVisible = ElementHidden;
        Circle3Visible = ElementVisible;
        PairingStatus = Utils.Translate("PairingFailed", null);
      }
      else
      {
        TickVisible = ElementVisible;
        Circle3Visible = ElementHidden;
        PairingStatus = Utils.Translate("PairingSuccessful", null);
      }

      // Capture data for xml report of DCU tests
      XmlBuilder.CreateNew(XmlBuilder.ProcessName.DCUTestCaptureProcess);
      // The result is written whether pairing succeeded or failed, including on timeout.
      XmlBuilder.AddParameterWithDateAndTime(XmlBuilder.ProcessName.DCUTestCaptureProcess, "PairingResult", (isPairingOk ? "Pairing Successful" : "Pairing Failed"));
      XmlBuilder.AddParameter(XmlBuilder.ProcessName.DCUTestCaptureProcess, "SensorType", sensorPair1324Model.SensorType.ToString());
      XmlBuilder.AddParameter(XmlBuilder.ProcessName.DCUTestCaptureProcess, "SecondSourceOfMotion", "n/a");

      // Enable Reset Button again
      ButtonVisible = ElementVisible;
      // Cancel is allowed only after an outcome has been shown; OnActivateAsync turns it off
      // again.
      SetCanCancel(true);
    }
    #endregion

    public void PairingComplete()
    {
      Trace.WriteLine(GetType().Name + ".PairingComplete() : entered.");

      // Close the communication handler
      Trace.WriteLine(GetType().Name + ".PairingComplete() : calling CleanUpComms.");
      CleanUpComms();

      // Notify the Main Wizard that sub-wizard is finished.
      EA.Publish(new SubWizardDoneMessage());
    }

    public override bool Cancel()
    {
      Trace.WriteLine(GetType().Name + ".Cancel() override : entered.");

      Trace.WriteLine(GetType().Name + ".Cancel() override : calling CleanUpComms.");
      // Comms are closed whether or not cancel is allowed; the returned CanCancel decides only
      // whether the wizard goes ahead.
      CleanUpComms();

      // Allow or disallow the cancel operation
      return CanCancel;
    }
  }
}
