/*
 * Moves the L factor measured by a French rolling-road model over to a speed verification model
 * and starts verification with it, after releasing the French model's comms.
 */
using System;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class SpeedVerificationFrViewModel : SpeedVerificationViewModel
    {
        public SpeedVerificationFrViewModel(IRollingRoadFrenchModel model, ISpeedVerificationModel speedVerificationModel)
        {
            // The base parameterless constructor does not subscribe, so this class subscribes
            // itself; both its own and the base deactivation unsubscribe.
            EA.Subscribe(this);

            // Read before the French model is stopped and disposed on the next lines.
            var lFactor = model.LFactor;

            model.StopCommsResources();
            model.Dispose();

            // A nonzero L factor makes Init start wheel pulse capture instead of roller pulse
            // capture.
            speedVerificationModel.LFactor = lFactor;
            
            Init(speedVerificationModel);
        }

        #region Overrides of Screen

        protected override System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            EA.Unsubscribe(this);
            return base.OnDeactivateAsync(close, cancellationToken);
        }
        #endregion
    }
}
