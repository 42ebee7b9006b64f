/*
 * Reads the current language and country settings from the database and caches each one on first
 * use. CurrentLanguage and CurrentCountry each run their stored procedure once per instance, build
 * a LanguageType or CountryType from the first row, and reuse that object afterwards. The id and
 * culture code properties read through these two, and an existing instance does not see later
 * database changes.
 */
using System;
using System.Data;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.DataProviders
{
    /// <summary>
    /// Provides data access methods for interacting with settings data.
    /// </summary>
    public class SettingsDataProvider : DataProviderBase, ISettingsDataProvider
    {
        #region Member Variables
        /// <summary>
        /// These fields stay null until the first read of their property and are never reset, so
        /// they act as a per-instance cache.
        /// </summary>
        private ILanguageType _myCurrentLanguage;
        private ICountryType _myCurrentCountry;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsDataProvider"/> class.
        /// </summary>
        /// <param name="serverName">Name of the server.</param>
        /// <param name="databaseName">Name of the database.</param>
        public SettingsDataProvider(String serverName, String databaseName)
            : base(serverName, databaseName)
        {

        }

        #endregion

        #region Properties

        public ILanguageType CurrentLanguage
        {
            get
            {
                if (_myCurrentLanguage == null)
                {
                    DataTable dataTable = GetData("usp_CurrentLangage_Select", null);

                    // An empty result throws InvalidOperationException and leaves the cache null,
                    // so the next read queries the database again. If there are several rows, only
                    // the first is used.
                    if (dataTable.Rows.Count < 1)
                    {
                        throw new InvalidOperationException("Attempting to get CurrentLanguage when it has not been set.");
                    }

                    _myCurrentLanguage = new LanguageType(dataTable.Rows[0]);
                }

                return _myCurrentLanguage;
            }
        }

        /// <summary>
        /// Each read goes through CurrentLanguage, so the first one may query the database, or
        /// throw if no language is stored.
        /// </summary>
        public EnumSupportedLanguage CurrentLanguageId
        {
            get
            {
                return CurrentLanguage.LanguageId;
            }
        }

        public String CurrentLanguageCultureCode
        {
            get
            {
                return CurrentLanguage.CultureCode;
            }
        }

        public ICountryType CurrentCountry
        {
            get {
                if (_myCurrentCountry == null)
                {
                    DataTable dataTable = GetData("usp_CurrentCountry_Select", null);

                    if (dataTable.Rows.Count < 1)
                    {
                        throw new InvalidOperationException("Attempting to get CurrentCountry when it has not been set.");
                    }

                    _myCurrentCountry = new CountryType(dataTable.Rows[0]);
                }

                return _myCurrentCountry;
            }
        }

        /// <summary>
        /// Triggers the same lazy load as CurrentCountry, including its exception when no country
        /// row exists.
        /// </summary>
        public EnumSupportedCountry CurrentCountryId
        {
            get { return CurrentCountry.CountryId; }
        }

        #endregion
    }
}
