/*
 * Controller page that exposes the fixed-distance method type held by
 * IFixedDistanceControllerModel. On each activation it sends a WizardContentBusyIndicatorMessage
 * with false before the base activation runs.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class FixedDistanceControllerViewModel : PageViewModel, IFixedDistanceControllerViewModel
    {
        IFixedDistanceControllerModel myModel;

        public FixedDistanceControllerViewModel(IFixedDistanceControllerModel model)
        {
            myModel = model;
        }


        /// <summary>
        /// Returns the model's GetFixedDistanceMethodType result unchanged. Nothing is cached, so
        /// each call asks the model again.
        /// </summary>
        public EnumFixedDistanceMethodType GetFixedDistance1MethodType()
        {
            var result = myModel.GetFixedDistanceMethodType();

            return result;
        }


        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            EA.Publish(new WizardContentBusyIndicatorMessage(false));

            return base.OnActivateAsync(cancellationToken);
        }
    }
}
