/*
 * Declares how a sheet type is chosen: callers read and set one current type, and can fetch every
 * available type as a list.
 */
namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.BL.Models
{
    using System.Collections.Generic;
    using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Common.XCut.Enum;

    /// <summary>
    /// The sheet-type choice (implemented by ApplicationSheetTypeSelectionModel, part 081).
    /// </summary>
    public interface IApplicationSheetTypeSelectionModel
    {
        /// <summary>
        /// This is an enum value, so it is never null and always names some type.
        /// </summary>
        EnumApplicationSheetType CurrentApplicationApplicationSheetType { get; set; }

        List<IApplicationSheetType> GetAllApplicationSheetTypes();
    }
}
