namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages
{
    /// <summary>
    /// A description change telling the last download.
    /// </summary>
    public interface ILastDownloadDescriptionMessage : IDescriptionChangedMessage
    {
    }
}
