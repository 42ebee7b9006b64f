namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.PL.ViewModels
{
    /// <summary>
    /// The page where the user enters a product key.
    /// </summary>
    public interface IProductKeyViewModel
    {
    }
}
