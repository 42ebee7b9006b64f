/*
 * Offers a choice between automatic and manual speed verification on the French rolling-road
 * model. Auto disposes the model and publishes a speed-verification wizard message with a null
 * argument. Manual marks the model as coming from speed verification, confirms the L factor
 * manually, enables Next and asks the wizard to advance itself. Deactivation unsubscribes from the
 * event aggregator and disposes the model.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class SpeedVerificationFrEntryViewModel : PageViewModel
    {

        private IRollingRoadFrenchModel myModel;

        public SpeedVerificationFrEntryViewModel(IRollingRoadFrenchModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            myModel = model;

            //Set up the title
            Description = WPResources.SpeedVerificationSelection;
            // Next stays off until the manual path is chosen.
            CanNext = false;
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // Unsubscribes before disposing, so no further aggregator messages reach this page
            // once its model is gone.
            EA.Unsubscribe(this);
            myModel.Dispose();
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        public void AutoButton()
        {
            myModel.Dispose();
            EA.Publish(new SpeedVerificationWizardMessage(null));
        }

        public void ManualButton()
        {
            // Set before ManualLFactorConfirmed runs, so that call sees FromSpeedVerification
            // already true.
            myModel.FromSpeedVerification = true;
            myModel.ManualLFactorConfirmed();
            // Next is enabled before the auto-advance request is published.
            CanNext = true;
            EA.Publish(new AutoAdvanceWizardMessage());
        }
    }
}
