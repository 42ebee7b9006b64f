/*
 * Requests the card download sub-wizard through the wizard framework, carrying an optional model;
 * the parameterless constructor passes null.
 */
#nullable enable
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Messages
{
    public class InvokeCardDownloadSubWizardMessage : InvokeSubWizardMessage
    {
        public InvokeCardDownloadSubWizardMessage() : this(null) { }
        public InvokeCardDownloadSubWizardMessage(object? model) : base(model) { }
    }
}
