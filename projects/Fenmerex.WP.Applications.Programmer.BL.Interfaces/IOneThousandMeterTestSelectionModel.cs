using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// One Thousand Meter Test Selection Model Interface
    /// </summary>
    public interface IOneThousandMeterTestSelectionModel : IMenuItemsModel
    {
        /// <summary>
        /// gets the group name
        /// </summary>
        string GroupName { get; }

        /// <summary>
        /// Gets the current country.
        /// </summary>
        /// <returns></returns>
        EnumSupportedCountry GetCurrentCountry();
    }
}
