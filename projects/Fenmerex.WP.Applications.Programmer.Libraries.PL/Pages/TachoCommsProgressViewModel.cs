using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// Written from its callers (no part holds it): the PIN wizard (part 097) shows it while PinFunctionViewModel
    /// sends the PIN to the tachograph; the host registers it with the PIN model and a page context. It shows the
    /// busy indicator; an accepted PIN (TachoPinAcceptedMessage) moves on to the accepted page, a refused one makes
    /// PinFunctionViewModel force the wizard back from this page.
    /// </summary>
    public sealed class TachoCommsProgressViewModel : PageViewModel, IHandle<TachoPinAcceptedMessage>
    {
        public TachoCommsProgressViewModel(IPinFunctionModel model, IPageViewContext pageViewContext)
        {
            Description = pageViewContext.Description;
            HomeButtonAction = EnumHomeButtonAction.AlwaysHidden;
            CanNext = false;
            CanPrevious = false;
        }

        public string ProgressMessage => WPResources.ToolIsCurrentlyCommunicatingWithTheTachograph;

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            EA.Subscribe(this);
            EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.PleaseWait));
            return base.OnActivateAsync(cancellationToken);
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            EA.Unsubscribe(this);
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        public Task HandleAsync(TachoPinAcceptedMessage message, CancellationToken cancellationToken)
        {
            EA.Publish(new WizardContentBusyIndicatorMessage(false));
            CanNext = true;
            EA.Publish(new AutoAdvanceWizardMessage());
            return Task.CompletedTask;
        }
    }
}
