namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic
{
    /// <summary>
    /// The generic finished ok page (a marker the framework resolves and registers pages by).
    /// </summary>
    public interface IPageFinishedOKViewModel : IPageViewModel
    {
    }
}
