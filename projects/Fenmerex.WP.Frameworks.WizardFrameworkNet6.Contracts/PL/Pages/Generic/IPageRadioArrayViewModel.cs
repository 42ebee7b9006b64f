namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic
{
    /// <summary>
    /// The generic radio array page (a marker the framework resolves and registers pages by).
    /// </summary>
    public interface IPageRadioArrayViewModel : IPageViewModel
    {
    }
}
