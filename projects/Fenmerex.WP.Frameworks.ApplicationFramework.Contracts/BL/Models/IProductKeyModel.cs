using Fenmerex.WP.Common.XCut.Enum;

#if NET
namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.BL.Models
#else
namespace Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.BL.Models
#endif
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
