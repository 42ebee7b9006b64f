#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic
#endif
{
    /// <summary>
    /// The generic print preview page (a marker the framework resolves and registers pages by).
    /// </summary>
    public interface IPagePrintPreviewViewModel : IPageViewModel
    {
    }
}
