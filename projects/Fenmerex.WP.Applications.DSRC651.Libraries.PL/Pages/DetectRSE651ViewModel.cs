/*
 * Tries to reach the DSRC device by waiting for a heartbeat, then either advances the wizard or
 * shows reconnect instructions. Activation loads settings, builds three DispatcherTimers and a
 * BackgroundWorker, resets the page and starts a 500 ms one-shot timer. Its tick runs the worker,
 * which starts a 60 s timeout timer and a 500 ms progress timer, sets waitForHeartbeat and calls
 * DsrcTestInitialStartUp. A heartbeat with a positive StreamId that arrives during the wait marks
 * the connection. On completion, a connection publishes AutoAdvanceWizardMessage; otherwise the
 * failure view is shown, and RepeatConnection retries.
 */
namespace Fenmerex.WP.Applications.DSRC651.Libraries.PL.ViewModels.Pages
{
    #region using Namespaces

    using System;
    using System.Threading;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Threading;
    using System.ComponentModel;
    using Fenmerex.WP.Applications.DSRC651.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;
    using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Messages;
    using Fenmerex.WP.Applications.DSRC651.Libraries.PL.Interfaces;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

    #endregion using Namespaces

    public class DetectRSE651ViewModel : PageViewModel, IDetectRSE651ViewModel
    {
        #region Private Enums

        private enum heartbeatStatus
        {
            AlreadyExists,
            Valid,
            Invalid
        };

        #endregion

        #region Private Variables

        /// <summary>
        /// Injected model that runs the heartbeat test and raises heartbeat responses; the
        /// constructor subscribes to it once.
        /// </summary>
        private readonly IDsrcRSE651Model dsrcRSE651Model;
        private Visibility showWait;
        /// <summary>
        /// One-shot 500 ms delay between resetting the page and launching the worker.
        /// </summary>
        private DispatcherTimer startTimer;
        /// <summary>
        /// 60 s timeout for one connection attempt; its tick ends the wait.
        /// </summary>
        private DispatcherTimer backgroundTimer;
        /// <summary>
        /// Adds 1 to ConnectionProgress every 500 ms while an attempt is running.
        /// </summary>
        private DispatcherTimer progressTimer;
        private BackgroundWorker getHeartbeatBackgroundWorker;
        private string reconnectInstructions1;
        private string reconnectInstructions2;
        private string cannotConnectMessage;
        private string connectingMessage;
        private string reconnectInstructions3;
        private int connectionProgress;
        private Visibility connectionFailedVisible;
        /// <summary>
        /// Only OnHeartbeatResponse sets this, on a valid heartbeat, and ConfigurationStart clears
        /// it; the completed handler reads it to choose between advancing and showing the failure
        /// view.
        /// </summary>
        private bool isConnected = false;
        private string progressLabel;

        /// <summary>
        /// Gate for OnHeartbeatResponse: true from the worker's start until a valid heartbeat, the
        /// timeout or deactivation. Volatile because it is written on the worker thread as well as
        /// the UI thread, so every read sees the latest write.
        /// </summary>
        private volatile bool waitForHeartbeat;

        #endregion

        #region Constructors

        /// <summary>
        /// The heartbeat handler is attached here, not on each activation, so later visits do not
        /// add more handlers.
        /// </summary>
        public DetectRSE651ViewModel(IDsrcRSE651Model dsrcRSE651Model, IPageViewContext pageViewContext)
        {
            if (dsrcRSE651Model == null)
                throw new ArgumentNullException("model", "DetectRSE651ViewModel::Constructor");

            this.dsrcRSE651Model = dsrcRSE651Model;
            this.dsrcRSE651Model.HeartbeatResponseHandler += OnHeartbeatResponse;
            this.Description = Fenmerex.WP.Resources.Utils.Translate("DetectDSRCDevice");
            // Cancel, the shell's Finish case: on this first page of the root wizard the program closes.
            this.HomeButtonAction = EnumHomeButtonAction.Cancel;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Visible during a connection attempt and Hidden once the failure view is shown.
        /// </summary>
        public Visibility ShowWait
        {
            get
            {
                return this.showWait;
            }

            set
            {
                this.showWait = value;
                NotifyOfPropertyChange(() => this.ShowWait);
            }
        }

        #endregion

        #region Overide Functions

        /// <summary>
        /// Settings are loaded from the model before the timers and worker are built.
        /// ConfigureTimers must run before ConfigurationStart, because ConfigurationStart starts
        /// startTimer.
        /// </summary>
        protected override System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            base.OnActivateAsync(cancellationToken);

            this.dsrcRSE651Model.GetDsrc651Settings();

            this.ConfigureTimers();
            this.ConfigureBackgroundProcess();
            this.ConfigurationStart();
            return base.OnActivateAsync(cancellationToken);
        }

        /// <summary>
        /// Leaving the page switches it to the failure view and clears waitForHeartbeat, so a
        /// heartbeat that arrives after navigation is ignored.
        /// </summary>
        protected override System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            ConfigurationEnd();
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        /// <summary>
        /// Stops the heartbeat test only while a wait is pending, then ends every local process
        /// named node and returns true.
        /// </summary>
        public override bool Cancel()
        {
            if (waitForHeartbeat)
                this.dsrcRSE651Model.StopHeartbeatTest();

            var processes = Process.GetProcessesByName("node");
            foreach (var process in processes)
            {
                process.Kill();
            }

            return true;
        }

        #endregion

        #region Private Functions    

        /// <summary>
        /// Also used for retry; isConnected is reset here, so each attempt needs a fresh
        /// heartbeat.
        /// </summary>
        private void ConfigurationStart()
        {
            this.isConnected = false;
            this.CanNext = false;
            this.CanPrevious = false;

            this.connectingMessage = Fenmerex.WP.Resources.Utils.Translate("DsrcConnect");
            this.cannotConnectMessage = string.Empty;
            this.progressLabel = string.Empty;
            this.reconnectInstructions1 = string.Empty;
            this.reconnectInstructions2 = string.Empty;
            this.reconnectInstructions3 = string.Empty;

            // Progress restarts at 0; at one step per 500 ms tick it reaches about 120 by the time
            // the 60 s timeout fires.
            this.connectionProgress = 0;
            this.showWait = Visibility.Visible;
            this.connectionFailedVisible = Visibility.Hidden;

            NotifyOfPropertyChange(() => this.ShowWait);
            NotifyOfPropertyChange(() => this.ConnectingMessage);
            NotifyOfPropertyChange(() => this.CannotConnectMessage);
            NotifyOfPropertyChange(() => this.ConnectionFailedVisible);
            NotifyOfPropertyChange(() => this.ReconnectInstructions1);
            NotifyOfPropertyChange(() => this.ReconnectInstructions2);
            NotifyOfPropertyChange(() => this.ReconnectInstructions3);
            NotifyOfPropertyChange(() => this.ConnectionProgress);

            // Only startTimer starts here. The timeout and progress timers start inside the
            // worker, so the 60 s count begins after the 500 ms delay.
            this.startTimer.Start();
        }

        /// <summary>
        /// Shows the failure view: the wait indicator is hidden, the failure message and the first
        /// two numbered instructions are filled in, and navigation is disabled. waitForHeartbeat is
        /// cleared and the timeout timer stopped first, so a late response or timeout cannot change
        /// the state afterwards.
        /// </summary>
        private void ConfigurationEnd()
        {
            this.waitForHeartbeat = false;

            this.backgroundTimer.Stop();

            this.CanNext = false;
            this.CanPrevious = false;
            this.showWait = Visibility.Hidden;
            this.connectionFailedVisible = Visibility.Visible;
            this.cannotConnectMessage = Fenmerex.WP.Resources.Utils.Translate("DsrcNoConnect");

            this.connectingMessage = string.Empty;
            this.progressLabel = string.Empty;
            this.reconnectInstructions1 = "1. " + Fenmerex.WP.Resources.Utils.Translate("Rse651ConnectInstruction1");
            this.reconnectInstructions2 = "2. " + Fenmerex.WP.Resources.Utils.Translate("Rse651ConnectInstruction2");

            NotifyOfPropertyChange(() => this.ShowWait);
            NotifyOfPropertyChange(() => this.CannotConnectMessage);
            NotifyOfPropertyChange(() => this.ConnectingMessage);
            NotifyOfPropertyChange(() => this.ConnectionFailedVisible);
            NotifyOfPropertyChange(() => this.ReconnectInstructions1);
            NotifyOfPropertyChange(() => this.ReconnectInstructions2);
            NotifyOfPropertyChange(() => this.ReconnectInstructions3);
        }

        /// <summary>
        /// Replaces any worker from an earlier activation, so each handler is attached once to the
        /// worker in use; RepeatConnection reuses this worker.
        /// </summary>
        private void ConfigureBackgroundProcess()
        {
            if (this.getHeartbeatBackgroundWorker != null)
            {
                this.getHeartbeatBackgroundWorker.Dispose();
                this.getHeartbeatBackgroundWorker = null;
            }

            this.getHeartbeatBackgroundWorker = new BackgroundWorker();
            this.getHeartbeatBackgroundWorker.WorkerSupportsCancellation = true;
            this.getHeartbeatBackgroundWorker.DoWork += GetHeartbeatWorkerDoWork;
            this.getHeartbeatBackgroundWorker.RunWorkerCompleted += GetHeartbeatWorkerCompleted;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Hidden during an attempt and Visible in the failure view, the reverse of ShowWait.
        /// </summary>
        public Visibility ConnectionFailedVisible
        {
            get
            {
                return this.connectionFailedVisible;
            }

            set
            {
                this.connectionFailedVisible = value;
                NotifyOfPropertyChange(() => this.ConnectionFailedVisible);
            }
        }

        //ProgressLabel
        public string ProgressLabel
        {
            get
            {
                return this.progressLabel;
            }

            set
            {
                this.progressLabel = value;
                NotifyOfPropertyChange(() => this.ProgressLabel);
            }
        }

        // ConnectingMessage
        public string ConnectingMessage
        {
            get
            {
                return this.connectingMessage;
            }

            set
            {
                this.connectingMessage = value;
                NotifyOfPropertyChange(() => this.ConnectingMessage);
            }
        }

        // CannotConnectMessage
        public string CannotConnectMessage
        {
            get
            {
                return this.cannotConnectMessage;
            }

            set
            {
                this.cannotConnectMessage = value;
                NotifyOfPropertyChange(() => this.CannotConnectMessage);
            }
        }

        // ReconnectInstructions1
        public string ReconnectInstructions1
        {
            get
            {
                return this.reconnectInstructions1;
            }

            set
            {
                this.reconnectInstructions1 = value;
                NotifyOfPropertyChange(() => this.ReconnectInstructions1);
            }
        }

        public string ReconnectInstructions2
        {
            get
            {
                return this.reconnectInstructions2;
            }

            set
            {
                this.reconnectInstructions2 = value;
                NotifyOfPropertyChange(() => this.ReconnectInstructions2);
            }
        }

        public string ReconnectInstructions3
        {
            get
            {
                return this.reconnectInstructions3;
            }

            set
            {
                this.reconnectInstructions3 = value;
                NotifyOfPropertyChange(() => this.ReconnectInstructions3);
            }
        }

        //ConnectionProgress
        public int ConnectionProgress
        {
            get
            {
                return this.connectionProgress;
            }

            set
            {
                this.connectionProgress = value;
                NotifyOfPropertyChange(() => this.ConnectionProgress);
            }
        }

        #endregion

        #region Delegate Timer

        /// <summary>
        /// Fresh timers on each activation; the old timers are stopped first, so their ticks cannot
        /// start a heartbeat test, count progress or time out on this visit.
        /// </summary>
        private void ConfigureTimers()
        {
            // The null-conditional Stop covers the first activation, when no timers exist yet.
            this.startTimer?.Stop();
            this.progressTimer?.Stop();
            this.backgroundTimer?.Stop();
            this.startTimer = null;
            this.startTimer = new DispatcherTimer();
            this.progressTimer = null;
            this.progressTimer = new DispatcherTimer();
            this.backgroundTimer = null;
            this.backgroundTimer = new DispatcherTimer();

            this.startTimer.Tick += this.StartTimerTick;
            this.startTimer.Interval = TimeSpan.FromMilliseconds(500);
            this.progressTimer.Tick += this.ProgressTimerTick;
            this.progressTimer.Interval = TimeSpan.FromMilliseconds(500);
            this.backgroundTimer.Tick += this.BackgroundTimerTick;
            this.backgroundTimer.Interval = TimeSpan.FromMilliseconds(60000);
        }

        /// <summary>
        /// Stopping in the first tick makes the delay fire once for each ConfigurationStart call.
        /// </summary>
        private void StartTimerTick(object sender, EventArgs e)
        {
            this.startTimer.Stop();
            this.getHeartbeatBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// There is no upper bound here; the count stops growing only when a heartbeat or the
        /// timeout stops progressTimer.
        /// </summary>
        private void ProgressTimerTick(object sender, EventArgs e)
        {
            this.connectionProgress = this.connectionProgress + 1;
            NotifyOfPropertyChange(() => this.ConnectionProgress);
        }

        /// <summary>
        /// Fires after 60 s without a valid heartbeat. It stops the progress count, clears the wait
        /// so later responses are ignored, and asks the model to stop the heartbeat test.
        /// </summary>
        private void BackgroundTimerTick(object sender, EventArgs e)
        {
            this.backgroundTimer.Stop();
            this.progressTimer.Stop();
            this.waitForHeartbeat = false;
            this.dsrcRSE651Model.StopHeartbeatTest();
        }

        #endregion

        #region Connection setup

        /// <summary>
        /// Runs on a thread-pool thread. The timeout and progress timers start before
        /// waitForHeartbeat is set and before DsrcTestInitialStartUp is called, so the 60 s limit
        /// covers the whole call. An exception from the call reaches the completed handler through
        /// e.Error.
        /// </summary>
        private void GetHeartbeatWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            this.backgroundTimer.Start();
            this.progressTimer.Start();
            this.waitForHeartbeat = true;
            this.dsrcRSE651Model.DsrcTestInitialStartUp();
        }

        /// <summary>
        /// Runs on the UI thread, because RunWorkerAsync was called from a DispatcherTimer tick. A
        /// SyleliaNetworkException, matched by its runtime type name, is rethrown as is. Any other
        /// error is wrapped in a SyleliaException with UnknownError, built from the error's message
        /// and its InnerException.
        /// </summary>
        private void GetHeartbeatWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                if (e.Error.GetType().Name == "SyleliaNetworkException")
                {
                    var ex = (SyleliaNetworkException)e.Error;
                    throw ex;
                }
                else
                {
                    throw new SyleliaException(e.Error.Message, e.Error.InnerException, Common.XCut.Enum.EnumErrorCode.UnknownError);
                }
            }

            // isConnected reflects heartbeats seen before DsrcTestInitialStartUp returned. If one
            // arrived, navigation is enabled and AutoAdvanceWizardMessage is published through EA;
            // otherwise the failure view is shown.
            if (this.isConnected)
            {
                this.CanNext = true;
                this.CanPrevious = true;
                Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA.Publish(new AutoAdvanceWizardMessage());
            }
            else
            {
                ConfigurationEnd();
            }
        }

        /// <summary>
        /// Retry entry point for the view; it reuses the timers and worker built at activation and
        /// starts a new attempt with isConnected cleared.
        /// </summary>
        public void RepeatConnection()
        {
            ConfigurationStart();
        }

        #endregion

        #region Heartbeat response
        /// <summary>
        /// Responses are ignored unless a wait is pending. The first heartbeat with a non-null
        /// model and StreamId above 0 clears the wait, so later duplicates are ignored; it also
        /// marks the connection and stops both timers and the test. A null model, or a StreamId of
        /// 0 or less, leaves the wait running until the timeout.
        /// </summary>
        public void OnHeartbeatResponse(object sender, HeartbeatModelEventArgs heartbeatModelEventArgs)
        {
            if (this.waitForHeartbeat)
            {
                var heartbeatModel = heartbeatModelEventArgs.HeartbeatModel;
                if (heartbeatModel != null && heartbeatModel.StreamId > 0)
                {
                    this.waitForHeartbeat = false;
                    isConnected = true;
                    this.backgroundTimer.Stop();
                    this.progressTimer.Stop();
                    this.dsrcRSE651Model.StopHeartbeatTest();
                }
            }
        }
        #endregion
    }
}
