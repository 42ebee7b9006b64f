#region

using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using DataCaptureForThirdParty;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Resources;

#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
  /// <summary>
  /// ViewModel for the Page containing Sensor Pair control 2400.
  /// </summary>
  public class SensorPair2400ViewModel : PageViewModel, ISensorPair2400ViewModel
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
    public SensorPair2400ViewModel(ISensorPair2400Model model, IPageViewContext pageViewContext)
    {
      sensorPair2400Model = model;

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
    
    private string tachographImage = string.Empty;
    private string tachoName = string.Empty;

    private TimeSpan pairingDuration;
    private int progressConfiguration;
    /// <summary>
    /// This initial text stays until SensorPairingComplete replaces it.
    /// </summary>
    private string pairingStatus = Utils.Translate("PairingSensor", null) + "......" + Utils.Translate("PleaseWait", null);
    private readonly DispatcherTimer dispatcherTimer = new DispatcherTimer();
    private string tickVisible = ElementHidden;
    /// <summary>
    /// Starts visible but is hidden when the view loads while no run is in progress.
    /// </summary>
    private string buttonVisible = ElementVisible;
    private string circle3Visible = ElementVisible; 

    private readonly ISensorPair2400Model sensorPair2400Model;    
    private bool threadRunning;
    private SynchronizationContext synchronizationContext;
    private Task pairSenderBackgroundTask;

    private const string ElementVisible = "Visible";
    private const string ElementHidden = "Hidden";   

    private CancellationTokenSource cancellationTokenSource;
    private CancellationToken token;

    /// <summary>
    /// Indicates if the comms layer is trying to open.
    /// </summary>
    private bool openingComms;
    /// <summary>
    /// Set on both the normal and exception paths of PairSender, so Cancel's WaitOne returns after
    /// either.
    /// </summary>
    private ManualResetEvent _mres;

    private string _counterLabel;
    private DispatcherTimer _timerDuration = new DispatcherTimer();
    /// <summary>
    /// The countdown shows 180 down to 1, one step per second, then stops; it is separate from the
    /// pairing timeout.
    /// </summary>
    private int _iCountdownDuration = 180; //(specification says 180 seconds)
    /// <summary>
    /// With 600 ms steps the strict greater-than fires on tick 301 (180.6 s).
    /// </summary>
    private TimeSpan timeout = new TimeSpan(0, 0, 0, 180);//180 seconds for SensorPair2400
   
   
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

    /// <summary>
    /// Called when the view is loaded.
    /// </summary>
    /// <param name="view"></param>
    protected override void OnViewLoaded(object view)
    {
      synchronizationContext = SynchronizationContext.Current;

      // Guarded so reloading the view during a run does not start a second pairing task.
      if (!threadRunning)
      {
        // Ensure that the wizard content free busy indicator is NOT displayed.
        EA.Publish(new WizardContentBusyIndicatorMessage(false));

        //Ensure that the wizard cannot proceed to the next page.
        AllowWizardNext(false);

        // Hide Reset Button
        ButtonVisible = ElementHidden;
        
        // Must match the 600 ms added per tick in DispatcherTimerTick, or the timeout drifts from
        // real time.
        dispatcherTimer.Interval = TimeSpan.FromMilliseconds(600);

        pairingDuration = TimeSpan.Zero;
        progressConfiguration = 0;
        _iCountdownDuration = 180;
        dispatcherTimer.Start();
        _timerDuration.Start();

        // Both are created here only, so Cancel before the first view load would dereference null.
        _mres = new ManualResetEvent(false);
        threadRunning = true;
        
        cancellationTokenSource = new CancellationTokenSource();
        token = cancellationTokenSource.Token;


        // Start the pairing process in the background.
        pairSenderBackgroundTask = new Task(PairSender);
        pairSenderBackgroundTask.Start();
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
    /// <summary>
    /// Configures the dispatcher timer.
    /// </summary>
    private void ConfigureTimer()
    {
      dispatcherTimer.Tick += DispatcherTimerTick;
      dispatcherTimer.Interval = TimeSpan.FromMilliseconds(600);

      _timerDuration.Tick += countdownTimer_Tick;
      _timerDuration.Interval = TimeSpan.FromMilliseconds(1000);
    }

    /// <summary>
    /// Handles the dispatcher timer tick.
    /// </summary>
    private void DispatcherTimerTick(object sender, EventArgs e)
    {
      dispatcherTimer.Stop();

      // Elapsed time is the sum of nominal intervals, not measured time.
      pairingDuration = pairingDuration.Add(new TimeSpan(0, 0, 0, 0, 600));

      if (progressConfiguration < 8)
      {
        progressConfiguration++;
      }
      else
      {
        progressConfiguration = 1;
      }

      // The token is cancelled here, so PairSender does not call SensorPairingComplete later.
      if (pairingDuration.TotalSeconds > timeout.TotalSeconds)
      {
        cancellationTokenSource.Cancel();
        System.Diagnostics.Trace.WriteLine("**************************************************");
        System.Diagnostics.Trace.WriteLine("Sensor Pairing has timed out");
        System.Diagnostics.Trace.WriteLine("**************************************************");
                
        // The timer is not restarted after this, so the timeout fires only once.
        SensorPairingComplete(false);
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
      // At zero the timer stops and the last label shown, "1s", stays.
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
      
      var isOk = false;
      try
      {
        System.Diagnostics.Trace.WriteLine("Pair VM : Calling start comms procedure");

        // First check the cancellation token has been cancelled.
        if (!token.IsCancellationRequested)
        {
          // Indicate that comms is either opening, or being attempted to be opened.
          openingComms = true;
          sensorPair2400Model.StartComms();
          // Not reached if StartComms throws; the catch clears the flag instead so Cancel does not
          // spin forever.
          openingComms = false;          
        }
        
        System.Diagnostics.Trace.WriteLine("Pair VM : Calling function to pair the sender");

        // First check the cancellation token has been cancelled.
        if (!token.IsCancellationRequested)
        {
          isOk = sensorPair2400Model.PairSender(token);
        }

        //Check the cancellation token has been cancelled again - note that pair sender code will also have protection to stop going on forever
        //if comms not working.
        if (!token.IsCancellationRequested)
        {
          // Update the page display w.r.t. pairing process outcome, on the UI thread. Posted, not
          // sent, as Cancel waits on the UI thread for this task to end.
          synchronizationContext.Post(_ =>
          {
            if (!token.IsCancellationRequested)
            {
              SensorPairingComplete(isOk);
            }
          }, null);
        }

        // Always cleanup the comms link.
        sensorPair2400Model.CloseComms();
        System.Diagnostics.Trace.WriteLine("ViewModel PairSender -  comms closed, setting reset event");
        _mres.Set();
      }
      catch (Exception e)
      {
        openingComms = false;
        sensorPair2400Model.CommsHasFailed = true;
        sensorPair2400Model.CloseComms();

        // Using existing messaging system to report error.
        EA.Publish(new ThreadingExceptionMessage(this, e));
        // Set on the failure path too, or Cancel would block on WaitOne.
        _mres.Set();
      }      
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

      if (!setOpacity) return;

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
      dispatcherTimer.Stop();

      UpdateSensorPairingDisplay(false);
     
      threadRunning = false;

      // Stop Countdown
      CounterLabel = string.Empty;
      _timerDuration.Stop();

      // Next stays disabled even after success; the wizard moves on through PairingComplete and
      // SubWizardDoneMessage.
      AllowWizardNext(false);

      if (!isPairingOk)
      {
        // On failure, Tick and Circle3 keep their earlier values, which at first are hidden tick
        // and visible circle.
        PairingStatus = Utils.Translate("PairingFailed", null);                
      }
      else
      {
        // Hide the timeout circle 
        TickVisible = ElementVisible;
        Circle3Visible = ElementHidden;

        PairingStatus = Utils.Translate("PairingSuccessful", null);      
      }

      // Capture data for xml report of DCU tests
      XmlBuilder.CreateNew(XmlBuilder.ProcessName.DCUTestCaptureProcess);
      XmlBuilder.AddParameterWithDateAndTime(XmlBuilder.ProcessName.DCUTestCaptureProcess, "PairingResult", (isPairingOk ? "Pairing Successful" : "Pairing Failed" ));
      XmlBuilder.AddParameter(XmlBuilder.ProcessName.DCUTestCaptureProcess, "SensorType", sensorPair2400Model.SensorType.ToString());
      XmlBuilder.AddParameter(XmlBuilder.ProcessName.DCUTestCaptureProcess, "SecondSourceOfMotion", "n/a");

      // Enable Reset Button again
      ButtonVisible = ElementVisible;      
    }
    #endregion

    public void PairingComplete()
    {
      // Notify the Main Wizard that sub-wizard is finished.
      EA.Publish(new SubWizardDoneMessage());
    }

    public override bool Cancel()
    {      
      // Cancel the pairing process and comms open process if either running      
      cancellationTokenSource.Cancel();

      // Don't issue request to close comms too soon, in case open comms is in progress.
      // Check if active comms trying to open, serial comms etc      
      System.Diagnostics.Trace.WriteLine("Task has been cancelled so close the comms");
      while (openingComms)
      {
        System.Diagnostics.Trace.WriteLine("Wait for comms to open");
        // This busy-wait runs on the calling thread, usually the UI thread, and blocks the UI
        // until StartComms returns.
        Thread.Sleep(100);
      }
     

      System.Diagnostics.Trace.WriteLine("Waiting PairSender to end");
      // This waits without a timeout for PairSender to finish, including a PairSender(token) call
      // that is already running.
      _mres.WaitOne();
      // Cancel is always allowed here once the background work has ended.
      return true;
    }
  }
}
