namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages
{
    /// <summary>
    /// Indicates that a WPF control has rendered.
    /// </summary>
    public sealed class PageRenderedMessage
    {
    }
}
