/*
 * A wizard page that always allows moving forward: CanNext and CanWizardMoveForward both return
 * true unconditionally, and its description comes from the FIXEDDIST1 resource. On activation it
 * publishes a busy-indicator message with its flag set to false before the base activation runs.
 */
using Caliburn.Micro;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using System.Threading;
using System.Threading.Tasks;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public sealed class FixedDistance1CheckConnViewModel : PageViewModel
    {
        public override string Description
        {
            get
            {
                return WPResources.FIXEDDIST1;
            }
        }

        public override bool CanNext
        {
            get
            {
                return true;
            }
        }
        public FixedDistance1CheckConnViewModel()
        {
        }

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // The message is sent before the base activation, so it goes out on every activation,
            // ahead of anything the base class does.
            EA.Publish<WizardContentBusyIndicatorMessage>(new WizardContentBusyIndicatorMessage(false, null, false));

            return base.OnActivateAsync(cancellationToken);
        }

        public override bool CanWizardMoveForward()
        {
            return true;
        }
    }
}
