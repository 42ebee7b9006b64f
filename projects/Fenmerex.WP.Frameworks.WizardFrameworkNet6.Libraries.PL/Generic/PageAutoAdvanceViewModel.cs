/*
 * Runs one model action in the background once the page's view has loaded, and shows an
 * indeterminate marquee and taskbar progress while the action runs. BeforeAction runs first on the
 * calling thread and starts the marquee. DoAction then calls the model, and AfterAction enables
 * Next and Cancel, refreshes the parent and publishes an auto-advance message. If the task fails,
 * the second delegate logs a trace, stops the marquee and re-enables Previous and Cancel.
 * StartMarquee and ShowMarquee set each other, and deactivating the page stops the marquee.
 */
using System.Diagnostics;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Shell;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.ThreadingTpl;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.ViewModels.Pages.Generic
{
    public class PageAutoAdvanceViewModel : PageViewModel
    {
        private readonly IPerformAction model;
        private Visibility showMarquee = Visibility.Visible;
        private bool startMarquee;
        /// <summary>
        /// Set only when the loaded view is a DependencyObject; otherwise it keeps its earlier
        /// value, which starts as null.
        /// </summary>
        protected DependencyObject attachedView;

        public PageAutoAdvanceViewModel(IPerformAction model, IPageViewContext pageViewContext)
        {
            this.model = model;
            Description = pageViewContext.Description;
            // Previous and Next stay disabled for the whole run; only AfterAction or the failure
            // delegate enables buttons again.
            CanPrevious = false;
            CanNext = false;
        }

        protected override void OnViewLoaded(object view)
        {
            if (view is DependencyObject dObjView) attachedView = dObjView;

            // Runs synchronously before the task starts, so the marquee is already on when the
            // work begins.
            BeforeAction();

            ThreadTaskFactory.Instance.StartNew(() =>
                {
                    // DoAction and AfterAction run on the background task, in that order; an
                    // exception in DoAction skips AfterAction, so Next is never enabled, but the
                    // marquee stops and Previous and Cancel become available.
                    DoAction();
                    AfterAction();
                }, () =>
                {
                    Trace.WriteLine(GetType() +
                                    "::OnViewLoaded() : An exception during the IPerformAction model.DoAction() task or its model.AfterAction() completion cleanup. ");
                    // Clearing StartMarquee also publishes the taskbar message that resets the
                    // progress state.
                    StartMarquee = false;
                    CanPrevious = true;
                    CanCancel = true;
                    ParentRefresh();
                });
        }

        /// <summary>
        /// Take any steps necessary before invoking model action
        /// </summary>
        public virtual void BeforeAction()
        {
            StartMarquee = true;
        }

        /// <summary>
        /// Do the deed
        /// </summary>
        public virtual void DoAction()
        {
            model.DoAction();
        }
        /// <summary>
        /// Take any steps necessary after invoking the model action
        /// </summary>
        public virtual void AfterAction()
        {
            CanNext = true;
            CanCancel = true;
            ParentRefresh();
            // Published only after CanNext is true and the parent has been refreshed.
            EA.Publish(new AutoAdvanceWizardMessage());
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            base.OnDeactivateAsync(close, cancellationToken);

            // Stops the marquee and resets the taskbar progress state when the page is left, even
            // if the action is still running.
            StartMarquee = false;

            return Task.CompletedTask;
        }

        #region Public properties
        public bool StartMarquee
        {
            get => startMarquee;
            // Order matters: when starting, ShowMarquee becomes Visible first, and the
            // Indeterminate taskbar message goes out after the notification; when stopping, the
            // None message goes out before it.
            set
            {
                startMarquee = value;
                // Setting ShowMarquee to Visible does not touch StartMarquee, so this call cannot
                // loop back.
                if (startMarquee)
                    ShowMarquee = Visibility.Visible;
                if (!startMarquee)
                    EA.Publish(new TaskBarMessage(1, 1, TaskbarItemProgressState.None));
                NotifyOfPropertyChange(() => StartMarquee);
                if (startMarquee)
                    EA.Publish(new TaskBarMessage(1, 1, TaskbarItemProgressState.Indeterminate));
            }
        }

        public Visibility ShowMarquee
        {
            get => showMarquee;
            set
            {
                showMarquee = value;
                // We must smash StartMarquee to a value of false should we hide the Marquee
                if (showMarquee != Visibility.Visible)
                    StartMarquee = false;
                NotifyOfPropertyChange(() => ShowMarquee);
            }
        }

        #endregion
    }
}
