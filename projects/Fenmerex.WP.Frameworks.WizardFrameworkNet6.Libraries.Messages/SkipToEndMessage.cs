/*
 * Carries one settable string, Message, which stays null until assigned.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public sealed class SkipToEndMessage
    {
        public string Message { get; set; }
    }
}
