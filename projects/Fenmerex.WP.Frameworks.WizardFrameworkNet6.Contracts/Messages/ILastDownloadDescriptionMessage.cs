namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages
{
    /// <summary>
    /// A description change telling the last download.
    /// </summary>
    public interface ILastDownloadDescriptionMessage : IDescriptionChangedMessage
    {
    }
}
