/*
 * Searches the serial ports listed by portRepository for a device reachable through the model,
 * from a wizard page. Each activation closes the model's port, resets the page to its waiting
 * state, builds a fresh BackgroundWorker and two DispatcherTimers, and starts a one-second start
 * timer. Its tick launches the worker, which tries each listed port for up to three passes and
 * reports a running attempt count as progress, while a 20-second timeout timer can cancel the
 * search. When the model raises DeviceConnectedHandler with success, portFoundOk is set,
 * navigation is enabled and the wizard is asked to advance. If the worker completes without that
 * flag, the page switches to a failure panel with reconnect instructions, and RepeatConnection
 * starts the search again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Caliburn.Micro;
using Fenmerex.WP.Applications.DSRC622.BL.Interfaces.Models;
using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Messages;
using Fenmerex.WP.Applications.DSRC622.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources;


namespace Fenmerex.WP.Applications.DSRC622.Libraries.PL.ViewModels.Pages
{
    public class DetectRSE622ViewModel : PageViewModel, IDetectRSE622ViewModel
    {
       /// <summary>
       /// Opens and checks ports and raises the two events the constructor subscribes to; Cancel
       /// closes and disposes it.
       /// </summary>
       private readonly IDsrcRSE622Model dsrcRSE622Model;

       /// <summary>
       /// ConfigureBackgroundProcess replaces this on each activation, and RepeatConnection and the
       /// timers use whichever instance is current.
       /// </summary>
       private BackgroundWorker openPortBackgroundWorker;

       /// <summary>
       /// Delays each search by one second after activation or RepeatConnection; its tick stops it,
       /// so it fires once per start.
       /// </summary>
       private DispatcherTimer startTimer;

       /// <summary>
       /// DoWork starts this timer. After 20 seconds it sets timeoutOccurred and cancels the
       /// worker. It is stopped when a device connects, when the worker completes and when the
       /// failure panel is shown.
       /// </summary>
       private DispatcherTimer timeoutTimer;

       private Visibility showWait;

       private Visibility connectionFailedVisible;

       private Visibility showBluetooth;

       private List<string> comPortList = new List<string>();

       /// <summary>
       /// Shared settings object whose PortName the worker overwrites before each open attempt, so
       /// after a search it holds the last port tried.
       /// </summary>
       private IPortConfiguration portConfiguration;

       private readonly IPortRepository portRepository;

        private string connectingMessage;

        private string cannotConnectMessage;

        private string reconnectInstructions1;

        private string reconnectInstructions2;

        private string reconnectInstructions3;

        /// <summary>
        /// Holds a running count of port attempts across all passes, not a percentage: with four
        /// ports and no connection it climbs to 12.
        /// </summary>
        private int transactionProgress;

       private string retry;


       /// <summary>
       /// Only OnDeviceConnected sets this, and OpenPortRunWorkerCompleted reads it to decide
       /// whether to show the failure panel.
       /// </summary>
       private bool portFoundOk;

       /// <summary>
       /// The timers write this on the UI thread and the worker reads it on its own thread; once it
       /// is true, the worker's remaining iterations skip every port.
       /// </summary>
       private bool timeoutOccurred;

       public DetectRSE622ViewModel(IDsrcRSE622Model dsrcRSE622Model,
                                    IPageViewContext pageViewContext,
                                    IPortConfiguration portConfiguration,
                                    IPortRepository portRepository)
        {
            // Only the model is checked; the other services are stored as given and are first used
            // when a search runs.
            if(dsrcRSE622Model == null)
            {
                throw new ArgumentNullException("model", "DetectRSE622ViewModel::Constructor");
            }

            this.dsrcRSE622Model = dsrcRSE622Model;
            this.portConfiguration = portConfiguration;
            this.portRepository = portRepository;

            Description = Utils.Translate("DetectDSRCDevice");

            HomeButtonAction = EnumHomeButtonAction.Hidden;

            // Connection results reach the page only through these events; the worker sets no
            // result of its own.
            dsrcRSE622Model.DeviceConnectedHandler += OnDeviceConnected;
            dsrcRSE622Model.BluetoothConnectionHandler += OnBluetoothConnection;
        }

       /// <summary>
       /// Restarts the search without rebuilding the worker or timers: it resets the page to
       /// waiting, and a second later the start timer launches the existing worker if that worker
       /// is idle.
       /// </summary>
       public void RepeatConnection()
        {
            CheckForPortConfig();
            startTimer.Start();
        }

        protected override System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Closes any port left open by an earlier visit before a new search tries the ports
            // again.
            dsrcRSE622Model.ClosePort();

            CheckForPortConfig();
            // The worker and timers must exist before startTimer.Start below, and before DoWork
            // starts timeoutTimer.
            ConfigureBackgroundProcess();
            ConfigureTimers();

            var activated = base.OnActivateAsync(cancellationToken);

            // Starting the timer after the base activation means the first search begins one
            // second after the page is active.
            startTimer.Start();
            return activated;
        }

        protected override System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            // Only a busy worker is asked to cancel; the search stops at its next
            // CancellationPending check, after the current open attempt finishes.
            if (openPortBackgroundWorker.IsBusy)
            {
                openPortBackgroundWorker.CancelAsync();
            }

            return base.OnDeactivateAsync(close, cancellationToken);
        }

        public override bool Cancel()
        {
            // With WorkerSupportsCancellation set, this raises CancellationPending, which the
            // worker polls between port attempts.
            openPortBackgroundWorker.CancelAsync();

            EA.Unsubscribe(this);

            if(dsrcRSE622Model != null)
            {
                // While the port search is still running, its worker may be inside the model, so
                // the model is closed and disposed only once that worker has finished.
                if (openPortBackgroundWorker.IsBusy)
                {
                    openPortBackgroundWorker.RunWorkerCompleted += (s, e) =>
                    {
                        dsrcRSE622Model.ClosePort();
                        dsrcRSE622Model.Dispose();
                    };
                }
                else
                {
                    dsrcRSE622Model.ClosePort();
                    dsrcRSE622Model.Dispose();
                }
            }
            
            return base.Cancel();
        }

        #region NotifyProperties

        //Notify Properties
        public int TransactionProgress
        {
            get
            {
                return transactionProgress;
            }
            set
            {
                transactionProgress = value;
                NotifyOfPropertyChange(() => TransactionProgress);
            }
        }

        public Visibility ShowWait
        {
            get
            {
                return showWait;
            }
            set
            {
                showWait = value;
                NotifyOfPropertyChange(() => ShowWait);
            }
        }

        public Visibility ShowBluetooth
        {
            get
            {
                return showBluetooth;
            }
            set
            {
                showBluetooth = value;
                NotifyOfPropertyChange(() => ShowBluetooth);
            }
        }

        public Visibility ConnectionFailedVisible
        {
            get
            {
                return connectionFailedVisible;
            }
            set
            {
                connectionFailedVisible = value;
                NotifyOfPropertyChange(() => ConnectionFailedVisible);
            }
        }

        public string ConnectingMessage
        {
            get
            {
                return connectingMessage;
            }
            set
            {
                connectingMessage = value;
                NotifyOfPropertyChange(() => ConnectingMessage);
            }
        }

        public string CannotConnectMessage
        {
            get
            {
                return cannotConnectMessage;
            }
            set
            {
                cannotConnectMessage = value;
                NotifyOfPropertyChange(() => CannotConnectMessage);
            }
        }

        public string ReconnectInstructions1
        {
            get
            {
                return reconnectInstructions1;
            }
            set
            {
                reconnectInstructions1 = value;
                NotifyOfPropertyChange(() => ReconnectInstructions1);
            }
        }

        public string ReconnectInstructions2
        {
            get
            {
                return reconnectInstructions2;
            }
            set
            {
                reconnectInstructions2 = value;
                NotifyOfPropertyChange(() => ReconnectInstructions2);
            }
        }

        public string ReconnectInstructions3
        {
            get
            {
                return reconnectInstructions3;
            }
            set
            {
                reconnectInstructions3 = value;
                NotifyOfPropertyChange(() => ReconnectInstructions3);
            }
        }

        public string Retry
        {
            get
            {
                return retry;
            }
            set
            {
                retry = value;
                NotifyOfPropertyChange(() => Retry);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Resets the page to its waiting state: navigation is disabled, the connecting message is
        /// shown, the failure texts are cleared, and progress and both flags are reset. Fields are
        /// written directly, so each bound property is notified explicitly afterwards;
        /// ShowBluetooth goes through its setter and is notified twice. Activation,
        /// RepeatConnection and every start-timer tick call this before a run.
        /// </summary>
        private void CheckForPortConfig()
        {
            CanNext = false;
            CanPrevious = false;

            connectingMessage = Utils.Translate("DsrcConnect");
            cannotConnectMessage = string.Empty;
            reconnectInstructions1 = string.Empty;
            reconnectInstructions2 = string.Empty;
            reconnectInstructions3 = string.Empty;
            transactionProgress = 0;
            // Both flags must be cleared before each run: a stale portFoundOk would make
            // completion skip the failure panel, and a stale timeoutOccurred would make the worker
            // skip every port.
            portFoundOk = false;
            timeoutOccurred = false;

            showWait = Visibility.Visible;
            connectionFailedVisible = Visibility.Hidden;
            ShowBluetooth = Visibility.Hidden;

            NotifyOfPropertyChange(() => ShowBluetooth);
            NotifyOfPropertyChange(() => ShowWait);
            NotifyOfPropertyChange(() => ConnectingMessage);
            NotifyOfPropertyChange(() => CannotConnectMessage);
            NotifyOfPropertyChange(() => ConnectionFailedVisible);
            NotifyOfPropertyChange(() => ReconnectInstructions1);
            NotifyOfPropertyChange(() => ReconnectInstructions2);
            NotifyOfPropertyChange(() => ReconnectInstructions3);
            NotifyOfPropertyChange(() => TransactionProgress);
        }

        /// <summary>
        /// Switches the page to the failure panel with the translated reconnect instructions and
        /// Retry label, and keeps navigation disabled. Stopping the timeout timer here keeps it
        /// from cancelling a later run.
        /// </summary>
        private void PortNotFoundConfig()
        {
            CanNext = false;
            CanPrevious = false;

            showWait = Visibility.Hidden;
            connectionFailedVisible = Visibility.Visible;
            ShowBluetooth = Visibility.Hidden;
            timeoutTimer.Stop();

            cannotConnectMessage = Utils.Translate("DsrcNoConnect");
            connectingMessage = string.Empty;
            reconnectInstructions1 = Utils.Translate("DsrcConnectMessage1");
            reconnectInstructions2 = Utils.Translate("DsrcConnectMessage2");
            reconnectInstructions3 = Utils.Translate("DsrcConnectMessage3");
            retry = Utils.Translate("Retry");

            NotifyOfPropertyChange(() => ShowBluetooth);
            NotifyOfPropertyChange(() => ShowWait);
            NotifyOfPropertyChange(() => CannotConnectMessage);
            NotifyOfPropertyChange(() => ConnectingMessage);
            NotifyOfPropertyChange(() => ConnectionFailedVisible);
            NotifyOfPropertyChange(() => ReconnectInstructions1);
            NotifyOfPropertyChange(() => ReconnectInstructions2);
            NotifyOfPropertyChange(() => ReconnectInstructions3);
            NotifyOfPropertyChange(() => Retry);
        }


        /// <summary>
        /// Disposes any earlier worker and attaches the three handlers to a new one, so handlers
        /// never pile up across activations.
        /// </summary>
        private void ConfigureBackgroundProcess()
        {
            if(openPortBackgroundWorker != null)
            {
                openPortBackgroundWorker.Dispose();
                openPortBackgroundWorker = null;
            }

            openPortBackgroundWorker = new BackgroundWorker();

            // Both flags are required, because otherwise CancelAsync and ReportProgress throw
            // InvalidOperationException.
            openPortBackgroundWorker.WorkerSupportsCancellation = true;
            openPortBackgroundWorker.WorkerReportsProgress = true;

            openPortBackgroundWorker.DoWork += OpenPortBackgroundWorkerDoWork;
            openPortBackgroundWorker.ProgressChanged += OpenPortBackgroundWorkerReportProgress;
            openPortBackgroundWorker.RunWorkerCompleted += OpenPortRunWorkerCompleted;
        }

        private void ConfigureTimers()
        {
            // Timers are rebuilt on every activation so Tick handlers are never attached twice.
            // The timers of an earlier visit are stopped first, so their ticks cannot start a
            // search or a timeout on this one.
            startTimer?.Stop();
            timeoutTimer?.Stop();
            startTimer = null;
            timeoutTimer = null;

            startTimer = new DispatcherTimer();
            timeoutTimer = new DispatcherTimer();

            startTimer.Tick += StartTimerTick;

            startTimer.Interval = TimeSpan.FromMilliseconds(1000);

            timeoutTimer.Tick += timeoutTimerTick;

            // These 20 seconds cover the whole search, counted from the start of DoWork, not each
            // port.
            timeoutTimer.Interval = TimeSpan.FromMilliseconds(20000);
        }
        /// <summary>
        /// Stops itself so it fires only once. If the worker is still running from an earlier
        /// start, the tick does nothing; otherwise it resets the page and starts the worker.
        /// </summary>
        private void StartTimerTick(object sender, EventArgs e)
        {
            timeoutOccurred = false;
            startTimer.Stop();
            if (!openPortBackgroundWorker.IsBusy)
            {
                CheckForPortConfig();
                openPortBackgroundWorker.RunWorkerAsync();
            }
        }
        
        /// <summary>
        /// Setting the flag first makes the worker skip the remaining ports even between
        /// cancellation checks. The completion handler then shows the failure panel, because
        /// portFoundOk is still false.
        /// </summary>
        private void timeoutTimerTick(object sender, EventArgs e)
        {
            timeoutOccurred = true;
            timeoutTimer.Stop();
            if (openPortBackgroundWorker != null)
            {
                if (openPortBackgroundWorker.IsBusy)
                {
                    openPortBackgroundWorker.CancelAsync();
                }
            }
        }

        #endregion

        #region Background Worker

        private void OpenPortBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // The run checks its own worker, not the field, which a later activation replaces.
            var worker = (BackgroundWorker)sender;

            // Intialising the countdown timer
            timeoutTimer.Start();

            // Counts attempts across passes: with ports A and B and no device found, progress goes
            // 1, 2, 3, 4, 5, 6.
            var currentNumber = 0;

            var cnt = portRepository.GetPortList();
            // The for has no braces, so the foreach is its body, giving up to three passes over
            // the same list. Setting repeatCount to 3 before a break ends both loops, because the
            // for condition then fails.
            for( int repeatCount = 0; repeatCount < 3; repeatCount++ )
            foreach (var portName in cnt)
            {
                // After a timeout the loops keep iterating but do nothing for the remaining ports
                // and passes.
                if (!timeoutOccurred)
                {
                    currentNumber++;

                    worker.ReportProgress(currentNumber);

                    // This check comes before the port is touched, so a cancel ends the search
                    // without another open attempt.
                    if (worker.CancellationPending) {repeatCount = 3; break;}

                    portConfiguration.PortName = portName;
                    Trace.WriteLine("PORT- START OF PORT LOOP " + portName);
                    if (dsrcRSE622Model.OpenPort(portConfiguration))
                    {
                        Trace.WriteLine("PORT- PORT HAS BEEN OPENED " + portName);
                        // A cancel that came during the check leaves the device unconnected.
                        if ( dsrcRSE622Model.IsPortOperational() && !worker.CancellationPending)
                        {
                            Trace.WriteLine("PORT- PORT IS OPERATIONAL " + portName);
                            // Success is known only if the model then raises
                            // DeviceConnectedHandler with DeviceConnected true.
                            dsrcRSE622Model.ConnectDevice();
                            repeatCount = 3; break;
                        }
                        else
                        {
                            Trace.WriteLine("PORT- PORT IS NOT OPERATIONAL " + portName);
                        }
                    }

                    // This break leaves only the foreach; on the next pass the earlier check
                    // breaks again and sets repeatCount, after one more progress report.
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true; break;
                    }

                    // Pauses 100 ms between attempts, so with five ports and three passes the
                    // sleeps alone add 1.5 seconds.
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that called RunWorkerAsync, here the
        /// dispatcher thread of the start-timer tick, so the bound property can be notified
        /// directly.
        /// </summary>
        private void OpenPortBackgroundWorkerReportProgress(object sender, ProgressChangedEventArgs e)
        {
            transactionProgress = e.ProgressPercentage;

            NotifyOfPropertyChange(() => TransactionProgress);
        }

        /// <summary>
        /// Runs however the worker ends: all ports tried, a device connected, cancelled, or an
        /// exception thrown. The failure panel appears whenever portFoundOk is still false,
        /// including after a timeout or a cancel on deactivation.
        /// </summary>
        private void OpenPortRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            timeoutTimer.Stop();

            // Rethrows a worker exception on the UI thread as an SyleliaException, keeping the
            // original message and inner exception.
            if (e.Error != null)
            {
                throw new SyleliaException(e.Error.Message, e.Error.InnerException, EnumErrorCode.Unknown);
            }

            if (!portFoundOk)
            {
                PortNotFoundConfig();
            }
        }

        #endregion

        /// <summary>
        /// Events with DeviceConnected false are ignored, so the worker goes on trying ports. On
        /// success the timeout is stopped, so it cannot cancel the run, navigation is enabled, and
        /// AutoAdvanceWizardMessage moves the wizard on.
        /// </summary>
        public void OnDeviceConnected(object sender, DeviceConnectedEventArgs e)
        {
            if (e.DeviceConnected)
            {
                portFoundOk = true;
                timeoutTimer.Stop();

                CanNext = true;
                CanPrevious = true;

                EA.Publish(new AutoAdvanceWizardMessage());
            }
        }

        /// <summary>
        /// Shows the Bluetooth indicator for any event, whatever its arguments; CheckForPortConfig
        /// and PortNotFoundConfig hide it again.
        /// </summary>
        public void OnBluetoothConnection(object sender, BluetoothConnectionEventArgs e)
        {
            showBluetooth = Visibility.Visible;
            NotifyOfPropertyChange(() => ShowBluetooth);
        }
    }
}
