using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;

namespace Fenmerex.WP.Applications.FieldFlash.Libraries.PL.Interfaces
{
    /// <summary>
    /// Page view model contract (written from its implementer in part 089 and the host's registration in 196).
    /// </summary>
    public interface IFieldFlashViewModel : IPageViewModel
    {
    }
}
