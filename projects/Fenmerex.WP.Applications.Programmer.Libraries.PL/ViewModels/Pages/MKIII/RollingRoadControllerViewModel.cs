/*
 * Serves as a pass-through wizard page: when activated it clears the busy indicator, enables Next
 * and asks the model to work out which rolling-road type is present and launch the matching
 * wizard.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using System.Windows.Forms;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class RollingRoadControllerViewModel : PageViewModel, IRollingRoadControllerViewModel
    {
        #region Field
        private IRollingRoadControllerModel myModel;
        #endregion
        #region Constructor

        public RollingRoadControllerViewModel(IRollingRoadControllerModel model)
        {
            myModel = model;
        }
        #endregion
        #region Overrides of Screen

        /// <summary>
        /// Called when activating.
        /// </summary>
        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            EA.Publish(new WizardContentBusyIndicatorMessage(false));
            this.CanNext = true;
            // CanNext is already true when the model launches the wizard, and the base activation
            // runs after that call returns.
            myModel.DetermineRollingRoadTypeAndLaunchWizard();
            return base.OnActivateAsync(cancellationToken);
        }
        #endregion
    }
}
