/*
 * Wraps a dialog page in a Caliburn.Micro conductor that is shown as a modal window and can also
 * run as a coroutine IResult. The constructor activates the page, calls its Init with null and
 * copies its captions and display name. ExecuteAsync calls Init again with the real context and
 * shows the window through the IoC window manager. OK and Cancel first run the page's matching
 * method, then ReturnResultAsync copies the page's result, raises Completed and closes the window.
 * The completionRaised flag makes Completed fire once per showing, so closing the window any other
 * way reports a cancellation from OnDeactivateAsync instead.
 */
using Caliburn.Micro;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Dialogs;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Dialogs
{
    public sealed class DialogShellViewModel : Conductor<IScreen>, IResult, IDialog
    {
        private readonly IDialogPageViewModel innerContent;
        private bool completionRaised;

        public DialogShellViewModel(IDialogPageViewModel content)
        {
            ActiveItem = content;
            innerContent = content;
            innerContent.Init(null);
            // Captions are read once here, so a page that changes its caption properties later
            // does not change the shell's buttons.
            ButtonOKCaption = innerContent.ButtonOKCaption;
            ButtonCancelCaption = innerContent.ButtonCancelCaption;

            DisplayName = innerContent.DisplayName;
        }

        //IDialog
        public bool CanOK => innerContent.CanOK;
        /// <summary>
        /// Unlike the captions, the enabled states are read from the page on every query.
        /// </summary>
        public bool CanCancel => innerContent.CanCancel;
        public object Result { get; set; }
        public bool Cancelled { get; set; }
        public string ButtonOKCaption { get; set; }
        public string ButtonCancelCaption { get; set; }
        /// <summary>
        /// Only an exactly empty caption hides Cancel; a null caption is not equal to string.Empty,
        /// so the button stays visible.
        /// </summary>
        public bool ButtonCancelVisible => ButtonCancelCaption != string.Empty;

        public async Task OKAsync()
        {
            innerContent.OK();

            await ReturnResultAsync();
        }

        public async Task CancelAsync()
        {
            innerContent.Cancel();

            await ReturnResultAsync(true);
        }

        public async Task ExecuteAsync(ActionExecutionContext context)
        {
            innerContent.Init(context);
            // Cleared on each showing so that this showing can raise Completed again.
            completionRaised = false;

            var wm = IoC.Get<IWindowManager>();
            await wm.ShowDialogAsync(this);
        }

        /// <summary>
        /// The coroutine entry starts the dialog without awaiting it and passes no context;
        /// Completed is raised later from OK or Cancel, or as cancelled when the window is closed
        /// another way.
        /// </summary>
        public void Execute(CoroutineExecutionContext context) => _ = ExecuteAsync(null);

        private async Task ReturnResultAsync(bool cancelRequested = false)
        {
            // The page's Result is taken even when the dialog ends cancelled.
            Result = innerContent.Result;
            // The dialog counts as cancelled if Cancel was pressed or the page set its own flag;
            // OK pressed with page.Cancelled true gives Cancelled true and closes with false.
            Cancelled = cancelRequested || innerContent.Cancelled;

            // Set before the event and the close, because TryCloseAsync deactivates the shell and
            // OnDeactivateAsync would otherwise raise a second, cancelled Completed.
            completionRaised = true;
            // A local copy is taken so that a handler removed between the null check and the call
            // cannot leave a null delegate.
            var listeners = Completed;
            listeners?.Invoke(this, new ResultCompletionEventArgs
            {
                WasCancelled = Cancelled
            });

            // The dialog result passed to the window is true for OK and false for a cancel.
            await TryCloseAsync(!Cancelled);
        }

        protected override async Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            await base.OnDeactivateAsync(close, cancellationToken);

            // Reached when the window closes without OK or Cancel, for example from its own close
            // button.
            if (close && !completionRaised)
            {
                completionRaised = true;
                Cancelled = true;
                Completed?.Invoke(this, new ResultCompletionEventArgs
                {
                    WasCancelled = true
                });
            }
        }

        public void Populate()
        {
        }

        public void UpdateModel()
        {
        }

        public bool Validate() => true;

        public event EventHandler<ResultCompletionEventArgs> Completed;
    }
}
