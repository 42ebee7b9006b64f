/*
 * Holds no state; an instance conveys only its type and interface.
 */
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public class SubCbtWizardDoneMessage : ISubCbtWizardDoneMessage
    {
    }
}
