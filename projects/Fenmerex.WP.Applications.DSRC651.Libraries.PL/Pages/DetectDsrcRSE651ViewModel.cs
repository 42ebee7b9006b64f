/*
 * Runs an echo test against the device when the page is activated, and turns each echo result into
 * a signal reading and a flag for whether a transaction may start. Activation translates the
 * labels, builds a new BackgroundWorker and a 100 ms DispatcherTimer, then starts the timer. Its
 * first tick launches the worker, which calls StartEchoTest(true) on the model off the UI thread.
 * Results come back through the model's EchoTestResponseHandler event into OnEchoTestResponse. The
 * three Start methods record the chosen transaction type and publish AutoAdvanceWizardMessage, and
 * Cancel stops the test and drops the worker.
 */
namespace Fenmerex.WP.Applications.DSRC651.Libraries.PL.ViewModels.Pages
{
    #region using Namespaces

    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Threading;
    using System.ComponentModel;
    using Fenmerex.WP.Applications.DSRC651.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;
    using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Enums;
    using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Messages;
    using Fenmerex.WP.Applications.DSRC651.Libraries.PL.Interfaces;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

    #endregion using Namespaces

    public class DetectDsrcRSE651ViewModel : PageViewModel, IDetectDsrcRSE651ViewModel
    {
        #region Fields

        /// <summary>
        /// Model injected at construction; it performs the echo test and reports each result
        /// through EchoTestResponseHandler.
        /// </summary>
        private readonly IDsrcRSE651Model dsrcRSE651Model;
        private string dSRCStrengthMessage;
        private Brush foregroundSignalStrength;
        /// <summary>
        /// Recreated on every activation and used as a one-shot delay before the worker starts.
        /// </summary>
        private DispatcherTimer dispatcherTimer;
        /// <summary>
        /// Cancel sets this to null; the timer tick checks for null, so a cancelled page does not
        /// start a new echo run.
        /// </summary>
        private BackgroundWorker bstTestBackgroundWorker;
        /// <summary>
        /// True once an echo round returned every echo it sent; reset to false on each activation
        /// and whenever no echo or no signal is reported.
        /// </summary>
        private bool canStartTransaction;
        /// <summary>
        /// Signal reading shown on the page: 0 for no echo, 25 when every sent echo came back,
        /// otherwise the number of echoes received.
        /// </summary>
        private int dSRCCurrentReading;
        private string installation;
        private string echoTest;
        private string periodicInspection;
        private string currentDeviceTime;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Subscribes to the model's echo event here rather than on activation, so the handler is
        /// attached once for the life of the view model even when the page is activated again.
        /// </summary>
        public DetectDsrcRSE651ViewModel(IDsrcRSE651Model dsrcRSE651Model, IPageViewContext pageViewContext)
        {
            if (dsrcRSE651Model == null)
                throw new ArgumentNullException("model", "DetectRSE622ViewModel::Constructor");

            this.dsrcRSE651Model = dsrcRSE651Model;
            this.dsrcRSE651Model.EchoTestResponseHandler += OnEchoTestResponse;
            this.Description = pageViewContext.Description;
            this.HomeButtonAction = EnumHomeButtonAction.CancelAndClose;
        }

        #endregion Constructor

        #region CalibureMicro Functions

        /// <summary>
        /// Resets the page and schedules the echo test before handing over to the base activation,
        /// so each activation starts from a zero reading with navigation disabled.
        /// </summary>
        protected override System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            ConfigurationStartTest();
            Console.WriteLine("an activate event");
            return base.OnActivateAsync(cancellationToken);
        }

        public override bool Cancel()
        {
            // Stops the test at the model, because disposing the worker below does not end a
            // DoWork call that is already running. The method returns true in every case.
            this.dsrcRSE651Model.StopEchoTest();

            if (this.bstTestBackgroundWorker != null)
            {
                this.bstTestBackgroundWorker.Dispose();
                // Nulling the field makes DispatcherTimerTick skip starting the worker if the
                // timer still fires after cancellation.
                this.bstTestBackgroundWorker = null;
            }

            return true;
        }

        #endregion CalibureMicro Functions

        #region Public Functions

        /// <summary>
        /// Each Start method follows the same steps: it stores the transaction type on the model,
        /// re-enables Next and Previous (which activation disabled), and publishes an
        /// AutoAdvanceWizardMessage through EA. The selection is on the model before the message
        /// goes out.
        /// </summary>
        public void StartPeriodicInspection()
        {
            this.dsrcRSE651Model.TransactionSelected = DsrcEnumerations.TransactionType.PeriodicInspection;
            this.CanNext = true;
            this.CanPrevious = true;
            Trace.WriteLine("WIZARD - SEND MESSAGE TO NAVIGATE TO TRANSACTION PAGE");
            Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA.Publish(new AutoAdvanceWizardMessage());
        }

        /// <summary>
        /// Same sequence as StartPeriodicInspection, with the InstallAndRemove transaction type.
        /// </summary>
        public void StartRtmInstallation()
        {
            this.dsrcRSE651Model.TransactionSelected = DsrcEnumerations.TransactionType.InstallAndRemove;
            this.CanNext = true;
            this.CanPrevious = true;
            Trace.WriteLine("WIZARD - SEND MESSAGE TO NAVIGATE TO TRANSACTION PAGE");
            Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA.Publish(new AutoAdvanceWizardMessage());
        }

        /// <summary>
        /// Same sequence as StartPeriodicInspection, with the Echo transaction type.
        /// </summary>
        public void StartEchoTransaction()
        {
            this.dsrcRSE651Model.TransactionSelected = DsrcEnumerations.TransactionType.Echo;
            this.CanNext = true;
            this.CanPrevious = true;
            Trace.WriteLine("WIZARD - SEND MESSAGE TO NAVIGATE TO TRANSACTION PAGE");
            Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA.Publish(new AutoAdvanceWizardMessage());
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Writes the backing fields directly and raises the change notifications together
        /// afterwards; CanStartTransaction is reset without a notification.
        /// </summary>
        private void ConfigurationStartTest()
        {
            this.CanNext = false;
            this.CanPrevious = false;
            this.installation = Fenmerex.WP.Resources.Utils.Translate("Installation");
            this.echoTest = Fenmerex.WP.Resources.Utils.Translate("EchoTest");
            this.dSRCStrengthMessage = Fenmerex.WP.Resources.Utils.Translate("DsrcSignalStrength");
            this.periodicInspection = Fenmerex.WP.Resources.Utils.Translate("WPPeriodicInspection");
            // The device time label takes DateTime.Now once, at activation, and is not refreshed
            // while the page stays open.
            this.currentDeviceTime = Fenmerex.WP.Resources.Utils.Translate("DateAndTime") + ": " + DateTime.Now;
            this.dSRCCurrentReading = 0;

            // The worker is built before the timer, because the tick handler runs whatever worker
            // the field holds at that moment.
            ConfigureBackgroundProcess();
            ConfigureTimer();

            this.canStartTransaction = false;
            NotifyOfPropertyChange(() => this.Installation);
            NotifyOfPropertyChange(() => this.EchoTest);
            NotifyOfPropertyChange(() => this.DSRCStrengthMessage);
            NotifyOfPropertyChange(() => this.PeriodicInspection);
            NotifyOfPropertyChange(() => this.DSRCCurrentReading);

            // Started last, so the 100 ms delay counts from the end of the reset and the first
            // tick finds the new worker.
            dispatcherTimer.Start();
        }

        /// <summary>
        /// Builds a new timer on each activation with the tick handler attached to that instance.
        /// </summary>
        private void ConfigureTimer()
        {
            this.dispatcherTimer = null;
            this.dispatcherTimer = new DispatcherTimer();
            this.dispatcherTimer.Tick += this.DispatcherTimerTick;
            this.dispatcherTimer.Interval = TimeSpan.FromMilliseconds(100);
        }

        /// <summary>
        /// Stopping inside the first tick makes the timer fire once, so the echo test starts 100 ms
        /// after activation. IsBusy is checked because RunWorkerAsync throws
        /// InvalidOperationException on a worker that is still running.
        /// </summary>
        private void DispatcherTimerTick(object sender, EventArgs e)
        {
            this.dispatcherTimer.Stop();
            if (this.bstTestBackgroundWorker != null && !this.bstTestBackgroundWorker.IsBusy)
            {
                this.bstTestBackgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Disposes any worker left from an earlier activation and creates a new one, so DoWork and
        /// RunWorkerCompleted are attached exactly once to the worker in use.
        /// </summary>
        private void ConfigureBackgroundProcess()
        {
            if (this.bstTestBackgroundWorker != null)
            {
                this.bstTestBackgroundWorker.Dispose();
                this.bstTestBackgroundWorker = null;
            }
            this.bstTestBackgroundWorker = new BackgroundWorker();
            this.bstTestBackgroundWorker.WorkerSupportsCancellation = true;
            this.bstTestBackgroundWorker.DoWork += BstTestBackgroundWorkerDoWork;
            this.bstTestBackgroundWorker.RunWorkerCompleted += BstTestBackgroundWorkerCompleted;
        }

        /// <summary>
        /// Runs on a thread-pool thread, which keeps StartEchoTest(true) off the UI thread; an
        /// exception thrown here reaches the completed handler through e.Error.
        /// </summary>
        private void BstTestBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            this.dsrcRSE651Model.StartEchoTest(true);
        }

        /// <summary>
        /// Runs on the UI thread, because the worker was started from a DispatcherTimer tick. A
        /// SyleliaWebServiceException is rethrown as is; the check compares the runtime type name,
        /// so a derived type with another name takes the second branch. Any other error is wrapped
        /// in a SyleliaException with UnknownError, carrying the error's message and its
        /// InnerException rather than the error itself. A run without an error does nothing here.
        /// </summary>
        private void BstTestBackgroundWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                if (e.Error.GetType().Name == "SyleliaWebServiceException")
                {
                    var ex = (SyleliaWebServiceException)e.Error;
                    throw ex;
                }
                else
                {
                    throw new SyleliaException(e.Error.Message, e.Error.InnerException, Common.XCut.Enum.EnumErrorCode.UnknownError);
                }
            }
        }

        #endregion Private Functions

        #region Public Properties

        /// <summary>
        /// ValidateSignalStrength writes the backing field directly and raises this property's
        /// notification itself.
        /// </summary>
        public bool CanStartTransaction
        {
            get
            {
                return this.canStartTransaction;
            }

            set
            {
                this.canStartTransaction = value;
                NotifyOfPropertyChange(() => this.CanStartTransaction);
            }
        }

        public string DSRCStrengthMessage
        {
            get
            {
                return this.dSRCStrengthMessage;
            }

            set
            {
                this.dSRCStrengthMessage = value;
                NotifyOfPropertyChange(() => this.DSRCStrengthMessage);
            }
        }

        public Brush ForegroundSignalStrength
        {
            get
            {
                return this.foregroundSignalStrength;
            }

            set
            {
                this.foregroundSignalStrength = value;
                NotifyOfPropertyChange(() => this.ForegroundSignalStrength);
            }
        }

        public int DSRCCurrentReading
        {
            get
            {
                return this.dSRCCurrentReading;
            }

            set
            {
                this.dSRCCurrentReading = value;
                NotifyOfPropertyChange(() => this.DSRCCurrentReading);
            }
        }

        public string Installation
        {
            get
            {
                return this.installation;
            }

            set
            {
                this.installation = value;
                NotifyOfPropertyChange(() => this.Installation);
            }
        }

        public string EchoTest
        {
            get
            {
                return this.echoTest;
            }

            set
            {
                this.echoTest = value;
                NotifyOfPropertyChange(() => this.EchoTest);
            }
        }

        public string PeriodicInspection
        {
            get
            {
                return this.periodicInspection;
            }

            set
            {
                this.periodicInspection = value;
                NotifyOfPropertyChange(() => this.PeriodicInspection);
            }
        }

        public string CurrentDeviceTime
        {
            get
            {
                return this.currentDeviceTime;
            }

            set
            {
                this.currentDeviceTime = value;
                NotifyOfPropertyChange(() => this.CurrentDeviceTime);
            }
        }

        #endregion Public Properties

        #region Delegates Handlers

        /// <summary>
        /// Handler for the model's echo event; it passes the echo model to ValidateSignalStrength,
        /// which updates the reading and the start flag.
        /// </summary>
        public void OnEchoTestResponse(object sender, EchoModelEventArgs echoModelEventArgs)
        {
            ValidateSignalStrength(echoModelEventArgs.EchoModel);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// A result counts only if at least one echo came back and NoSignal is false. EchoReceived
        /// is nullable, so a null value is not above 0 and takes the no-signal branch. Example: 10
        /// sent and 10 received gives a reading of 25 and enables starting. 10 sent and 7 received
        /// gives 7 and leaves the start flag as it was. 0 received, or NoSignal true, gives 0 and
        /// disables starting.
        /// </summary>
        private void ValidateSignalStrength(IEchoModel echoModel)
        {
            if (echoModel.EchoReceived > 0 && echoModel.NoSignal == false)
            {
                if (echoModel.EchoSent == echoModel.EchoReceived)
                {
                    // Always good
                    this.dSRCCurrentReading = 25;
                    this.canStartTransaction = true;
                }
                else
                {
                    this.dSRCCurrentReading = echoModel.EchoReceived.Value;
                }

                NotifyOfPropertyChange(() => this.DSRCCurrentReading);
            }
            else
            {
                // None
                this.dSRCCurrentReading = 0;
                this.canStartTransaction = false;
            }
            // These notifications run after either branch; they include the strength message text,
            // which this method does not change.
            NotifyOfPropertyChange(() => this.DSRCCurrentReading);
            NotifyOfPropertyChange(() => this.DSRCStrengthMessage);
            NotifyOfPropertyChange(() => this.CanStartTransaction);

        }
        #endregion
    }
}
