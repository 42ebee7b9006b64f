/*
 * Wraps a dialog page in a modal window and reports the outcome as a coroutine result. Execute
 * shows the window. OK or Cancel forwards to the page, copies its Result and cancel state, raises
 * Completed and closes the window. Closing the window any other way raises Completed as cancelled.
 * The completionRaised flag keeps Completed to one raise per showing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Dialogs;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Dialogs
{
    // Used to host dialog viewmodel and return result
    public sealed class DialogShellViewModel : Conductor<IScreen>, IResult, IDialog
    {
        private readonly IDialogPageViewModel innerContent;
        /// <summary>
        /// Set once Completed has been raised, and reset by Execute so the same shell can be shown
        /// again.
        /// </summary>
        private bool completionRaised;

        public event EventHandler<ResultCompletionEventArgs> Completed;

        public DialogShellViewModel(IDialogPageViewModel content)
        {
            ActiveItem = content;
            innerContent = content;
            innerContent.Init(null);

            // Captions and title are copied once here, so later changes on the page do not reach
            // the shell, whereas CanOK and CanCancel below read the page on each access.
            ButtonOKCaption = innerContent.ButtonOKCaption;
            ButtonCancelCaption = innerContent.ButtonCancelCaption;
            DisplayName = innerContent.DisplayName;
        }

        public bool CanOK
        {
            get { return innerContent.CanOK; }
        }

        public bool CanCancel
        {
            get { return innerContent.CanCancel; }
        }

        public object Result { get; set; }

        public bool Cancelled { get; set; }

        public string ButtonOKCaption { get; set; }
        public string ButtonCancelCaption { get; set; }

        public bool ButtonCancelVisible
        {
            get { return ButtonCancelCaption != string.Empty; }
        }

        public void OK()
        {
            innerContent.OK();
            ReturnResult(false);
        }

        public void Cancel()
        {
            innerContent.Cancel();
            ReturnResult(true);
        }

        public void Execute(CoroutineExecutionContext context)
        {
            // Runs Init again, after the constructor call; the coroutine context carries no
            // action context, so null is passed as there.
            innerContent.Init(null);
            completionRaised = false;
            Caliburn.Micro.IWindowManager wmgr = IoC.Get<Caliburn.Micro.IWindowManager>();
            wmgr.ShowDialog(this);
        }

        private void ReturnResult(bool cancelRequested)
        {
            Result = innerContent.Result;
            // Either the shell's Cancel or the page's own Cancelled flag marks the result
            // cancelled; for example, OK pressed while the page has set Cancelled gives Cancelled
            // true and closes with false.
            Cancelled = cancelRequested || innerContent.Cancelled;

            // Set before closing so that the deactivation caused by TryCloseAsync sees it and does
            // not raise Completed a second time.
            completionRaised = true;
            var handler = Completed;
            if (handler != null)
            {
                var args = new ResultCompletionEventArgs { WasCancelled = Cancelled };
                handler(this, args);
            }
            // Closes with dialog result true on OK and false on cancel, based on the Cancelled
            // flag.
            TryCloseAsync(!Cancelled);
        }

        protected override async Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            await base.OnDeactivateAsync(close, cancellationToken);

            // Closing the window without OK or Cancel completes the result as cancelled.
            if (close && !completionRaised)
            {
                completionRaised = true;
                Cancelled = true;
                Completed?.Invoke(this, new ResultCompletionEventArgs { WasCancelled = true });
            }
        }

        public void Populate()
        {
            // Do Nothing
        }

        public void UpdateModel()
        {
            // Do Nothing
        }

        public bool Validate()
        {
            return true;
        }
    }
}
