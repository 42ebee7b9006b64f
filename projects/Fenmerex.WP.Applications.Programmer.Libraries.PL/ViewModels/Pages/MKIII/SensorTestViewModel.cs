/*
 * Wraps an ISensorTestModel as a wizard page view model, copying the model's Title once in the
 * constructor into an auto-property that raises no change notification.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class SensorTestViewModel : PageViewModel
    {

        ISensorTestModel Model;


        public SensorTestViewModel(ISensorTestModel model)
            : base()
        {
            Model = model;
            Title = Model.Title;
        }

        public string Title
        {
            get;
            set;
        }
    }
}
