using System;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.ViewModels.Pages.Generic
{
  /// <summary>
  /// A 'page' to the wizard based UI that embeds another page as a dialog within the wizard
  /// </summary>
  public sealed class PageEmbeddedDialogViewModel
    : PageViewModel,
      IPageEmbeddedDialogViewModel,
      IHandle<RefreshRequestedMessage>
  {
    private readonly IPageViewModel pageVm;

    public PageEmbeddedDialogViewModel(IPageViewModel pageVm)
    {
      this.pageVm = pageVm;

      // conventions does not analyse markup bindings
      Description = pageVm.Description;
      CanCancel = pageVm.CanCancel;
      CanPrevious = pageVm.CanPrevious;
      this.CanNext = pageVm.CanNext;
      CanFinish = pageVm.CanFinish;

      // Subscribed while the page is shown (again on each activation), so refresh requests from
      // the embedded page reach the wizard.
      EA.Subscribe(this);
    }

    /// <summary>
    /// The dialog to embed within the WPF wizard
    /// </summary>
    public IPageViewModel Dialog
    {
      get
      {
        return this.pageVm;
      }
    }

    public override bool CanNext
    {
      get
      {
        return this.pageVm.CanNext;
      }
    }

    protected override Task OnActivateAsync(CancellationToken cancellationToken)
    {
      // The shell deactivates a page it leaves, so a page shown again subscribes again.
      EA.Subscribe(this);

      return base.OnActivateAsync(cancellationToken);
    }

    protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
    {
      // Refresh requests are not forwarded while the page is not shown.
      EA.Unsubscribe(this);

      return base.OnDeactivateAsync(close, cancellationToken);
    }

    protected override void OnViewLoaded(object view)
    {
    }

    public override void Populate()
    {
        this.pageVm.Populate();
    }

    public override void UpdateModel()
    {
        this.pageVm.UpdateModel();
    }

    public override bool Validate()
    {
      return this.pageVm.Validate();
    }

    public Task HandleAsync(RefreshRequestedMessage message, CancellationToken cancellationToken)
    {
      // Passes the refresh on so the wizard re-reads the button states, including CanNext from the
      // embedded page.
      this.ParentRefresh();
      return Task.CompletedTask;
    }
  }
}
