/*
 * Checks for a workshop card and then runs a DSRC transaction against the model, showing progress,
 * a timeout and the echo and RTM results. OnActivateAsync subscribes to the model's result events
 * and builds fresh timers and background workers. It then either starts an echo run at once or
 * first checks for a card on a worker, and only a found card leads on to TransactionStartConfig.
 * That method waits two seconds on startTimer, after which StartTimerTick starts the progress bar
 * and the transaction worker, which arms backgroundTimer as a timeout and calls
 * StartDsrcTransaction. The model's completion and timeout events, the timeout tick and Cancel end
 * the run through TransactionCompleteConfig, which stops the timers and gives navigation back.
 */
namespace Fenmerex.WP.Applications.DSRC622.Libraries.PL.ViewModels.Pages
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Threading;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Threading;
    using Fenmerex.WP.Applications.DSRC622.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Enums;
    using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Messages;
    using Fenmerex.WP.Applications.DSRC622.Libraries.PL.Interfaces;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
    using Fenmerex.WP.Resources;
    using DataCaptureForThirdParty;

    /// <summary>
    /// DSRC RSE622 TRANSACTION VIEW MODEL
    /// </summary>
    public class DsrcRSE622TransactionViewModel : PageViewModel, IDsrcRSE622TransactionViewModel
    {
        #region data members

        /// <summary>
        /// Runs the card check and the DSRC transaction, holds the chosen TransactionType and
        /// raises the result and timeout events handled at the bottom of this class; set once in
        /// the constructor and never null.
        /// </summary>
        private readonly IDsrcRSE622Model dsrcRSE622Model;
        /// <summary>
        /// Runs StartDsrcTransaction off the calling thread; recreated on each activation by
        /// ConfigureBackgroundProcess and started only from StartTimerTick.
        /// </summary>
        private BackgroundWorker dsrcTransactionBackgroundWorker;
        /// <summary>
        /// Two-second delay between TransactionStartConfig and the start of the transaction; it
        /// stops itself on its first tick, so it fires once per start.
        /// </summary>
        private DispatcherTimer startTimer;
        /// <summary>
        /// Adds one to TransactionProgress on each tick; its interval changes per phase, 400 ms
        /// during the card check and a per-type value during the transaction.
        /// </summary>
        private DispatcherTimer progressTimer;
        private string rtmTransactionMessage;
        private string transactionRunningMessage;
        private Visibility showWait;
        private Visibility rtmTransactionVisible;
        private Visibility showResults;
        private Visibility showExtended;
        private Brush transactionMessageForeground;
        private Brush echoMessageForeground;
        private Brush timestampMessageForeground;
        private Brush framerateMessageForeground;
        /// <summary>
        /// Timeout for the running transaction: armed in the worker just before
        /// StartDsrcTransaction and stopped by the finishing paths; if it ticks first,
        /// BackgroundTimerTick ends the run as timed out.
        /// </summary>
        private DispatcherTimer backgroundTimer;
        /// <summary>
        /// Written by the transaction worker and by the UI-side handlers; volatile so the polling
        /// loop in Cancel reads the current value on every pass instead of a cached one.
        /// </summary>
        private volatile TransactionStatus transactionStatus = TransactionStatus.Unstarted;
        private string echoMessage;
        private Visibility showBluetooth;
        private int transactionProgress;
        private string installation;
        private string periodicInspection;
        private string vrn;
        private string lastCalibration;
        private string tachographConnectionDate;
        private string rtmDataTimestamp;
        /// <summary>
        /// Timeout length in milliseconds. TransactionStartConfig sets 20000 for standard runs and
        /// 45000 for extended ones; an echo-only run keeps whatever the field already holds, 10000
        /// on a fresh instance.
        /// </summary>
        private int backgroundTimerInterval = 10000;
        /// <summary>
        /// Progress tick length in milliseconds, paired with the timeout so the bar nears 100 when
        /// the timeout is reached: Standard 20000 / 200 = 100 ticks, Extended 45000 / 500 = 90
        /// ticks. A first echo run on a fresh instance uses 260, about 38 ticks in 10000 ms.
        /// </summary>
        private int progressTimerInterval = 260;
        /// <summary>
        /// Checks for the workshop card off the calling thread; supports cancellation so Cancel can
        /// stop a finished check from going on to start the transaction.
        /// </summary>
        private BackgroundWorker checkCardBackgroundWorker;
        /// <summary>
        /// The fields ending in Value hold results taken from the decrypted data, while the
        /// matching fields without that ending hold translated labels.
        /// </summary>
        private string lastCalibrationValue;
        private string tachographConnectionDateValue;
        private string rtmDataTimestampValue;
        private string vrnValue;
        private string signalStrengthPercent;
        private string signalStrengthPercentValue;

        /// <summary>
        /// State of the current run as seen by this page. Running is set in the transaction worker,
        /// Complete by TransactionCompleteConfig and the timeout tick, and Cancelled by Cancel just
        /// before TransactionCompleteConfig replaces it with Complete.
        /// </summary>
        private enum TransactionStatus
        {
            Unstarted,
            Cancelled,
            Running,
            Complete
        }

        #endregion

        #region class constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DsrcRSE622TransactionViewModel" /> class.
        /// </summary>
        /// <param name="dsrcRSE622Model">The dsrc rse622 model<see cref="IDsrcRSE622Model"/></param>
        /// <param name="pageViewContext">The page view context<see cref="IPageViewContext"/></param>
        public DsrcRSE622TransactionViewModel(IDsrcRSE622Model dsrcRSE622Model, IPageViewContext pageViewContext)
        {
            // A null model is rejected at once because every other member uses it without
            // checking.
            if (dsrcRSE622Model == null)
            {
                throw new ArgumentNullException("model", "DsrcRSE622TransactionViewModel::Constructor");
            }

            this.dsrcRSE622Model = dsrcRSE622Model;
            // Translated page title. CanNext is set false here and again in
            // TransactionStartConfig, and no shown code sets it true.
            Description = Utils.Translate("DSRCTransaction");
            CanNext = false;
            transactionStatus = TransactionStatus.Unstarted;
        }

        #endregion

        #region public methods

        /// <summary>
        /// The start rtm transaction method
        /// </summary>
        public void StartRtmTransaction()
        {
            Trace.WriteLine("TRANSACTION VM  - START STANDARD RTM TRANSACTION");
            // The type must be set before DetectWorkshopCard, because TransactionStartConfig reads
            // it after the card is found to pick the Standard pairing of 200 ms ticks against a
            // 20000 ms timeout.
            dsrcRSE622Model.TransactionType = DsrcEnumerations.TransactionType.Standard;
            // Hides what OnEchoTestComplete made visible after an echo-only pass and clears that
            // echo result, so only the new run shows.
            rtmTransactionVisible = Visibility.Hidden;
            echoMessage = string.Empty;
            NotifyOfPropertyChange(() => RtmTransactionVisible);
            NotifyOfPropertyChange(() => EchoMessage);
            // DetectWorkshopCard calls RunWorkerAsync on the card worker, which throws
            // InvalidOperationException if a previous check is still busy; it also needs the
            // timers and workers built in OnActivateAsync.
            DetectWorkshopCard();
        }

        /// <summary>
        /// The start rtm transaction extended method
        /// </summary>
        public void StartRtmTransactionExtended()
        {
            Trace.WriteLine("TRANSACTION VM  - START EXTENDED TRANSACTION");
            // As StartRtmTransaction, but Extended gives 500 ms progress ticks against a 45000 ms
            // timeout and shows the extended fields.
            dsrcRSE622Model.TransactionType = DsrcEnumerations.TransactionType.Extended;
            rtmTransactionVisible = Visibility.Hidden;
            echoMessage = string.Empty;
            NotifyOfPropertyChange(() => EchoMessage);
            NotifyOfPropertyChange(() => RtmTransactionVisible);
            DetectWorkshopCard();
        }

        #endregion

        #region protected overrides

        /// <summary>
        /// This method is run by the framework when the view is activated.
        /// </summary>
        protected override System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            Console.WriteLine("TRANSACTION VM -START OF ON ACTIVATE EVENT TRANSACTION VIEW MODEL");
            // While this page is active the home button acts as Cancel; the worker error handlers
            // set it back to Normal.
            HomeButtonAction = EnumHomeButtonAction.Cancel;
            // Paired with UnsubscribeEvents in OnDeactivateAsync, so handlers do not pile up
            // across visits as long as each activation is followed by a deactivation.
            SubscribeEvents();
         
            // The Bluetooth indicator follows the model's connection type and is set before any
            // run starts.
            if (dsrcRSE622Model.IsBluetooth)
            {
                    showBluetooth = Visibility.Visible;
                    NotifyOfPropertyChange(() => ShowBluetooth);
            }
            else
            {
                   showBluetooth = Visibility.Hidden;
                   NotifyOfPropertyChange(() => ShowBluetooth);
            }
   
            // Order matters: the timers and workers must exist before TransactionStartConfig or
            // DetectWorkshopCard touch progressTimer, startTimer or checkCardBackgroundWorker.
            ConfigureTimers();
            ConfigureBackgroundProcess();
            // An echo run needs no card check and goes straight to TransactionStartConfig with
            // true, clearing old messages; every other type first checks for the workshop card.
            if (dsrcRSE622Model.TransactionType == DsrcEnumerations.TransactionType.Echo)
            {
                TransactionStartConfig(true);
            }
            else
            {
                DetectWorkshopCard();
            }

            Console.WriteLine("TRANSACTION VM - END OF ON ACTIVATE EVENT TRANSACTION VIEW MODEL");
            return base.OnActivateAsync(cancellationToken);
        }

        /// <summary>
        /// The Cancel
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        public override bool Cancel()
        {
            // Sequence: stop the pending start and the timeout, stop any card check, tell the
            // model to stop, wait briefly for the worker to leave Running, then restore the page.
            Console.WriteLine("TRANSACTION VM - START OF TRANSACTION CANCEL PROCEDURE");


            // Stopping startTimer keeps a pending two-second delay from launching the transaction
            // worker after the cancel.
            backgroundTimer.Stop();
            startTimer.Stop();

            // CancelAsync only sets CancellationPending; the check still runs to the end, and
            // CheckCardRunWorkerCompleted returns early on that flag instead of starting the
            // transaction.
            if (checkCardBackgroundWorker != null && checkCardBackgroundWorker.IsBusy)
            {
                checkCardBackgroundWorker.CancelAsync();
            }

            int maxCancelRetries = 0;

            dsrcRSE622Model.StopTransaction(DsrcEnumerations.TransactionStatus.TransactionCancelled);

            // Polls at most 8 times with 500 ms sleeps, so Cancel blocks the calling thread for up
            // to 4 seconds while the status stays Running, and returns sooner once the status
            // changes.
            while ((transactionStatus == TransactionStatus.Running) && (maxCancelRetries < 8))
            {
                Thread.Sleep(500);
                Console.WriteLine("TRANSACTION VM - IN CANCEL WHILE LOOP " + maxCancelRetries.ToString());
                maxCancelRetries++;
            }

            // TransactionCompleteConfig(true) then sets Complete, clears the echo message, hides
            // the wait view and enables Previous and Cancel again.
            transactionStatus = TransactionStatus.Cancelled;

            Console.WriteLine("TRANSACTION VM -TRANSACTION VM -CALL TRANSACTION COMPLETE CONFIG PROCEDURE");
            TransactionCompleteConfig(true);
            return true;


        }

        /// <summary>
        /// The OnDeactivate
        /// </summary>
        /// <param name="close">The close<see cref="bool"/></param>
        protected override System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            // Removes the handlers added in SubscribeEvents, so model events raised after the page
            // is left no longer update it.
            UnsubscribeEvents();
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        #endregion

        #region private methods

        /// <summary>
        /// The SubscribeEvents
        /// </summary>
        private void SubscribeEvents()
        {
            // Five model events: standard and extended RTM results, the echo result, and separate
            // echo and RTM timeouts raised by the model, apart from this page's own
            // backgroundTimer timeout.
            dsrcRSE622Model.TransactionCompleteHandler += OnTransactionComplete;
            dsrcRSE622Model.ExtendedTransactionCompleteHandler += OnExtendedTransactionComplete;
            dsrcRSE622Model.EchoTestCompleteHandler += OnEchoTestComplete;
            dsrcRSE622Model.EchoTransactionTimeoutHandler += OnEchoTransactionTimeout;
            dsrcRSE622Model.RtmTransactionTimeoutHandler += OnRtmTranscationTimeout;
        }

        /// <summary>
        /// The UnsubscribeEvents
        /// </summary>
        private void UnsubscribeEvents()
        {
            dsrcRSE622Model.TransactionCompleteHandler -= OnTransactionComplete;
            dsrcRSE622Model.ExtendedTransactionCompleteHandler -= OnExtendedTransactionComplete;
            dsrcRSE622Model.EchoTestCompleteHandler -= OnEchoTestComplete;
            dsrcRSE622Model.EchoTransactionTimeoutHandler -= OnEchoTransactionTimeout;
            dsrcRSE622Model.RtmTransactionTimeoutHandler -= OnRtmTranscationTimeout;
        }

        /// <summary>
        /// The DetectWorkshopCard
        /// </summary>
        private void DetectWorkshopCard()
        {
            // Puts the page into its waiting state with earlier results hidden and messages
            // cleared before the card check starts.
            showWait = Visibility.Visible;
            showResults = Visibility.Hidden;
            rtmTransactionVisible = Visibility.Hidden;
            transactionRunningMessage = Utils.Translate("DetectWorkshopCard") + "...";
            echoMessage = string.Empty;
            rtmTransactionMessage = string.Empty;
            transactionProgress = 0;
            // 400 ms ticks while the card worker sleeps 1000 ms, so the bar shows only about 2 or
            // 3 before CheckCardRunWorkerCompleted stops the timer.
            progressTimerInterval = 400;
            progressTimer.Interval = TimeSpan.FromMilliseconds(progressTimerInterval);
            var brushConverter = new BrushConverter();
            // The neutral text brush, the same colour TransactionStartConfig uses; the result
            // handlers later switch to SeaGreen or Firebrick.
            var brush = (SolidColorBrush)brushConverter.ConvertFrom(@"#FF58595B");
            transactionMessageForeground = brush;

            NotifyOfPropertyChange(() => ShowWait);
            NotifyOfPropertyChange(() => ShowResults);
            NotifyOfPropertyChange(() => RtmTransactionVisible);
            NotifyOfPropertyChange(() => TransactionRunningMessage);
            NotifyOfPropertyChange(() => TransactionMessageForeground);
            NotifyOfPropertyChange(() => EchoMessage);
            NotifyOfPropertyChange(() => RtmTransactionMessage);
            NotifyOfPropertyChange(() => TransactionProgress);

            // Progress starts before the worker so the bar moves during the check; RunWorkerAsync
            // returns at once and the outcome arrives in CheckCardRunWorkerCompleted.
            progressTimer.Start();

            checkCardBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// The TransactionStartConfig
        /// </summary>
        /// <param name="initialTransaction">The initialTransaction<see cref="bool"/></param>
        private void TransactionStartConfig(bool initialTransaction)
        {
            // Empties the five result values first, so a failed or timed-out run shows, and hands
            // to XmlBuilder, empty strings rather than the previous run's values.
            ClearPreviousResults();
            Console.WriteLine("TRANSACTION VM -TRANSACTION VM -START OF RUN TRANSACTION CONFIG");
            var brushConverter = new BrushConverter();
            var brush = (SolidColorBrush)brushConverter.ConvertFrom(@"#FF58595B");
            transactionMessageForeground = brush;
            timestampMessageForeground = brush;
            framerateMessageForeground = brush;
            // Labels are translated again on every start, before the notifications below push them
            // to the view.
            installation = Utils.Translate("Installation");
            periodicInspection = Utils.Translate("WPInspection");
            vrn = Utils.Translate("WPVRNShort");
            lastCalibration = Utils.Translate("LastCalibration");
            tachographConnectionDate = Utils.Translate("TachoConnectionDate");
            rtmDataTimestamp = Utils.Translate("RtmTimestamp");
            signalStrengthPercent = Utils.Translate("WPDSRCSignalStrength");

            // Chooses the running text and, for RTM types, the timing pair and whether the
            // extended fields show; Echo and any unlisted type leave both intervals and
            // ShowExtended as they were.
            switch (dsrcRSE622Model.TransactionType)
            {
                case DsrcEnumerations.TransactionType.Echo:
                    transactionRunningMessage = Utils.Translate("ECHOTestRunning");
                    break;
                case DsrcEnumerations.TransactionType.Extended:
                case DsrcEnumerations.TransactionType.EchoExtended:
                    transactionRunningMessage = Utils.Translate("RTMTestRunning");
                    // 45000 ms against 500 ms ticks is 90 ticks, so the bar stands near 90 when
                    // the timeout fires.
                    backgroundTimerInterval = 45000;
                    progressTimerInterval = 500;
                    showExtended = Visibility.Visible;
                    break;
                case DsrcEnumerations.TransactionType.Standard:
                case DsrcEnumerations.TransactionType.EchoStandard:
                    transactionRunningMessage = Utils.Translate("RTMTestRunning");
                    // 20000 ms against 200 ms ticks is 100 ticks, matching a full bar at the
                    // timeout.
                    backgroundTimerInterval = 20000;
                    progressTimerInterval = 200;
                    showExtended = Visibility.Hidden;
                    break;
                default:
                    transactionRunningMessage = Utils.Translate("ECHOTestRunning");
                    break;
            }


            transactionProgress = 0;

            // True only from the echo path in OnActivateAsync; the card path passes false, but
            // DetectWorkshopCard has already emptied both messages by then.
            if (initialTransaction)
            {
                echoMessage = string.Empty;
                rtmTransactionMessage = string.Empty;
            }

            showWait = Visibility.Visible;
            showResults = Visibility.Hidden;
            // Navigation and help are blocked while the run is in progress;
            // TransactionCompleteConfig enables Previous and Cancel again but not Next or Help.
            CanPrevious = false;
            CanNext = false;
            CanHelp = false;
            rtmTransactionVisible = Visibility.Hidden;

            NotifyOfPropertyChange(() => ShowWait);
            NotifyOfPropertyChange(() => ShowExtended);
            NotifyOfPropertyChange(() => EchoMessage);
            NotifyOfPropertyChange(() => TransactionRunningMessage);
            NotifyOfPropertyChange(() => RtmTransactionVisible);
            NotifyOfPropertyChange(() => TransactionMessageForeground);
            NotifyOfPropertyChange(() => TimestampMessageForeground);
            NotifyOfPropertyChange(() => FramerateMessageForeground);
            NotifyOfPropertyChange(() => TransactionProgress);

            NotifyOfPropertyChange(() => Installation);
            NotifyOfPropertyChange(() => PeriodicInspection);
            NotifyOfPropertyChange(() => ShowResults);
            NotifyOfPropertyChange(() => Vrn);
            NotifyOfPropertyChange(() => LastCalibration);
            NotifyOfPropertyChange(() => TachographConnectionDate);
            NotifyOfPropertyChange(() => RtmDataTimestamp);
            NotifyOfPropertyChange(() => SignalStrengthPercent);

            Console.WriteLine("TRANSACTION VM -TRANSACTION VM -END OF RUN TRANSACTION CONFIG");
            // The intervals are applied before startTimer starts, so both take effect when the
            // timers next start; the transaction itself begins in StartTimerTick after the 2000 ms
            // delay.
            backgroundTimer.Interval = TimeSpan.FromMilliseconds(backgroundTimerInterval);
            progressTimer.Interval = TimeSpan.FromMilliseconds(progressTimerInterval);
            startTimer.Start();
        }

        /// <summary>
        /// The TransactionCompleteConfig
        /// </summary>
        /// <param name="clearEchoMessage">The clearEchoMessage<see cref="bool"/></param>
        private void TransactionCompleteConfig(bool clearEchoMessage)
        {
            Console.WriteLine("TRANSACTION VM -TRANACTION VM  -  START OF TRANSACTION COMPLETE CONFIGURATION PROCEDURE");
            // The result and timeout handlers, BackgroundTimerTick and Cancel end the run here;
            // stopping the timeout keeps BackgroundTimerTick from later marking a finished run as
            // timed out.
            backgroundTimer.Stop();
            progressTimer.Stop();

            transactionStatus = TransactionStatus.Complete;
            CanPrevious = true;
            CanCancel = true;
            // Only Cancel passes true; the handlers pass false so an echo result already shown
            // stays next to the RTM result.
            if (clearEchoMessage)
            {
                echoMessage = string.Empty;
            }

            showWait = Visibility.Hidden;
            // Fills the bar and empties the running text, so a caller wanting a final message,
            // such as BackgroundTimerTick, must set it after this call.
            transactionProgress = 100;
            transactionRunningMessage = string.Empty;
            NotifyOfPropertyChange(() => ShowWait);
            NotifyOfPropertyChange(() => RtmTransactionVisible);
            NotifyOfPropertyChange(() => CanPrevious);
            NotifyOfPropertyChange(() => TransactionProgress);
            NotifyOfPropertyChange(() => TransactionRunningMessage);
            NotifyOfPropertyChange(() => EchoMessage);

            Console.WriteLine("TRANSACTION VM -TRANACTION VM  -  END OF TRANSACTION COMPLETE CONFIGURATION PROCEDURE");
        }

        /// <summary>
        /// The ConfigureBackgroundProcess
        /// </summary>
        private void ConfigureBackgroundProcess()
        {
            // Each activation disposes the previous workers and creates new ones, so each worker
            // has its handlers attached once and none carries state from an earlier visit.
            if (dsrcTransactionBackgroundWorker != null)
            {
                dsrcTransactionBackgroundWorker.Dispose();
                dsrcTransactionBackgroundWorker = null;
            }

            if (checkCardBackgroundWorker != null)
            {
                checkCardBackgroundWorker.Dispose();
                checkCardBackgroundWorker = null;
            }

            // Card worker: DoWork pauses and asks the model to refresh its card state, and
            // RunWorkerCompleted decides whether the transaction starts.
            checkCardBackgroundWorker = new BackgroundWorker();
            checkCardBackgroundWorker.WorkerSupportsCancellation = true;
            checkCardBackgroundWorker.DoWork += CheckCardBackgroundWorkerDoWork;
            checkCardBackgroundWorker.RunWorkerCompleted += CheckCardRunWorkerCompleted;

            dsrcTransactionBackgroundWorker = new BackgroundWorker();
            // The transaction worker accepts CancelAsync, which BackgroundTimerTick calls on
            // timeout.
            dsrcTransactionBackgroundWorker.WorkerSupportsCancellation = true;
            dsrcTransactionBackgroundWorker.DoWork += DsrcTransactionBackgroundWorkerDoWork;
            dsrcTransactionBackgroundWorker.RunWorkerCompleted += DsrcTransactionBackgroundWorkerCompleted;
        }

        /// <summary>
        /// The ConfigureTimers
        /// </summary>
        private void ConfigureTimers()
        {
            // Timers are rebuilt on each activation. Only startTimer gets a fixed 2000 ms here;
            // the other two receive their intervals in DetectWorkshopCard and
            // TransactionStartConfig before they start.
            startTimer = null;
            startTimer = new DispatcherTimer();
            startTimer.Tick += StartTimerTick;
            startTimer.Interval = TimeSpan.FromMilliseconds(2000);

            backgroundTimer = null;
            backgroundTimer = new DispatcherTimer();
            backgroundTimer.Tick += BackgroundTimerTick;

            progressTimer = null;
            progressTimer = new DispatcherTimer();
            progressTimer.Tick += ProgressTimerTick;          
        }

        /// <summary>
        /// The ClearPreviousResults
        /// </summary>
        private void ClearPreviousResults()
        {
            // Clears only the result values; the translated labels are replaced separately in
            // TransactionStartConfig.
            vrnValue = string.Empty;
            lastCalibrationValue = string.Empty;
            tachographConnectionDateValue = string.Empty;
            rtmDataTimestampValue = string.Empty;
            signalStrengthPercentValue = string.Empty;

            NotifyOfPropertyChange(() => VrnValue);
            NotifyOfPropertyChange(() => LastCalibrationValue);
            NotifyOfPropertyChange(() => TachographConnectionDateValue);
            NotifyOfPropertyChange(() => RtmDataTimestampValue);
            NotifyOfPropertyChange(() => SignalStrengthPercentValue);
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets a value indicating whether show wait
        /// </summary>
        public Visibility ShowWait
        {
            // The properties below are fields with change notification. The methods of this class
            // mostly write the fields and call NotifyOfPropertyChange themselves, so these setters
            // only matter for writes made through the properties.
            get => showWait;
            set
            {
                showWait = value;
                NotifyOfPropertyChange(() => ShowWait);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether show results
        /// </summary>
        public Visibility ShowResults
        {
            get => showResults;
            set
            {
                showResults = value;
                NotifyOfPropertyChange(() => ShowResults);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether show extended
        /// </summary>
        public Visibility ShowExtended
        {
            get => showExtended;
            set
            {
                showExtended = value;
                NotifyOfPropertyChange(() => ShowExtended);
            }
        }

        /// <summary>
        /// Gets or sets the visibility of the rtm transaction
        /// </summary>
        public Visibility RtmTransactionVisible
        {
            get => rtmTransactionVisible;
            set
            {
                rtmTransactionVisible = value;
                NotifyOfPropertyChange(() => RtmTransactionVisible);
            }
        }

        /// <summary>
        /// Gets or sets the value of the rtm transaction message
        /// </summary>
        public string RtmTransactionMessage
        {
            get => rtmTransactionMessage;
            set
            {
                rtmTransactionMessage = value;
                NotifyOfPropertyChange(() => RtmTransactionMessage);
            }
        }

        /// <summary>
        /// Gets or sets the value of the transaction running message
        /// </summary>
        public string TransactionRunningMessage
        {
            get => transactionRunningMessage;
            set
            {
                transactionRunningMessage = value;
                NotifyOfPropertyChange(() => TransactionRunningMessage);
            }
        }
        
        /// <summary>
        /// Gets or sets the value of the echo message
        /// </summary>
        public string EchoMessage
        {
            get => echoMessage;
            set
            {
                echoMessage = value;
                NotifyOfPropertyChange(() => EchoMessage);
            }
        }

        /// <summary>
        /// Gets or sets the visibility of the bluetooth indicator
        /// </summary>
        public Visibility ShowBluetooth
        {
            get => showBluetooth;
            set
            {
                showBluetooth = value;
                NotifyOfPropertyChange(() => ShowBluetooth);
            }
        }

        /// <summary>
        /// Gets or sets the value of the tran progress
        /// </summary>
        public int TransactionProgress
        {
            get => transactionProgress;
            set
            {
                transactionProgress = value;
                NotifyOfPropertyChange(() => TransactionProgress);
            }
        }

        /// <summary>
        /// Gets or sets the value of the tran message foreground
        /// </summary>
        public Brush TransactionMessageForeground
        {
            get => transactionMessageForeground;
            set
            {
                transactionMessageForeground = value;
                NotifyOfPropertyChange(() => TransactionMessageForeground);
            }
        }

        /// <summary>
        /// Gets or sets the value of the echo message foreground
        /// </summary>
        public Brush EchoMessageForeground
        {
            get => echoMessageForeground;
            set
            {
                echoMessageForeground = value;
                NotifyOfPropertyChange(() => EchoMessageForeground);
            }
        }

        /// <summary>
        /// Gets or sets the value of the timestamp message foreground
        /// </summary>
        public Brush TimestampMessageForeground
        {
            get => timestampMessageForeground;
            set
            {
                timestampMessageForeground = value;
                NotifyOfPropertyChange(() => TimestampMessageForeground);
            }
        }

        /// <summary>
        /// Gets or sets the value of the Framerate message foreground
        /// </summary>
        public Brush FramerateMessageForeground
        {
            get => framerateMessageForeground;
            set
            {
                framerateMessageForeground = value;
                NotifyOfPropertyChange(() => FramerateMessageForeground);
            }
        }

        /// <summary>
        /// Gets or sets the value of the Installation description
        /// </summary>
        public string Installation
        {
            // Translated label paired with a result value; Installation and PeriodicInspection are
            // labels with no matching Value field in this class.
            get => installation;
            set
            {
                installation = value;
                NotifyOfPropertyChange(() => Installation);
            }
        }

        /// <summary>
        /// Gets or sets the value of the dsrc periodic inspection description
        /// </summary>
        public string PeriodicInspection
        {
            get => periodicInspection;
            set
            {
                periodicInspection = value;
                NotifyOfPropertyChange(() => PeriodicInspection);
            }
        }

        /// <summary>
        /// Gets or sets the value of the VRN description
        /// </summary>
        public string Vrn
        {
            get => vrn;
            set
            {
                vrn = value;
                NotifyOfPropertyChange(() => Vrn);
            }
        }

        /// <summary>
        /// Gets or sets the VrnValue
        /// </summary>
        public string VrnValue
        {
            get => vrnValue;
            set
            {
                vrnValue = value;
                NotifyOfPropertyChange(() => VrnValue);
            }
        }

        /// <summary>
        /// Gets or sets the value of the Last calibration description
        /// </summary>
        public string LastCalibration
        {
            get => lastCalibration;
            set
            {
                lastCalibration = value;
                NotifyOfPropertyChange(() => LastCalibration);
            }
        }

        /// <summary>
        /// Gets or sets the LastCalibrationValue
        /// </summary>
        public string LastCalibrationValue
        {
            get => lastCalibrationValue;
            set
            {
                lastCalibrationValue = value;
                NotifyOfPropertyChange(() => LastCalibrationValue);
            }
        }

        /// <summary>
        /// Gets or sets the value of the tachograph connection date description
        /// </summary>
        public string TachographConnectionDate
        {
            get => tachographConnectionDate;
            set
            {
                tachographConnectionDate = value;
                NotifyOfPropertyChange(() => TachographConnectionDate);
            }
        }

        /// <summary>
        /// Gets or sets the TachographConnectionDateValue
        /// </summary>
        public string TachographConnectionDateValue
        {
            get => tachographConnectionDateValue;
            set
            {
                tachographConnectionDateValue = value;
                NotifyOfPropertyChange(() => TachographConnectionDateValue);
            }
        }

        /// <summary>
        /// Gets or sets the value of the rtm data timestamp message
        /// </summary>
        public string RtmDataTimestamp
        {
            get => rtmDataTimestamp;
            set
            {
                rtmDataTimestamp = value;
                NotifyOfPropertyChange(() => RtmDataTimestamp);
            }
        }

        /// <summary>
        /// Gets or sets the RtmDataTimestampValue
        /// </summary>
        public string RtmDataTimestampValue
        {
            get => rtmDataTimestampValue;
            set
            {
                rtmDataTimestampValue = value;
                NotifyOfPropertyChange(() => RtmDataTimestampValue);
            }
        }

        /// <summary>
        /// Gets or sets the value of the rtm signal strength message
        /// </summary>
        public string SignalStrengthPercent
        {
            get => signalStrengthPercent;
            set
            {
                signalStrengthPercent = value;
                NotifyOfPropertyChange(() => SignalStrengthPercent);
            }
        }

        /// <summary>
        /// Gets or sets the SignalStrengthPercentValue
        /// </summary>
        public string SignalStrengthPercentValue
        {
            // Set only by OnExtendedTransactionComplete, as FrameRatePercent followed by a percent
            // sign.
            get => signalStrengthPercentValue;
            set
            {
                signalStrengthPercentValue = value;
                NotifyOfPropertyChange(() => SignalStrengthPercentValue);
            }
        }
        #endregion

        #region event handlers

        /// <summary>
        /// The BackgroundTimerTick
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        private void BackgroundTimerTick(object sender, EventArgs e)
        {
            // Fires when the transaction runs longer than backgroundTimerInterval: it stops the
            // model, marks the run Complete and cancels the worker if it is still busy.
            Console.WriteLine("TRANSACTION VM -BACKGROUND TIMER TIMEOUT EVENT IN VIEWMODEL");
            backgroundTimer.Stop();
            dsrcRSE622Model.StopTransaction(DsrcEnumerations.TransactionStatus.TransactionCancelled);
            transactionStatus = TransactionStatus.Complete;
            // CancelAsync only sets CancellationPending, and DsrcTransactionBackgroundWorkerDoWork
            // does not check it.
            if (dsrcTransactionBackgroundWorker.IsBusy)
            {
                dsrcTransactionBackgroundWorker.CancelAsync();
            }

            // Must come before the timeout text, since TransactionCompleteConfig empties
            // transactionRunningMessage; false keeps any echo result on screen.
            TransactionCompleteConfig(false);
            transactionRunningMessage = Utils.Translate("TransactionStatusTimeout");
            transactionMessageForeground = Brushes.Firebrick;
       
            NotifyOfPropertyChange(() => TransactionRunningMessage);
            NotifyOfPropertyChange(() => TransactionMessageForeground);
        }

        /// <summary>
        /// The StartTimerTick
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        private void StartTimerTick(object sender, EventArgs e)
        {
            Console.WriteLine("TRANSACTION VM - START TIMER TICK EVENT");           
            // Stopping first makes the 2000 ms delay fire once per TransactionStartConfig.
            startTimer.Stop();
           
            progressTimer.Start();

            // The busy check skips a second start while an earlier transaction worker still runs,
            // since RunWorkerAsync would throw InvalidOperationException then.
            if (dsrcTransactionBackgroundWorker != null)
            {
                if (!dsrcTransactionBackgroundWorker.IsBusy)
                {
                    dsrcTransactionBackgroundWorker.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// The ProgressTimerTick
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        private void ProgressTimerTick(object sender, EventArgs e)
        {
            // No upper bound is applied here; the range depends on the interval pairing set in
            // TransactionStartConfig and on a finishing path stopping progressTimer.
            transactionProgress++;
            NotifyOfPropertyChange(() => TransactionProgress);
        }

        /// <summary>
        /// The DsrcTransactionBackgroundWorkerDoWork
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="DoWorkEventArgs"/></param>
        private void DsrcTransactionBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread. The timeout is armed just before the call so it covers
            // all of StartDsrcTransaction, and Running is what Cancel polls for; results come back
            // through the model events, not from this method.
            Console.WriteLine("TRANSACTION VM -START OF TRANSACTION VIEW MODEL BACKGROUND WORKER");
            backgroundTimer.Start();
            transactionStatus = TransactionStatus.Running;
            dsrcRSE622Model.StartDsrcTransaction();
        }

        /// <summary>
        /// The DsrcTransactionBackgroundWorkerCompleted
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="RunWorkerCompletedEventArgs"/></param>
        private void DsrcTransactionBackgroundWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Only an exception thrown out of StartDsrcTransaction reaches this branch; a normal
            // finish does nothing here because results arrive through the model events.
            if (e.Error != null)
            {
                try
                {
                    backgroundTimer.Stop();
                    progressTimer.Stop();

                    // The home button goes back to Normal before the exception leaves this page.
                    HomeButtonAction = EnumHomeButtonAction.Normal;

                    // The match is on the exact type name, so a subclass of
                    // SyleliaNoCardException falls into the wrapping branch below.
                    if (e.Error.GetType().Name == "SyleliaNoCardException")
                    {
                        // A SyleliaNoCardException is thrown on as it is; any other error becomes
                        // a SyleliaException with UnclassifiedError, carrying the original message
                        // and the original's own inner exception.
                        SyleliaNoCardException exSyleliaNoCardException = (SyleliaNoCardException)e.Error;
                        throw exSyleliaNoCardException;
                    }
                    else
                    {
                        throw new SyleliaException(e.Error.Message, e.Error.InnerException, EnumErrorCode.UnclassifiedError);
                    }

                }
                catch
                {
                    // The catch only rethrows, so either exception leaves this handler unchanged.
                    throw;
                }
            }
        }

        /// <summary>
        /// The CheckCardBackgroundWorkerDoWork
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="DoWorkEventArgs"/></param>
        private void CheckCardBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // One-second pause before the model refreshes its card state; the result is read
            // afterwards from IsCardInserted in the completion handler, and cancelling does not
            // shorten the pause.
            Thread.Sleep(1000);
            dsrcRSE622Model.UpdateCardInserted();
        }

        /// <summary>
        /// The CheckCardRunWorkerCompleted
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="RunWorkerCompletedEventArgs"/></param>
        private void CheckCardRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Progress stops whatever the outcome; TransactionStartConfig resets it to 0 for any
            // transaction that follows.
            progressTimer.Stop();
            if (e.Error != null)
            {
                try
                {
                    HomeButtonAction = EnumHomeButtonAction.Normal;

                    // Same error mapping as the transaction worker: a SyleliaNoCardException
                    // passes on as it is, anything else is wrapped as unclassified.
                    if (e.Error.GetType().Name == "SyleliaNoCardException")
                    {
                        SyleliaNoCardException exSyleliaNoCardException = (SyleliaNoCardException)e.Error;
                        throw exSyleliaNoCardException;
                    }
                    else
                    {
                        throw new SyleliaException(e.Error.Message, e.Error.InnerException, EnumErrorCode.UnclassifiedError);
                    }

                }
                catch
                {
                    throw;
                }
            }

            // Set when Cancel called CancelAsync during the check; returning here keeps a
            // cancelled page from starting a transaction after the check completes.
            if (((BackgroundWorker)sender).CancellationPending)
            {
                return;
            }

            // Card present leads to TransactionStartConfig(false) and the 2000 ms delay; card
            // absent throws the no-card exception out of this handler, with the wait view still
            // shown and HomeButtonAction still Cancel.
            if (dsrcRSE622Model.IsCardInserted)
            {
                TransactionStartConfig(false);
            }
            else
            {
                throw new SyleliaNoCardException("Workshop Card Not Detected", EnumErrorCode.CardNotDetected, new SyleliaAppExtendedExceptionInfo());
            }
        }

        /// <summary>
        /// The OnTransactionComplete
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="transactionStatusEventArgs">The transactionStatusEventArgs<see cref="TransactionStatusEventArgs"/></param>
        public void OnTransactionComplete(object sender, TransactionStatusEventArgs transactionStatusEventArgs)
        {
            // Standard RTM result. TransactionOk with TimestampOk gives Pass in SeaGreen;
            // TransactionOk with a bad timestamp still fills in the values but marks the result
            // Failed; without TransactionOk the result is Failed and the values stay empty from
            // ClearPreviousResults.
            Console.WriteLine("TRANSACTION VM -RTM TRANSACTION COMPLETE EVENT IN VIEWMODEL");
            if (transactionStatusEventArgs.TransactionOk)
            {
                if (!transactionStatusEventArgs.DecryptedData.TimestampOk)
                {
                    rtmTransactionMessage = Utils.Translate("RTMTransactionResult") + ": " + Utils.Translate("Failed");
                    transactionMessageForeground = Brushes.Firebrick;
                    timestampMessageForeground = Brushes.Firebrick;
                }
                else
                {
                    timestampMessageForeground = Brushes.SeaGreen;
                    rtmTransactionMessage = Utils.Translate("RTMTransactionResult") + ": " + Utils.Translate("WPPass");
                    transactionMessageForeground = Brushes.SeaGreen;
                }

                vrnValue = transactionStatusEventArgs.DecryptedData.Vrn;
                // "G" with en-GB fixes the format to day/month/year with a 24-hour time including
                // seconds, whatever the UI culture.
                lastCalibrationValue = transactionStatusEventArgs.DecryptedData.LastCalibrationDate.ToString("G", new CultureInfo("en-GB"));
                tachographConnectionDateValue = transactionStatusEventArgs.DecryptedData.TachoConnectionDate.ToString("G", new CultureInfo("en-GB"));
                rtmDataTimestampValue = transactionStatusEventArgs.DecryptedData.RtmDataTimestamp.ToString("G", new CultureInfo("en-GB"));
                // The results panel is shown only when TransactionOk is true; otherwise it stays
                // hidden from TransactionStartConfig.
                showResults = Visibility.Visible;
            }
            else
            {
                rtmTransactionMessage = Utils.Translate("RTMTransactionResult") + ": " + Utils.Translate("Failed");
                transactionMessageForeground = Brushes.Firebrick;
            }

            rtmTransactionVisible = Visibility.Hidden;

            NotifyOfPropertyChange(() => VrnValue);
            NotifyOfPropertyChange(() => LastCalibrationValue);
            NotifyOfPropertyChange(() => TachographConnectionDateValue);
            NotifyOfPropertyChange(() => RtmDataTimestampValue);
            NotifyOfPropertyChange(() => RtmTransactionMessage);
            NotifyOfPropertyChange(() => TimestampMessageForeground);
            NotifyOfPropertyChange(() => TransactionMessageForeground);
            NotifyOfPropertyChange(() => rtmTransactionVisible);
            NotifyOfPropertyChange(() => ShowResults);
            
            // TransactionCompleteConfig then marks the run Complete, fills the bar and enables
            // Previous and Cancel again.
            backgroundTimer.Stop();
            progressTimer.Stop();

            TransactionCompleteConfig(false);

            // Records the four shown values for the workshop card process under fixed parameter
            // names; the properties return the fields just set, or empty strings after a failed
            // run.
            XmlBuilder.CreateNew(XmlBuilder.ProcessName.WorkshopCard);
            XmlBuilder.AddParameter(XmlBuilder.ProcessName.WorkshopCard, "VrnValue", VrnValue);
            XmlBuilder.AddParameter(XmlBuilder.ProcessName.WorkshopCard, "LastCalibrationValue", LastCalibrationValue);
            XmlBuilder.AddParameter(XmlBuilder.ProcessName.WorkshopCard, "TachographConnectionDateValue", TachographConnectionDateValue);
            XmlBuilder.AddParameter(XmlBuilder.ProcessName.WorkshopCard, "RtmDataTimestampValue", RtmDataTimestampValue);

        }

        /// <summary>
        /// The OnExtendedTransactionComplete
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="transactionStatusEventArgs">The transactionStatusEventArgs<see cref="TransactionStatusEventArgs"/></param>
        public void OnExtendedTransactionComplete(object sender, TransactionStatusEventArgs transactionStatusEventArgs)
        {
            // An extended pass needs both the timestamp and the frame rate checks. Each failing
            // check writes Failed and turns its own brush Firebrick, and Pass is written only if
            // tacholinkOk is still true after both, so neither failure can be overwritten.
            bool tacholinkOk = true;

            Console.WriteLine("TRANSACTION VM -RTM TRANSACTION COMPLETE EVENT IN VIEWMODEL");
            if (transactionStatusEventArgs.TransactionOk)
            {
                if (!transactionStatusEventArgs.DecryptedData.TimestampOk)
                {
                    rtmTransactionMessage = Utils.Translate("RTMTransactionResult") + ": " + Utils.Translate("Failed");
                    transactionMessageForeground = Brushes.Firebrick;
                    timestampMessageForeground = Brushes.Firebrick;
                    tacholinkOk = false;
                }
                else
                {
                    timestampMessageForeground = Brushes.SeaGreen;
                }

                // Checked separately from the timestamp so each brush shows its own state; e.g. a
                // good timestamp with a bad frame rate gives a SeaGreen timestamp, a Firebrick
                // frame rate and a Failed result.
                if (!transactionStatusEventArgs.DecryptedData.FrameRateOk)
                {
                    rtmTransactionMessage = Utils.Translate("RTMTransactionResult") + ": " + Utils.Translate("Failed");
                    transactionMessageForeground = Brushes.Firebrick;
                    framerateMessageForeground = Brushes.Firebrick;
                    tacholinkOk = false;
                }
                else
                {
                    framerateMessageForeground = Brushes.SeaGreen;
                }

                if (tacholinkOk)
                {
                    rtmTransactionMessage = Utils.Translate("RTMTransactionResult") + ": " + Utils.Translate("WPPass");
                    transactionMessageForeground = Brushes.SeaGreen;
                }

                vrnValue = transactionStatusEventArgs.DecryptedData.Vrn;
                lastCalibrationValue = transactionStatusEventArgs.DecryptedData.LastCalibrationDate.ToString("G", new CultureInfo("en-GB"));
                tachographConnectionDateValue = transactionStatusEventArgs.DecryptedData.TachoConnectionDate.ToString("G", new CultureInfo("en-GB"));
                rtmDataTimestampValue = transactionStatusEventArgs.DecryptedData.RtmDataTimestamp.ToString("G", new CultureInfo("en-GB"));
                // Formatted with the current culture plus a percent sign; e.g. a value of 87
                // becomes "87%".
                signalStrengthPercentValue = transactionStatusEventArgs.DecryptedData.FrameRatePercent.ToString(Utils.CurrentCulture) + "%";
                showResults = Visibility.Visible;
            }
            else
            {
                rtmTransactionMessage = Utils.Translate("RTMTransactionResult") + ": " + Utils.Translate("Failed");
                transactionMessageForeground = Brushes.Firebrick;
            }

            rtmTransactionVisible = Visibility.Hidden;

            NotifyOfPropertyChange(() => VrnValue);
            NotifyOfPropertyChange(() => LastCalibrationValue);
            NotifyOfPropertyChange(() => TachographConnectionDateValue);
            NotifyOfPropertyChange(() => RtmDataTimestampValue);
            NotifyOfPropertyChange(() => SignalStrengthPercentValue);
            NotifyOfPropertyChange(() => RtmTransactionMessage);
            NotifyOfPropertyChange(() => TransactionMessageForeground);
            NotifyOfPropertyChange(() => TimestampMessageForeground);
            NotifyOfPropertyChange(() => FramerateMessageForeground);
            NotifyOfPropertyChange(() => rtmTransactionVisible);
            NotifyOfPropertyChange(() => ShowResults);

            // TransactionCompleteConfig(false) then ends the run and keeps any echo result shown.
            backgroundTimer.Stop();
            progressTimer.Stop();

            TransactionCompleteConfig(false);

            XmlBuilder.CreateNew(XmlBuilder.ProcessName.WorkshopCard);
            XmlBuilder.AddParameter(XmlBuilder.ProcessName.WorkshopCard, "VrnValue", VrnValue);
            XmlBuilder.AddParameter(XmlBuilder.ProcessName.WorkshopCard, "LastCalibrationValue", LastCalibrationValue);
            XmlBuilder.AddParameter(XmlBuilder.ProcessName.WorkshopCard, "TachographConnectionDateValue", TachographConnectionDateValue);
            XmlBuilder.AddParameter(XmlBuilder.ProcessName.WorkshopCard, "RtmDataTimestampValue", RtmDataTimestampValue);
        
        }

        /// <summary>
        /// The OnEchoTransactionTimeout
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="transactionStatusEventArgs">The transactionStatusEventArgs<see cref="TransactionStatusEventArgs"/></param>
        public void OnEchoTransactionTimeout(object sender, TransactionStatusEventArgs transactionStatusEventArgs)
        {
            // The model's own echo timeout: the echo result becomes Failed in Firebrick, and
            // finishing with false keeps that message on screen.
            Console.WriteLine("TRANSACTION VM -ECHO TEST TIMEOUT EVENT IN VIEWMODEL");
            backgroundTimer.Stop();

            echoMessage = Utils.Translate("ECHOTestResult") + ": " + Utils.Translate("Failed");
            
            echoMessageForeground = Brushes.Firebrick;

            NotifyOfPropertyChange(() => EchoMessageForeground);
            NotifyOfPropertyChange(() => EchoMessage);

            TransactionCompleteConfig(false);
        }

        /// <summary>
        /// The OnRtmTranscationTimeout
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="transactionStatusEventArgs">The transactionStatusEventArgs<see cref="TransactionStatusEventArgs"/></param>
        public void OnRtmTranscationTimeout(object sender, TransactionStatusEventArgs transactionStatusEventArgs)
        {
            // The model's own RTM timeout: the result is marked Failed, the model is asked to
            // deactivate the card, then the run ends with the echo message kept.
            backgroundTimer.Stop();
            rtmTransactionMessage = Utils.Translate("RTMTransactionResult") + ": " + Utils.Translate("Failed");
            transactionMessageForeground = Brushes.Firebrick;

            dsrcRSE622Model.DeactivateCard();

            NotifyOfPropertyChange(() => RtmTransactionMessage);
            NotifyOfPropertyChange(() => TransactionMessageForeground);

            TransactionCompleteConfig(false);
        }

        /// <summary>
        /// The OnEchoTestComplete
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="transactionStatusEventArgs">The transactionStatusEventArgs<see cref="TransactionStatusEventArgs"/></param>
        public void OnEchoTestComplete(object sender, TransactionStatusEventArgs transactionStatusEventArgs)
        {
            // On an echo pass, a pure Echo run ends here and RtmTransactionVisible becomes Visible
            // until one of the StartRtmTransaction methods hides it; for other types the run is
            // not finished here, and the page waits for the RTM result event or a timeout.
            if (transactionStatusEventArgs.TransactionOk)
            {
                echoMessage = Utils.Translate("ECHOTestResult") + ": " + Utils.Translate("WPPass");
                echoMessageForeground = Brushes.SeaGreen;
                if (dsrcRSE622Model.TransactionType == DsrcEnumerations.TransactionType.Echo)
                {
                    transactionProgress = 100;
                    rtmTransactionVisible = Visibility.Visible;
                    NotifyOfPropertyChange(() => RtmTransactionVisible);
                    NotifyOfPropertyChange(() => transactionProgress);

                    TransactionCompleteConfig(false);
                }
                else
                {
                    transactionRunningMessage = Utils.Translate("RTMTestRunning");
                    NotifyOfPropertyChange(() => TransactionRunningMessage);
                }
            }
            else
            {
                // A failed echo only sets the message; TransactionCompleteConfig is not called
                // here, so the wait view lasts until another model event or BackgroundTimerTick
                // ends the run.
                echoMessage = Utils.Translate("ECHOTestResult") + ": " + Utils.Translate("Failed");
                echoMessageForeground = Brushes.Firebrick;
               
            }

            NotifyOfPropertyChange(() => EchoMessageForeground);
            NotifyOfPropertyChange(() => EchoMessage);
        }

        #endregion
    }
}
