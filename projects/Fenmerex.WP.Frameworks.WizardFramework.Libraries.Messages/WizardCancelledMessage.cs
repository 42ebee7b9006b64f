namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages
{
    /// <summary>
    /// Message indicating that the wizard had been cancelled (it's either the end of the
    /// wizard or user wished to cancel the previous wizard.
    /// </summary>
    public sealed class WizardCancelledMessage
    {
    }
}
