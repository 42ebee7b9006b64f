namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages
{
    /// <summary>
    /// Message indicating that the wizard has finished normally.
    /// </summary>
    public sealed class WizardFinishedMessage
    {
    }
}
