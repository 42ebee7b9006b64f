/*
 * Empty sealed message that conveys nothing beyond its type.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public sealed class PageRenderedMessage
    {

    }
}
