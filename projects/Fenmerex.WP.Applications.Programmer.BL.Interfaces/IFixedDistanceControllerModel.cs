using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Fixed Distance Controller Model Interface
    /// </summary>
    public interface IFixedDistanceControllerModel
    {
        /// <summary>
        /// Gets the tachograph setting.
        /// </summary>
        /// <returns></returns>
        EnumFixedDistanceMethodType GetFixedDistanceMethodType();
    }
}
