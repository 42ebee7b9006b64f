#if NET
using Fenmerex.WP.Common.Services.Libraries.KLine.Fingerprint;
#endif
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
#if NET
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.DA.DataModels;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.DA.DataModels;
#else
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataModels;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.DataModels;
#endif

#if NET
namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.DA.DataProviders
#else
namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.DataProviders
#endif
{
    /// <summary>
    /// Reads the application's current language and country from its database, through the same
    /// stored procedures the applications' own settings data providers use.
    /// </summary>
    public class AppEnvironmentDataProvider : DataProviderBase, IAppEnvironmentDataProvider
    {
#if NET
        private readonly string serverName;
        private readonly string databaseName;

#endif
        public AppEnvironmentDataProvider(string serverName, string databaseName)
            : base(serverName, databaseName)
        {
#if NET
            this.serverName = serverName;
            this.databaseName = databaseName;
#endif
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
#if NET

        /// <summary>
        /// The station's K-line fingerprint (part 125): its repair shop code followed by the software build.
        /// </summary>
        public string GetAppFingerprint()
        {
            var fingerprint = new FingerprintDataProvider(serverName, databaseName);
            return (fingerprint.RepairShopCode + fingerprint.CalibrationSoftwareNumber).Trim();
        }
#endif
    }
}
