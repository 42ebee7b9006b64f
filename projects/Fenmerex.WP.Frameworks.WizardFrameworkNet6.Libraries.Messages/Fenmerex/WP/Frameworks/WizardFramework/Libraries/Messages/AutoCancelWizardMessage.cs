/*
 * Empty marker message, declared in the WizardFramework namespace rather than the Net6 one.
 */
namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages
{
    public sealed class AutoCancelWizardMessage
    {
    }
}
