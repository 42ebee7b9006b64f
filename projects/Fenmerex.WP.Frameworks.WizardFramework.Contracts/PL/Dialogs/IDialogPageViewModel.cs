using Caliburn.Micro;

#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Dialogs
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Dialogs
#endif
{
    /// <summary>
    /// The content of a dialog shell: OK/Cancel with their captions and the result handed back.
    /// </summary>
    public interface IDialogPageViewModel : IScreen
    {
        object Result { get; }

        bool Cancelled { get; }

        string ButtonOKCaption { get; }

        string ButtonCancelCaption { get; }

        bool CanOK { get; }

        bool CanCancel { get; }

        void OK();

        void Cancel();

        /// <summary>
        /// Called with the action context the dialog is shown from (null when first built).
        /// </summary>
        void Init(ActionExecutionContext context);
    }
}
