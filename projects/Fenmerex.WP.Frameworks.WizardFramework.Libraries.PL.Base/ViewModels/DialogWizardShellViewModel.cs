/*
 * Dialog form of the wizard shell whose Cancel and Finish skip the base page checks and messages,
 * run the stored OnCancel or OnFinish callback, and close the shell with a dialog result of false
 * or true.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels
{
    public sealed class DialogWizardShellViewModel : WizardShellViewModel
    {
        public DialogWizardShellViewModel(IWizardDefinition wizardDefintion)
            : base(wizardDefintion)
        {
        }

        public override void Cancel()
        {
            DoCompletionAction(GetOnCancel(), false);
        }

        public override void Finish()
        {
            DoCompletionAction(GetOnFinish(), true);
        }
    }
}
