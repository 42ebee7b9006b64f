/*
 * Runs a digital sensor pairing page. A background task opens comms and asks the model to pair,
 * while two UI timers run beside it: one steps a five-circle animation every 600 ms and checks a
 * 180 s timeout, and the other counts down a seconds label. OnViewLoaded resets the shared
 * counters, creates the cancellation token and starts the timers and the task. The task's result
 * or the timeout tick, whichever arrives first, reaches SensorPairingComplete, which records the
 * outcome once, updates the status and writes it to XmlBuilder. After Cancel,
 * SensorPairingComplete instead publishes SubWizardDoneMessage.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
    using DataCaptureForThirdParty;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
    using System;
    using System.Diagnostics;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Threading;
    using Common.Helpers.CaliburnMicroExtensions;
    using Interfaces;
    using Fenmerex.WP.Resources;
    using Fenmerex.WP.Common.XCut.Enum;

    public class SensorPairDigitalViewModel : PageViewModel, ISensorPairDigitalViewModel
    {
        #region Public Properties

        /// <summary>
        /// The string properties here raise change notification only for a non-null value, so
        /// assigning null stores it silently and the view keeps the previous text.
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
        /// The opacities notify on every set, and each animation step writes all five of them.
        /// </summary>
        public double Circle1Opacity
        {
            get
            {
                return circle1Opacity;
            }
            set
            {
                circle1Opacity = value;
                NotifyOfPropertyChange(() => Circle1Opacity);
            }
        }

        public double Circle2Opacity
        {
            get
            {
                return circle2Opacity;
            }
            set
            {
                circle2Opacity = value;
                NotifyOfPropertyChange(() => Circle2Opacity);
            }
        }

        public double Circle3Opacity
        {
            get
            {
                return circle3Opacity;
            }
            set
            {
                circle3Opacity = value;
                NotifyOfPropertyChange(() => Circle3Opacity);
            }
        }

        public double Circle4Opacity
        {
            get
            {
                return circle4Opacity;
            }
            set
            {
                circle4Opacity = value;
                NotifyOfPropertyChange(() => Circle4Opacity);
            }
        }

        public double Circle5Opacity
        {
            get
            {
                return circle5Opacity;
            }
            set
            {
                circle5Opacity = value;
                NotifyOfPropertyChange(() => Circle5Opacity);
            }
        }

        /// <summary>
        /// Holds text such as "42s"; only this class and its subclasses set it, and
        /// SensorPairingComplete clears it once a result is recorded.
        /// </summary>
        public string CounterLabel
        {
            get
            {
                return _counterLabel;
            }

            protected set
            {
                _counterLabel = value;
                this.NotifyOfPropertyChange(() => this.CounterLabel);
            }
        }
        #endregion Public Properties

        #region Private Fields

        private double circle1Opacity = 1;
        private double circle2Opacity = 1;
        private double circle3Opacity = 1;
        private double circle4Opacity = 1;
        private double circle5Opacity = 1;

        private string circle3Visible = ElementVisible;
        private string tachographImage = string.Empty;
        private string tachoName = string.Empty;
        private string tickVisible = ElementHidden;
        private string pairingStatus = Utils.Translate("PairingSensor") + "......" + Utils.Translate("PleaseWait");
        private string buttonVisible = ElementHidden;
        private readonly ISensorPairDigitalModel sensorPairDigitalModel;
        private readonly DispatcherTimer dispatcherTimer = new DispatcherTimer();
        /// <summary>
        /// Guards OnViewLoaded so a second load during a run starts nothing; only
        /// SensorPairingComplete, recording a result without cancellation, sets it back to false.
        /// </summary>
        private bool threadRunning;
        private Task pairSenderBackgroundTask;
        private const string ElementVisible = "Visible";
        private const string ElementHidden = "Hidden";
        private CancellationTokenSource cancellationTokenSource;
        private CancellationToken token;
        private System.Threading.ManualResetEvent _mres;
        private EnumSupportedTachographModel tachographModel;
        private DispatcherTimer _timerDuration = new DispatcherTimer();
        private string _counterLabel;
        /// <summary>
        /// Seconds left on the label, reset to 180 each run; it runs separately from the timeout
        /// below, which is measured in 600 ms ticks.
        /// </summary>
        private int _iCountdownDuration = 180;
        private TimeSpan pairingDuration;
        /// <summary>
        /// Animation step, 0 before the first tick and 1 to 8 after it.
        /// </summary>
        private int progressConfiguration;
        /// <summary>
        /// Either 0 or 1; the first SensorPairingComplete to record a result swaps it to 1, and
        /// OnViewLoaded resets it to 0.
        /// </summary>
        private int pairingResultRecorded;
        private TimeSpan timeout = new TimeSpan(0, 0, 0, 180);
        #endregion Private Fields

        #region Public Construction

        /// <summary>
        /// The tacho model is read once here for PairSender to use later; the timers are wired now
        /// but start only in OnViewLoaded.
        /// </summary>
        public SensorPairDigitalViewModel(Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.SensorPairDigitalModel model, IPageViewContext pageViewContext)
        {
            sensorPairDigitalModel = model;
            Description = string.Format(Fenmerex.WP.Resources.Properties.WPResources.PairingSensor);

            tachographModel = model.ValidateTachoType();

            TachoName = sensorPairDigitalModel.GetTachoNameID();

            ConfigureTimer();
        }

        #endregion Public Construction

        #region Overrides

        /// <summary>
        /// Sets CanNext and refreshes the parent wizard so its Next button follows; the pairing
        /// task calls it with false.
        /// </summary>
        private void AllowWizardNext(bool allowNext)
        {
            CanNext = allowNext;
            ParentRefresh();
        }

        #endregion Overrides

        #region Private Functions

        /// <summary>
        /// Called only from the constructor, so each tick handler is attached once; 600 ms matches
        /// the step DispatcherTimerTick adds to pairingDuration.
        /// </summary>
        private void ConfigureTimer()
        {
            dispatcherTimer.Tick += DispatcherTimerTick;
            dispatcherTimer.Interval = TimeSpan.FromMilliseconds(600);

            _timerDuration.Tick += countdownTimer_Tick;
            _timerDuration.Interval = TimeSpan.FromMilliseconds(1000);
        }

        /// <summary>
        /// Resets every circle to full opacity and, when asked, dims the one chosen by
        /// progressConfiguration. Steps 1 to 5 pick circles 1 to 5, and steps 6 to 8 pick 4, 3 and
        /// 2, so successive ticks dim 1,2,3,4,5,4,3,2,1 and the dimmed circle bounces. Step 0 dims
        /// none.
        /// </summary>
        private void UpdateSensorPairingDisplay(bool setOpacity)
        {
            Circle1Opacity = 1;
            Circle2Opacity = 1;
            Circle3Opacity = 1;
            Circle4Opacity = 1;
            Circle5Opacity = 1;

            if (setOpacity == false)
            {
                return;
            }

            switch (progressConfiguration)
            {
                case 1:
                    {
                        Circle1Opacity = 0.3;
                        break;
                    }
                case 2:
                    {
                        Circle2Opacity = .3;
                        break;
                    }
                case 3:
                    {
                        Circle3Opacity = .3;
                        break;
                    }
                case 4:
                    {
                        Circle4Opacity = .3;
                        break;
                    }
                case 5:
                    {
                        Circle5Opacity = .3;
                        break;
                    }
                case 6:
                    {
                        Circle4Opacity = .3;
                        break;
                    }
                case 7:
                    {
                        Circle3Opacity = .3;
                        break;
                    }
                case 8:
                    {
                        Circle2Opacity = .3;
                        break;
                    }
            }
        }

        /// <summary>
        /// Reached from the pairing task and from the timeout tick, so it can run twice per run.
        /// Without cancellation only the first caller records a result. For example, if the timeout
        /// reports failure at 180.6 s, a later return from the model's PairSender exits at the
        /// Interlocked check. With cancellation requested, nothing is recorded and
        /// SubWizardDoneMessage is published.
        /// </summary>
        private void SensorPairingComplete(bool isPairingOk)
        {
            dispatcherTimer.Stop();

            if (token.IsCancellationRequested == false)
            {
                if (Interlocked.Exchange(ref pairingResultRecorded, 1) == 1)
                {
                    return;
                }

                // Every circle is left opaque, and clearing threadRunning lets a later
                // OnViewLoaded start a new run.
                UpdateSensorPairingDisplay(false);

                threadRunning = false;

                CounterLabel = string.Empty;

                _timerDuration.Stop();

                if (isPairingOk == false)
                {
                   
                    PairingStatus = Utils.Translate("PairingFailed");
                }
                else
                {
                    // On success the tick image takes the place of the third circle.
                    TickVisible = ElementVisible;
                    Circle3Visible = ElementHidden;
                    PairingStatus =  Utils.Translate("PairingSuccessful");
                }

                // Starts a fresh record for the digital sensor wizard and adds the outcome with
                // its time, the sensor type and the second source of motion.
                XmlBuilder.CreateNew(XmlBuilder.ProcessName.DigitalSensorWizard);
                XmlBuilder.AddParameterWithDateAndTime(XmlBuilder.ProcessName.DigitalSensorWizard, "PairingResult", isPairingOk ? "Pairing Successful" : "Pairing Failed");
                XmlBuilder.AddParameter(XmlBuilder.ProcessName.DigitalSensorWizard, "SensorType", sensorPairDigitalModel.SensorType.ToString());
                XmlBuilder.AddParameter(XmlBuilder.ProcessName.DigitalSensorWizard, "SecondSourceOfMotion", sensorPairDigitalModel.SecondSourceOfMotion);

                ButtonVisible = ElementVisible;
            }
            else
            {
                PairingComplete();
            }
        }

        public void PairingComplete()
        {
            EA.Publish(new SubWizardDoneMessage());
        }

        /// <summary>
        /// Stops itself first and restarts only at the end, so ticks are spaced 600 ms after each
        /// handler finishes and the timer stays stopped once a result ends the run. Each tick adds
        /// 600 ms and advances the step, wrapping from 8 back to 1.
        /// </summary>
        private void DispatcherTimerTick(object sender, EventArgs e)
        {
            dispatcherTimer.Stop();

            
            pairingDuration = pairingDuration.Add(new TimeSpan(0, 0, 0, 0, 600));

            if (progressConfiguration < 8)
                {
                    progressConfiguration++;
                }
                else
                {
                    progressConfiguration = 1;
                }

            if (token.IsCancellationRequested == false)
            {
               

                // Strictly greater: 300 ticks make exactly 180 s, so failure comes on tick 301, at
                // 180.6 s.
                if (pairingDuration.TotalSeconds > timeout.TotalSeconds)
                {
                    SensorPairingComplete(false);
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
                // Once cancelled, the timeout is no longer checked and the animation keeps going
                // until the pairing task reaches SensorPairingComplete, which stops the timer.
                UpdateSensorPairingDisplay(true);
                dispatcherTimer.Start();
            }
        }

        /// <summary>
        /// Shows 180s on the first tick and 1s on the 180th. The 181st tick finds zero and stops
        /// the timer, so 1s stays shown unless SensorPairingComplete has cleared the label.
        /// </summary>
        private void countdownTimer_Tick(object sender, EventArgs e)
        {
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

        #endregion Private Functions

        #region Threading Related  

        /// <summary>
        /// Starts a run only when none is in progress. The counters and result flag are reset, and
        /// a new event and token source are created before the task starts, so the task and
        /// SensorPairingComplete see this run's token.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            if (threadRunning == false)
            {
                EA.Publish(new WizardContentBusyIndicatorMessage(false));

                dispatcherTimer.Interval = TimeSpan.FromMilliseconds(600);

                threadRunning = true;
                pairingResultRecorded = 0;

                // Timeout and countdown start from zero for each run.
                pairingDuration = TimeSpan.Zero;
                _iCountdownDuration = 180;
                dispatcherTimer.Start();
                _timerDuration.Start();

                _mres = new ManualResetEvent(false);
                cancellationTokenSource = new CancellationTokenSource();
                token = cancellationTokenSource.Token;

                pairSenderBackgroundTask = new Task(PairSender, token);
                pairSenderBackgroundTask.Start();

                CanCancel = false;
            }
        }

        /// <summary>
        /// Runs on the background task. It opens comms, tries to pair unless already cancelled, and
        /// passes the result to SensorPairingComplete. When cancelled, comms close before
        /// SensorPairingComplete publishes SubWizardDoneMessage; otherwise they close after the
        /// result is shown.
        /// </summary>
        private void PairSender()
        {
            bool pairingSuccess = false;

            try
            {
                AllowWizardNext(false);

                sensorPairDigitalModel.StartComms();

                if (token.IsCancellationRequested == false)
                {
                    pairingSuccess = sensorPairDigitalModel.PairSender(tachographModel, token);
                }

                if (token.IsCancellationRequested)
                {
                    sensorPairDigitalModel.CloseComms();
                }

                SensorPairingComplete(pairingSuccess);

                if (token.IsCancellationRequested == false)
                {
                    sensorPairDigitalModel.CloseComms();
                }

                Trace.WriteLine("ViewModel PairSender -  comms closed, setting reset event");
                _mres.Set();
            }
            catch (Exception ex)
            {
                // Any exception marks comms as failed, closes them and reports the error through
                // the event aggregator, and SensorPairingComplete is not reached on this path.
                sensorPairDigitalModel.CommsHasFailed = true;
                sensorPairDigitalModel.CloseComms();
                EA.Publish(new Fenmerex.WP.Common.XCut.Messages.ThreadingExceptionMessage(this, ex));
            }
        }

        /// <summary>
        /// Only signals the token and returns false; the pairing task and SensorPairingComplete
        /// then act on the cancellation.
        /// </summary>
        public override bool Cancel()
        {
            cancellationTokenSource.Cancel();
            return false;
        }

        #endregion Threading Related
    }
}
