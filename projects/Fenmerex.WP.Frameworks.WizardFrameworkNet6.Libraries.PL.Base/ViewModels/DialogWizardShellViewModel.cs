/*
 * Specializes the wizard shell so that cancelling and finishing each run the base class's
 * completion step with the matching configured action.
 */
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels;

public sealed class DialogWizardShellViewModel : WizardShellViewModel
{
    #region Constructors and Finalizer

    public DialogWizardShellViewModel(IWizardDefinition wizardDefintion) : base(wizardDefintion)
    {
    }

    #endregion

    #region Methods

    public override void Cancel()
    {
        // Passes false here and true in Finish, the only difference between the two paths.
        DoCompletionAction(GetOnCancel(), false);
    }

    public override void Finish()
    {
        DoCompletionAction(GetOnFinish(), true);
    }

    #endregion
}
