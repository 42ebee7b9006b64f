/*
 * Carries one help-file section value in a public readonly field, fixed when the message is
 * constructed.
 */
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public sealed class SetHelpFileSectionMessage
    {
        public readonly EnumHelpFileSection HelpFileSection;

        public SetHelpFileSectionMessage(EnumHelpFileSection helpFileSection)
        {
            HelpFileSection = helpFileSection;
        }
    }
}
