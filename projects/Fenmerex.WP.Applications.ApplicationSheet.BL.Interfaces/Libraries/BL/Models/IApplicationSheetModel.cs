using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.BL.Models
{

    /// <summary>
    /// Represents the top level application sheet model
    /// </summary>
    public interface IApplicationSheetModel
    {
        /// <summary>
        /// Sheet Type selection model
        /// </summary>
        IApplicationSheetTypeSelectionModel SheetTypes { get; }
        /// <summary>
        /// Manufacturer selection model
        /// </summary>
        IManufacturerSelectionModel Manufacturers { get; }
        /// <summary>
        /// Vehicle selection model
        /// </summary>
        IVehicleSelectionModel Vehicles { get; }
        /// <summary>
        /// The language culture code of the current language setting.
        /// </summary>
        string CurrentLanguageCultureCode { get; }
    }
}
