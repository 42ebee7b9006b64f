/*
 * Message with one settable NewDescription string; other description messages here inherit it.
 */
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public class DescriptionChangedMessage : IDescriptionChangedMessage
    {
        public string NewDescription { get; set; }
    }
}
