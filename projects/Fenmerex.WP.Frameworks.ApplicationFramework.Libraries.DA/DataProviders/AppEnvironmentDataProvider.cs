using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataModels;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.DataModels;

namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.DataProviders
{
    /// <summary>
    /// Reads the application's current language and country from its database, through the same
    /// stored procedures the applications' own settings data providers use.
    /// </summary>
    public class AppEnvironmentDataProvider : DataProviderBase, IAppEnvironmentDataProvider
    {
        public AppEnvironmentDataProvider(string serverName, string databaseName)
            : base(serverName, databaseName)
        {
        }

        public ILanguageInfo GetCurrentLanguage()
        {
            var table = GetData("usp_CurrentLangage_Select", null);
            if (table.Rows.Count < 1)
            {
                throw new SyleliaException("The current language has not been set.", EnumErrorCode.QueryError);
            }

            return new LanguageInfo(table.Rows[0]);
        }

        public INationInfoExt GetCurrentNationDetails()
        {
            var table = GetData("usp_CurrentCountry_Select", null);
            if (table.Rows.Count < 1)
            {
                throw new SyleliaException("The current country has not been set.", EnumErrorCode.QueryError);
            }

            return new NationInfoExt(table.Rows[0], GetCurrentLanguage());
        }
    }
}
