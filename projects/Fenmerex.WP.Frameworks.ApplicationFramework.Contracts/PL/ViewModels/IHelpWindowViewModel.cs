namespace Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.PL.ViewModels
{
    /// <summary>
    /// The help window shown on a help request.
    /// </summary>
    public interface IHelpWindowViewModel
    {
    }
}
