using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Windows;
using System.Windows.Shell;
using Caliburn.Micro;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.ThreadingTpl;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.BL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.ViewModels.Pages.Generic
{
  /// <summary>
  /// A 'page' to wizard based UI that when initialised starts a
  /// 'work' task in background and once the work is [expected]
  /// completed automatically 'clicks' the next button with the
  /// wizard framework.  In the window of opportunity from the
  /// 'work' task being initiated and that [expected] completion
  /// a progress bar is shown that is presentation technology
  /// specific (WPF, Pocket PC, ASP.NET, WP7, etc.)
  /// </summary>
  /// <remarks>
  /// usually auto advance of the wizard is only performed from
  /// one page while it and other pages contain UI that facilitate
  /// direct active typical wizard user interaction.
  /// </remarks>
  public class PageAutoAdvanceViewModel
      : PageViewModel
  {
    // BL
    readonly IPerformAction model;

    // PL
    private bool startMarquee;
    private Visibility showMarquee = Visibility.Visible;

    // UI
    protected DependencyObject attachedView;

    // IoC
    public PageAutoAdvanceViewModel(IPerformAction model, IPageViewContext pageViewContext)
    {
      this.model = model;

      this.Description = pageViewContext.Description;
      // Previous and Next stay disabled while the background work runs; AfterAction re-enables
      // Next once it finishes.
      this.CanPrevious = false;
      this.CanNext = false;
    }

    protected override void OnViewLoaded(object view)
    {
      // A non-WPF view is ignored here, so attachedView can stay null and subclasses must allow
      // for that.
      if (view is DependencyObject)
      {
        attachedView = (DependencyObject)view;
      }

      // The marquee is started on the UI thread before the task is handed off, so the progress bar
      // shows before any work begins.
      this.BeforeAction();

      // Running the specfic work/long running task using TPL here
      // in the PL helps hide this PL specific detail from BL and
      // DAL in an IoC manner by ensuring that the task is 'handed off'
      // while the view and viewModel remain on their UI thread.
      ThreadTaskFactory.Instance.StartNew(
          () =>
          {
            // AfterAction runs only after DoAction returns on the same task; an exception in
            // DoAction skips it, writes a trace line and stops the marquee, so Next stays disabled
            // while Previous and Cancel become available.
            this.DoAction();
            this.AfterAction();
          },
          () =>
          {
            Trace.WriteLine(GetType() + "::OnViewLoaded() : An exception during the IPerformAction model.DoAction() task or its model.AfterAction() completion cleanup. ");
            this.StartMarquee = false;
            this.CanPrevious = true;
            this.CanCancel = true;
            ParentRefresh();
          });
    }

    public virtual void BeforeAction()
    {
      StartMarquee = true;
    }

    public virtual void DoAction()
    {
      this.model.DoAction();
    }

    public virtual void AfterAction()
    {
      // These run on the background task, not the UI thread.
      this.CanNext = true;
      this.CanCancel = true;
      ParentRefresh();

      // Publishing after enabling Next and refreshing lets the wizard's auto advance find Next
      // already allowed.
      EA.Publish(new AutoAdvanceWizardMessage());
    }

    protected override async Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
    {
      await base.OnDeactivateAsync(close, cancellationToken);

      // Stopping the marquee on deactivation also resets the taskbar progress to None.
      StartMarquee = false;
    }

    public bool StartMarquee
    {
      get
      {
        return this.startMarquee;
      }

      set
      {
        this.startMarquee = value;

        if (this.startMarquee)
          this.ShowMarquee = Visibility.Visible;

        // Reset the TaskBar
        if (!this.startMarquee)
          EA.Publish(new TaskBarMessage(
            1,
            1,
            TaskbarItemProgressState.None));

        NotifyOfPropertyChange(() => this.StartMarquee);

        if (this.startMarquee)
          EA.Publish(new TaskBarMessage(
            1,
            1,
            TaskbarItemProgressState.Indeterminate));
      }
    }

    public Visibility ShowMarquee
    {
      get
      {
        return this.showMarquee;
      }
      set
      {
        this.showMarquee = value;

        // show marquee only makes sense if marquee is showing
        if (this.showMarquee != Visibility.Visible)
          this.StartMarquee = false;

        NotifyOfPropertyChange(() => this.ShowMarquee);
      }
    }
  }
}
