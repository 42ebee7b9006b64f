namespace Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.PL.ViewModels
{
    /// <summary>
    /// The page where the user enters a product key.
    /// </summary>
    public interface IProductKeyViewModel
    {
    }
}
