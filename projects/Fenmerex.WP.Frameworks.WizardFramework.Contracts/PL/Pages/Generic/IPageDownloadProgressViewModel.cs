namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic
{
    /// <summary>
    /// The generic download progress page (a marker the framework resolves and registers pages by).
    /// </summary>
    public interface IPageDownloadProgressViewModel : IPageViewModel
    {
    }
}
