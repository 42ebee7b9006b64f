/*
 * Supplies the fixed list of sheet types the application offers. It derives from DataProviderBase
 * and takes a server and database name, but GetAllApplicationSheetTypes builds its result in code
 * without running a query.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.DataProviders
{
    public class ApplicationSheetTypeDataProvider : DataProviderBase, IApplicationSheetTypeDataProvider
    {
        #region Constructors

        public ApplicationSheetTypeDataProvider(string serverName, string databaseName)
            : base(serverName, databaseName)
        {

        }
        #endregion
        /// <summary>
        /// Each call returns a new list with three entries in the order Digital, Analog, ERSL, so
        /// callers may modify it freely. The display names are read from WPResources on each call,
        /// while the image keys are fixed strings.
        /// </summary>
        public List<IApplicationSheetType> GetAllApplicationSheetTypes()
        {
            var allApplicationSheetTypes = new List<IApplicationSheetType>();
            // This variable is reused for each entry, but every Add stores a different object
            // because each assignment creates a new instance.
            ApplicationSheetType applicationSheetType;

            applicationSheetType = new ApplicationSheetType { Type = EnumApplicationSheetType.Digital, ButtonImage = "tacho1_btn", Name = WPResources.WPDigital };
            allApplicationSheetTypes.Add(applicationSheetType);

            applicationSheetType = new ApplicationSheetType { Type = EnumApplicationSheetType.Analog, ButtonImage = "tacho2_btn", Name = WPResources.WPAnalog };
            allApplicationSheetTypes.Add(applicationSheetType);

            applicationSheetType = new ApplicationSheetType { Type = EnumApplicationSheetType.ERSL, ButtonImage = "tacho4_btn", Name = WPResources.WPERSL };
            allApplicationSheetTypes.Add(applicationSheetType);

            return allApplicationSheetTypes;
        }
    }
}
