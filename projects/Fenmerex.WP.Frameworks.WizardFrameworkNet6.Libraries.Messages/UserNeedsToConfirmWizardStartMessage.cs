/*
 * Carries one message string for the user, fixed at construction, and implements the contract
 * interface that receivers can match on.
 */
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public sealed class UserNeedsToConfirmWizardStartMessage : IUserNeedsToConfirmWizardStartMessage
    {
        public UserNeedsToConfirmWizardStartMessage(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }
}
