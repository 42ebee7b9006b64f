namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages
{
    /// <summary>
    /// Indicates that there is no data on the smart card.
    /// </summary>
    public sealed class SmartCardNoDataMessage
    {
    }
}
