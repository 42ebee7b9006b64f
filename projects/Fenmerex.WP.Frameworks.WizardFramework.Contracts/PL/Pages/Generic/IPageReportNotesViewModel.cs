namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic
{
    /// <summary>
    /// The generic report notes page (a marker the framework resolves and registers pages by).
    /// </summary>
    public interface IPageReportNotesViewModel : IPageViewModel
    {
    }
}
