/*
 * Presents the model's menu of wizard options on a single page and passes the user's choice back
 * to the model. Populate fetches the options, sizes the page to hold them all and disables both
 * navigation buttons. OptionSelected then enables Next and calls the model's NextWizard. Loading
 * the view is guarded by the EULA check in OnViewLoaded. A positioning object set to landscape
 * supplies the main and button margins.
 */
using System.Windows;
using Caliburn.Micro;
using Fenmerex.WP.Applications.SensorTest.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.SensorTest.BL.Interfaces.Models;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Interface;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Themes;


namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.ViewModels.Pages.MKIII
{
    public class SensorAndCableTestViewModel : PageViewModel, ISensorAndCableTestViewModel
    {
        #region Fields

        private readonly ISensorAndCableTestModel _model;
        private PaginatedObservableCollection<IWizardMenuButton> _options;
        private readonly OptimoCableAndSensorOrientationPositioning _orientationPositioning;
        #endregion

        #region Constructor
        public SensorAndCableTestViewModel(ISensorAndCableTestModel model, IPageViewContext pageViewContext)
        {
            _orientationPositioning = new OptimoCableAndSensorOrientationPositioning(OptimoOrientation.Landscape);
            _model = model;
            
            Description = WPResources.SensorAndCableTest;
        }

        #endregion

        #region Methods
        public override void Populate()
        {
            // The options are assigned to the field, not through Options, so this step raises no
            // Options change notification of its own.
            _options = _model.GetMenuOptions();
            // The page size equals the full item count, so with 6 options the single page 0 shows
            // all 6.
            _options.PageSize = _options.CountOriginal;

            _options.CurrentPage = 0;
            CanNext = false;
            // Both buttons stay off until OptionSelected runs and enables Next.
            CanPrevious = false;
            ParentRefresh();
        }
        #endregion

        #region Properties
        public OptimoCableAndSensorOrientationPositioning Positioning
        {
            get
            {
                return _orientationPositioning;
            }
        }
        public PaginatedObservableCollection<IWizardMenuButton> Options
        {
            get
            {
                return _options;
            }
            set
            {
                _options = value;
                NotifyOfPropertyChange(() => Options);
            }
        }
        #endregion

        #region Methods

        public void OptionSelected(IWizardMenuButton selectedOption)
        {
            // Next is enabled before NextWizard is called, so it is already set when the model
            // reacts to the choice.
            CanNext = true;
            _model.NextWizard(selectedOption);
        }
        #endregion

        /// <summary>
        /// Stops the view from loading with an SyleliaException when the EULA check fails, before the
        /// base handling runs.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            // US771 - If EULA isn't accepted do not continue with startup of application
            if (!EULAValidation.AllowApplicationStart())
            {
                throw new SyleliaException("EULA validation failed", EnumErrorCode.SRE_EULA_VALIDATION_ERROR, new SyleliaAppExtendedExceptionInfo());
            }

            base.OnViewLoaded(view);
        }

        /// <summary>
        /// These are the margins for the option layout: landscape leaves 50 below the main area and
        /// 30 on each side of a button, while portrait uses 0 and 10.
        /// </summary>
        public class OptimoCableAndSensorOrientationPositioning : OrientationPositioning
        {
            public OptimoCableAndSensorOrientationPositioning(OptimoOrientation orientation)
                : base(orientation)
            {
            }

            public Thickness MainMargin
            {
                get { return Orientation == OptimoOrientation.Landscape ? new Thickness(0, 0, 0, 50) : new Thickness(0, 0, 0, 0); }
            }

            public Thickness ButtonMargin
            {
                 get { return Orientation == OptimoOrientation.Landscape ? new Thickness(30,0,30,0) : new Thickness(10,0,10,0); }
            }
        }
    }
}
