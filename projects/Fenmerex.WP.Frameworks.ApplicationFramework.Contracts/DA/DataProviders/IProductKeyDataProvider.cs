namespace Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders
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
