#if NET
namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.PL.ViewModels
#else
namespace Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.PL.ViewModels
#endif
{
    /// <summary>
    /// The page where the user enters a product key.
    /// </summary>
    public interface IProductKeyViewModel
    {
    }
}
