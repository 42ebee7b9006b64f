using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// Written from its callers (no part holds it): the first page of the SRE9600 rolling road (part 097), before the
    /// calculation. It asks whether the vehicle has one driven axle or two and sets the model's VehicleHasDualAxle,
    /// which the calculation takes ("set in the axle selection", IFenmerexRollingRoadModel).
    /// </summary>
    public class FenmerexRollingRoadDualAxleViewModel : PageViewModel, IFenmerexRollingRoadDualAxleVehicleViewModel
    {
        private readonly IFenmerexRollingRoadModel _model;

        public FenmerexRollingRoadDualAxleViewModel(IFenmerexRollingRoadModel model)
        {
            _model = model;
            Description = WPResources.DualAxleVehicle;
            CanNext = false;
        }

        public void SingleAxleButton() => SelectAxles(false);

        public void DualAxleButton() => SelectAxles(true);

        private void SelectAxles(bool dualAxle)
        {
            _model.VehicleHasDualAxle = dualAxle;
            CanNext = true;
            EA.Publish(new AutoAdvanceWizardMessage());
        }
    }
}
