/*
 * Shows the result of a cable test as a wizard results page. The pass or fail text is read from
 * the model each time the view asks for it. Populate leaves only Previous enabled, and Cancel
 * disposes the model before the base cancel logic runs.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.SensorTest.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SensorTest.Libraries.PL.Interfaces;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.ViewModels.Pages.MKIII
{
    public class CableTestResultsViewModel : PageViewModel, ISensorAndCableTestViewModel
    {
        private readonly ICableTestModel _model;

        #region Constructor    
        public CableTestResultsViewModel(ICableTestModel model,IPageViewContext pageViewContext)
        {
            _model = model;
            Description = WPResources.CableTest;
        }

        #endregion

        #region Properties

        //Displays the Status of cable test by including resource stings to properties.
        public string CableTestResult
        {
            get
            {
                // This is evaluated on every read, so the text follows the model's current
                // RunCableTest value: true gives TestPassed and false gives TestFailed.
                return _model.RunCableTest ? WPResources.TestPassed : WPResources.TestFailed;
            }
        }

        public string CableTestText
        {
            get
            {
                // This is the label for the result line, with a trailing " : " separator before
                // the result text.
                return WPResources.CableTest + " : ";
            }
        }
        #endregion

        #region Methods

        public override void Populate()
        {
            CanNext = false;
            CanPrevious = true;
            ParentRefresh();
        }

        public override bool Cancel()
        {
            _model.Dispose();
            return base.Cancel();
        }
        #endregion

    }
}
