using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.Interfaces.WizardDefinitions
{
    /// <summary>
    /// Wizard definition contract (written from its implementer in part 180).
    /// </summary>
    public interface ICardDownloadWizardDefinition : IWizardDefinition
    {
    }
}
