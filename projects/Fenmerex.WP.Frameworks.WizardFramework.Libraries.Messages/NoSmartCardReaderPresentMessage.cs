namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages
{
    /// <summary>
    /// Message indicating that no smart card reader has been detected.
    /// </summary>
    public sealed class NoSmartCardReaderPresentMessage
    {
    }
}
