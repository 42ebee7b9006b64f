/*
 * Holds the application sheet type the user has chosen and passes requests for the full list of
 * types straight to the data provider, which must not be null.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.BL.Models
{
    public class ApplicationSheetTypeSelectionModel : IApplicationSheetTypeSelectionModel
    {
        #region Fields
        private readonly IApplicationSheetTypeDataProvider _dataProvider;
        #endregion Fields

        #region Constructors
        public ApplicationSheetTypeSelectionModel(IApplicationSheetTypeDataProvider dataProvider)
        {
            if(dataProvider == null) throw new ArgumentNullException("dataProvider");
            _dataProvider = dataProvider;
        }
        #endregion Constructors
        #region Apis
        /// <summary>
        /// A plain stored value with no checks; it starts at the enum's default value and nothing
        /// here validates what is assigned.
        /// </summary>
        public EnumApplicationSheetType CurrentApplicationApplicationSheetType { get; set; }

        #endregion Apis
        #region Service Methods
        public List<IApplicationSheetType> GetAllApplicationSheetTypes() { return _dataProvider.GetAllApplicationSheetTypes(); }
        #endregion Service Methods
    }
}
