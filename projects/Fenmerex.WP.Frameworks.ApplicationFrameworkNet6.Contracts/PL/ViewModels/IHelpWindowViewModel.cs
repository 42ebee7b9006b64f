namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.PL.ViewModels
{
    /// <summary>
    /// The help window shown on a help request.
    /// </summary>
    public interface IHelpWindowViewModel
    {
    }
}
