/*
 * Adds nothing to its base's NewDescription; it differs only by type and interface.
 */
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public sealed class DaysToExpirationMessage : DescriptionChangedMessage, IDaysToExpirationMessage
    {
    }
}
