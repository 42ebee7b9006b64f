/*
 * Chain message that passes the next wizard type and the autoAdvance flag to the base chain
 * message; the added interface lets it be handled as ITachoDownloadChainNextWizardMessage.
 */
#nullable enable
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Interfaces.Messages;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Messages
{
    public class TachoDownloadChainNextWizardMessage : ChainNextWizardMessage, ITachoDownloadChainNextWizardMessage
    {
        public TachoDownloadChainNextWizardMessage(Type nextWizardType, bool autoAdvance)
            : base(nextWizardType, autoAdvance) { }
    }
}
