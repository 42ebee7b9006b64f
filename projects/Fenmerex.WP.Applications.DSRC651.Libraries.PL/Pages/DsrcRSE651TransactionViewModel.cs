using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Caliburn.Micro;
using Fenmerex.WP.Applications.DSRC651.BL.Interfaces.Models;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Enums;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Messages;
using Fenmerex.WP.Applications.DSRC651.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Resources;
using TransactionType = Fenmerex.WP.Applications.DSRC651.Libraries.DA.Enums.DsrcEnumerations.TransactionType;

namespace Fenmerex.WP.Applications.DSRC651.Libraries.PL.ViewModels.Pages
{
    /// <summary>
    /// DSRCTransactionViewModel
    /// DSRC651 Technician UI for installation and periodic inspection
    /// Displays counter to indicate transaction time remaining
    /// Installation 45 seconds
    /// Periodic 60 seconds
    ///  Displays results of the transaction
    /// Displays VRN
    /// Displays Last Calibration Date
    /// Displays Tachograph Connection Date
    /// Displays RTM Timestamp Date
    /// Time Outs 
    /// </summary>
    public class DsrcRSE651TransactionViewModel : PageViewModel, IDsrcRSE651TransactionViewModel
    {
        /// <summary>
        /// Owned by the wizard and only subscribed to; the transaction, echo and timeout flow is
        /// driven entirely by its response events.
        /// </summary>
        private readonly IDsrcRSE651Model dsrcRSE651Model;
        /// <summary>
        /// The transaction and echo workers are rebuilt on every activation and are the only
        /// workers Cancel stops; the card-check worker is never cancelled.
        /// </summary>
        private BackgroundWorker dsrcTransactionBackgroundWorker;
        private BackgroundWorker dsrcEchoBackgroundWorker;
        private BackgroundWorker checkCardBackgroundWorker;
        /// <summary>
        /// Echo and RTM timers are one-shot 2 second delays: each stops itself on its first tick
        /// and then starts its worker.
        /// </summary>
        private DispatcherTimer echoTimer;
        /// <summary>
        /// One-shot 2 second delay before the RTM worker starts, mirroring the echo timer.
        /// </summary>
        private DispatcherTimer rtmTimer;
        private DispatcherTimer progressTimer;

        //bindings
        private string rtmTransactionMessage;
        private string transactionRunningMessage;
        private Visibility showWait;
        private Visibility rtmTransactionVisible;
        private Brush transactionMessageForeground;
        private Brush echoMessageForeground;
        /// <summary>
        /// Overall timeout. Its interval is set per transaction type in TransactionStartConfig: 10
        /// s for echo, 45 s for installation, 60 s for periodic inspection.
        /// </summary>
        private DispatcherTimer backgroundTimer;
        private string echoMessage;
        private Visibility showResults;
        /// <summary>
        /// Adds one per progress tick. For example, at 400 ms per tick it gains 2.5 points a
        /// second, so the bar reaches 100 after 40 s.
        /// </summary>
        private int transactionProgress;
        /// <summary>
        /// Set by the first accepted echo response so later responses from the same test are
        /// ignored. Volatile because responses may arrive off the UI thread.
        /// </summary>
        private volatile bool echoStopped;
        /// <summary>
        /// Same first-response-wins guard for the RTM result handlers, so a result is only shown
        /// and completed once.
        /// </summary>
        private volatile bool rtmStopped;

        /// <summary>
        /// Results
        /// </summary>
        private string installation;
        private string periodicInspection;
        private string vrn;
        private string lastCalibration;
        private string tachographConnectionDate;
        private string rtmDataTimestamp;
        /// <summary>
        /// Stored per transaction type but only applied to progressTimer.Interval inside
        /// DetectWorkshopCard.
        /// </summary>
        private int progressTimerInterval;
        /// <summary>
        /// Counts mismatched echo responses; the echo worker resets it to zero each time it starts.
        /// </summary>
        private int echoFailures = 0;
        /// <summary>
        /// Written by the card-check worker thread and read in its completion handler after the
        /// worker has finished.
        /// </summary>
        private bool isCardInserted;


        private string lastCalibrationValue;
        private string tachographConnectionDateValue;
        private string rtmDataTimestampValue;
        private string vrnValue;

        /// <summary>
        /// DsrcRSE651TransactionViewModel - Constructor
        /// This constructor accepts an enum to run the RTM installation or RTM Periodic Inspection Transaction or Echo
        /// </summary>
        /// <param name="dsrcRSE651Model">Instance of the processing model</param>
        /// <param name="pageViewContext">Parent Page View Context Manager</param>
        public DsrcRSE651TransactionViewModel(IDsrcRSE651Model dsrcRSE651Model, IPageViewContext pageViewContext)
        {
            Console.WriteLine("TRANSACTION VM - CONSTRUCTOR");

            // The null check keeps every later member access on the model free of null tests.
            if (null == dsrcRSE651Model)
            {
                throw new ArgumentNullException("model", "DetectRSE622ViewModel::Constructor");
            }

            /*
             * Description text goes here for the breadcrumb strip!!!! OKAY???
             */

            Description = Utils.Translate("DSRCTransaction");
            // The home button closes the whole wizard from this page.
            HomeButtonAction = EnumHomeButtonAction.CloseWizard;

            // Next stays disabled until a transaction has run; TransactionStartConfig keeps it
            // disabled while one is in progress.
            CanNext = false;
            this.dsrcRSE651Model = dsrcRSE651Model;
        }

        /// <summary>
        /// OnActivate - Overridden PageViewmodel base method
        /// </summary>
        protected override System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Timers must exist before the workers and the flow below run, because both the card
            // check and the echo path start progressTimer or echoTimer.
            ConfigureTimers();

            // Workers are recreated here so a reactivated page does not reuse disposed workers or
            // stack duplicate DoWork handlers.
            ConfigureBackgroundProcess();

            transactionRunningMessage = string.Empty;
            echoMessage = string.Empty;
            rtmTransactionMessage = string.Empty;

            // Flags are reset so a previous run's stop state cannot suppress responses in this
            // run.
            isCardInserted = false;
            rtmStopped = false;
            echoStopped = false;

            NotifyOfPropertyChange(() => TransactionRunningMessage);
            NotifyOfPropertyChange(() => EchoMessage);
            NotifyOfPropertyChange(() => RtmTransactionMessage);


            // A plain echo test needs no card and starts at once. Every other type first requires
            // a workshop card; TransactionStartConfig then runs only after the card is found.
            if (dsrcRSE651Model.TransactionSelected == TransactionType.Echo)
            {
                TransactionStartConfig(true);
            }
            else
            {
                // check for card 
                DetectWorkshopCard();
            }
            return base.OnActivateAsync(cancellationToken);
        }

        /// <summary>
        /// Calcel cancels and closes wizard
        /// </summary>
        /// <returns></returns>
        public override bool Cancel()
        {
            // Timers are stopped first so no timeout or start tick can fire while the workers are
            // being torn down.
            backgroundTimer.Stop();
            progressTimer.Stop();
            echoTimer.Stop();
            rtmTimer.Stop();

            // Handlers are detached before the workers are cancelled so a late model response
            // cannot update a page that is closing.
            dsrcRSE651Model.EchoTestResponseHandler -= OnEchoTestResponse;
            dsrcRSE651Model.RtmTransactionResponseHandler -= OnRtmTransactionResponse;
            dsrcRSE651Model.RtmExtendedTransactionResponseHandler -= OnRtmExtendedTransactionResponse;

            // This worker is dereferenced without a null check, so Cancel relies on OnActivate
            // having created it first.
            if (dsrcTransactionBackgroundWorker.IsBusy)
            {
                dsrcTransactionBackgroundWorker.CancelAsync();
            }
            if (null != dsrcEchoBackgroundWorker)
            {
                if (dsrcEchoBackgroundWorker.IsBusy)
                {
                    dsrcEchoBackgroundWorker.CancelAsync();
                }
            }

            // Workers are disposed and nulled so the echo and RTM start ticks, which test for
            // null, do nothing after cancelling.
            if (null != dsrcTransactionBackgroundWorker)
            {
                dsrcTransactionBackgroundWorker.Dispose();
                dsrcTransactionBackgroundWorker = null;
            }

            if (null != dsrcEchoBackgroundWorker)
            {
                dsrcEchoBackgroundWorker.Dispose();
                dsrcEchoBackgroundWorker = null;
            }

            // Cancel always allows the wizard to close.
            return true;
        }

        /// <summary>
        /// OnDeactivate Overriden View Model Method
        /// </summary>
        /// <param name="close">Bool - Close the viewmodel</param>
        protected override System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        /// <summary>
        /// This method subscribes to the events from the modelEvents
        /// </summary>
        private void SubscribeEvents()
        {
            // Attaches the model's echo and RTM result handlers. It is called from
            // TransactionStartConfig each time a run starts.
            dsrcRSE651Model.EchoTestResponseHandler += OnEchoTestResponse;
            dsrcRSE651Model.RtmTransactionResponseHandler += OnRtmTransactionResponse;
            dsrcRSE651Model.RtmExtendedTransactionResponseHandler += OnRtmExtendedTransactionResponse;
            
        }

        /// <summary>
        /// Thie method Unsubscribes to the events from the modelEvents
        /// </summary>
        private void UnSubscribeEvents()
        {
            // Mirrors SubscribeEvents; TransactionCompleteConfig calls it so responses that arrive
            // after completion are not handled.
            dsrcRSE651Model.EchoTestResponseHandler -= OnEchoTestResponse;
            dsrcRSE651Model.RtmTransactionResponseHandler -= OnRtmTransactionResponse;
            dsrcRSE651Model.RtmExtendedTransactionResponseHandler -= OnRtmExtendedTransactionResponse;
           
        }

        /// <summary>
        /// Configures background process for cancellation and event handling
        /// </summary>
        private void ConfigureBackgroundProcess()
        {
            Console.WriteLine("TRANSACTION VM - CONFIGURE BACKGROUND PROCESS");

            // Old workers are disposed before replacement so each new worker carries exactly one
            // set of handlers.
            if (null != dsrcTransactionBackgroundWorker)
            {
                dsrcTransactionBackgroundWorker.Dispose();
                dsrcTransactionBackgroundWorker = null;
            }
            if (null != checkCardBackgroundWorker)
            {
                checkCardBackgroundWorker.Dispose();
                checkCardBackgroundWorker = null;
            }
            if (null != dsrcEchoBackgroundWorker)
            {
                dsrcEchoBackgroundWorker.Dispose();
                dsrcEchoBackgroundWorker = null;
            }

            dsrcTransactionBackgroundWorker = new BackgroundWorker();
            dsrcEchoBackgroundWorker = new BackgroundWorker();
            checkCardBackgroundWorker = new BackgroundWorker();

            // Cancellation is enabled because the response handlers and Cancel call CancelAsync on
            // these workers.
            dsrcTransactionBackgroundWorker.WorkerSupportsCancellation = true;
            dsrcTransactionBackgroundWorker.DoWork += DsrcTransactionBackgroundWorkerDoWork;
            dsrcTransactionBackgroundWorker.RunWorkerCompleted += DsrcTransactionBackgroundWorkerCompleted;

            dsrcEchoBackgroundWorker.WorkerSupportsCancellation = true;
            dsrcEchoBackgroundWorker.DoWork += DsrcEchoBackgroundWorkerDoWork;
            dsrcEchoBackgroundWorker.RunWorkerCompleted += DsrcEchoBackgroundWorkerCompleted;

            // The card-check worker does not support cancellation; it runs once for about a second
            // and reports through its completion handler.
            checkCardBackgroundWorker.DoWork += CheckCardBackgroundWorkerDoWork;
            checkCardBackgroundWorker.RunWorkerCompleted += CheckCardRunWorkerCompleted;
        }

        /// <summary>
        /// Configures timers for thread timeouts and transaction progress measurement.
        /// </summary>
        private void ConfigureTimers()
        {
            Console.WriteLine("TRANSACTION VM - CONFIGURE TIMERS");

            // echo timer configuration
            echoTimer = null;
            // Each activation creates fresh timers, so the handlers below are attached once per
            // timer instance.
            echoTimer = new DispatcherTimer();
            echoTimer.Tick += StartEchoTimerTick;
            echoTimer.Interval = TimeSpan.FromMilliseconds(2000);

            // rtm timer configuraton
            rtmTimer = null;
            rtmTimer = new DispatcherTimer();
            rtmTimer.Tick += StartRtmTimerTick;
            rtmTimer.Interval = TimeSpan.FromMilliseconds(2000);

            // background timer timer configuration
            backgroundTimer = null;
            backgroundTimer = new DispatcherTimer();
            backgroundTimer.Tick += BackgroundTimerTick;
            // This 30 s value is only a default; TransactionStartConfig always overrides it before
            // any run starts the timer.
            backgroundTimer.Interval = TimeSpan.FromMilliseconds(30000);

            //progress timer configuration
            progressTimer = null;
            progressTimer = new DispatcherTimer();
            progressTimer.Tick += ProgressTimerTick;
            // Default progress tick. DetectWorkshopCard changes it to 400 ms, and that value then
            // stays for the following run.
            progressTimer.Interval = TimeSpan.FromMilliseconds(260);
        }

        /// <summary>
        /// This confgures the session to load the screen and the translated transaction labels
        /// </summary>
        /// <param name="initialTransaction">Indicates if it is the start of the process or a continuation cycle</param>
        private void TransactionStartConfig(bool initialTransaction)
        {
            Console.WriteLine("TRANSACTION VM -TRANSACTION VM -START OF RUN TRANSACTION CONFIG");

            var converter = new BrushConverter();
            var transactionMessageForeColour = new SolidColorBrush();

            // Restores the standard message brush so a red or green result from an earlier run
            // does not colour the new status text.
            transactionMessageForeColour = (SolidColorBrush)converter.ConvertFrom("#FF58595B");
            transactionMessageForeground = transactionMessageForeColour;
            // Subscribing here means handlers are attached only once a run is actually about to
            // start.
            SubscribeEvents();

            installation = Utils.Translate("Installation");
            periodicInspection = Utils.Translate("WPPeriodicInspection");
            vrn = Utils.Translate("WPVRNShort");
            lastCalibration = Utils.Translate("LastCalibration");
            tachographConnectionDate = Utils.Translate("TachoConnectionDate");
            rtmDataTimestamp = Utils.Translate("RtmTimestamp");

            // Result values are cleared so a new run never shows the plate or dates from the
            // previous result.
            vrnValue = string.Empty;
            lastCalibrationValue = string.Empty;
            tachographConnectionDateValue = string.Empty;
            rtmDataTimestampValue = string.Empty;

            showWait = Visibility.Visible;
            showResults = Visibility.Hidden;
            NotifyOfPropertyChange(() => ShowResults);

            NotifyOfPropertyChange(() => Vrn);
            NotifyOfPropertyChange(() => LastCalibration);
            NotifyOfPropertyChange(() => TachographConnectionDate);
            NotifyOfPropertyChange(() => RtmDataTimestamp);
            NotifyOfPropertyChange(() => Installation);
            NotifyOfPropertyChange(() => PeriodicInspection);
            NotifyOfPropertyChange(() => VrnValue);
            NotifyOfPropertyChange(() => LastCalibrationValue);
            NotifyOfPropertyChange(() => TachographConnectionDateValue);
            NotifyOfPropertyChange(() => RtmDataTimestampValue);
            
            switch (dsrcRSE651Model.TransactionSelected)
            {
                // Both list types run an echo test first. The echo response handler then switches
                // them to the matching RTM transaction and calls this method again.
                case TransactionType.Echo:
                case TransactionType.InstallationList:
                case TransactionType.PeriodicInspectionList:
                    transactionRunningMessage = Utils.Translate("ECHOTestRunning");
                    echoMessage = string.Empty;
                    rtmTransactionMessage = string.Empty;
                    echoStopped = false;
                    Console.WriteLine("TRANSACTION VM -TRANSACTION START CONFIG -  " + transactionRunningMessage);
                    NotifyOfPropertyChange(() => TransactionRunningMessage);

                    // Echo runs get a 10 s overall timeout.
                    backgroundTimer.Interval = TimeSpan.FromMilliseconds(10000);
                    progressTimerInterval = 150;

                    // The echo worker starts on this timer's tick, 2 s from now.
                    echoTimer.Start(); 
                   
                    break;

                case TransactionType.Installation:
                    transactionRunningMessage = Utils.Translate("RTMTestRunning");
                    Console.WriteLine("TRANSACTION VM -TRANSACTION START CONFIG -  " + transactionRunningMessage);
                    NotifyOfPropertyChange(() => TransactionRunningMessage);
                    // The guard is cleared so the first RTM response of this run is accepted.
                    rtmStopped = false;

                    // Installation runs get a 45 s overall timeout.
                    backgroundTimer.Interval = TimeSpan.FromMilliseconds(45000);
                    progressTimerInterval = 520;
                    rtmTimer.Start();
                    break;

                // Periodic inspection runs get the longest timeout, 60 s.
                case TransactionType.PeriodicInspection:
                    transactionRunningMessage = Utils.Translate("RTMTestRunning");
                    Console.WriteLine("TRANSACTION VM -TRANSACTION START CONFIG -  " + transactionRunningMessage);
                    NotifyOfPropertyChange(() => TransactionRunningMessage);
                    rtmStopped = false;

                    backgroundTimer.Interval = TimeSpan.FromMilliseconds(60000);
                    progressTimerInterval = 650;
                    rtmTimer.Start();
                    
                    break;

                // Any other type starts no timer, so nothing runs; only the status text changes.
                default:
                    transactionRunningMessage = "Unknown Transaction??";
                    Console.WriteLine("TRANSACTION VM -TRANSACTION START CONFIG -  " + transactionRunningMessage);
                    NotifyOfPropertyChange(() => TransactionRunningMessage);
                    break;
            }

            // The bar restarts from zero on every run, including the RTM step that follows a
            // passed echo.
            transactionProgress = 0;// reset progress meter
            // The echo and RTM messages are cleared only for a first run, so an echo pass stays
            // visible while the RTM step that follows it is running.
            if (initialTransaction)
            {
                Console.WriteLine("TRANSACTION VM -TRANSACTION START CONFIG - INITIAL TRANSACTION");
                echoMessage = string.Empty;
                rtmTransactionMessage = string.Empty;
            }

            showWait = Visibility.Visible;

            // Navigation and help are locked for as long as the transaction runs.
            CanPrevious = false;
            CanNext = false;
            CanHelp = false;
            rtmTransactionVisible = Visibility.Hidden;

            NotifyOfPropertyChange(() => ShowWait);
            NotifyOfPropertyChange(() => EchoMessage);
            NotifyOfPropertyChange(() => RtmTransactionMessage);
            NotifyOfPropertyChange(() => RtmTransactionVisible);
            NotifyOfPropertyChange(() => TransactionProgress);

            Console.WriteLine("TRANSACTION VM -TRANSACTION VM -END OF RUN TRANSACTION CONFIG");
        }

        /// <summary>
        /// TransactionCompleteConfig
        /// This method contains the transaction configuration for transaction completion when successful
        /// </summary>
        private void TransactionCompleteConfig()
        {
            // Handlers are detached first so a response arriving during completion cannot run
            // completion a second time.
            UnSubscribeEvents();

            Console.WriteLine("TRANSACTION VM -TRANACTION VM  -  START OF TRANSACTION COMPLETE CONFIGURATION PROCEDURE");

            // All four timers are stopped so neither a timeout nor a delayed start fires after the
            // result is shown.
            backgroundTimer.Stop();
            progressTimer.Stop();
            rtmTimer.Stop();
            echoTimer.Stop();

            CanCancel = true;
            CanPrevious = true;
            CanNext = true;
            CanHelp = true;
            showWait = Visibility.Hidden;
            // The bar is forced to 100 whether the run passed, failed or timed out.
            transactionProgress = 100;

            NotifyOfPropertyChange(() => ShowWait);
            NotifyOfPropertyChange(() => TransactionProgress);
            // The device is reset last, after the UI has been settled.
            dsrcRSE651Model.ResetDevice();
        }

        /// <summary>
        /// This method is the time out event
        /// It stops the RTM transaction, reports the timeout and completes the transaction.
        /// </summary>
        private void BackgroundTimerTick(object sender, EventArgs e)
        {
            Console.WriteLine("TRANSACTION VM -BACKGROUND TIMER TIMEOUT EVENT IN VIEWMODEL");
            // The timeout fires only once; stopping it first keeps it from firing again while
            // completion runs.
            backgroundTimer.Stop();
            // The RTM transaction is stopped even on an echo timeout, because this handler serves
            // every transaction type.
            dsrcRSE651Model.StopRtmTransaction();

            transactionRunningMessage = Utils.Translate("TransactionStatusTimeout");
            transactionMessageForeground = Brushes.Firebrick;
            NotifyOfPropertyChange(() => TransactionRunningMessage);
            NotifyOfPropertyChange(() => TransactionMessageForeground);

            TransactionCompleteConfig();    
        }

        /// <summary>
        /// StartEchoTimerTick - Tick method at end of 2 second timeout
        /// Start the process of the echo test in DSRC651
        /// </summary>
        /// <param name="sender">Tick event sender</param>
        /// <param name="e">Tick event Argument</param>
        private void StartEchoTimerTick(object sender, EventArgs e)
        {
            Console.WriteLine("TRANSACTION VM - START ECHO TIMER TICK EVENT");

            // Stopping first makes this tick one-shot, and progress starts counting only once the
            // echo actually begins.
            echoTimer.Stop();
            progressTimer.Start();

            // After Cancel the worker is null, so a tick that was already queued does nothing.
            if (null != dsrcEchoBackgroundWorker)
            {
                // IsBusy prevents a second start, which RunWorkerAsync would reject with an
                // exception.
                if (!dsrcEchoBackgroundWorker.IsBusy)
                {
                    Console.WriteLine("TRANSACTION VM - START ECHO TIMER TICK EVENT - BACKGROUND WORKER STARTED");
                    dsrcEchoBackgroundWorker.RunWorkerAsync();
                }
                else
                {
                    Console.WriteLine("TRANSACTION VM - START ECHO TIMER TICK EVENT - BACKGROUND WORKER ALREADY RUNNING STARTED");
                }
            }
        }

        /// <summary>
        /// StartRtmTimerTick - Tick method at end of 2 second timeout
        /// Start the process of the RTM test in DSRC651
        /// </summary>
        /// <param name="sender">Tick event sender</param>
        /// <param name="e">Tick event Argument</param>
        private void StartRtmTimerTick(object sender, EventArgs e)
        {
            Console.WriteLine("TRANSACTION VM - START RTM TIMER TICK EVENT");

            // One-shot tick, same as the echo start: progress counting starts here.
            rtmTimer.Stop();
            progressTimer.Start();

            if (null != dsrcTransactionBackgroundWorker)
            {
                if (!dsrcTransactionBackgroundWorker.IsBusy)
                {
                    Console.WriteLine("TRANSACTION VM - START RTM TIMER TICK EVENT - BACKGROUND WORKER STARTED");
                    dsrcTransactionBackgroundWorker.RunWorkerAsync();
                }
                else
                {
                    Console.WriteLine("TRANSACTION VM - START  RTMTIMER TICK EVENT - BACKGROUND WORKER ALREADY RUNNING STARTED");
                }
            }
        }

        /// <summary>
        /// ProgressTimerTick
        /// The method updates the progress bar during a transaction
        /// </summary>
        private void ProgressTimerTick(object sender, EventArgs e)
        {
            // Going through the property setter raises the change notification; the following
            // notify repeats it.
            TransactionProgress += 1;
            NotifyOfPropertyChange(() => TransactionProgress);
        }

        /// <summary>
        /// DsrcEchoBackgroundWorkerDoWork - Event handler for the DSRC Echo Background worker
        /// </summary>
        /// <param name="sender">BackgroundWorker</param>
        /// <param name="e">DoWorkEventArgs</param>
        private void DsrcEchoBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {

            Console.WriteLine("TRANSACTION VM -START OF ECHO VIEW MODEL BACKGROUND WORKER");
            // The timeout is started when the device work begins, not when the page starts
            // waiting.
            backgroundTimer.Start();
            // The failure count restarts with each echo test so misses from an earlier test do not
            // count against this one.
            echoFailures = 0;
            // The result arrives through OnEchoTestResponse, not through this worker's completion.
            dsrcRSE651Model.StartEchoTest(false);
        }

        /// <summary>
        /// DsrcEchoBackgroundWorkerCompleted - Event handler for the DSRC Echo Background worker
        /// </summary>
        /// <param name="sender">BackgroundWorker</param>
        /// <param name="e">RunWorkerCompletedEventArgs</param>
        private void DsrcEchoBackgroundWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            
            // Worker errors are rethrown on the completion thread so they reach the wizard's
            // exception handling.
            if (null != e.Error)
            {
                // SyleliaWebServiceException is rethrown unchanged so its specific type is kept; every
                // other error is wrapped as an SyleliaException with UnknownError.
                if (e.Error.GetType().Name == "SyleliaWebServiceException")
                {
                    var ex = (SyleliaWebServiceException)e.Error;
                    throw ex;
                }

                throw new SyleliaException(e.Error.Message, e.Error.InnerException, Common.XCut.Enum.EnumErrorCode.UnknownError);
            }
        }

        /// <summary>
        /// DsrcTransactionBackgroundWorkerDoWork - Event handler for the DSRC RTM Transaction Background worker
        /// </summary>
        /// <param name="sender">BackgroundWorker</param>
        /// <param name="e">DoWorkEventArgs</param>
        private void DsrcTransactionBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            Console.WriteLine("TRANSACTION VM -START OF RTM TRANSACTION VIEW MODEL BACKGROUND WORKER");
            backgroundTimer.Start();
            // The outcome arrives through OnRtmTransactionResponse or
            // OnRtmExtendedTransactionResponse.
            dsrcRSE651Model.StartDsrcTransaction();
        }

        /// <summary>
        /// DsrcTransactionBackgroundWorkerCompleted - Event handler for the DSRC RTM Transaction Background 
        /// </summary>
        /// <param name="sender">BackgroundWorker</param>
        /// <param name="e">RunWorkerCompletedEventArgs</param>
        private void DsrcTransactionBackgroundWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Same error policy as the echo worker: web service errors keep their type, anything
            // else becomes UnknownError.
            if (null != e.Error)
            {
                if (e.Error.GetType().Name == "SyleliaWebServiceException")
                {
                    var ex = (SyleliaWebServiceException)e.Error;
                    throw ex;
                }

                throw new SyleliaException(e.Error.Message, e.Error.InnerException, Common.XCut.Enum.EnumErrorCode.UnknownError);
            }
        }

        /// <summary>
        /// CheckCardBackgroundWorkerDoWork - Event handler for checking if a card is inserted prior to running a transaction
        /// 
        /// </summary>
        /// <param name="sender">BackgroundWorker</param>
        /// <param name="e">DoWorkEventArgs</param>
        private void CheckCardBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // The one second pause gives the page transition time before the card reader is
            // queried.
            Thread.Sleep(1000);// allow transition time
            isCardInserted = dsrcRSE651Model.IsCardInserted();
        }

        /// <summary>
        /// CheckCardRunWorkerCompleted - Event handler for the Check Card background worker
        /// This method checks the result of a card interrogation and
        /// starts the progression through the transaction process
        /// </summary>
        /// <param name="sender">BackgroundWorker</param>
        /// <param name="e">RunWorkerCompletedEventArgs</param>
        private void CheckCardRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The card-check progress stops here; the following run restarts the bar from zero.
            progressTimer.Stop();
            
            if(null != e.Error)
            {
                // A no-card exception keeps its own type; any other error is wrapped as an
                // SyleliaException with UnknownError.
                if (e.Error.GetType().Name == "SyleliaNoCardException")
                {
                    var ex = (SyleliaNoCardException)e.Error;
                    throw ex;
                }

                throw new SyleliaException(e.Error.Message, e.Error.InnerException, Common.XCut.Enum.EnumErrorCode.UnknownError);
            }

            // A found card goes straight to the selected transaction as a continuation run, so any
            // messages already shown are kept.
            if(isCardInserted)
            { 
                TransactionStartConfig(false);
            }
            else
            {
                // A missing card is reported with WPNoInstallationCard instead of returning
                // quietly.
                throw new SyleliaNoCardException("Workshop Card Not Detected", Common.XCut.Enum.EnumErrorCode.WPNoInstallationCard, new SyleliaAppExtendedExceptionInfo());
            }
        }
        /// <summary>
        /// ShowWait
        /// This method changes the visibility of the
        /// Wait message
        /// 
        /// When this is displayed the next, previous buttons should be unreachable
        /// and the transaction is in progress.
        /// </summary>
        public Visibility ShowWait
        {
            get { return showWait; }
            set
            {
                showWait = value;
                NotifyOfPropertyChange(() => ShowWait);
            }
        }

        /// <summary>
        /// ShowResults
        /// This method changes the visibility of the
        /// Wait message
        /// 
        /// When this is displayed youi can navigate using next, previous etc
        /// </summary>
        public Visibility ShowResults
        {
            get { return showResults; }
            set
            {
                showResults = value;
                NotifyOfPropertyChange(() => ShowResults);
            }
        }

        /// <summary>
        /// This depicts the result of a successful RTM transaction
        /// The xbox displays and message that the transaction is successful
        /// </summary>
        public Visibility RtmTransactionVisible
        {
            get { return rtmTransactionVisible; }
            set
            {
                rtmTransactionVisible = value;
                NotifyOfPropertyChange(() => RtmTransactionVisible);
            }
        }

        /// <summary>
        /// This depicts the result of a successful RTM transaction
        /// The xbox displays and message that the transaction is successful
        /// and the date and time the transaction takes place
        /// </summary>
        public string RtmTransactionMessage
        {
            get { return rtmTransactionMessage; }
            set
            {
                rtmTransactionMessage = value;
                NotifyOfPropertyChange(() => RtmTransactionMessage);
            }
        }

        /// <summary>
        /// This depicts the status of the transaction
        /// </summary>
        public string TransactionRunningMessage
        {
            get { return transactionRunningMessage; }
            set
            {
                transactionRunningMessage = value;
                NotifyOfPropertyChange(() => TransactionRunningMessage);
            }
        }

        /// <summary>
        /// This depicts the pass status of the ECHO transaction
        /// </summary>
        public string EchoMessage
        {
            get { return echoMessage; }
            set
            {
                echoMessage = value;
                NotifyOfPropertyChange(() => EchoMessage);
            }
        }

        /// <summary>
        /// This property donates the timer progress during a transaction
        /// </summary>
        public int TransactionProgress
        {
            get { return transactionProgress; }
            set
            {
                transactionProgress = value;
                NotifyOfPropertyChange(() => TransactionProgress);
            }
        }

        /// <summary>
        /// This displys the outcome of an ECHO transaction
        /// </summary>
        public Brush EchoMessageForeground
        {
            get { return echoMessageForeground; }
            set
            {
                echoMessageForeground = value;
                NotifyOfPropertyChange(() => EchoMessageForeground);
            }
        }

        /// <summary>
        /// This displys the outcome of an RTM transaction
        /// </summary>
        public Brush TransactionMessageForeground
        {
            get { return transactionMessageForeground; }
            set
            {
                transactionMessageForeground = value;
                NotifyOfPropertyChange(() => TransactionMessageForeground);
            }
        }

        /// <summary>
        /// This property displays the translated word for INSTALLATION
        /// </summary>
        public string Installation
        {
            get { return installation; }
            set
            {
                installation = value;
                NotifyOfPropertyChange(() => Installation);
            }
        }

        /// <summary>
        /// This displays the translated word for PERIODIC INSPECTION
        /// </summary>
        public string PeriodicInspection
        {
            get { return periodicInspection; }
            set
            {
                periodicInspection = value;
                NotifyOfPropertyChange(() => PeriodicInspection);
            }
        }

        /// <summary>
        /// This displays the translated word for VRN
        /// </summary>
        public string Vrn
        {
            get { return vrn; }
            set
            {
                vrn = value;
                NotifyOfPropertyChange(() => Vrn);
            }
        }

        /// <summary>
        /// Plate value taken from the decrypted transaction data; it is blank until a result
        /// arrives.
        /// </summary>
        public string VrnValue
        {
            get { return vrnValue; }
            set
            {
                vrnValue = value;
                NotifyOfPropertyChange(() => VrnValue);
            }
        }

        /// <summary>
        /// This property the translated string for Last Calibration
        /// </summary>
        public string LastCalibration
        {
            get { return lastCalibration; }
            set
            {
                lastCalibration = value;
                NotifyOfPropertyChange(() => LastCalibration);
            }
        }

        /// <summary>
        /// Last calibration date from the decrypted data, shown as text.
        /// </summary>
        public string LastCalibrationValue
        {
            get { return lastCalibrationValue; }
            set
            {
                lastCalibrationValue = value;
                NotifyOfPropertyChange(() => LastCalibrationValue);
            }
        }

        /// <summary>
        /// This displays the translated string for the tachograph connection date 
        /// </summary>
        public string TachographConnectionDate
        {
            get { return tachographConnectionDate; }
            set
            {
                tachographConnectionDate = value;
                NotifyOfPropertyChange(() => TachographConnectionDate);
            }
        }

        /// <summary>
        /// This property displays the date of conection of the DSRC651
        /// to the tachograph
        /// </summary>
        public string TachographConnectionDateValue
        {
            get { return tachographConnectionDateValue; }
            set
            {
                tachographConnectionDateValue = value;
                NotifyOfPropertyChange(() => TachographConnectionDateValue);
            }
        }

        /// <summary>
        /// This property displys the translated text for the DateTime of the RTM calibration
        /// </summary>
        public string RtmDataTimestamp
        {
            get { return rtmDataTimestamp; }
            set
            {
                rtmDataTimestamp = value;
                NotifyOfPropertyChange(() => RtmDataTimestamp);
            }
        }
        /// <summary>
        /// This displys the DateTime of the RTM calibration
        /// </summary>
        public string RtmDataTimestampValue
        {
            get { return rtmDataTimestampValue; }
            set
            {
                rtmDataTimestampValue = value;
                NotifyOfPropertyChange(() => RtmDataTimestampValue);
            }
        }

        /// <summary>
        /// This method invokes a new transaction
        /// This, in turn starts running the transaction without re-entering the Home Page
        /// </summary>
        public void StartRtmTransaction()
        {
            // Re-runs an installation transaction from the results screen, going through the card
            // check but not through the echo test.
            Console.WriteLine("TRANSACTION VM - START RTM TRANSACTION");

            echoMessage = string.Empty;
            // The previous result box is hidden before the new run.
            rtmTransactionVisible = Visibility.Hidden;

            NotifyOfPropertyChange(() => RtmTransactionVisible);
            NotifyOfPropertyChange(() => EchoMessage);

            // The type must be set before the card check, because its completion handler starts
            // whatever type is selected.
            dsrcRSE651Model.TransactionSelected = TransactionType.Installation;
            DetectWorkshopCard();
        }

        /// <summary>
        /// Same as StartRtmTransaction but for a periodic inspection, which reports through the
        /// extended response handler.
        /// </summary>
        public void StartRtmTransactionExtended()
        {
            Console.WriteLine("TRANSACTION VM - START RTM EXTENDED TRANSACTION");

            echoMessage = string.Empty;
            rtmTransactionVisible = Visibility.Hidden;

            NotifyOfPropertyChange(() => RtmTransactionVisible);
            NotifyOfPropertyChange(() => EchoMessage);

            dsrcRSE651Model.TransactionSelected = TransactionType.PeriodicInspection;
            DetectWorkshopCard();
        }

        /// <summary>
        /// Puts the page into a waiting state, then checks for a workshop card on a worker thread;
        /// the completion handler starts the transaction or throws.
        /// </summary>
        private void DetectWorkshopCard()
        {
            showWait = Visibility.Visible;
            showResults = Visibility.Hidden;
            rtmTransactionVisible = Visibility.Hidden;

            transactionRunningMessage = Utils.Translate("DetectWorkshopCard") + "...";
            echoMessage = string.Empty;
            rtmTransactionMessage = string.Empty;
            transactionProgress = 0;

            // 400 ms ticks against the 1 s sleep move the bar only about two or three points
            // during the card check.
            progressTimerInterval = 400;
            progressTimer.Interval = TimeSpan.FromMilliseconds(progressTimerInterval);

            var converter = new BrushConverter();
            var transactionMessageForeColour = new SolidColorBrush();

            transactionMessageForeColour = (SolidColorBrush)converter.ConvertFrom("#FF58595B");
            transactionMessageForeground = transactionMessageForeColour;

            NotifyOfPropertyChange(() => ShowWait);
            NotifyOfPropertyChange(() => ShowResults);
            NotifyOfPropertyChange(() => RtmTransactionVisible);
            NotifyOfPropertyChange(() => TransactionRunningMessage);
            NotifyOfPropertyChange(() => TransactionMessageForeground);
            NotifyOfPropertyChange(() => EchoMessage);
            NotifyOfPropertyChange(() => RtmTransactionMessage);
            NotifyOfPropertyChange(() => TransactionProgress);

            progressTimer.Start();
            // This throws if a card check is already running, because the worker is not tested for
            // IsBusy here.
            checkCardBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// This method subscribes to the SRE processing model event, 
        /// OnEchoTestResponse - This event was triggered by the processing
        /// of an ECHO test. The enumeration FUNC_ECHO_RECEIVED is received
        /// This method displays the test result
        /// At the conclusion of the ECHO transaction a RTM transaction is started
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="echoModelEventArgs"></param>
        public void OnEchoTestResponse(object sender, EchoModelEventArgs echoModelEventArgs)
        {
            Console.WriteLine("TRANSACTION VM - ON ECHO TEST RESPONSE EVENT HANDLER");

            // Only the first passing response is acted on; after it, all further echo responses
            // are ignored.
            if (!echoStopped)
            {
                // A pass needs a non-null sent count, an identical received count and at least one
                // echo received. Zero received never passes, even when zero were sent.
                if ((echoModelEventArgs.EchoModel.EchoSent == echoModelEventArgs.EchoModel.EchoReceived)
                    && (echoModelEventArgs.EchoModel.EchoSent != null)
                    && (echoModelEventArgs.EchoModel.EchoReceived > 0))
                {
                    // The flag is set before stopping the test so responses that race in during
                    // the stop are dropped.
                    echoStopped = true;
                    dsrcRSE651Model.StopEchoTest();

                    if (null != dsrcEchoBackgroundWorker)
                    {
                        dsrcEchoBackgroundWorker.CancelAsync();
                    }

                    Console.WriteLine("TRANSACTION VM - ECHO TEST RESULT OK");

                    echoMessage = Utils.Translate("ECHOTestResult") + ": " + Utils.Translate("WPPass");
                    echoMessageForeground = Brushes.SeaGreen;
                    transactionRunningMessage = string.Empty;
                    
                    NotifyOfPropertyChange(() => EchoMessageForeground);
                    NotifyOfPropertyChange(() => EchoMessage);
                    NotifyOfPropertyChange(() => TransactionRunningMessage);

                    // List types become their RTM transaction and continue as a follow-on run; a
                    // plain echo completes here.
                    switch (dsrcRSE651Model.TransactionSelected)
                    {
                        case TransactionType.InstallationList:
                            dsrcRSE651Model.TransactionSelected = TransactionType.Installation;

                            Console.WriteLine("TRANSACTION VM - ON ECHO TEST RESPONSE EVENT HANDLER RESTART CONFIG 1");
                            TransactionStartConfig(false);
                            break;

                        case TransactionType.PeriodicInspectionList:
                            dsrcRSE651Model.TransactionSelected = TransactionType.PeriodicInspection;
                            
                            Console.WriteLine("TRANSACTION VM - ON ECHO TEST RESPONSE EVENT HANDLER RESTART CONFIG 1");
                            TransactionStartConfig(false);
                            break;

                        // Installation reassigns the same value and restarts its configuration.
                        case TransactionType.Installation:
                            dsrcRSE651Model.TransactionSelected = TransactionType.Installation;

                            Console.WriteLine("TRANSACTION VM - ON ECHO TEST RESPONSE EVENT HANDLER RESTART CONFIG 2");
                            TransactionStartConfig(false);
                            break;

                        case TransactionType.Echo:
                            // For a plain echo the result box is the final output and the page
                            // completes.
                            rtmTransactionVisible = Visibility.Visible; 
                            TransactionCompleteConfig();
                            NotifyOfPropertyChange(() => RtmTransactionVisible);
                            break;
                    }
                }
                else 
                {
                    // Mismatched responses only count; the failed message appears from the third
                    // one onwards, and the overall timeout still ends the run.
                    echoFailures++;
                    if(echoFailures >= 3)
                    {
                        Console.WriteLine("TRANSACTION VM - ECHO TEST RESULT NOT OK");
                        echoMessage = Utils.Translate("ECHOTestResult") + ": " + Utils.Translate("Failed");
                        echoMessageForeground = Brushes.Firebrick;
                    }
                }
            }
        }

        /// <summary>
        /// This event handler gets the transaction response for the installation checkout from the dsrcRSE651Model
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="transactionStatusEventArgs"></param>
        public void OnRtmTransactionResponse(object sender, TransactionStatusEventArgs transactionStatusEventArgs)
        {
            // The first result wins; later results for the same run are ignored.
            if (!rtmStopped)
            {
                // The device transaction and the worker are stopped before the result is shown, so
                // no further responses are produced.
                dsrcRSE651Model.StopRtmTransaction();
                dsrcTransactionBackgroundWorker.CancelAsync();
                rtmStopped = true;
                showResults = Visibility.Visible;
                transactionRunningMessage = string.Empty;
                
                // The values are taken whether the transaction passed or failed, so a failed run
                // still shows what was read.
                vrnValue = transactionStatusEventArgs.DecryptedData.Vrn;
                lastCalibrationValue = transactionStatusEventArgs.DecryptedData.LastCalibrationDate.ToString();
                tachographConnectionDateValue = transactionStatusEventArgs.DecryptedData.TachoConnectionDate.ToString();
                rtmDataTimestampValue = transactionStatusEventArgs.DecryptedData.RtmDataTimestamp.ToString();

                if (transactionStatusEventArgs.TransactionOk)
                {
                    Console.WriteLine("TRANSACTION VM -ON RTM TRANSACTION REPONSE");

                    rtmTransactionMessage = Utils.Translate("RTMTransactionResult") + ": " + Utils.Translate("WPPass");
                    transactionMessageForeground = Brushes.SeaGreen;
                    showResults = Visibility.Visible;
                }
                else
                {
                    // On failure with a bad timestamp, the error text replaces the timestamp
                    // value.
                    if(!transactionStatusEventArgs.DecryptedData.TimestampOk)
                    {
                        rtmDataTimestampValue = Utils.Translate("DSRCTimestampError");
                    }
                    rtmTransactionMessage = Utils.Translate("RTMTransactionResult") + ": " + Utils.Translate("Failed");
                    transactionMessageForeground = Brushes.Firebrick;
                }

                NotifyOfPropertyChange(() => TransactionMessageForeground);
                NotifyOfPropertyChange(() => RtmTransactionMessage);
                NotifyOfPropertyChange(() => TransactionRunningMessage);
                NotifyOfPropertyChange(() => ShowResults);

                NotifyOfPropertyChange(() => VrnValue);
                NotifyOfPropertyChange(() => LastCalibrationValue);
                NotifyOfPropertyChange(() => TachographConnectionDateValue);
                NotifyOfPropertyChange(() => RtmDataTimestampValue);

                // Completion unsubscribes the handlers, stops the timers and resets the device.
                TransactionCompleteConfig();
            }
        }

        /// <summary>
        /// This event handler gets the transaction response for the installation checkout from the dsrcRSE651Model
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="transactionStatusEventArgs"></param>
        public void OnRtmExtendedTransactionResponse(object sender, TransactionStatusEventArgs transactionStatusEventArgs)
        {
            // Extended handler for periodic inspection results, with the same first-result-wins
            // guard.
            if (!rtmStopped)
            {
                dsrcRSE651Model.StopRtmTransaction();
                dsrcTransactionBackgroundWorker.CancelAsync();
                rtmStopped = true;
                showResults = Visibility.Visible;
                transactionRunningMessage = string.Empty;

                // Unlike the installation handler, the plate is converted with ToString.
                vrnValue = transactionStatusEventArgs.DecryptedData.Vrn.ToString();
                lastCalibrationValue = transactionStatusEventArgs.DecryptedData.LastCalibrationDate.ToString();
                tachographConnectionDateValue = transactionStatusEventArgs.DecryptedData.TachoConnectionDate.ToString();
                rtmDataTimestampValue = transactionStatusEventArgs.DecryptedData.RtmDataTimestamp.ToString();

                if (transactionStatusEventArgs.TransactionOk)
                {
                    Console.WriteLine("TRANSACTION VM -ON RTM TRANSACTION REPONSE");

                    rtmTransactionMessage = Utils.Translate("RTMTransactionResult") + ": " + Utils.Translate("WPPass");
                    transactionMessageForeground = Brushes.SeaGreen;
                    showResults = Visibility.Visible;
                }
                else
                {
                    // On failure with a bad timestamp, the error text replaces the timestamp
                    // value.
                    if (!transactionStatusEventArgs.DecryptedData.TimestampOk)
                    {
                        rtmDataTimestampValue = Utils.Translate("DSRCTimestampError");
                    }
                    rtmTransactionMessage = Utils.Translate("RTMTransactionResult") + ": " + Utils.Translate("Failed");
                    transactionMessageForeground = Brushes.Firebrick;
                }

                NotifyOfPropertyChange(() => TransactionMessageForeground);
                NotifyOfPropertyChange(() => RtmTransactionMessage);
                NotifyOfPropertyChange(() => TransactionRunningMessage);
                NotifyOfPropertyChange(() => ShowResults);

                NotifyOfPropertyChange(() => VrnValue);
                NotifyOfPropertyChange(() => LastCalibrationValue);
                NotifyOfPropertyChange(() => TachographConnectionDateValue);
                NotifyOfPropertyChange(() => RtmDataTimestampValue);

                TransactionCompleteConfig();
            }
        }
    }
}
