/*
 * Clock test page with fixed behaviour: its title is the clock-test resource, Next and forward
 * moves are always allowed, and cancelling publishes SubWizardDoneMessage to close the sub-wizard.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class ClockTestCheckConnViewModel : PageViewModel,IClockTestCheckConnViewModel
    {
        public override string Description
        {
            get { return WPResources.ClockTest; }
        }

        public override bool CanNext
        {
            get { return true; }
        }

        public ClockTestCheckConnViewModel(IClockTestActionModel model)
        {
        }
        public override bool CanWizardMoveForward()
        {
            return true;
        }

        public override bool Cancel()
        {
            EA.Publish(new SubWizardDoneMessage());
            // False is returned only after the done message has been published.
            return false;
        }
    }
}
