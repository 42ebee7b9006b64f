using System;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// Written from its callers (no part holds it): the first page of the Fenmerex rolling road (part 097), which
    /// handles SpeedVerificationWizardMessage with the speed verification sub-wizard and goes on to the calculation.
    /// As the French rolling road's entry page (SpeedVerificationFrEntryViewModel), it offers the speed check or
    /// the calibration; the model stays with the pages that follow.
    /// </summary>
    public class FenmerexRollingRoadSpeedVerificationChoiceViewModel : PageViewModel
    {
        public FenmerexRollingRoadSpeedVerificationChoiceViewModel(IFenmerexRollingRoadModel model)
        {
            if (model == null)
                throw new ArgumentNullException(nameof(model));

            Description = WPResources.SpeedVerificationSelection;
            CanNext = false;
        }

        /// <summary>Opens the speed verification sub-wizard; this page shows again when it is done.</summary>
        public void SpeedVerificationButton()
        {
            EA.Publish(new SpeedVerificationWizardMessage(null));
        }

        /// <summary>Goes on to the rolling-road calculation.</summary>
        public void CalibrationButton()
        {
            CanNext = true;
            EA.Publish(new AutoAdvanceWizardMessage());
        }
    }
}
