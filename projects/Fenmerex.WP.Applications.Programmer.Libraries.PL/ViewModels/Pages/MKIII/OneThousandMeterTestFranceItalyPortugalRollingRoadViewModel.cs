namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using Caliburn.Micro;
    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
    using Frameworks.ApplicationFramework.Contracts.PL;
    using Frameworks.WizardFramework.Contracts.PL;
    using Frameworks.WizardFramework.Contracts.UI;
    using Frameworks.WizardFramework.Contracts.Messages;
    using Common.Helpers.CaliburnMicroExtensions;
    using Frameworks.WizardFramework.Libraries.Messages;
    using Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
    using Common.Utils;
    using DataCaptureForThirdParty;

    /// <summary>
    /// ViewModel for OneThousandMeterTestFranceItalyPortugalRollingRoad view
    /// </summary>
    /// <seealso cref="Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic.PageViewModel" />
    /// <seealso cref="Caliburn.Micro.IHandle&lt;Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages.IRollingRoadSpeedMessage&gt;" />
    /// <seealso cref="Caliburn.Micro.IHandle&lt;Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages.IOneThousandMeterTestInitialValuesMessage&gt;" />
    /// <seealso cref="Caliburn.Micro.IHandle&lt;Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages.ISpeedOutOfToleranceMessage&gt;" />
    /// <seealso cref="Caliburn.Micro.IHandle&lt;Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages.IOneThousandMeterTestRollingRoadResultsMessage&gt;" />
    /// <seealso cref="Caliburn.Micro.IHandle&lt;Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages.IOneThousandMeterTestDistanceTravelledMessage&gt;" />
    /// <seealso cref="Caliburn.Micro.IHandle&lt;Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages.IFiveThousandMeterTestResultsMessage&gt;" />
    public sealed class OneThousandMeterTestFranceItalyPortugalRollingRoadViewModel : PageViewModel, IHandle<IRollingRoadSpeedMessage>,
            IHandle<IOneThousandMeterTestInitialValuesMessage>,
            IHandle<ISpeedOutOfToleranceMessage>,
            IHandle<IOneThousandMeterTestRollingRoadResultsMessage>,
            IHandle<IOneThousandMeterTestDistanceTravelledMessage>,
            IHandle<IFiveThousandMeterTestResultsMessage>
    {
        private readonly IOneThousandMeterTestFranceItalyPortugalRollingRoadModel model;

        private Visibility speedErrorVisible;
        private decimal distanceMeasured;
        private string drivingSpeed;
        private string highLow;
        private string currentSpeed;
        private decimal firstOdometer;
        private decimal secondOdometer;
        private decimal distanceTravelled;
        private decimal accuracy;
        private string result;
        private Visibility stopTheVehicleVisible;

        private Visibility labelButtonVisible;
        private bool canPrintLabel;
        private Visibility fullUI;//Temporary fix

        /// <summary>
        /// Initializes a new instance of the <see cref="OneThousandMeterTestFranceItalyPortugalRollingRoadViewModel" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public OneThousandMeterTestFranceItalyPortugalRollingRoadViewModel(IOneThousandMeterTestFranceItalyPortugalRollingRoadModel model)
        {
            this.model = model;

            // Subscribing here lets the page receive test messages even before activation; Cancel
            // is the only place that unsubscribes.
            EA.Subscribe(this);
            FullUI = model.PortugalAnalogue ? Visibility.Hidden : Visibility.Visible; //Temporary fix
        }

        /// <summary>
        /// Called when [activate asynchronous].
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used to cancel the work.</param>
        /// <returns>
        /// Task
        /// </returns>
        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            CanPrintLabel = false;
            // The label button is shown only when the country is Portugal, compared without regard
            // to case; elsewhere it is collapsed and takes no layout space.
            LabelButtonVisible = model.Country.ToLowerInvariant() == "portugal" ? Visibility.Visible : Visibility.Collapsed;

            // Next stays disabled during the test; nothing on this page enables it again.
            CanNext = false;
            StopTheVehicleVisible = Visibility.Hidden;
            SpeedErrorVisible = Visibility.Hidden;
            // The target speed is shown with a fixed allowance of 5 km/h.
            DrivingSpeed = string.Format(Resources.Properties.WPResources.DriveAtPlusPerKmPerH, model.RollingRoadSpeed, 5);
            // Started without awaiting; results come back as event messages handled below, not
            // through this task.
            model.StartTestAsync();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Called when [deactivate asynchronous].
        /// </summary>
        /// <param name="close">Inidicates whether this instance will be closed.</param>
        /// <param name="cancellationToken">A cancellation token that can be used to cancel the work.</param>
        /// <returns></returns>
        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // The model is disposed only when the page closes, so a reactivated page can start the
            // test again.
            if (close)
                model.Dispose();

            return base.OnDeactivateAsync(close, cancellationToken);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance can print label.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can print label; otherwise, <c>false</c>.
        /// </value>
        public bool CanPrintLabel
        {
            get { return canPrintLabel; }
            set
            {
                canPrintLabel = value;
                NotifyOfPropertyChange(() => CanPrintLabel);
            }
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        /// <returns></returns>
        public override bool Cancel()
        {
            // Unsubscribing before stopping the test prevents late result or speed messages from
            // updating a page that is being cancelled.
            EA.Unsubscribe(this);
            model.StopTest();
            return base.Cancel();
        }

        /// <summary>
        /// Gets or sets the full UI.  Temporary fix
        /// </summary>
        /// <value>
        /// The full UI.
        /// </value>
        public Visibility FullUI
        {
            get { return fullUI; }
            set
            {
                fullUI = value;
                NotifyOfPropertyChange(() => FullUI);
            }
        }

        /// <summary>
        /// Gets or sets the driving speed.
        /// </summary>
        /// <value>
        /// The driving speed.
        /// </value>
        public string DrivingSpeed
        {
            get { return drivingSpeed; }
            set
            {
                drivingSpeed = value;
                NotifyOfPropertyChange(() => DrivingSpeed);
            }
        }

        /// <summary>
        /// Gets or sets the current speed.
        /// </summary>
        /// <value>
        /// The current speed.
        /// </value>
        public string CurrentSpeed
        {
            get { return currentSpeed; }
            set
            {
                currentSpeed = value;
                NotifyOfPropertyChange(() => CurrentSpeed);
            }
        }

        /// <summary>
        /// Gets or sets the speed error visible.
        /// </summary>
        /// <value>
        /// The speed error visible.
        /// </value>
        public Visibility SpeedErrorVisible
        {
            get { return speedErrorVisible; }
            set
            {
                speedErrorVisible = value;
                NotifyOfPropertyChange(() => SpeedErrorVisible);
            }
        }

        /// <summary>
        /// Gets or sets the high low - indicates whether the vehicle is going too fast or too slow.
        /// </summary>
        /// <value>
        /// The high low.
        /// </value>
        public string HighLow
        {
            get { return highLow; }
            set
            {
                highLow = value;
                NotifyOfPropertyChange(() => HighLow);
            }
        }

        /// <summary>
        /// Gets or sets the initial reading of the odometer.
        /// </summary>
        /// <value>
        /// The first odometer.
        /// </value>
        public decimal FirstOdometer
        {
            get { return firstOdometer; }
            set
            {
                firstOdometer = value;
                NotifyOfPropertyChange(() => FirstOdometer);
            }
        }

        /// <summary>
        /// Gets or sets the final reading of the odometer.
        /// </summary>
        /// <value>
        /// The second odometer.
        /// </value>
        public decimal SecondOdometer
        {
            get { return secondOdometer; }
            set
            {
                secondOdometer = value;
                NotifyOfPropertyChange(() => SecondOdometer);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [stop the vehicle visible].
        /// </summary>
        /// <value>
        /// The stop the vehicle visible.
        /// </value>
        public Visibility StopTheVehicleVisible
        {
            get { return stopTheVehicleVisible; }
            set
            {
                stopTheVehicleVisible = value;
                NotifyOfPropertyChange(() => StopTheVehicleVisible);
            }
        }

        /// <summary>
        /// Gets or sets the distance measured.
        /// </summary>
        /// <value>
        /// The distance measured.
        /// </value>
        public decimal DistanceMeasured
        {
            get { return distanceMeasured; }
            set
            {
                distanceMeasured = value;
                NotifyOfPropertyChange(() => DistanceMeasured);
            }
        }

        /// <summary>
        /// Gets or sets the distance traveveled.
        /// </summary>
        /// <value>
        /// The distance traveveled.
        /// </value>
        public decimal DistanceTravelled
        {
            get { return distanceTravelled; }
            set
            {
                distanceTravelled = value;
                NotifyOfPropertyChange(() => DistanceTravelled);
            }
        }

        /// <summary>
        /// Gets or sets the accuracy.
        /// </summary>
        /// <value>
        /// The accuracy.
        /// </value>
        public decimal Accuracy
        {
            get { return accuracy; }
            set
            {
                accuracy = value;
                NotifyOfPropertyChange(() => Accuracy);
            }
        }

        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        /// <value>
        /// The result.
        /// </value>
        public string Result
        {
            get { return result; }
            set
            {
                result = value;
                NotifyOfPropertyChange(() => Result);
            }
        }

        /// <summary>
        /// Gets or sets the label button visible.
        /// </summary>
        /// <value>
        /// The label button visible.
        /// </value>
        public Visibility LabelButtonVisible
        {
            get { return labelButtonVisible; }
            set
            {
                labelButtonVisible = value;
                NotifyOfPropertyChange(() => LabelButtonVisible);
            }
        }
        
        /// <summary>
        /// Gets or sets the vin.
        /// </summary>
        /// <value>
        /// The vin.
        /// </value>
        public string VIN { get; set; }

        /// <summary>
        /// Prints the label.
        /// </summary>
        public void PrintLabel()
        {
            var printDoc = new PrintDocument();

            // Returns silently when no valid printer is configured, so the user gets no error
            // message.
            if (!printDoc.PrinterSettings.IsValid)
                return;

            // Add the event handler that will handle the printing.
            printDoc.PrintPage += DocOnPrintPage;
            // Print the document.
            printDoc.Print();
        }

        private void DocOnPrintPage(object sender, PrintPageEventArgs ppea)
        {
            // Each item is written as a caption followed by its value on the same line, in a
            // 12-point font inside the page margins.
            var p = new StringPrinter(ppea.MarginBounds, ppea.Graphics, new Font("Arial", 12), 5, 225);
            p.Write(Resources.Properties.WPResources.WPVIN + ":").WriteLine(VIN);
            p.Write(Resources.Properties.WPResources.WPFirstOdometer + ":").WriteLine(FirstOdometer.ToString("#0.0"));
            p.Write(Resources.Properties.WPResources.WPSecondOdometer + ":").WriteLine(SecondOdometer.ToString("#0.0"));
            p.Write(Resources.Properties.WPResources.WPDistTravelled + ":").WriteLine(DistanceTravelled.ToString("#0.0"));
            p.Write(Resources.Properties.WPResources.WPDistMeasured + ":").WriteLine(DistanceMeasured.ToString("#0.0"));
            // Accuracy is printed with one decimal and a percent sign, e.g. 1.25 prints as "1.3%".
            p.Write(Resources.Properties.WPResources.ERROR + ":").WriteLine(Accuracy.ToString("#0.0") + "%");
            p.Write(Resources.Properties.WPResources.WPResult + ":").WriteLine(Result);

            // The label always fits on one page.
            ppea.HasMorePages = false;
            
        }

        /// <summary>
        /// Handles the asynchronous.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="cancellationToken">A cancellation token that can be used to cancel the work.</param>
        /// <returns>
        /// Task
        /// </returns>
        public Task HandleAsync(IRollingRoadSpeedMessage message, CancellationToken cancellationToken)
        {
            CurrentSpeed = message.Speed.ToString("0.0");
            return Task.CompletedTask;
        }

        /// <summary>
        /// Handles the asynchronous.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="cancellationToken">A cancellation token that can be used to cancel the work.</param>
        /// <returns>
        /// Task
        /// </returns>
        public Task HandleAsync(IOneThousandMeterTestInitialValuesMessage message, CancellationToken cancellationToken)
        {
            FirstOdometer = message.OdometerBeforeTest;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Handles the asynchronous.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="cancellationToken">A cancellation token that can be used to cancel the work.</param>
        /// <returns>
        /// Task
        /// </returns>
        public Task HandleAsync(ISpeedOutOfToleranceMessage message, CancellationToken cancellationToken)
        {
            Trace.WriteLine("Speed out of tolerance, speed = " + message.Speed.ToString());
            HighLow = message.SpeedTooHigh ? Resources.Properties.WPResources.SpeedIsTooHigh : Resources.Properties.WPResources.SpeedIsTooLow;
            SpeedErrorVisible = Visibility.Visible;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Handles the asynchronous.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="cancellationToken">A cancellation token that can be used to cancel the work.</param>
        /// <returns>
        /// Task
        /// </returns>
        public Task HandleAsync(IOneThousandMeterTestRollingRoadResultsMessage message, CancellationToken cancellationToken)
        {
            // A new data-capture record is started for each result, so a repeated results message
            // starts again rather than adding to the earlier record.
            XmlBuilder.CreateNew(XmlBuilder.ProcessName.OneThousandMeterTestFranceItalyPortugalRollingRoad);

            // The first reading comes from the earlier initial-values message; if that message
            // never arrived, this records zero.
            XmlBuilder.AddParameter(XmlBuilder.ProcessName.OneThousandMeterTestFranceItalyPortugalRollingRoad, "OdometerBeforeReading", FirstOdometer.ToString());

            StopTheVehicleVisible = Visibility.Visible;
            SecondOdometer = message.OdometerAfterTest;
            // Each field is set on screen before it is recorded, so the printed label and the
            // captured data use the same values.
            XmlBuilder.AddParameter(XmlBuilder.ProcessName.OneThousandMeterTestFranceItalyPortugalRollingRoad, "OdometerAfterReading", SecondOdometer.ToString());

            DistanceMeasured =  message.DistanceMeasured;
            XmlBuilder.AddParameter(XmlBuilder.ProcessName.OneThousandMeterTestFranceItalyPortugalRollingRoad, "DistanceMeasured", DistanceMeasured.ToString());

            DistanceTravelled = message.DistanceTravelled;
            XmlBuilder.AddParameter(XmlBuilder.ProcessName.OneThousandMeterTestFranceItalyPortugalRollingRoad, "DistanceTravelled", DistanceTravelled.ToString());

            Accuracy = message.Accuracy;
            XmlBuilder.AddParameter(XmlBuilder.ProcessName.OneThousandMeterTestFranceItalyPortugalRollingRoad, "Accuracy", Accuracy.ToString());

            Result = message.PassedTest ? Resources.Properties.WPResources.TestPassed : Resources.Properties.WPResources.TestFailed;
            // Data capture stores fixed English "Passed"/"Failed" text, while the screen shows the
            // localised text.
            XmlBuilder.AddParameter(XmlBuilder.ProcessName.OneThousandMeterTestFranceItalyPortugalRollingRoad, "Result", message.PassedTest ? "Passed" : "Failed");

            VIN = message.VIN;

            // Printing is allowed only after a full result has set every value the label prints.
            CanPrintLabel = true;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Handles the asynchronous.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="cancellationToken">A cancellation token that can be used to cancel the work.</param>
        /// <returns>
        /// Task
        /// </returns>
        public Task HandleAsync(IFiveThousandMeterTestResultsMessage message, CancellationToken cancellationToken)
        {
            StopTheVehicleVisible = Visibility.Visible;
            // The five-kilometre results are recorded under their own process name, separate from
            // the one-kilometre test.
            XmlBuilder.ProcessName processName = XmlBuilder.ProcessName.FiveThousandMeterTestPart2RollingRoad;


            XmlBuilder.CreateNew(processName);
            // Date and time use fixed custom formats, so the stored text has the same shape
            // whatever the time zone.
            XmlBuilder.AddParameter(processName, "Date", message.Time.ToString("yyyy/MM/dd"));
            XmlBuilder.AddParameter(processName, "Time", message.Time.ToString("HH:mm"));
            XmlBuilder.AddParameter(processName, "VRN", message.VRN);
            XmlBuilder.AddParameter(processName, "L-factor average", message.LFactor.ToString());

            DistanceMeasured = message.DistanceMeasured;
            XmlBuilder.AddParameter(processName, "Distance RR (5000m)",message.DistanceMeasured.ToString());

            DistanceTravelled = message.DistanceAccordingToTacho;
            XmlBuilder.AddParameter(processName, "Distance Odometer (5000m)",message.DistanceAccordingToTacho.ToString());

            Accuracy = message.Accuracy;
            // Here accuracy is stored with a percent sign, unlike the one-kilometre record, which
            // stores the bare number.
            XmlBuilder.AddParameter(processName, "Accuracy",message.Accuracy.ToString() + "%");

            // In this path the pass/fail outcome is shown but not recorded in data capture, and
            // FirstOdometer is left unchanged.
            Result = message.PassedTest ? Resources.Properties.WPResources.TestPassed : Resources.Properties.WPResources.TestFailed;
            
            SecondOdometer = message.OdometerAfterTest;

            VIN = message.VIN;

            CanPrintLabel = true;

            return Task.CompletedTask;
        }

        public Task HandleAsync(IOneThousandMeterTestDistanceTravelledMessage message, CancellationToken cancellationToken)
        {
            // Progress during the run updates the measured distance only; the final result message
            // overwrites it.
            DistanceMeasured = message.DistanceInMeters;
            return Task.CompletedTask;
        }


    }
}
