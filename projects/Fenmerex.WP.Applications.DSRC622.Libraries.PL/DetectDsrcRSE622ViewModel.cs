/*
 * Runs a wizard page that tests signal strength on a device model and lets the user start one of
 * three transactions once the signal has stayed strong long enough. On activation it subscribes to
 * the model's strength and test-completed events and starts a one-second clock timer. It then
 * calls StartDsrcSignalTest, which builds a fresh BackgroundWorker, resets page state, loads
 * device status and arms a 100 ms one-shot timer. That timer launches the worker, which calls
 * StartBstTest and then polls the volatile continueStrengthTest flag until StartTransaction or a
 * later ConfigureDsrcTest clears it. Strength events drive a gauge reading and a run counter that
 * enables CanStartTransaction. The three start methods set the model's transaction type, stop the
 * test, detach the handlers and publish an auto-advance message.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Caliburn.Micro;
using Fenmerex.WP.Applications.DSRC622.BL.Interfaces.Models;
using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Messages;
using Fenmerex.WP.Applications.DSRC622.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using TraceLog = System.Diagnostics.Trace;

namespace Fenmerex.WP.Applications.DSRC622.Libraries.PL.ViewModels.Pages
{
    using System.Diagnostics;
    using System.Globalization;

    using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Enums;

    using DsrcEnumerations = Fenmerex.WP.Applications.DSRC622.Libraries.DA.Enums.DsrcEnumerations;

    /// <summary>
    /// The detect dsrc rse 622 view model.
    /// </summary>
    public class DetectDsrcRSE622ViewModel : PageViewModel, IDetectDsrcRSE622ViewModel
    {
        /// <summary>
        /// Model the page drives: it supplies device status, the transaction type, the strength and
        /// test-completed events, and the calls that start and stop the test and close the port.
        /// </summary>
        private readonly IDsrcRSE622Model dsrcRSE622Model;

        /// <summary>
        /// Number of consecutive strength events whose gauge reading was 20 or more; any lower
        /// reading resets it to 0, and reaching 15 enables CanStartTransaction.
        /// </summary>
        private int strengthCounter = 0;

        /// <summary>
        /// One-shot timer, recreated by each StartDsrcSignalTest; its first tick stops it and
        /// launches the worker.
        /// </summary>
        private DispatcherTimer startTimer;

        /// <summary>
        /// Ticks once a second to refresh CurrentDeviceTime; created and started on activation,
        /// stopped on deactivation and in Cancel.
        /// </summary>
        private DispatcherTimer datetimeTimer;

        private string dSRCStrengthMessage;

        /// <summary>
        /// Latest gauge value, also passed back into CalculateGaugeReading as the previous reading,
        /// so each new value is derived from the last one.
        /// </summary>
        private int dSRCCurrentReading;

        private bool canStartTransaction;

        private bool restartTest;

        private string batteryStatus;

        private string currentDeviceTime;

        private Brush foregroundColorBattery;

        private string applicationVersion;

        private IViewModelUtils viewModelUtils;

        private string firmwareVersion;

        private string applicationName;

        private string applicationRevision;

        private string serialNumber;

        private string deviceModel;

        private string deviceStatus;

        /// <summary>
        /// Volatile because the UI thread writes it while the worker's loop reads it on a
        /// thread-pool thread; the loop keeps running while it is true.
        /// </summary>
        private volatile bool continueStrengthTest;

        /// <summary>
        /// Hosts the polling loop; each StartDsrcSignalTest disposes the old worker and builds a
        /// new one.
        /// </summary>
        private BackgroundWorker bstTestBackgroundWorker;

        private Visibility showBluetooth;

        private string installation;

        private string echoTest;

        private string periodicInspection;

        private string continueTest;

        private string waitDots = string.Empty;

        /// <summary>
        /// Stores the collaborators and sets the page description and home-button action; only the
        /// model is checked for null, and a null model throws ArgumentNullException.
        /// </summary>
        public DetectDsrcRSE622ViewModel(IDsrcRSE622Model dsrcRSE622Model, IPageViewContext pageViewContext, IViewModelUtils viewModelUtils)
        {
            if (dsrcRSE622Model == null)
            {
                throw new ArgumentNullException("model", "DetectDsrcRSE622ViewModel::Constructor");
            }

            this.dsrcRSE622Model = dsrcRSE622Model;
            this.viewModelUtils = viewModelUtils;
            Description = Resources.Utils.Translate("DsrcSignalStrength");
            HomeButtonAction = EnumHomeButtonAction.CancelDsrc;
        }

        /// <summary>
        /// The start card installation.
        /// </summary>
        public void StartInstallation()
        {
            // The transaction type is set before StartTransaction, so the model already holds
            // CardInstallation when the wizard advances; the prompt is written to the field and
            // then announced, with the same effect as the setter.
            TraceLog.WriteLine("DETECT DSRC VM - START INSTALLATION TRANSACTION FROM VIEW MODEL");
            this.dsrcRSE622Model.TransactionType = DsrcEnumerations.TransactionType.CardInstallation;
            detectCardMessage = Resources.Utils.Translate("DetectWorkshopCard") + "...";
            NotifyOfPropertyChange(() => DetectCardMessage);
            StartTransaction();
        }

        /// <summary>
        /// The start rtm transaction.
        /// </summary>
        public void StartRtmTransaction()
        {
            // Same sequence as StartInstallation but with RtmTransfer; both show the translated
            // detect-card prompt followed by "...".
            TraceLog.WriteLine("DETECT DSRC VM - START STANDARD TRANSACTION FROM VIEW MODEL");
            this.dsrcRSE622Model.TransactionType = DsrcEnumerations.TransactionType.RtmTransfer;
            detectCardMessage = Resources.Utils.Translate("DetectWorkshopCard") + "...";
            NotifyOfPropertyChange(() => DetectCardMessage);
            StartTransaction();
        }

        /// <summary>
        /// The start echo transaction.
        /// </summary>
        public void StartEchoTransaction()
        {
            // Unlike the other two starts, this one leaves DetectCardMessage unchanged.
            TraceLog.WriteLine("START ECHO TRANSACTION FROM VIEW MODEL");
            this.dsrcRSE622Model.TransactionType = DsrcEnumerations.TransactionType.Echo;
            StartTransaction();
        }

        /// <summary>
        /// The on activate.
        /// </summary>
        protected override System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            TraceLog.WriteLine("DSRC  START OF ACTIVATE PROCEDURE");
            // Subscribing before the test starts makes sure the first strength events raised by
            // the model reach this page.
            SubscribeEvents();
            // The clock timer must exist before its Start call further down.
            ConfigureDateTimeTimer();

            // Hidden rather than Collapsed, so the Bluetooth indicator keeps its space in the
            // layout either way.
            if (this.dsrcRSE622Model.IsBluetooth)
            {
                showBluetooth = Visibility.Visible;
                NotifyOfPropertyChange(() => ShowBluetooth);
            }
            else
            {
                showBluetooth = Visibility.Hidden;
                NotifyOfPropertyChange(() => ShowBluetooth);
            }

            datetimeTimer.Start();
            // Every activation starts a new test run with reset state.
            StartDsrcSignalTest();
            return base.OnActivateAsync(cancellationToken);
        }

        /// <summary>
        /// The on deactivate.
        /// </summary>
        /// <param name="close">
        /// The close.
        /// </param>
        protected override System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            TraceLog.WriteLine("DTESCT DSRC  START OF DEACTIVATE PROCEDURE");
            // Only the event handlers and the clock timer are released here; StopBstTest is called
            // by StartTransaction and Cancel, not by this method.
            UnsubscribeEvents();

            datetimeTimer.Stop();
            return base.OnDeactivateAsync(true, cancellationToken);
        }

        /// <summary>
        /// The cancel.
        /// </summary>
        /// <returns>
        /// The cancelled.
        /// </returns>
        public override bool Cancel()
        {
            // Tears down in a fixed order: unsubscribe so no further events arrive, stop the
            // model's test, append a dot to the prompt as visible progress, wait 0.5 s, close the
            // port, wait 2 s, then stop the clock. The sleeps block the calling thread for 2.5 s
            // in all, and the method always returns true.
            TraceLog.WriteLine("START OF CANCEL PROCEDURE");
            UnsubscribeEvents();
            dsrcRSE622Model.StopBstTest();
            detectCardMessage += ".";
            NotifyOfPropertyChange(() => DetectCardMessage);
            System.Threading.Thread.Sleep(500);
            dsrcRSE622Model.ClosePort();
            System.Threading.Thread.Sleep(2000);
            datetimeTimer.Stop();

            return true;
        }

        /// <summary>
        /// The start dsrc signal test.
        /// </summary>
        public void StartDsrcSignalTest()
        {
            // Order matters: the worker must exist before the timer can tick, and
            // ConfigureDsrcTest clears continueStrengthTest before the new timer sets it back to
            // true on its first tick, 100 ms later.
            ConfigureBackgroundProcess();
            ConfigureDsrcTest();
            PopulateDeviceStatus();
            ConfigureTimer();
            startTimer.Start();
        }

        /// <summary>
        /// The configure dsrc test.
        /// </summary>
        private void ConfigureDsrcTest()
        {
            // Navigation stays locked while the test runs; StartTransaction unlocks it.
            CanNext = false;
            CanPrevious = false;
            canStartTransaction = false;
            dSRCCurrentReading = 0;
            // Clearing the flag ends any worker loop still running from an earlier start.
            continueStrengthTest = false;
            restartTest = false;
            // Fields are set directly here and announced together in the block below.
            deviceStatus = Resources.Utils.Translate("DeviceStatus");
            dSRCStrengthMessage = Resources.Utils.Translate("DsrcSignalStrength");
            installation = Resources.Utils.Translate("Installation");
            echoTest = Resources.Utils.Translate("EchoTest");
            periodicInspection = Resources.Utils.Translate("WPInspection");
            continueTest = Resources.Utils.Translate("WPContinue");
            detectCardMessage = string.Empty;

            NotifyOfPropertyChange(() => CanStartTransaction);
            NotifyOfPropertyChange(() => DSRCCurrentReading);
            NotifyOfPropertyChange(() => DSRCStrengthMessage);
            NotifyOfPropertyChange(() => DeviceStatus);
            NotifyOfPropertyChange(() => RestartTest);
            NotifyOfPropertyChange(() => BatteryStatus);
            NotifyOfPropertyChange(() => Installation);
            NotifyOfPropertyChange(() => PeriodicInspection);
            NotifyOfPropertyChange(() => EchoTest);
            NotifyOfPropertyChange(() => DetectCardMessage);
        }

        /// <summary>
        /// The subscribe events.
        /// </summary>
        private void SubscribeEvents()
        {
            // Each call adds another handler, so every subscribe is paired with UnsubscribeEvents,
            // which StartTransaction, Cancel and OnDeactivateAsync call.
            this.dsrcRSE622Model.DsrcModelSignalStrengthHandler += OnDsrcSignalStrength;
            this.dsrcRSE622Model.DsrcTestCompletedHandler += this.OnDsrcTestRetry;
        }

        /// <summary>
        /// The unsubscribe events.
        /// </summary>
        private void UnsubscribeEvents()
        {
            this.dsrcRSE622Model.DsrcModelSignalStrengthHandler -= OnDsrcSignalStrength;
            this.dsrcRSE622Model.DsrcTestCompletedHandler -= this.OnDsrcTestRetry;
        }

        /// <summary>
        /// The configure timer.
        /// </summary>
        private void ConfigureTimer()
        {
            startTimer = null;
            // DispatcherTimer ticks run on the UI dispatcher, so StartTimerTick can use the worker
            // and the flag without marshaling.
            startTimer = new DispatcherTimer();
            startTimer.Tick += StartTimerTick;
            startTimer.Interval = TimeSpan.FromMilliseconds(100);
        }

        /// <summary>
        /// The configure date time timer.
        /// </summary>
        private void ConfigureDateTimeTimer()
        {
            datetimeTimer = null;
            // Built fresh on each activation with a one-second interval.
            datetimeTimer = new DispatcherTimer();
            datetimeTimer.Tick += this.DateTimeTimerTick;
            datetimeTimer.Interval = TimeSpan.FromMilliseconds(1000);
        }

        /// <summary>
        /// The on tick.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void DateTimeTimerTick(object sender, EventArgs e)
        {
            // The "G" pattern with en-GB gives dd/MM/yyyy HH:mm:ss, shown after the translated
            // label.
            this.currentDeviceTime = Resources.Utils.Translate("DateAndTime") + ": " + DateTime.Now.ToString("G", new CultureInfo("en-GB"));
            NotifyOfPropertyChange(() => CurrentDeviceTime);
        }

        /// <summary>
        /// The configure bst test background worker.
        /// </summary>
        private void ConfigureBackgroundProcess()
        {
            // Disposing the old worker does not end a loop still running in its DoWork; that loop
            // exits only when continueStrengthTest is false, which ConfigureDsrcTest sets right
            // after this.
            if (bstTestBackgroundWorker != null)
            {
                bstTestBackgroundWorker.Dispose();
                bstTestBackgroundWorker = null;
            }

            bstTestBackgroundWorker = new BackgroundWorker();
            bstTestBackgroundWorker.DoWork += this.BstTestBackgroundWorkerDoWork;
            bstTestBackgroundWorker.RunWorkerCompleted += this.BstTestRunWorkerCompleted;
        }

        /// <summary>
        /// The start timer tick.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void StartTimerTick(object sender, EventArgs e)
        {
            // Stopping first makes the timer fire exactly once per configuration.
            startTimer.Stop();
            continueStrengthTest = true;

            // RunWorkerAsync throws InvalidOperationException on a busy worker, so the call runs
            // only if the worker is idle.
            if (!bstTestBackgroundWorker.IsBusy)
            {
                bstTestBackgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// The start transaction.
        /// </summary>
        private void StartTransaction()
        {
            // Clearing the flag ends the worker loop. Stopping the test and detaching the handlers
            // before advancing means no strength or retry event updates this page after it hands
            // over; a 500 ms pause follows before the message is sent.
            continueStrengthTest = false;
            this.CanNext = true;
            this.CanPrevious = true;
            dsrcRSE622Model.StopBstTest();
            UnsubscribeEvents();
            System.Threading.Thread.Sleep(500);
            // Sent through EA only after teardown, with CanNext and CanPrevious already true.
            EA.Publish(new AutoAdvanceWizardMessage());
        }

        /// <summary>
        /// The bst test background worker_ do work.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void BstTestBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a thread-pool thread: it starts the model's test and then idles in 200 ms
            // steps, because results come back only through the model's events, not through this
            // method.
            dsrcRSE622Model.StartBstTest();
            while (continueStrengthTest)
            {
                System.Console.WriteLine("Continue strength test : " + continueStrengthTest.ToString());
                // The cancellation branch also clears the flag, so the loop ends on the same pass.
                if (this.bstTestBackgroundWorker.CancellationPending)
                {
                    e.Cancel = true;
                    continueStrengthTest = false;
                }
                else
                {
                    System.Threading.Thread.Sleep(200);
                }
            }

            System.Console.WriteLine("END OF LOOP IN BACKGROUND WORKER");
        }

        /// <summary>
        /// The bst test run worker completed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void BstTestRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Raised through the context captured when the worker started, which here is the UI
            // dispatcher; a failure inside DoWork, such as one from StartBstTest, is rethrown as a
            // SyleliaException with UnknownError.
            if (e.Error != null)
            {
                throw new SyleliaException("Error Ocurred Running Bst Test Thread.", e.Error.InnerException, Common.XCut.Enum.EnumErrorCode.UnknownError);
            }
        }

        #region ViewModel Notifications

        /// <summary>
        /// Gets or sets a value indicating whether can start transaction.
        /// </summary>
        public bool CanStartTransaction
        {
            // The field is also written directly by ConfigureDsrcTest, OnDsrcTestRetry and
            // OnDsrcSignalStrength, each time followed by an explicit notification.
            get
            {
                return canStartTransaction;
            }

            set
            {
                canStartTransaction = value;
                NotifyOfPropertyChange(() => CanStartTransaction);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether restart test.
        /// </summary>
        public bool RestartTest
        {
            // Becomes true when the model reports a completed run, and is reset to false by
            // ConfigureDsrcTest.
            get
            {
                return restartTest;
            }

            set
            {
                restartTest = value;
                NotifyOfPropertyChange(() => RestartTest);
            }
        }

        /// <summary>
        /// Gets or sets the show bluetooth.
        /// </summary>
        public Visibility ShowBluetooth
        {
            // Chosen once per activation from the model's IsBluetooth flag.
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

        /// <summary>
        /// Gets or sets the dsrc strength message.
        /// </summary>
        public string DSRCStrengthMessage
        {
            // Holds the translated strength caption, set in ConfigureDsrcTest.
            get
            {
                return dSRCStrengthMessage;
            }

            set
            {
                dSRCStrengthMessage = value;
                NotifyOfPropertyChange(() => DSRCStrengthMessage);
            }
        }

        /// <summary>
        /// Gets or sets the current device time.
        /// </summary>
        public string CurrentDeviceTime
        {
            // Rewritten every second by DateTimeTimerTick.
            get
            {
                return currentDeviceTime;
            }

            set
            {
                currentDeviceTime = value;
                NotifyOfPropertyChange(() => CurrentDeviceTime);
            }
        }

        /// <summary>
        /// Gets or sets the battery status.
        /// </summary>
        public string BatteryStatus
        {
            // Filled in PopulateDeviceStatus from the translated format with the model's level and
            // status.
            get
            {
                return batteryStatus;
            }

            set
            {
                batteryStatus = value;
                NotifyOfPropertyChange(() => BatteryStatus);
            }
        }

        /// <summary>
        /// Gets or sets the firmware version.
        /// </summary>
        public string FirmwareVersion
        {
            get
            {
                return firmwareVersion;
            }

            set
            {
                firmwareVersion = value;
                NotifyOfPropertyChange(() => FirmwareVersion);
            }
        }

        /// <summary>
        /// Gets or sets the application name.
        /// </summary>
        public string ApplicationName
        {
            get
            {
                return applicationName;
            }

            set
            {
                applicationName = value;
                NotifyOfPropertyChange(() => ApplicationName);
            }
        }

        /// <summary>
        /// Gets or sets the application revision.
        /// </summary>
        public string ApplicationRevision
        {
            get
            {
                return applicationRevision;
            }

            set
            {
                applicationRevision = value;
                NotifyOfPropertyChange(() => ApplicationRevision);
            }
        }

        /// <summary>
        /// Gets or sets the application version.
        /// </summary>
        public string ApplicationVersion
        {
            get
            {
                return applicationVersion;
            }

            set
            {
                applicationVersion = value;
                NotifyOfPropertyChange(() => ApplicationVersion);
            }
        }

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        public string SerialNumber
        {
            get
            {
                return serialNumber;
            }

            set
            {
                serialNumber = value;
                NotifyOfPropertyChange(() => SerialNumber);
            }
        }

        /// <summary>
        /// Gets or sets the device model.
        /// </summary>
        public string DeviceModel
        {
            get
            {
                return deviceModel;
            }

            set
            {
                deviceModel = value;
                NotifyOfPropertyChange(() => DeviceModel);
            }
        }

        /// <summary>
        /// Gets or sets the device status.
        /// </summary>
        public string DeviceStatus
        {
            // Holds the translated caption set in ConfigureDsrcTest.
            get
            {
                return deviceStatus;
            }

            set
            {
                deviceStatus = value;
                NotifyOfPropertyChange(() => DeviceStatus);
            }
        }

        /// <summary>
        /// Gets or sets the dsrc current reading.
        /// </summary>
        public int DSRCCurrentReading
        {
            // Gauge value; 0 after a reset or after the model reports a completed run.
            get
            {
                return dSRCCurrentReading;
            }

            set
            {
                dSRCCurrentReading = value;
                NotifyOfPropertyChange(() => DSRCCurrentReading);
            }
        }

        /// <summary>
        /// Gets or sets the foreground color battery.
        /// </summary>
        public Brush ForegroundColorBattery
        {
            // Assigned through this setter in PopulateDeviceStatus, so each change raises its own
            // notification.
            get
            {
                return foregroundColorBattery;
            }

            set
            {
                foregroundColorBattery = value;
                NotifyOfPropertyChange(() => ForegroundColorBattery);
            }
        }

        /// <summary>
        /// Gets or sets the installation.
        /// </summary>
        public string Installation
        {
            get
            {
                return installation;
            }

            set
            {
                installation = value;
                NotifyOfPropertyChange(() => Installation);
            }
        }

        /// <summary>
        /// Translated label set in ConfigureDsrcTest.
        /// </summary>
        public string EchoTest
        {
            get
            {
                return echoTest;
            }

            set
            {
                echoTest = value;
                NotifyOfPropertyChange(() => EchoTest);
            }
        }

        public string PeriodicInspection
        {
            get
            {
                return periodicInspection;
            }

            set
            {
                periodicInspection = value;
                NotifyOfPropertyChange(() => PeriodicInspection);
            }
        }

        /// <summary>
        /// Its field is set in ConfigureDsrcTest without a notification of its own.
        /// </summary>
        public string ContinueTest
        {
            get
            {
                return continueTest;
            }

            set
            {
                continueTest = value;
                NotifyOfPropertyChange(() => ContinueTest);
            }
        }

        /// <summary>
        /// Declared among the properties but written directly by the start methods,
        /// ConfigureDsrcTest and Cancel.
        /// </summary>
        private string detectCardMessage;

        public string DetectCardMessage
        {
            get
            {
                return detectCardMessage;
            }
            set
            {
                detectCardMessage = value;
                NotifyOfPropertyChange(() => DetectCardMessage);
            }
        }
        #endregion

        /// <summary>
        /// The populate device status.
        /// </summary>
        public void PopulateDeviceStatus()
        {
            // The translated format takes the model's battery level and battery status as its two
            // arguments.
            batteryStatus = string.Format(Resources.Utils.Translate("BatteryLevelStatus"), dsrcRSE622Model.DeviceProperties.DeviceStatus.BatteryLevel, dsrcRSE622Model.DeviceProperties.DeviceStatus.BatteryStatus);

            // int.Parse throws FormatException unless the level is an integer string, so a
            // non-numeric level stops the status load here.
            var radialDegree = int.Parse(dsrcRSE622Model.DeviceProperties.DeviceStatus.BatteryLevel);

            // Bands: 80 and up is green, 60 to 79 orange, 40 to 59 dark orange, and anything below
            // 40, including negatives, dark red; for example 65 gives Orange.
            if (radialDegree >= 80)
            {
                this.ForegroundColorBattery = Brushes.Green;
            }
            else if (radialDegree >= 60 && radialDegree < 80)
            {
                this.ForegroundColorBattery = Brushes.Orange;
            }
            else if (radialDegree >= 40 && radialDegree < 60)
            {
                this.ForegroundColorBattery = Brushes.DarkOrange;
            }
            else
            {
                this.ForegroundColorBattery = Brushes.DarkRed;
            }

            // Each value is shown as its translated label, ": " and the model's value; fields are
            // set directly and announced in the block below.
            applicationName = Resources.Utils.Translate("ApplicationName") + ": " + dsrcRSE622Model.DeviceProperties.DeviceStatus.ApplicationName;
            applicationRevision = Resources.Utils.Translate("ApplicationRevision") + ": " + dsrcRSE622Model.DeviceProperties.DeviceStatus.ApplicationRevision;
            applicationVersion = Resources.Utils.Translate("ApplicationVersion") + ": " + dsrcRSE622Model.DeviceProperties.DeviceStatus.ApplicationVersion;
            serialNumber = Resources.Utils.Translate("MKIIISerialNo") + ": " + dsrcRSE622Model.DeviceProperties.DeviceStatus.SerialNumber;
            firmwareVersion = Resources.Utils.Translate("FirmwareVersion") + ": " + dsrcRSE622Model.DeviceProperties.DeviceStatus.FirmwareVersion;
            deviceModel = Resources.Utils.Translate("DeviceModel") + ": " + dsrcRSE622Model.DeviceProperties.DeviceStatus.DeviceModel;

            NotifyOfPropertyChange(() => BatteryStatus);
            NotifyOfPropertyChange(() => ApplicationName);
            NotifyOfPropertyChange(() => ApplicationRevision);
            NotifyOfPropertyChange(() => ApplicationVersion);
            NotifyOfPropertyChange(() => SerialNumber);
            NotifyOfPropertyChange(() => FirmwareVersion);
            NotifyOfPropertyChange(() => DeviceModel);
        }

        /// <summary>
        /// The on dsrc test retry.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="retryDsrcTestEventArgs">
        /// The retry dsrc test event args.
        /// </param>
        public void OnDsrcTestRetry(object sender, RetryDsrcTestEventArgs retryDsrcTestEventArgs)
        {
            // The test-completed event offers a retry only when the run is reported complete: it
            // zeros the gauge and disables starting. Any other report is only traced.
            if (retryDsrcTestEventArgs.TestRunComplete)
            {
                restartTest = true;  
                dSRCCurrentReading = 0;  
                TraceLog.WriteLine("DSRC SIGNAL TEST TIMEOUT - RETRY OPTION OFFERED");
                canStartTransaction = false;
                NotifyOfPropertyChange(() => RestartTest);
                NotifyOfPropertyChange(() => CanStartTransaction); 
                NotifyOfPropertyChange(() => DSRCCurrentReading);
            }

            TraceLog.WriteLine("BST STOP RETRY EVENT");
        }

        /// <summary>
        /// The on dsrc signal strength.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        public void OnDsrcSignalStrength(object sender, DsrcStrengthEventArgs e)
        {
            // The new reading comes from the raw strength and the previous reading, so the gauge
            // moves from where it last was.
            dSRCCurrentReading = viewModelUtils.CalculateGaugeReading(e.DsrcStrength, dSRCCurrentReading);
            
            NotifyOfPropertyChange(() => DSRCCurrentReading);

            // Starting needs 15 consecutive readings of 20 or more. With readings of 25 each time,
            // the 15th event sets canStartTransaction. A single reading of 19 resets the counter
            // to 0 and disables it again. While readings stay at 20 or more, the counter keeps
            // rising past 15 and the flag stays true.
            if (dSRCCurrentReading >= 20)
            {
                this.strengthCounter++;

                if (strengthCounter >= 15)
                {
                    canStartTransaction = true;
                }
            }
            else
            {
                this.strengthCounter = 0;
                canStartTransaction = false;
            }
            NotifyOfPropertyChange(() => DSRCCurrentReading);
            NotifyOfPropertyChange(() => CanStartTransaction);
        }
    }
}
