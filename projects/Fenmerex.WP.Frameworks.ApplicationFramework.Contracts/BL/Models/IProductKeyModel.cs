using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.BL.Models
{
    /// <summary>
    /// Checks product keys against this device's serial number and stores the correct ones.
    /// </summary>
    public interface IProductKeyModel
    {
        bool StoreProductKey(byte productId, string productKey);

        EnumCheckProductKeyResult CheckProductKey(byte productId, string productKey);

        string GetSerialNumber();

        bool IsProductRegistered(byte productId);
    }
}
