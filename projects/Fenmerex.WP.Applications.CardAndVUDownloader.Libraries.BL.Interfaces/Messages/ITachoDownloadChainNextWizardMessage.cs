using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Interfaces.Messages
{
    /// <summary>
    /// The chain message of the tacho-download wizard (written from TachoDownloadChainNextWizardMessage and the
    /// ChainableWizardDefinitionBase that handles it).
    /// </summary>
    public interface ITachoDownloadChainNextWizardMessage : IChainNextWizardMessage
    {
    }
}
