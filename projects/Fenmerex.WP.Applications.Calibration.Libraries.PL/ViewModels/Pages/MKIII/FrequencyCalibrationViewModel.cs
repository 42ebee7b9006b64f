/*
 * Runs the clock frequency test page. Activation calls Begin, which shows the spinner and asks the
 * model to start the test. The model reports back through three events subscribed in the
 * constructor: one per finished test, one on failure and one when all tests are done. The handlers
 * update progress, testing text and visibility strings bound by the view. The all-done handler
 * enables Next and publishes AutoAdvanceWizardMessage, and deactivation disposes the model.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using Caliburn.Micro;

using Fenmerex.WP.Applications.Calibration.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using BL_Calibration_Interfaces = Fenmerex.WP.Applications.Calibration.Libraries.BL.Interfaces;

namespace Fenmerex.WP.Applications.Calibration.Libraries.PL.ViewModels.Pages.MKIII
{
    public class FrequencyCalibrationViewModel : PageViewModel, IFrequencyCalibrationViewModel
    {
        #region Private Members
        private readonly BL_Calibration_Interfaces.IFrequencyCalibrationModel _model;
        private string _testingText = WPResources.TestingClock;
        private string _resultText = "";
        private string _testProgress = "";
        /// <summary>
        /// Visibility is held as strings named Visible, Hidden or Collapsed; the spinner starts
        /// collapsed and the testing text starts visible.
        /// </summary>
        private string _showSpinner = "Collapsed";
        private string _testingTextVisibile = "Visible";
        /// <summary>
        /// Captured when the view model is built. The handlers copy it onto the current thread's
        /// culture and UI culture before building text, so resource strings and numbers use this
        /// culture whatever the culture of the thread raising the event.
        /// </summary>
        private CultureInfo _ci = Thread.CurrentThread.CurrentCulture;
        #endregion

        #region CTOR
        public FrequencyCalibrationViewModel(BL_Calibration_Interfaces.IFrequencyCalibrationModel model)
        {
            _model = model;
            // These subscriptions are the only way test results reach this page, so they must be
            // in place before OnActivateAsync starts the test.
            _model.ClockTestCompleted += ClockTestCompletedEventHandler;
            _model.ClockTestFailed += ClockTestFailedEventHandler;
            _model.ClockTestsCompleted += ClockTestsCompletedEventHandler;
            Description = WPResources.Calibration;
        }
        #endregion

        #region Properties
        public string TestProgress
        {
            get { return _testProgress; }
            set
            {
                _testProgress = value;
                NotifyOfPropertyChange(() => TestProgress);
            }
        }

        public string ResultText
        {
            get { return _resultText; }
            set
            {
                _resultText = value;
                NotifyOfPropertyChange(() => ResultText);
            }
        }

        public string TestingTextVisible
        {
            get { return _testingTextVisibile; }
            set
            {
                _testingTextVisibile = value;
                NotifyOfPropertyChange(() => TestingTextVisible);
            }
        }

        public string TestingText
        {
            get { return _testingText; }
            set
            {
                _testingText = value;
                NotifyOfPropertyChange(() => TestingText);
            }
        }

        public string ShowSpinner
        {
            get { return _showSpinner; }
            set
            {
                _showSpinner = value;
                NotifyOfPropertyChange(() => ShowSpinner);
            }
        }
        #endregion

        #region Public
        public override void Populate()
        {
            CanNext = false;
            ParentRefresh();
        }

        /// <summary>
        /// The test starts before the base activation runs, so every activation of this page begins
        /// a new test.
        /// </summary>
        protected override System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            Begin();
            return base.OnActivateAsync(cancellationToken);
        }

        protected override System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            // The model is disposed on every deactivation, including one that does not close the
            // page.
            _model.Dispose();
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        private void ClockTestFailedEventHandler(object sender, System.EventArgs e)
        {
            // On failure the test is cancelled with false, the spinner is hidden, and the failure
            // text is shown and traced.
            _model.CancelFrequencyCalibrationTest(false);
            ShowSpinner = "Hidden";
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture = _ci;
            TestingText = WPResources.ClockTest + " " + WPResources.Failed;
            Trace.WriteLine(WPResources.ClockTest + " " + WPResources.Failed);
        }

        private void ClockTestCompletedEventHandler(object sender, ClockTestResultsArgs args)
        {
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture = _ci;

            // A successful test shows progress and the measured accuracy, then cancels with true.
            // An out-of-calibration result shows the test count with the out-of-calibration
            // message, hides the spinner and cancels with false.
            if (args.TestSuccess)
            {
                // Progress reads count over total; for example, the 2nd of 5 tests shows 2/5.
                TestProgress = string.Format("{0}/{1}", args.TestCount.ToString(CultureInfo.InvariantCulture), _model.NumberOfTestsToRun);
                // TimeErrorValue arrives as invariant text such as 1.5. It is parsed invariantly
                // and printed with the restored culture, giving 1,5 under a comma-decimal culture.
                // A value that does not parse throws here.
                TestingText = string.Format(WPResources.ClockAccuracyEqualsSPerDay, double.Parse(args.TimeErrorValue, CultureInfo.InvariantCulture).ToString());
                Trace.WriteLine(string.Format(WPResources.ClockAccuracyEqualsSPerDay, args.TimeErrorValue));
                _model.CancelFrequencyCalibrationTest(true);
            }
            else
            {
                TestingText = args.TestCount.ToString(CultureInfo.InvariantCulture) + ' ' + WPResources.ClockOutOf + WPResources.Calibration;
                Trace.WriteLine(WPResources.ClockOutOf + WPResources.Calibration);
                ShowSpinner = "Hidden";
                _model.CancelFrequencyCalibrationTest(false);
            }

        }

        /// <summary>
        /// Clears progress and collapses both the spinner and the testing text, then enables Next
        /// before publishing the advance message.
        /// </summary>
        private void ClockTestsCompletedEventHandler(object sender, ClockTestsResultsArgs e)
        {
            TestProgress = "";
            ShowSpinner = "Collapsed";
            TestingTextVisible = "Collapsed";
            CanNext = true;

            EA.Publish(new AutoAdvanceWizardMessage());
        }

        public void SetNextCalibrationDate()
        {

        }

        public void SaveCalibrationValues()
        {
            // Delegates the save to the calibration model without changing any page state.
            _model.SaveCalibrationValues();
        }
        #endregion

        #region Private Helpers
        /// <summary>
        /// Start the frequency calibration
        /// </summary>
        private void Begin()
        {
            // The spinner is shown before the model is asked to start, so it is already visible if
            // a result event arrives during the call.
            ShowSpinner = "Visible";
            _model.BeginFrequencyCalibrationTest();
        }
        #endregion
    }
}
