#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages
#endif
{
    /// <summary>
    /// A description change telling the last download.
    /// </summary>
    public interface ILastDownloadDescriptionMessage : IDescriptionChangedMessage
    {
    }
}
