#if NET
namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.PL.ViewModels
#else
namespace Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.PL.ViewModels
#endif
{
    /// <summary>
    /// The help window shown on a help request.
    /// </summary>
    public interface IHelpWindowViewModel
    {
    }
}
