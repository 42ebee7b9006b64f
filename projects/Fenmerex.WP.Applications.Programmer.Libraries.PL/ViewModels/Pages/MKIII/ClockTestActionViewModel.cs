/*
 * Runs a tachograph clock test as a wizard page and shows its result. Activation configures comms
 * and starts the test on the model. The model reports back through its ClockTestCompleted and
 * ClockTestFailed events, which were subscribed in the constructor. The handlers hide the wait
 * indicator, switch the visibility strings from the testing state to the result state and set the
 * result text. Visibility is exposed as the strings "Visible", "Collapsed" and "Hidden" for
 * binding. Next is always disabled, Previous is allowed only for digital tachographs, and Cancel
 * stops the test and returns to the side wizard.
 */
using System;
using Caliburn.Micro;
using System.Diagnostics;
using System.Security.Policy;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Media;
using Fenmerex.WP.Themes;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using System.Globalization;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class ClockTestActionViewModel : PageViewModel, IClockTestActionViewModel
    {      
        /// <summary>
        /// Starts as the "testing" text; a handler replaces it once the model reports an outcome.
        /// </summary>
        private string _testingText = Resources.Properties.WPResources.TestingClock;
        private string _tachoName = string.Empty;
        /// <summary>
        /// Initial state: the wait indicator and testing panel are visible, and both result panels
        /// are collapsed.
        /// </summary>
        private string _showWait = VISIBILITY_VISIBLE;
        private string _testingVisibility = VISIBILITY_VISIBLE;
        private string _testFinishedVisibility = VISIBILITY_COLLPASED;
        private string _isFinishedAndDigital = VISIBILITY_COLLPASED;
        private ImageSource _tachoImage;

        /// <summary>
        /// These strings match the names of the WPF Visibility values, so the view can bind them
        /// directly as text.
        /// </summary>
        private const string VISIBILITY_VISIBLE = "Visible";
        private const string VISIBILITY_COLLPASED = "Collapsed";
        private const string VISIBILITY_HIDDEN = "Hidden";

        private readonly IClockTestActionModel _model;
        private readonly ITachoType _tachoType;      
        /// <summary>
        /// Captured on the constructing thread; both event handlers apply it to the thread that
        /// raises the event before they build any text.
        /// </summary>
        private readonly CultureInfo _ci = System.Threading.Thread.CurrentThread.CurrentCulture;

        public override string Description
        {
            get
            {
                return Resources.Properties.WPResources.ClockTest; 
            }
        }

        /// <summary>
        /// Always false, so this page can be left only through Previous or Cancel.
        /// </summary>
        public override bool CanNext
        {
            get 
            { 
                return false; 
            }
        }

        /// <summary>
        /// Read from the model on each query rather than from the _tachoType captured in the
        /// constructor.
        /// </summary>
        public override bool CanPrevious
        {
            get 
            {
                return _model.GetCurrentTachoType().IsDigital; 
            }
        }

        #region Public Methods
        public ClockTestActionViewModel(IClockTestActionModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
            _tachoType = model.GetCurrentTachoType();

            // The image is chosen once, from the tacho type known when the page is built.
            TachoImage = ConfigureTachoImage(_tachoType.TachoId);
            _testingText = Resources.Properties.WPResources.TestingClock;

            _model.ClockTestCompleted += ClockTestCompletedEventHandler;
            _model.ClockTestFailed += ClockTestFailedEventHandler;
        }

        /// <summary>
        /// The test is cancelled and comms are closed before the message is published, so the model
        /// is idle when the side wizard moves on.
        /// </summary>
        public override bool Cancel()
        {
            _model.CancelClockTest();
            _model.CloseComms();

            //This will take us back to the finish page in the sidewizard
            EA.Publish(new SubWizardDoneMessage());

            return false;
        }

        public override void Populate()
        {
            // Assigns the backing field directly, so no TachoName change notification is raised
            // here.
            _tachoName = _tachoType.TachoNameId;
        }
        #endregion

        #region INotify
        public string TestingText
        {
            get { return _testingText; }
            set { _testingText = value; NotifyOfPropertyChange(() => TestingText); }
        }

        public string TachoName
        {
            get { return _tachoName; }
            set { _tachoName = value; NotifyOfPropertyChange(() => TachoName); }
        }

        public string ShowWait
        {
            get { return _showWait; }
            set { _showWait = value; NotifyOfPropertyChange(() => ShowWait); }
        }

        public string TestingVisibility
        {
            get { return _testingVisibility; }
            set { _testingVisibility = value; NotifyOfPropertyChange(() => TestingVisibility); }
        }

        public string TestFinishedVisibility
        {
            get { return _testFinishedVisibility; }
            set { _testFinishedVisibility = value; NotifyOfPropertyChange(() => TestFinishedVisibility); }
        }

        public string IsFinishedAndDigital
        {
            get { return _isFinishedAndDigital; }
            set { _isFinishedAndDigital = value; NotifyOfPropertyChange(() => IsFinishedAndDigital); }
        }

        public ImageSource TachoImage
        {
            get { return _tachoImage; }
            set { _tachoImage = value; NotifyOfPropertyChange(() => TachoImage); }
        }
        #endregion

        #region Implementation Detail
        /// <summary>
        /// The test runs asynchronously and this returns at once; TestViewLoaded is set before
        /// comms are configured and the test starts, and results arrive only through the model's
        /// events.
        /// </summary>
        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            ShowWait = VISIBILITY_VISIBLE;
            _model.TestViewLoaded = true;
            _model.ConfigureComms();
            _model.BeginTachoClockTest();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Called if the clock test fails.
        /// </summary>
        /// <param name="sender">the sending thread</param>
        /// <param name="e">clock test failed args</param>
        private void ClockTestFailedEventHandler(object sender, EventArgs e)
        {
            // Both handlers call CancelClockTest first. On failure the result panel is never made
            // visible, and the wait indicator is Hidden rather than Collapsed, so its layout space
            // is kept.
            _model.CancelClockTest();
            ShowWait = VISIBILITY_HIDDEN;
            TestingVisibility = VISIBILITY_COLLPASED;
            // The event may arrive on another thread, so the captured culture is applied before
            // resource strings are read.
            System.Threading.Thread.CurrentThread.CurrentCulture = _ci;
            System.Threading.Thread.CurrentThread.CurrentUICulture = _ci;

            TestingText = Resources.Properties.WPResources.ClockTest + " " + Resources.Properties.WPResources.Failed;
        }

        /// <summary>
        /// Called when the clock test completes
        /// </summary>
        private void ClockTestCompletedEventHandler(object sender, ClockTestResultsArgs args)
        {
            _model.CancelClockTest();

            System.Threading.Thread.CurrentThread.CurrentCulture = _ci;
            System.Threading.Thread.CurrentThread.CurrentUICulture = _ci;

            ShowWait = VISIBILITY_HIDDEN;

            // An unsuccessful result leaves the testing panel showing the out-of-calibration text
            // and shows no result panel.
            if (args.TestSuccess)
            {
                DisplayTestResult(args.TimeErrorValue);
            }
            else
            {
                TestingText = Resources.Properties.WPResources.ClockOutOf + Resources.Properties.WPResources.Calibration;
            }
        }

        private void DisplayTestResult(string timeError)
        {
            TestingVisibility = VISIBILITY_COLLPASED;
            TestFinishedVisibility = VISIBILITY_VISIBLE;
            var _tachotype = _model.GetCurrentTachoType();
            // After the double negation, the extra panel shows for any digital tachograph and for
            // the SE5000, SE5000Exa and SE5000_DENMARK_ONLY models; for all others it stays
            // collapsed.
            if (!(!_tachotype.IsDigital && _tachotype.TachoId != EnumSupportedTachographModel.FENMEREX_SE5000Exa && _tachotype.TachoId != EnumSupportedTachographModel.FENMEREX_SE5000_DENMARK_ONLY) || _tachotype.TachoId == EnumSupportedTachographModel.FENMEREX_SE5000) 
                    IsFinishedAndDigital = VISIBILITY_VISIBLE;
            // Example: a timeError of "0.5" is placed into the ClockAccuracyEqualsSPerDay
            // template, and the same text is also written to the trace.
            TestingText = string.Format(Resources.Properties.WPResources.ClockAccuracyEqualsSPerDay, timeError);

            Trace.WriteLine(string.Format(Resources.Properties.WPResources.ClockAccuracyEqualsSPerDay, timeError));
        }

        /// <summary>
        /// Sets the specific image tacho image
        /// </summary>
        /// <param name="tachoName">tacho type currently connected</param>
        private ImageSource ConfigureTachoImage(EnumSupportedTachographModel tachoName)
        {
                // Several models share each SVG resource; any model not listed returns null, so no
                // image is shown.
                switch (tachoName)
                {
                    case EnumSupportedTachographModel.FENMEREX_MTCO1324:
                    case EnumSupportedTachographModel.FENMEREX_MTCO1324_DENMARK_ONLY:
                    case EnumSupportedTachographModel.FENMEREX_SE4000:
                    case EnumSupportedTachographModel.FENMEREX_SE4000_DENMARK_ONLY:
                        return SharedResources.TryFindSvgImgSrcResource("svg_tacho4");
                    case EnumSupportedTachographModel.SIEMENS_QUARIREX_DTCO_CUSTOM_R374_US36_NAM1:
                        return SharedResources.TryFindSvgImgSrcResource("svg_tacho5");
                    case EnumSupportedTachographModel.FENMEREX_SE5000:
                    case EnumSupportedTachographModel.FENMEREX_SE5000_DENMARK_ONLY:
                    case EnumSupportedTachographModel.FENMEREX_SE5000Exa:
                        return SharedResources.TryFindSvgImgSrcResource("svg_tacho2");
                    case EnumSupportedTachographModel.FENMEREX_MTCO1318_EPROM_MZ_E_V1_X_CE_NAM1_9:
                    case EnumSupportedTachographModel.FENMEREX_MTCO1318_EPROM_MZ_E_V1_X_CE_NAM1_10:
                    case EnumSupportedTachographModel.FENMEREX_MTCO1318_EPROM_MK45ER1_X_CN_NAM1_8_EPT:
                    case EnumSupportedTachographModel.FENMEREX_MTCO1318_EPROM_MK45ER1_X_CN_NAM1_9_EPT:
                    case EnumSupportedTachographModel.FENMEREX_MTCO1318_EPROM_MK45ER1_X_CN_NAM1_10_EPT:
                    case EnumSupportedTachographModel.FENMEREX_MTCO1318_EPROM_MK45ER1_X_CN_NAM1_11_EPT:
                    case EnumSupportedTachographModel.FENMEREX_MTCO1318_EPROM_MZ_E_V1_X_CE_NAM1_9_EPT:
                    case EnumSupportedTachographModel.FENMEREX_MTCO1318_EPROM_MZ_E_V1_X_CE_NAM1_10_EPT:
                    case EnumSupportedTachographModel.FENMEREX_MTCO1318_EPROM_MZ_E_V1_X_CE_NAM1_11_EPT:
                        return SharedResources.TryFindSvgImgSrcResource("svg_tacho1");
                    case EnumSupportedTachographModel.FENMEREX_MTCO1324_H_SERIESS11_EPROM_MZ_E:
                        return SharedResources.TryFindSvgImgSrcResource("svg_m1n1");
                    case EnumSupportedTachographModel.FENMEREX_SE5000_H_CW:
                        return SharedResources.TryFindSvgImgSrcResource("svg_tacho3");
                    default:
                        return null;
                }
        }
        #endregion
    }
}
