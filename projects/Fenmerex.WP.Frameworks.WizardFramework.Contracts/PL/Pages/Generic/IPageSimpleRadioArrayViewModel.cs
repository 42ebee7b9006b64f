namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic
{
    /// <summary>
    /// The generic simple radio array page (a marker the framework resolves and registers pages by).
    /// </summary>
    public interface IPageSimpleRadioArrayViewModel : IPageViewModel
    {
    }
}
