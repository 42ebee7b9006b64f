/*
 * Adds no members: it reuses DescriptionChangedMessage and differs from it only by its own type
 * and interface.
 */
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public sealed class LastDownloadDescriptionMessage : DescriptionChangedMessage, ILastDownloadDescriptionMessage { }
}
