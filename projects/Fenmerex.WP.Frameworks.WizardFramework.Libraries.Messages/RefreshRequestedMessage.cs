namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages
{
    /// <summary>
    /// Indicates that a refresh of a tool detection page is required.
    /// </summary>
    public sealed class RefreshRequestedMessage
    {
    }
}
