using System;
using Caliburn.Micro;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Dialogs;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Dialogs
{
    // Used to host dialog viewmodel and return result
    public sealed class DialogShellViewModel : Conductor<IScreen>, IResult, IDialog
    {
        private readonly IDialogPageViewModel innerContent;

        public event EventHandler<ResultCompletionEventArgs> Completed;

        /// <summary>
        /// The content becomes the active item and is initialised with a null context before its
        /// captions and display name are copied.
        /// </summary>
        public DialogShellViewModel(IDialogPageViewModel content)
        {
            ActiveItem = content;
            innerContent = content;
            innerContent.Init(null);

            // Captions are copied once here; later changes on the content do not reach the shell.
            ButtonOKCaption = innerContent.ButtonOKCaption;
            ButtonCancelCaption = innerContent.ButtonCancelCaption;
            DisplayName = innerContent.DisplayName;
        }

        public bool CanOK
        {
            // Reads through to the content, so the shell shows the content's current enabled
            // state.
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
            // The cancel button is hidden only when its caption is the empty string; a null
            // caption still shows it.
            get { return ButtonCancelCaption != string.Empty; }
        }

        public void OK()
        {
            innerContent.OK();
            ReturnResult();
        }

        public void Cancel()
        {
            innerContent.Cancel();
            ReturnResult();
        }

        public void Execute(CoroutineExecutionContext context)
        {
            // Runs Init again, after the constructor call; the coroutine context carries no
            // action context, so null is passed as there.
            innerContent.Init(null);
            Caliburn.Micro.IWindowManager wmgr = IoC.Get<Caliburn.Micro.IWindowManager>();
            // Shows the shell modally; the call returns once the window is closed.
            wmgr.ShowDialog(this);
        }

        private void ReturnResult()
        {
            // Result and Cancelled are copied from the content before Completed fires, so handlers
            // see the final values.
            Result = innerContent.Result;
            Cancelled = innerContent.Cancelled;

            var tmp = Completed;
            if (tmp != null)
            {
                var args = new ResultCompletionEventArgs { WasCancelled = Cancelled };
                tmp(this, args);
            }
            // Closes with dialog result true on OK and false on cancel, based on the content's
            // Cancelled flag.
            TryCloseAsync(!Cancelled);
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
