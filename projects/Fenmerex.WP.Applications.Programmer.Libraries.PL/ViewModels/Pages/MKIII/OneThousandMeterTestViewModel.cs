/*
 * Drives a 1000 m test page through event aggregator messages rather than awaited calls. Populate
 * sets up pulse input and asks the model for initial values, and the three HandleAsync overloads
 * then react to the initial-values, in-progress and results messages in turn. The Start and Stop
 * flags gate the user's actions: Start is enabled only when initial values arrive, Stop is on only
 * while a test runs, and a results message turns Stop off again. The results handler adds each
 * displayed value to a results record for the 1000 m test process. The page subscribes in its
 * constructor, unsubscribes only in Cancel, and disposes the model on every deactivation.
 */
using System;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Caliburn.Micro;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.PL.ViewModels;
using System.ComponentModel.Composition;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.Controls.ControlsXCut;
using Fenmerex.WP.Common.Helpers.UI_Utils;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using DataCaptureForThirdParty;



namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public sealed class OneThousandMeterTestViewModel : PageViewModel, IHandle<IOneThousandMeterTestInitialValuesMessage>, IHandle<IOneThousandMeterTestInProgressMessage>, IHandle<IOneThousandMeterTestResultsMessage>
    {
        private readonly IOneThousandMeterTestModel model;
        private int kFactor;
        private string odometerBefore;
        private string odometerAfter;
        private string distanceTravelled;
        private decimal accuracy;
        private string result;
        private string progressLabel;
        private bool isStopEnabled;
        private bool isStartEnabled;
        private int secondsRemaining;
        private Visibility testMessageVisible;
        private Visibility showWait;

        public OneThousandMeterTestViewModel(IOneThousandMeterTestModel model)
        {
            this.model = model;
            Title = this.model.Title;
            CanNext = false;

            // Subscribing in the constructor means messages are handled even before activation,
            // and Cancel is the only place that unsubscribes.
            EA.Subscribe(this);

            // Both actions stay disabled until the initial-values message arrives, because that
            // handler is the only place that enables Start.
            IsStartEnabled = false;
            IsStopEnabled = false;
            TestMessageVisible = Visibility.Hidden;
            ShowWait = Visibility.Hidden;
        }
        public string ProgressLabel
        { 
            get { return progressLabel; }
            set 
            { 
                progressLabel = value; 
                NotifyOfPropertyChange(() => ProgressLabel); 
            }
        }

        public Visibility ShowWait
        {
            get { return showWait; }
            set
            {
                showWait = value;
                NotifyOfPropertyChange(() => ShowWait); 
            }
        }
        public Visibility TestMessageVisible
        {
            get { return testMessageVisible; }
            set
            {
                testMessageVisible = value;
                NotifyOfPropertyChange(() => TestMessageVisible);
            }
        }
        public override bool Cancel()
        {
            // IsStopEnabled is true only between StartTest and the next StopTest or results
            // message, so the model's test is stopped only if one is running.
            if (IsStopEnabled)
            {
                StopTest();
            }

            model.StopComms();
            EA.Unsubscribe(this);

            // This returns true without calling base.Cancel, after stopping comms and
            // unsubscribing.
            return true;
        }
        public string Title { get; set; }

        public int KFactor
        {
            get { return kFactor; }
            set
            {
                kFactor = value;
                NotifyOfPropertyChange(() => KFactor);
            }
        }
        public string OdometerBefore
        {
            get { return odometerBefore; }
            set
            {
                odometerBefore = value;
                NotifyOfPropertyChange(() => OdometerBefore);
            }
        }
        public string OdometerAfter
        {
            get { return odometerAfter; }
            set
            {
                odometerAfter = value;
                NotifyOfPropertyChange(() => OdometerAfter);
            }
        }
        public string DistanceTravelled
        {
            get { return distanceTravelled; }
            set
            {
                distanceTravelled = value;
                NotifyOfPropertyChange(() => DistanceTravelled);
            }
        }
        public decimal Accuracy
        {
            get { return accuracy; }
            set
            {
                accuracy = value;
                NotifyOfPropertyChange(() => Accuracy);
            }
        }
        public string Result
        {
            get { return result; }
            set
            {
                result = value;
                NotifyOfPropertyChange(() => Result);
            }
        }
        public bool IsStopEnabled
        {
            get { return isStopEnabled; }
            set
            {
                isStopEnabled = value;
                NotifyOfPropertyChange(() => IsStopEnabled);
            }
        }

        public bool IsStartEnabled
        {
            get { return isStartEnabled; }
            set
            {
                isStartEnabled = value;
                NotifyOfPropertyChange(() => IsStartEnabled);
            }
        }

        /// <summary>
        /// The progress handler writes ProgressLabel, not this property, so nothing in this class
        /// sets SecondsRemaining.
        /// </summary>
        public int SecondsRemaining
        {
            get { return secondsRemaining; }
            set
            {
                secondsRemaining = value;
                NotifyOfPropertyChange(() => SecondsRemaining);
            }
        }

        public void StartTest()
        {
            // Start stays disabled after this call, because StopTest and the results handler do
            // not re-enable it.
            IsStartEnabled = false;
            IsStopEnabled = true;
            TestMessageVisible = Visibility.Visible;

            // The returned task is not awaited. Progress and results come back later as messages
            // handled by the HandleAsync overloads.
            model.StartTestAsync();
        }

        public void StopTest()
        {
            // Stopping hides the wait indicator and disables Stop, but leaves Start disabled.
            ShowWait = Visibility.Hidden;
            IsStopEnabled = false;
            model.StopTest();
        }

        public override void Populate()
        {
            // Comms are set up before values are requested. GatherInitalValuesAsync is not
            // awaited, and its values arrive through IOneThousandMeterTestInitialValuesMessage.
            model.InitialiseCommsForPulseInput();
            model.GatherInitalValuesAsync();

            // The busy indicator is cleared at once, before the initial values have arrived.
            EA.Publish(new WizardContentBusyIndicatorMessage(false));
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // The model is disposed whether or not the page is closing, unlike the K-factor page,
            // which disposes only on close.
            model.Dispose();

            return base.OnDeactivateAsync(close, cancellationToken);
        }

        public Task HandleAsync(IOneThousandMeterTestInitialValuesMessage message, CancellationToken cancellationToken)
        {
            KFactor = message.KFactor;
            // "F3" gives three decimals in the current culture; for example, 12345.6 becomes
            // "12345.600".
            OdometerBefore = message.OdometerBeforeTest.ToString("F3");
            IsStartEnabled = true;

            return Task.CompletedTask;
        }

        public Task HandleAsync(IOneThousandMeterTestInProgressMessage message, CancellationToken cancellationToken)
        {
            // Every progress message shows the wait indicator and replaces the label with the
            // remaining seconds, for example "42".
            ProgressLabel = message.SecondsRemaining.ToString();
            ShowWait = Visibility.Visible;

            return Task.CompletedTask;
        }

        public Task HandleAsync(IOneThousandMeterTestResultsMessage message, CancellationToken cancellationToken)
        {
            ShowWait = Visibility.Hidden;
            IsStopEnabled = false;

            // The record is started before any AddParameter call. The before-reading is the string
            // saved by the initial-values handler, so it is null if that message never arrived.
            XmlBuilder.CreateNew(XmlBuilder.ProcessName.Tachograph_1000mTest);
            XmlBuilder.AddParameter(XmlBuilder.ProcessName.Tachograph_1000mTest, "OdometerBeforeReading", OdometerBefore);

            // Each property is set before it is added, so the screen and the record hold the same
            // formatted text.
            OdometerAfter = message.OdometerAfterTest.ToString("F3");
            XmlBuilder.AddParameter(XmlBuilder.ProcessName.Tachograph_1000mTest, "OdometerAfterReading", OdometerAfter);

            DistanceTravelled = message.DistanceTravelled.ToString("F3");
            XmlBuilder.AddParameter(XmlBuilder.ProcessName.Tachograph_1000mTest, "DistanceTravelled", DistanceTravelled);

            Accuracy = message.Accuracy;
            // Accuracy is recorded with the default decimal ToString, not the "F3" format used for
            // the odometer and distance values.
            XmlBuilder.AddParameter(XmlBuilder.ProcessName.Tachograph_1000mTest, "Accuracy", Accuracy.ToString());

            // The screen shows localized pass or fail text, while the record always gets the fixed
            // words "Passed" or "Failed".
            Result = message.PassedTest ? WPResources.TestPassed : WPResources.TestFailed;
            XmlBuilder.AddParameter(XmlBuilder.ProcessName.Tachograph_1000mTest, "Result", message.PassedTest ? "Passed" : "Failed");

            return Task.CompletedTask;
        }

    }
}
