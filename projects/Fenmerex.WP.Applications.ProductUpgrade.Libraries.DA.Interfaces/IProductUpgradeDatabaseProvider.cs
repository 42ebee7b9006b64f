namespace Fenmerex.WP.Applications.ProductUpgrade.Libraries.DA.Interfaces
{
    /// <summary>
    /// The device's serial number, stored encrypted in the workshop database (DatabaseProvider).
    /// </summary>
    public interface IProductUpgradeDatabaseProvider
    {
        string DecryptedSerialNumber();
    }
}
