namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages
{
    using Contracts.Messages; 

    /// <summary>
    /// Message relating to the last files downloaded from the server.
    /// </summary>
    public sealed class LastDownloadDescriptionMessage : DescriptionChangedMessage, ILastDownloadDescriptionMessage
    {
    }
}
