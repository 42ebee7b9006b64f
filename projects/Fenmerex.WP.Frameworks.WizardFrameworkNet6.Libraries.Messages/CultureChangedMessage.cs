/*
 * Empty marker message with no data; only its type matters.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public sealed class CultureChangedMessage
    {
    }
}
