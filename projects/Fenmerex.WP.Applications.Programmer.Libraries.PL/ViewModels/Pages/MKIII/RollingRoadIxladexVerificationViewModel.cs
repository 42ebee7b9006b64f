/*
 * Runs the rolling-road verification page and turns event-aggregator messages into on-screen
 * speed, distance, progress, axle and state text. The subscription lasts from activation to
 * deactivation, and activation also starts the model's test. Speed messages drive three things:
 * the low-speed reset, a five-second stabilise timer that starts a one-second test timer, and the
 * speed-recording button. Each test timer tick counts a second and adds a speed data point to the
 * model. Buttons mostly forward to the model. Cancel cleans up, writes the distance to the XML
 * results and publishes SubWizardDoneMessage.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using Caliburn.Micro;
using DataCaptureForThirdParty;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModelHelpers;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class RollingRoadIxladexVerificationViewModel : PageViewModel, IRollingRoadIxladexVerificationViewModel,
        IHandle<IRollingRoadSpeedMessage>, IHandle<IRollingRoadDistanceMessage>,
        IHandle<IRollingRoadIxladexProgressUpdateMessage>, 
        IHandle<IRollingRoadIxladexRearRollerDetectMessage>,
        IHandle<IRollingRoadIxladexVerificationStateMessage>
    {
        #region Private members

        private IRollingRoadIxladexModel model;
        /// <summary>
        /// Supplies the lookup tables that TyreSizeText and VehicleWeightText index with model
        /// values.
        /// </summary>
        private IxladexRollingRoadResourceHelper stringFinder;

        /// <summary>
        /// Whole km/h from the last speed message; each test timer tick records this value.
        /// </summary>
        private byte currentSpeed;
        /// <summary>
        /// Seconds counted by testTimer ticks. Zero means no timing is under way, so the next speed
        /// of 80 km/h or more goes through the stabilise delay instead of resuming at once.
        /// </summary>
        private ushort secondsTimed;
        /// <summary>
        /// The last distance received, zeroed by the low-speed reset; CreateXMLResultsFile writes
        /// this value.
        /// </summary>
        private uint distanceTravelled;

        /// <summary>
        /// Repeats every second once enabled. System.Timers.Timer raises Elapsed on a thread-pool
        /// thread, so TestTimer_Elapsed runs off the UI thread.
        /// </summary>
        private readonly System.Timers.Timer testTimer = new System.Timers.Timer();
        /// <summary>
        /// A one-shot five-second delay (AutoReset is false) whose only job is to enable testTimer.
        /// </summary>
        private readonly System.Timers.Timer stabiliseTimer = new System.Timers.Timer();
        private readonly Stopwatch lowSpeedExceededTimer = new Stopwatch();
        /// <summary>
        /// True between two presses of SpeedRecordingButton; CleanUpVerificationTest clears it.
        /// </summary>
        private bool speedRecordingActive;

        #endregion

        public string Title { get; set; }

        #region Constructor

        public RollingRoadIxladexVerificationViewModel(IRollingRoadIxladexModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            this.model = model;

            this.stringFinder = new IxladexRollingRoadResourceHelper();

            this.secondsTimed = 0;

            this.SpeedText = string.Format(WPResources.SpeedEqualsKmPerH, 0d);
            this.TimerText = this.secondsTimed + "s";
            this.DistanceText = string.Format(WPResources.DistanceEqualsM, 0);
            this.distanceTravelled = 0;

            this.LowSpeedVis = Visibility.Hidden;

            this.ShowRegisterSpeedConfirmation = Visibility.Collapsed;
            this.ShowEjectPanel = Visibility.Collapsed;
            this.ShowErrorText = Visibility.Collapsed;

            this.StartStopButtonIsEnabled = true;
            // The auto-test button is usable only with a radio-style tachograph.
            if (model.CurrentTachographIsRadioStyle)
            {
                this.TestAutoButtonIsEnabled = true;
            }
            else
            {
                this.TestAutoButtonIsEnabled = false;
            }

            this.SpeedRecordingButtonIsEnabled = false;

            this.model.FreezeDisplayedDistanceMeasurement = false;
            this.speedRecordingActive = false;

            this.testTimer.Interval = 1000;
            this.testTimer.Elapsed += this.TestTimer_Elapsed;

            this.stabiliseTimer.Interval = 5000;
            this.stabiliseTimer.AutoReset = false;
            this.stabiliseTimer.Elapsed += this.StabiliseTimer_Elapsed;

            this.ShowTimer = Visibility.Hidden;

            this.CanNext = false;
            this.Description = Utils.Translate("WPIxladexVerification");
            HomeButtonAction = EnumHomeButtonAction.NoAction;
        }

        #endregion

        #region Working on screen exit

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // Subscribing here and unsubscribing in OnDeactivateAsync limits message handling to
            // the time the page is active.
            EA.Subscribe(this);
            this.CurrentSpeedRecordingStateText = string.Empty;

            // The test starts after the subscription, so messages published once it is running
            // reach the handlers below.
            this.model.StartVerificationTest();

            return base.OnActivateAsync(cancellationToken);
        }

        public override bool Cancel()
        {
            // Cleanup ends the model's calculations, sends the eject message with false and stops
            // both timers. The XML written next carries distanceTravelled as it stands at that
            // moment.
            this.CleanUpVerificationTest();
            this.CreateXMLResultsFile();

            EA.Publish(new SubWizardDoneMessage());
            return false;
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            EA.Unsubscribe(this);
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        /// <summary>
        /// Disables both timers but leaves secondsTimed and the display texts unchanged.
        /// </summary>
        private void CleanUpVerificationTest()
        {
            this.model.EndVerificationCalculations();
            this.model.SendEjectVehicleMessage(false);
            this.speedRecordingActive = false;
            this.stabiliseTimer.Enabled = false;
            this.testTimer.Enabled = false;
        }

        #endregion

        #region Timers

        private void TestTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Ticks once a second. For example, 3 ticks at 85.4 km/h add three data points of 85
            // and show "3s".
            this.secondsTimed++;
            this.model.AddSpeedDownloadDataPoint(this.currentSpeed);
            this.TimerText = this.secondsTimed + "s";
        }
        private void StabiliseTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Reached only after five seconds in which no speed message below 60 km/h cancelled
            // the delay.
            this.testTimer.Enabled = true;
        }

        #endregion

        #region Variables

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string info)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Looked up from the model's tyre size on every get. Nothing in this class raises a change
        /// notice for this property or for VehicleWeightText.
        /// </summary>
        public string TyreSizeText
        {
            get { return this.stringFinder.TyreSizeResources[this.model.TyreSize]; }
        }

        public string VehicleWeightText
        {
            get { return this.stringFinder.VehicleWeightResources[this.model.VehicleWeight]; }
        }

        private string axleConfigurationText;
        public string AxleConfigurationText
        {
            get { return this.axleConfigurationText; }
            set { this.axleConfigurationText = value; NotifyPropertyChanged("AxleConfigurationText"); }
        }

        public string EjectText
        {
            get { return WPResources.WPIxladexEjectVehicleFromRollers + "?"; }
        }

        private string speedText;
        public string SpeedText
        {
            get { return this.speedText; }
            set { this.speedText = value; NotifyPropertyChanged("SpeedText"); }
        }

        private string timerText;
        public string TimerText
        {
            get { return this.timerText; }
            set { this.timerText = value; NotifyPropertyChanged("TimerText"); }
        }

        private string distanceText;
        public string DistanceText
        {
            get { return this.distanceText; }
            set { this.distanceText = value; NotifyPropertyChanged("DistanceText"); }
        }

        private string errorText;
        public string ErrorText
        {
            get { return this.errorText; }
            set { this.errorText = value; NotifyPropertyChanged("ErrorText"); }
        }

        private Visibility showErrorText;
        public Visibility ShowErrorText
        {
            get { return this.showErrorText; }
            set { this.showErrorText = value; NotifyPropertyChanged("ShowErrorText"); }
        }

        private Visibility showTimer;
        public Visibility ShowTimer
        {
            get { return this.showTimer; }
            set { this.showTimer = value; NotifyPropertyChanged("ShowTimer"); }
        }

        private Visibility lowSpeedVis;
        public Visibility LowSpeedVis
        {
            get { return this.lowSpeedVis; }
            set { this.lowSpeedVis = value; NotifyPropertyChanged("LowSpeedVis"); }
        }

        private Visibility showRegisterSpeedConfirmation;
        public Visibility ShowRegisterSpeedConfirmation
        {
            get { return this.showRegisterSpeedConfirmation; }
            set { this.showRegisterSpeedConfirmation = value; NotifyPropertyChanged("ShowRegisterSpeedConfirmation"); }
        }

        private Visibility showEjectPanel;
        public Visibility ShowEjectPanel
        {
            get { return this.showEjectPanel; }
            set { this.showEjectPanel = value; NotifyPropertyChanged("ShowEjectPanel"); }
        }

        private bool speedRecordingButtonIsEnabled;
        public bool SpeedRecordingButtonIsEnabled
        {
            get { return this.speedRecordingButtonIsEnabled; }
            set { this.speedRecordingButtonIsEnabled = value; NotifyPropertyChanged("SpeedRecordingButtonIsEnabled"); }
        }

        private string _currentSpeedRecordingStateText;

        public string CurrentSpeedRecordingStateText
        {
            get { return _currentSpeedRecordingStateText; }
            set {
                this._currentSpeedRecordingStateText = value;
                this.NotifyPropertyChanged("CurrentSpeedRecordingStateText");
            }
        }

        private bool startStopButtonIsEnabled;
        public bool StartStopButtonIsEnabled
        {
            get { return startStopButtonIsEnabled; }
            set { startStopButtonIsEnabled = value; NotifyPropertyChanged("StartStopButtonIsEnabled");}
        }

        private bool testAutoButtonIsEnabled;

        public bool TestAutoButtonIsEnabled
        {
            get { return testAutoButtonIsEnabled; }
            set { testAutoButtonIsEnabled = value; NotifyPropertyChanged("TestAutoButtonIsEnabled");}
        }

        private int verificationTestProgress;
        public int VerificationTestProgress
        {
            get { return verificationTestProgress; }
            set { verificationTestProgress = value; NotifyPropertyChanged("VerificationTestProgress"); }
        }

        #endregion

        #region Button Handling

        /// <summary>
        /// The first press resets the count, starts testTimer at once without the stabilise delay,
        /// and stamps the UTC start time on the model. The second press stops the timer and opens
        /// the confirmation that CreateSpeedDownload or DoNotCreateSpeedDownload closes. The timer
        /// and count are shared with the speed-driven timing, so speed messages can also pause or
        /// reset them.
        /// </summary>
        public void SpeedRecordingButton()
        {
            this.speedRecordingActive = !this.speedRecordingActive;

            if (this.speedRecordingActive)
            {
                this.secondsTimed = 0;
                TimerText = secondsTimed + "s";
                this.testTimer.Enabled = true;
                this.model.SetSpeedDownloadStartTime(DateTime.UtcNow);
                this.CurrentSpeedRecordingStateText = Utils.Translate("SpeedRecordingInProgress") + " ";
            }
            else
            {
                this.testTimer.Enabled = false;
                this.ShowRegisterSpeedConfirmation = Visibility.Visible;
                this.CurrentSpeedRecordingStateText = string.Empty;
            }
        }

        public void TestManualButton()
        {
            this.model.CreateTestManualTransition();
        }

        public void IntermediateMeasurementButton()
        {
            this.model.CreateIntermediateMeasurementTransition();
        }

        public void TestAutoButton()
        {
            this.model.CreateTestAutoTransition();
        }

        public void EjectVehicle()
        {
            // A false result from the roller check opens the eject confirmation; otherwise the
            // stop-first error text is shown.
            if (!this.model.FastCheckForRollersTurning(true))
            {
                this.ShowEjectPanel = Visibility.Visible;
            }
            else
            {
                this.ErrorText = Utils.Translate("WPIxladexPleaseStopBeforeEject");
                this.ToggleErrorPanel();
            }
        }

        public void ToggleErrorPanel()
        {
            // Only Visible counts as shown; Collapsed and Hidden both switch to Visible.
            if (showErrorText == Visibility.Visible)
            {
                ShowErrorText = Visibility.Collapsed;
            }
            else
            {
                ShowErrorText = Visibility.Visible;
            }
        }

        public void DoNotEjectVehicleFromRollers()
        {
            this.ShowEjectPanel = Visibility.Collapsed;
        }

        public void EjectVehicleFromRollers()
        {
            this.model.SendEjectVehicleMessage(true);
            this.ShowEjectPanel = Visibility.Collapsed;
        }

        public void DoNotCreateSpeedDownload()
        {
            this.ShowRegisterSpeedConfirmation = Visibility.Collapsed;
        }

        public void CreateSpeedDownload()
        {
            // Both confirmation answers hide the panel, but only this one asks the model to create
            // the download.
            this.model.CreateSpeedDownloadFromRecordedData();
            this.ShowRegisterSpeedConfirmation = Visibility.Collapsed;
        }

        public void DistanceButton()
        {
            this.CreateXMLResultsFile();
        }

        private void CreateXMLResultsFile()
        {
            // Each call writes a RollingRoadVerify entry with DIS set to the distance as text. For
            // example, it writes "1250" after a distance message of 1250, or "0" after a low-speed
            // reset.
            XmlBuilder.CreateNew(XmlBuilder.ProcessName.RollingRoadVerify);
            XmlBuilder.AddParameter(XmlBuilder.ProcessName.RollingRoadVerify, "DIS", this.distanceTravelled.ToString());
        }

        #endregion

        #region Message Handling

        public Task HandleAsync(IRollingRoadSpeedMessage message, CancellationToken cancellationToken)
        {
            Trace.WriteLine("Handling RollingRoadSpeedMessage");
            // Speed arrives scaled by ten: 835 gives 83.5 km/h for the thresholds and display, and
            // the byte cast keeps 83.
            var speed = message.Speed / 10d;
            this.currentSpeed = (byte)speed;

            //If the speed is greater than or equal to 3km/h, show the "Low speed" indicator
            if (speed >= 3.0)
            {
                this.LowSpeedVis = Visibility.Visible;
            }
            else //Create a SpeedTooLowTransition if the speed drops below 3km/h, reset the distance travelled.
            {
                LowSpeedVis = Visibility.Hidden;
                // Every message under 3 km/h repeats this: a new speed-too-low transition,
                // progress back to 0, and distance back to 0 until the next distance message.
                this.model.CreateSpeedTooLowTransition();
                this.VerificationTestProgress = 0;
                this.DistanceText = string.Format(WPResources.DistanceEqualsM, 0);
                this.distanceTravelled = 0;
            }

            //If the speed is greater than or equal to 80km/h, start timing
            if (speed >= 80.0)
            {
                if (ShowTimer != Visibility.Visible)
                {
                    ShowTimer = Visibility.Visible;
                }

                // From a count of 0, a speed of 85 km/h starts the five-second stabilise delay.
                // After a pause at 12 s, the next reading of 80 km/h or more resumes testTimer at
                // once from 12.
                if (!this.testTimer.Enabled)
                {
                    if (this.secondsTimed == 0)
                    {
                        this.stabiliseTimer.Enabled = true;
                    }
                    else
                    {
                        this.testTimer.Enabled = true;
                    }
                }
            }
                //else if the speed drops below 60km/h but is greater than or equal to 50km/h 
            else if (speed < 60.0 && speed >= 50.0)
            {
                //stop the timer stabilise counter if it's been counting down and the speed has since dropped below 60km/h

                if (this.stabiliseTimer.Enabled)
                {
                    this.stabiliseTimer.Enabled = false;
                }

                // The test timer also pauses here, while secondsTimed and the visible timer are
                // kept, so a return to 80 km/h resumes the count.
                if (this.testTimer.Enabled)
                {
                    this.testTimer.Enabled = false;
                }
            }//else if the speed drops below 50km/h
            else if (speed < 50.0)
            {
                //stop the timer stabilise counter if it's been counting down and the speed has since dropped below 50km/h
                if (this.stabiliseTimer.Enabled)
                {
                    this.stabiliseTimer.Enabled = false;
                }

                //reset the stopwatch and timer if the test timer was counting and the speed has since dropped below 50km/h
                if (this.ShowTimer == Visibility.Visible)
                {
                    // With the timer hidden and the count at 0, the next reading of 80 km/h or
                    // more goes through the stabilise delay again.
                    this.secondsTimed = 0;
                    this.TimerText = secondsTimed + "s";
                    this.ShowTimer = Visibility.Hidden;
                }
            }

            if (model.GetRegisterSpeedSetting) //If the VIN supports registering speed downloads, do this check
            {
                // When the setting is off this block is skipped, so the button keeps its last
                // state, which is disabled as the constructor set it.
                if (speed >= 60)
                {
                    SpeedRecordingButtonIsEnabled = true; //If the VIN card supports speed downloads, enable the button
                }
                else
                {
                    SpeedRecordingButtonIsEnabled = false; //otherwise disable it
                }
            }

            // N1 gives one decimal place in the current culture, for example 83.5.
            this.SpeedText = String.Format(WPResources.SpeedEqualsKmPerH, speed.ToString("N1"));

            return Task.CompletedTask;
        }
        public Task HandleAsync(IRollingRoadDistanceMessage message, CancellationToken cancellationToken)
        {
            // The raw distance is kept for the XML file and shown unchanged.
            this.distanceTravelled = message.Distance;
            this.DistanceText = string.Format(WPResources.DistanceEqualsM, message.Distance);
            return Task.CompletedTask;
        }

        public Task HandleAsync(IRollingRoadIxladexProgressUpdateMessage message, CancellationToken cancellationToken)
        {
            this.VerificationTestProgress = message.PercentComplete;
            return Task.CompletedTask;
        }

        public Task HandleAsync(IRollingRoadIxladexRearRollerDetectMessage message, CancellationToken cancellationToken)
        {
            // The model's factor follows the detected axle before the text is updated; a detected
            // rear roller means dual axle.
            this.model.SetIxladexSpecificFactorFromSelectedAxle(message.RearRollerDetected);

            if (message.RearRollerDetected)
            {
                this.AxleConfigurationText = Utils.Translate("WPIxladexDualAxle");
            }
            else
            {
                this.AxleConfigurationText = Utils.Translate("WPIxladexSingleAxle");
            }

            return Task.CompletedTask;
        }

        public Task HandleAsync(IRollingRoadIxladexVerificationStateMessage message, CancellationToken cancellationToken)
        {
            // The model supplies the state text ready to show, so it is passed straight through.
            this.CurrentVerificationStateText = message.CurrentStateString;
            return Task.CompletedTask;
        }

        private string _currentVerificationStateText;
        public string CurrentVerificationStateText {
            get { return _currentVerificationStateText; }
            set { 
                this._currentVerificationStateText = value;
                this.NotifyPropertyChanged("CurrentVerificationStateText");
            }
        }

        #endregion
    }
}
