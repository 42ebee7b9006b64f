/*
 * Drives the Optimo sensor and cable test menu page. Populate pulls the menu buttons from the
 * injected model, fits them onto one page and disables both navigation directions. Picking a
 * button enables Next and hands the choice to the model's NextWizard. Before the view loads, the
 * EULA check must pass, and for standard users so must the registration check; otherwise a
 * SyleliaException stops loading. Layout margins come from a nested positioning object fixed to
 * landscape.
 */
using System.Windows;
using Caliburn.Micro;
using Fenmerex.WP.Applications.SensorTest.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SensorTest.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.SensorTest.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Controls.MKIIIButtonLibNet6.Enums;
using Fenmerex.WP.Common.Controls.MKIIIButtonLibNet6.Interfaces;
using Fenmerex.WP.Common.Controls.MKIIIButtonLibNet6.Models;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.ViewModels.Pages
{
    // Sensor and cable test view model (for Optimo)
    public class SensorAndCableTestViewModel : PageViewModel, ISensorAndCableTestViewModel
    {
        private readonly ISensorAndCableTestModel model;
        private PaginatedObservableCollection<IWizardMenuButton> options;
        private readonly OptimoCableAndSensorOrientationPositioning orientationPositioning;

        public SensorAndCableTestViewModel(ISensorAndCableTestModel model, IPageViewContext pageViewContext)
        {
            // Orientation is fixed at landscape here and never changed in this class, so bindings
            // get MainMargin (0,0,0,50) and ButtonMargin (30,0,30,0).
            orientationPositioning = new OptimoCableAndSensorOrientationPositioning(OptimoOrientation.Landscape);
            this.model = model;
            Description = WPResources.WPSensorInformation;

        }

        public override void Populate()
        {
            // Populate writes the field directly rather than going through the Options setter, so
            // no Options change notice is raised at this step.
            options = model.GetMenuOptions();
            options.PageSize = options.CountOriginal;  // Optimo only
            options.CurrentPage = 0;  // Optimo only
            // Both directions start disabled; Next becomes available only after OptionSelected
            // runs.
            CanNext = false;
            CanPrevious = false;
            ParentRefresh();
        }


        public OptimoCableAndSensorOrientationPositioning Positioning => orientationPositioning;


        public PaginatedObservableCollection<IWizardMenuButton> Options
        {
            get { return options; }
            set
            {
                options = value;
                NotifyOfPropertyChange(() => Options);
            }
        }

        public void OptionSelected(IWizardMenuButton selectedOption)
        {
            // CanNext is set before the model call, so it stays true even if NextWizard throws.
            CanNext = true;
            model.NextWizard(selectedOption);
        }

        protected override void OnViewLoaded(object view)
        {
            // Both checks run before base.OnViewLoaded, so a failure throws and the base load step
            // never runs; the registration check applies only when IsStandardUser is true.
            if (!EULAValidation.AllowApplicationStart())
            {
                throw new SyleliaException("EULA validation failed", EnumErrorCode.EULAValidationFailure, new SyleliaAppExtendedExceptionInfo());
            }

            if (RegistrationValidation.IsStandardUser() && !RegistrationValidation.IsRegistered())
            {
                throw new SyleliaException("Device Registration not completed", EnumErrorCode.RegistrationValidationFailure, new SyleliaAppExtendedExceptionInfo());
            }

            base.OnViewLoaded(view);
        }

        #region Inner Classes for Positioning Information
        public class OptimoCableAndSensorOrientationPositioning : OrientationPositioning
        {
            public OptimoCableAndSensorOrientationPositioning(OptimoOrientation orientation) : base(orientation)
            {
            }

            /// <summary>
            /// Thickness takes left, top, right and bottom, so landscape keeps a 50 unit bottom gap
            /// and any other orientation has none.
            /// </summary>
            public Thickness MainMargin => Orientation == OptimoOrientation.Landscape ? new Thickness(0, 0, 0, 50) : new Thickness(0, 0, 0, 0);

            public Thickness ButtonMargin => Orientation == OptimoOrientation.Landscape ? new Thickness(30, 0, 30, 0) : new Thickness(10, 0, 10, 0);
        }
        #endregion
    }
}
