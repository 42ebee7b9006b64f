#if NET
namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.DA.DataProviders
#else
namespace Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders
#endif
{
    /// <summary>
    /// Storage of the device serial number (encrypted) and of the product keys per product.
    /// </summary>
    public interface IProductKeyDataProvider
    {
        string GetSerialNumber();

        /// <summary>
        /// The stored key of a product, or null when none is stored.
        /// </summary>
        string GetProductKey(byte productId);

        bool StoreProductKey(byte productId, string productKey);
    }
}
