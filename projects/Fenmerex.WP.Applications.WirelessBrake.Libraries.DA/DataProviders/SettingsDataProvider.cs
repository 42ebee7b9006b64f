using System;
using System.Collections.Generic;
using System.Data;
using Fenmerex.WP.Applications.WirelessBrake.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WirelessBrake.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WirelessBrake.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.WirelessBrake.Libraries.DA.DataProviders
{
    /// <summary>
    /// Provides Data Access methods for Settings
    /// </summary>
    public class SettingsDataProvider : DataProviderBase, ISettingsDataProvider
    {
        /// <summary>
        /// Holds the Current Language Type
        /// </summary>
        ILanguageType myCurrentLanguage = null;
        
        /// <summary>
        /// Holds the Current Country Type
        /// </summary>
        ICountryType myCurrentCountry = null;

        /// <summary>
        /// Holds the Current Rolling Road Details
        /// </summary>
        IRollingRoadDetails myCurrentRollingRoadDetails = null;
        
        /// <summary>
        /// Holds a list of all supported Countries' Type
        /// </summary>
        List<ICountryType> myAllSupportedCountry = null;

        /// <summary>
        /// Holds a list of all supported Languages' Type
        /// </summary>
        List<ILanguageType> myAllSupportedLanguage = null;

        /// <summary>
        /// Constructor for the Settings DataProvider
        /// </summary>
        /// <param name="serverName">The server name</param>
        /// <param name="databaseName">The database name</param>
        public SettingsDataProvider( string serverName, string databaseName ) : base( serverName, databaseName )
        {
        }

        #region SETTINGS

        /// <summary>
        /// Current LanguageType
        /// </summary>
        public ILanguageType CurrentLanguage
        {
            // The first successful read is cached for the life of this instance, so later changes
            // to the stored language are not seen until a new provider is created.
            get
            {
                if (myCurrentLanguage == null)
                {
                    DataTable dt = base.GetData("usp_CurrentLangage_Select", null);

                    // An empty result throws instead of caching a null; the next access queries
                    // the database again.
                    if (dt.Rows.Count < 1)
                    {
                        throw new InvalidOperationException("Attempting to get CurrentLanguage when it has not been set.");
                    }

                    // Only the first row is used if the procedure returns several.
                    myCurrentLanguage = new LanguageType( dt.Rows[0] );
                }

                return myCurrentLanguage;
            }
        }

        /// <summary>
        /// Current LanguageId
        /// </summary>
        public EnumSupportedLanguage CurrentLanguageId { get { return CurrentLanguage.LanguageId; } } 

        /// <summary>
        /// Current LanguageCultureCode
        /// </summary>
        public string CurrentLanguageCultureCode { get { return CurrentLanguage.CultureCode; } }

        /// <summary>
        /// Current CountryType
        /// </summary>
        public ICountryType CurrentCountry
        {
            // Cached after the first successful read in the same way as CurrentLanguage; a failed
            // read leaves the cache empty and is retried on the next access.
            get
            {
                if (myCurrentCountry == null)
                {
                    DataTable dt = base.GetData("usp_CurrentCountry_Select", null);

                    // No current country row means the setting was never made, and the getter
                    // throws rather than returning null.
                    if (dt.Rows.Count < 1)
                    {
                        throw new InvalidOperationException("Attempting to get CurrentCountry when it has not been set.");
                    }

                    myCurrentCountry = new CountryType( dt.Rows[0] );
                }

                return myCurrentCountry;
            }
        }

        /// <summary>
        /// Current CountryId
        /// </summary>
        public EnumSupportedCountry CurrentCountryId { get { return CurrentCountry.CountryId; } }

        /// <summary>
        /// Current RollingRoadDetails
        /// </summary>
        public IRollingRoadDetails CurrentRollingRoadDetails
        {
            // The row is read once and cached; every Current... property below goes through this
            // getter, so the first of them to be read triggers the query.
            get
            {
                if (myCurrentRollingRoadDetails == null)
                {
                    DataTable dt = base.GetData("usp_CurrentRollingRoadDetails_Select", null);

                    // Throws when no details row exists, so every derived property below throws as
                    // well.
                    if (dt.Rows.Count < 1)
                    {
                        throw new InvalidOperationException("Attempting to get CurrentRollingRoadDetails when it has not been set.");
                    }

                    // RollingRoadDetails construction can also throw on type mismatches in the
                    // row; in that case nothing is cached.
                    myCurrentRollingRoadDetails = new RollingRoadDetails(dt.Rows[0]);
                }

                return myCurrentRollingRoadDetails;
            }
        }

        /// <summary>
        /// Current Rolling Road Type
        /// </summary>
        public EnumRollingRoadType CurrentRollingRoadTypeId 
        {
            get { return CurrentRollingRoadDetails.RollingRoadTypeId; }
        }

        /// <summary>
        /// Current Set RBT Test Speed
        /// </summary>
        public short CurrentRollingRoadTestSpeed
        {
            get { return CurrentRollingRoadDetails.CurrentRollingRoadTestSpeed; }
        }

        /// <summary>
        /// Current Set RBT K Factor
        /// </summary>
        public int CurrentRollingRoadKFactor
        {
            get { return CurrentRollingRoadDetails.CurrentRollingRoadKFactor; }
        }

        /// <summary>
        /// Current Set RBT Multiplication Factor
        /// </summary>
        public int CurrentRollingRoadMultiplicationFactor
        {
            get { return CurrentRollingRoadDetails.CurrentRollingRoadMultiplicationFactor; }
        }

        /// <summary>
        /// Current Set RBT Maximum L Error
        /// </summary>
        public int CurrentRollingRoadMaxLError
        {
            get { return CurrentRollingRoadDetails.CurrentRollingRoadMaxLError; }
        }

        /// <summary>
        /// Current Set RBT Number of L Measures
        /// </summary>
        public int CurrentRollingRoadNumLMeasures
        {
            get { return CurrentRollingRoadDetails.CurrentRollingRoadNumLMeasures; }
        }

        /// <summary>
        /// Current Set RBT Maximum Discarded Percentage
        /// </summary>
        public int CurrentRollingRoadMaxDiscardPercentage
        {
            get { return CurrentRollingRoadDetails.CurrentRollingRoadMaxDiscardPercentage; }
        }

        #endregion

        #region CurrentCountry METHODS

        /// <summary>
        /// Retrieve a list of all Countries' Supported
        /// </summary>
        /// <returns>
        /// Returns back a list of all Countries' Supported
        /// </returns>
        public List<ICountryType> GetAllSupportedCountry()
        {
            // check if we have already cached the list of Countries' Supported
            if (myAllSupportedCountry == null)
            {
                // The list is assigned before it is filled, so if a row fails to parse, the partly
                // filled list stays cached and is returned on later calls.
                myAllSupportedCountry = new List<ICountryType>();

                // The same list instance is returned to every caller, so changes a caller makes to
                // it alter the cache.
                DataTable dt = base.GetData("usp_SupportedCountryAll_Select", null);
                foreach (DataRow dr in dt.Rows)
                {
                    myAllSupportedCountry.Add(new CountryType(dr));
                }
            }

            // return the cached list
            return myAllSupportedCountry;
        }

        /// <summary>
        /// GetSupportedCountryByCountryId
        /// </summary>
        /// <param name="countryId">The Country Identifier</param>
        /// <returns>
        /// Returns back the supported country by country identifier
        /// </returns>
        public ICountryType GetSupportedCountryByCountryId(EnumSupportedCountry countryId)
        {            
            string spname = "usp_CountryByCountryId_Select";
            DataTable dt;
            List<SyleliaSqlParameter> sploop = new List<SyleliaSqlParameter>();
            // The enum is sent as its integer value inside an NVarChar parameter.
            sploop.Add(new SyleliaSqlParameter("@CountryId", SqlDbType.NVarChar, (int)countryId, ParameterDirection.Input));

            // Unlike the lists, this lookup is not cached and queries the database on every call.
            dt = base.GetData(spname, sploop);

            if (dt.Rows.Count > 0)
            {
                return new CountryType(dt.Rows[0]);
            }

            // An unknown identifier yields null rather than an exception.
            return null;  
        }

        #endregion

        #region CurrentLanguage METHODS

        /// <summary>
        /// Retrieve a list of all Languages' Supported
        /// </summary>
        /// <returns>
        /// Returns back a list of all Languages' Supported
        /// </returns>
        public List<ILanguageType> GetAllSupportedLanguage()
        {
            // check if we have already cached the list of Languages' Supported
            if (myAllSupportedLanguage == null)
            {
                // Assigned before filling, as for countries: if a row fails partway, the cache
                // keeps the partial list.
                myAllSupportedLanguage = new List<ILanguageType>();

                // Every caller receives this one shared list instance.
                DataTable dt = base.GetData("usp_SupportedLanguageAll_Select", null);
                foreach (DataRow dr in dt.Rows)
                {
                    myAllSupportedLanguage.Add(new LanguageType(dr));
                }
            }

            // return the cached list
            return myAllSupportedLanguage;
        }

        /// <summary>
        /// GetSupportedLanguageByLanguageId
        /// </summary>
        /// <param name="languageId">The Language Identifier</param>
        /// <returns>
        /// Returns back the supported language by identifier
        /// </returns>
        public ILanguageType GetSupportedLanguageByLanguageId(EnumSupportedLanguage languageId)
        {
            string spname = "usp_LanguageByLanguageId_Select";
            DataTable dt;
            List<SyleliaSqlParameter> sploop = new List<SyleliaSqlParameter>();
            // The integer value of the enum is passed as an NVarChar parameter.
            sploop.Add(new SyleliaSqlParameter("@LanguageId", SqlDbType.NVarChar, (int)languageId, ParameterDirection.Input));

            dt = base.GetData(spname, sploop);

            if (dt.Rows.Count > 0)
            {
                return new LanguageType(dt.Rows[0]);
            }

            // Returns null when no language matches the identifier.
            return null;  
        }

        #endregion
    }
}
