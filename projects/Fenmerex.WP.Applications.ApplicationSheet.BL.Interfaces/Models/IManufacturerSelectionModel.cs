/*
 * Declares how a manufacturer is chosen. Paging comes from IModelPaging. Manufacturers are fetched
 * either as a list for one sheet type or singly by their short id.
 */
namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.BL.Models
{
    using System.Collections.Generic;
    using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Common.XCut.Enum;

    /// <summary>
    /// The manufacturer choice, paged (implemented by ManufacturerSelectionModel, part 081).
    /// </summary>
    public interface IManufacturerSelectionModel : IModelPaging
    {
        IManufacturer CurrentManufacturer { get; set; }

        /// <summary>
        /// Takes the sheet type, so the list returned depends on which sheet type is being worked
        /// with.
        /// </summary>
        List<IManufacturer> GetAllManufacturers(EnumApplicationSheetType applicationSheetType);

        /// <summary>
        /// The id is a short, like IManufacturer.ManufacturerID.
        /// </summary>
        IManufacturer GetManufacturer(short id);
    }
}
