using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.ViewModels.Pages.Generic
{
    /// <summary>
    /// Page that hosts another page view model and forwards its lifecycle, validation and Next
    /// enablement to it.
    /// </summary>
    public sealed class PageEmbeddedDialogViewModel : PageViewModel, IPageEmbeddedDialogViewModel, INotifyPropertyChanged,
        IHandle<RefreshRequestedMessage>
    {
        private readonly IPageViewModel pageVm;
        
        public PageEmbeddedDialogViewModel(IPageViewModel pageVm)
        {
            this.pageVm = pageVm;
            Description = pageVm.Description;
            // Cancel, Previous and Finish are copied once at construction; later changes on the
            // inner page are not reflected.
            CanCancel = pageVm.CanCancel;
            CanPrevious = pageVm.CanPrevious;
            CanNext = pageVm.CanNext;
            CanFinish = pageVm.CanFinish;

            // This screen needs to be able to listen out for RefreshRequestedMessages
            EA.Subscribe(this);
        }

        public IPageViewModel Dialog => pageVm;

        // This screen's CanNext flow needs to have access to the embedded dialogs page for enablement and to check for
        //   any nested gates
        public override bool CanNext => pageVm.CanNext;

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // The shell deactivates a page it leaves, so a page shown again subscribes again.
            EA.Subscribe(this);
            return base.OnActivateAsync(cancellationToken);
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // Refresh messages stop while the page is not shown; OnActivateAsync subscribes
            // again when the page is shown again.
            EA.Unsubscribe(this);
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        protected override void OnViewLoaded(object view)
        {
            // The embedded dialog takes care of its own auto advance, there are no auto advance actions within this screen
        }

        public override void Populate()
        {
            pageVm.Populate();
        }

        public override void UpdateModel()
        {
            pageVm.UpdateModel();
        }

        public override bool Validate()
        {
            return pageVm.Validate();
        }

        public Task HandleAsync(RefreshRequestedMessage message, CancellationToken cancellationToken)
        {
            // Any RefreshRequestedMessage makes the parent re-query this page, which reads CanNext
            // from the inner page.
            ParentRefresh();

            return Task.CompletedTask;
        }

    }
}
