namespace Fenmerex.WP.Applications.ProductUpgrade.Libraries.DA.Interfaces
{
    /// <summary>
    /// The version of the installed software (DataProvider).
    /// </summary>
    public interface IProductUpgradeDataProvider
    {
        string GetSoftwareBuild();
    }
}
