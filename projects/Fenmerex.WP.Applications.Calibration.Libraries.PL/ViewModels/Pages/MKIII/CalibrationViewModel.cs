/*
 * Presents the calibration menu page. Populate loads the button options from the calibration
 * model, places them all on one page and disables both wizard navigation buttons. A selected
 * option is routed back to the model, where wizard menu buttons and other custom buttons take
 * different model calls. Positioning is fixed to landscape when the view model is built.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.Calibration.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Calibration.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Interface;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;


namespace Fenmerex.WP.Applications.Calibration.Libraries.PL.ViewModels.Pages.MKIII
{
    
    
    public class CalibrationViewModel : PageViewModel, ICalibrationViewModel
    {
         private readonly ICalibrationModel _model;

         private PaginatedObservableCollection<ICustomButton> _options;
         private readonly OrientationPositioning _orientationPositioning;

        public CalibrationViewModel(ICalibrationModel model, IPageViewContext pageViewContext)
        {
            _orientationPositioning = new OrientationPositioning(OptimoOrientation.Landscape);
            _model = model;
            Description = WPResources.Calibration;
        }


        public override void Populate()
        {
            _options = _model.GetMenuOptions();
            // The page size is set to the collection's CountOriginal and page 0 is selected, so
            // the options form a single page; for example, 7 options give one page of 7.
            _options.PageSize = _options.CountOriginal;
            _options.CurrentPage = 0;
            CanNext = false;
            CanPrevious = false;
            ParentRefresh();
        }

        #region Properties
        public OrientationPositioning Positioning
        {
            get { return _orientationPositioning; }
        }

        public PaginatedObservableCollection<ICustomButton> Options
        {
            get { return _options; }
            set
            {
                _options = value;
                NotifyOfPropertyChange(() => Options);
            }
        }

        /// <summary>
        /// Next is enabled on every call, even when selectedOption is null. A button implementing
        /// IWizardMenuButton goes to WizardButtonAction, any other non-null button goes to
        /// CustomButtonAction, and null reaches neither.
        /// </summary>
        public void OptionSelected(ICustomButton selectedOption)
        {
            CanNext = true;
            if (selectedOption as IWizardMenuButton != null)
                    _model.WizardButtonAction(selectedOption as IWizardMenuButton);
            else
            {
                if (selectedOption != null) _model.CustomButtonAction(selectedOption);
            }
        }
        #endregion
    }
}
