using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModelHelpers;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// Ixladex manual fixed distance calculate page view model class.
    /// </summary>
    public class IxladexManualFixedDistanceCalculateViewModel : PageViewModel, IIxladexManualFixedDistanceCalculateViewModel, INotifyPropertyChanged, IHandle<IIxladexFixedDistanceUpdateMessage>, IHandle<IIxladexFixedDistanceStatusMessage>
    {
        private IIxladexFixedDistanceModel model;
        private IxladexFixedDistanceResourceHelper stringFinder;

        private EnumIxladexFixedDistanceStatus testStatus;
        private ushort currentWFactor;

        private string testDescriptionText;
        private string trackLengthText;
        private string statusText;
        private string sensorPulsesText;
        private string wCurrentRunText;
        private Visibility showErrorText;
        private string errorText;
        private bool w1ButtonIsEnabled;
        private bool w2ButtonIsEnabled;
        private bool w3ButtonIsEnabled;

        /// <summary>
        /// Initializes a new instance of the <see cref="IxladexManualFixedDistanceCalculateViewModel" /> class.
        /// </summary>
        public IxladexManualFixedDistanceCalculateViewModel(IIxladexFixedDistanceModel model)
        {
            Trace.WriteLine(GetType().Name + " Constructor");
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            this.model = model;
            this.stringFinder = new IxladexFixedDistanceResourceHelper();

            // Next stays disabled until the third run has been stored by W3Button;
            // ResetMeasurements disables it again.
            this.CanNext = false;

            // Set the View Model Description Property
            this.Description = "Calculate";

            this.showErrorText = Visibility.Collapsed;
            this.testDescriptionText = WPResources.WPIxladexMeasureManualW;
            this.statusText = WPResources.WPIxladexStatus + ": " + this.stringFinder.FixedDistanceStatusResources[EnumIxladexFixedDistanceStatus.NotStarted];
            this.trackLengthText = WPResources.WPIxladexTrackLength + " = " + model.ManualTrackLength + WPResources.M;
            this.sensorPulsesText = WPResources.WPIxladexSensorPulses + ": 0000.00 " + WPResources.WPIxladexPul;
            this.wCurrentRunText = WPResources.WPIxladexW + ": 0000 " + WPResources.PulsesPerKm;

            // Create initial L factor list
            model.LFactors.Add(0);
            model.LFactors.Add(0);
            model.LFactors.Add(0);
            model.LFactors.Add(0);

            this.w1ButtonIsEnabled = true;
            this.ParentRefresh();
            // Stays zero until the first update message arrives, so pressing W1 before any pulses
            // have been counted stores 0 as that run's factor.
            this.currentWFactor = 0;
        }

        /// <summary>
        /// Called when the view model is activated, this subscribes to the pulse messages, initiates the communications
        /// and asks the model to start the manual test.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Task object</returns>
        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // Subscribe before starting the test so the status and update handlers are already
            // registered when the tacho starts reporting.
            EA.Subscribe(this);

            // This checks if the comms are connected already and does nothing if they are, otherwise starts the comms port monitoring on a background thread
            this.model.InitiateComms();

            // Asked the model to inform the Tacho that the test state is stopped/ready
            this.model.StartFixedDistanceManualTest();

            return base.OnActivateAsync(cancellationToken);
        }

        /// <summary>
        /// Called by the framework when the parent registers a next or finish button press from the wizard status bar
        /// </summary>
        /// <returns>Boolean, true if navigation is OK, false if not</returns>
        public override bool CanWizardMoveForward()
        {
            bool returnValue = false;

            // Only a Complete status from the last status message lets the wizard move on. In any
            // other state the page stays put and the subscription is kept, so pulse updates keep
            // arriving.
            if (this.testStatus == EnumIxladexFixedDistanceStatus.Complete)
            {
                // Ask the model to inform the Tacho that the test is stopped
                this.model.EndFixedDistanceManualTest();

                // undo the pulse messages subscription
                EA.Unsubscribe(this);

                returnValue = base.CanWizardMoveForward();
            }

            return returnValue;
        }

        /// <summary>
        /// Called when the wizard has been cancelled && CanWizardCancel is true.
        /// </summary>
        /// <returns>Boolean, true to cancel the wizard, false to re-show the current page</returns>
        public override bool Cancel()
        {
            // Status bar options indicate that the wizard session has been cancelled                       

            // Ask the model to inform the Tacho that the test is stopped
            this.model.EndFixedDistanceManualTest();
            
            // The test is ended before the comms are stopped and the model disposed, because
            // ending the test is itself sent to the tacho.
            this.model.StopCommsResources();

            // Dispose of the BL communications resources
            this.model.Dispose();

            // undo the pulse messages subscription
            EA.Unsubscribe(this);

            return base.Cancel();
        }

        #region INotifyPropertyChanged Implementation

        /// <summary>
        /// PropertyChanged event used to inform the UI that a property has changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Used to notify the UI that a property has changed
        /// </summary>
        /// <param name="info">Name of the property changed</param>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion INotifyPropertyChanged Implementation     
        
        /// <summary>
        /// Gets or sets the test description
        /// </summary>
        public string TestDescriptionText
        {
            get
            {
                return this.testDescriptionText;
            }

            set
            {
                this.testDescriptionText = value;
                this.NotifyPropertyChanged("TestDescriptionText");
            }
        }

        /// <summary>
        /// Gets or sets the track length text
        /// </summary>
        public string TrackLengthText
        {
            get
            {
                return this.trackLengthText;
            }

            set
            {
                this.trackLengthText = value;
                this.NotifyPropertyChanged("TrackLengthText");
            }
        }

        /// <summary>
        /// Gets or sets the status text
        /// </summary>
        public string StatusText
        {
            get
            {
                return this.statusText;
            }

            set
            {
                this.statusText = value;
                this.NotifyPropertyChanged("StatusText");
            }
        }

        /// <summary>
        /// Gets or sets the sensor pulses text
        /// </summary>
        public string SensorPulsesText
        {
            get
            {
                return this.sensorPulsesText;
            }

            set
            {
                this.sensorPulsesText = value;
                this.NotifyPropertyChanged("SensorPulsesText");
            }
        }

        /// <summary>
        /// Gets or sets the current W factor text
        /// </summary>
        public string WCurrentRunText
        {
            get
            {
                return this.wCurrentRunText;
            }

            set
            {
                this.wCurrentRunText = value;
                this.NotifyPropertyChanged("WCurrentRunText");
            }
        }

        /// <summary>
        /// Gets or sets the show error text visibility
        /// </summary>
        public Visibility ShowErrorText
        {
            get
            {
                return this.showErrorText;
            }

            set
            {
                this.showErrorText = value;
                this.NotifyPropertyChanged("ShowErrorText");
            }
        }

        /// <summary>
        /// Gets or sets the error text
        /// </summary>
        public string ErrorText
        {
            get
            {
                return this.errorText;
            }

            set
            {
                this.errorText = value;
                this.NotifyPropertyChanged("ErrorText");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether W1 button is enabled
        /// </summary>
        public bool W1ButtonIsEnabled
        {
            get
            {
                return this.w1ButtonIsEnabled;
            }

            set
            {
                this.w1ButtonIsEnabled = value;
                this.NotifyPropertyChanged("W1ButtonIsEnabled");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether W2 button is enabled
        /// </summary>
        public bool W2ButtonIsEnabled
        {
            get
            {
                return this.w2ButtonIsEnabled;
            }

            set
            {
                this.w2ButtonIsEnabled = value;
                this.NotifyPropertyChanged("W2ButtonIsEnabled");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether W3 button is enabled
        /// </summary>
        public bool W3ButtonIsEnabled
        {
            get
            {
                return this.w3ButtonIsEnabled;
            }

            set
            {
                this.w3ButtonIsEnabled = value;
                this.NotifyPropertyChanged("W3ButtonIsEnabled");
            }
        }

        /// <summary>
        /// Gets the wfactor run list 
        /// </summary>
        public List<IWFactorRunListViewModel> WFactorRunList
        {
            get
            {
                // The list is rebuilt on every read, so raising a change for WFactorRunList is
                // enough to refresh the grid. Runs are shown 1-based while CurrentRun is compared
                // against the 0-based index.
                List<ushort> wFactors = this.model.WFactors;
                int currentRun = this.model.CurrentRun;

                List<IWFactorRunListViewModel> runsList = new List<IWFactorRunListViewModel>();

                for (int run = 0; run < wFactors.Count; run++)
                {
                    runsList.Add(new IxladexWFactorRunListViewModel(run + 1, wFactors[run], run == currentRun ? true : false));
                }

                return runsList;
            }
        }

        /// <summary>
        /// Gets the save values text
        /// </summary>
        public string SaveValuesText
        {
            get 
            {
                return WPResources.WPIxladexSaveValues;
            }
        }

        /// <summary>
        /// Handles the W1 Button Click event.
        /// Set W1 factor list item to the last calculated pulse factor.
        /// </summary>
        public void W1Button()
        {
            // The first press appends the first run and enables W2; later presses overwrite index
            // 0. Because W2 is enabled only after this append, the runs are captured in order.
            if (this.model.WFactors.Count == 0)
            {
                this.model.WFactors.Add(this.currentWFactor);
                this.W2ButtonIsEnabled = true;
            }
            else
            {
                this.model.WFactors[0] = this.currentWFactor;
            }

            this.NotifyPropertyChanged("WFactorRunList");

            this.CheckForWFactorDifferenceError();
        }

        /// <summary>
        /// Handles the W2 Button Click event.
        /// Set W2 factor list item to the last calculated pulse factor.
        /// </summary>
        public void W2Button()
        {
            // Appends only when exactly one run exists, then enables W3; otherwise it overwrites
            // index 1.
            if (this.model.WFactors.Count == 1)
            {
                this.model.WFactors.Add(this.currentWFactor);
                this.W3ButtonIsEnabled = true;
            }
            else
            {
                this.model.WFactors[1] = this.currentWFactor;
            }

            this.NotifyPropertyChanged("WFactorRunList");

            this.CheckForWFactorDifferenceError();
        }

        /// <summary>
        /// Handles the W3 Button Click event.
        /// Set W3 factor list item to the last calculated pulse factor.
        /// </summary>
        public void W3Button()
        {
            // Appends only when exactly two runs exist; otherwise it overwrites index 2.
            if (this.model.WFactors.Count == 2)
            {
                this.model.WFactors.Add(this.currentWFactor);
            }
            else
            {
                this.model.WFactors[2] = this.currentWFactor;
            }

            this.NotifyPropertyChanged("WFactorRunList");
            this.CheckForWFactorDifferenceError();
            // Storing the third run is what allows Next. CanWizardMoveForward still also requires
            // a Complete test status.
            this.CanNext = true;
            this.ParentRefresh();
        }

        /// <summary>
        /// Starts or stops the measurement.
        /// </summary>
        public void StartStopManualTest()
        {
            this.model.StartStopTest();
        }

        /// <summary>
        /// Resets the tacho measurements.
        /// </summary>
        public void ResetMeasurements()
        {
            // The model's test state is reset, but the stored W factors are left in place. The
            // grid is refreshed anyway in case the model changed them.
            this.model.ResetTestState();

            this.currentWFactor = 0;
            this.SensorPulsesText = WPResources.WPIxladexSensorPulses + ": 0000.00 " + WPResources.WPIxladexPul;
            this.WCurrentRunText = WPResources.WPIxladexW + ": 0000 " + WPResources.PulsesPerKm;
            this.StatusText = WPResources.WPIxladexStatus + ": " + this.stringFinder.FixedDistanceStatusResources[EnumIxladexFixedDistanceStatus.NotStarted];
            this.NotifyPropertyChanged("WFactorRunList");
            this.CanNext = false;
            this.ParentRefresh();
        }

        /// <summary>
        /// Toggles the error panel.
        /// </summary>
        public void ToggleErrorPanel()
        {
            if (this.showErrorText == Visibility.Visible)
            {
                this.ShowErrorText = Visibility.Collapsed;
            }
            else
            {
                this.ShowErrorText = Visibility.Visible;
            }
        }

        /// <summary>
        /// Checks if the w Factors Difference exceed the Maximum allowed deviation, 
        /// if yes it shows an error message with the Maximum deviation allowed
        /// </summary>
        private void CheckForWFactorDifferenceError()
        {                       
            // convert to decimal.
            decimal wMin = (decimal)this.model.WFactors.Min();
            // Called only after a run has been added or overwritten, so the list is never empty
            // here. Decimal keeps the 0.25% product exact.
            decimal wMax = (decimal)this.model.WFactors.Max();

            // calculate the maximum difference between min and Max w Factors
            if ((wMax) > (wMin * 1.0025M))
            {
                this.ErrorText = WPResources.WPIxladexWDifferenceMoreThan + " 0.25%";
                this.ShowErrorText = Visibility.Visible;                               
            }
        }

        /// <summary>
        /// Handles the IIxladexFixedDistanceUpdateMessage message
        /// </summary>
        /// <param name="message">IIxladexFixedDistanceUpdateMessage message</param>
        /// <param name="cancellationToken">cancellationToken</param>
        /// <returns>Task object</returns>
        public Task HandleAsync(IIxladexFixedDistanceUpdateMessage message, CancellationToken cancellationToken)
        {
            // F2 shows the pulse count with two decimals. D4 pads the integer factor to four
            // digits, so 812 is shown as "0812", matching the "0000" placeholder.
            this.SensorPulsesText = WPResources.WPIxladexSensorPulses + ": " + message.WPulseCount.ToString("F2") + " " + WPResources.WPIxladexPul;
            this.WCurrentRunText = WPResources.WPIxladexW + ": " + message.CalculatedWFactor.ToString("D4") + " " + WPResources.PulsesPerKm;

            // Kept so that the next W1/W2/W3 press stores the most recently calculated factor.
            this.currentWFactor = message.CalculatedWFactor;

            return Task.CompletedTask;     
        }

        /// <summary>
        /// Handles the IIxladexFixedDistanceStatusMessage message
        /// </summary>
        /// <param name="message">IIxladexFixedDistanceStatusMessage message</param>
        /// <param name="cancellationToken">cancellationToken</param>
        /// <returns>Task object</returns>
        public Task HandleAsync(IIxladexFixedDistanceStatusMessage message, CancellationToken cancellationToken)
        {
            // Stored for CanWizardMoveForward, which allows moving on only when the status is
            // Complete.
            this.testStatus = message.Status;
            this.StatusText = WPResources.WPIxladexStatus + ": " + this.stringFinder.FixedDistanceStatusResources[message.Status];

            return Task.CompletedTask;
        }
    }
}
