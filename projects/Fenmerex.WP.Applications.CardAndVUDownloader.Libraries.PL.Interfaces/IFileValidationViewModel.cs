using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.Interfaces
{
    /// <summary>
    /// Page view model contract (written from its implementer in part 180 and the host's registration in 135).
    /// </summary>
    public interface IFileValidationViewModel : IPageViewModel
    {
    }
}
