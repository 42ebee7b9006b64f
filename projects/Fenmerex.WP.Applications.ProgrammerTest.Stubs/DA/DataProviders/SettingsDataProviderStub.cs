/*
 * Serves the programmer's language, country, rolling road, workshop and tachograph settings by
 * running parameterless stored procedures through the inherited GetData. Each single-row setting
 * and each supported-list is read on first access and kept in a field for the life of the
 * instance. After that, its derived properties read from the cached object without touching the
 * database again. Tachograph values are not cached here: every tacho property asks the injected
 * tacho provider again. Lookups by country or language id, and the pulses-per-rev query, run a
 * fresh query on every call.
 */
using System;
using System.Collections.Generic;
using System.Data;

using fCmn               = Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;

using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;

using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

using System.ComponentModel.Composition;
using System.Configuration;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    /// <summary>
    /// MEF composes this class wherever ISettingsDataProvider is imported, building it through the
    /// constructor marked ImportingConstructor.
    /// </summary>
    [Export(typeof(ISettingsDataProvider))]
    public class SettingsDataProviderStub : DataProviderBase, ISettingsDataProvider
    {
        #region field members

        /*
         * The purpose of this class is just to cache data that can be used repeatedly during the life of the application
         * 
         */
        private ILanguageType               myCurrentLanguage                       = null;
        /// <summary>
        /// Like the other setting fields here, this stays null until its property is first read and
        /// is never cleared afterwards, so this instance does not see later changes to the stored
        /// selection.
        /// </summary>
        private ICountryType                myCurrentCountry                        = null;
        private IRollingRoadDetails         myCurrentRollingRoadDetails             = null;
        private IWorkshopCalibrationSettings myWorkshopCalibrationSettings          = null;
        private IWorkshopSettings            myWorkshopSettings                     = null;


        /// <summary>
        /// Each supported-list is filled once, and every later call hands back this same List
        /// instance, so a caller that modifies the returned list changes what everyone else
        /// receives.
        /// </summary>
        private List<ICountryType>           myAllSupportedCountry                  = null;
        private List<ILanguageType>          myAllSupportedLanguage                 = null;
        /// <summary>
        /// Every tachograph property calls through this provider on each read.
        /// </summary>
        private ITachoDataProvider           myTachoDataProvider                    = null;

        #endregion

        #region constructors

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="serverName">The sql server Name</param>
        /// <param name="databaseName">The sql Database Name</param>
        public SettingsDataProviderStub(string serverName, string databaseName, ITachoDataProvider tachoDataProvider)
            : base(serverName, databaseName)
        {
            // Rejecting null here means the tachograph properties can dereference the provider
            // without checking it.
            if (tachoDataProvider == null) { throw new ArgumentNullException("tachoDataProvider"); }

            myTachoDataProvider= tachoDataProvider;
        }

        /// <summary>
        /// The constructor MEF composes the export with: the host's server settings and its tacho data provider.
        /// </summary>
        [ImportingConstructor]
        public SettingsDataProviderStub(ITachoDataProvider tachoDataProvider)
            : this(ConfigurationManager.AppSettings["ServerName"], ConfigurationManager.AppSettings["DatabaseName"], tachoDataProvider)
        {
        }

        #endregion

        #region properties <Language>

        /// <summary>
        /// This gets the currently selected language
        /// </summary>
        public ILanguageType CurrentLanguage
        {
            get
            {
                // A null field means either never loaded or a previous load found no row, so the
                // query is simply retried.
                if (null == myCurrentLanguage)
                {
                    DataTable mySelectTable = GetData("usp_CurrentLangage_Select", null);

                    // With no row the field stays null and the exception propagates, so every read
                    // keeps failing until a current language is stored.
                    if (mySelectTable.Rows.Count < 1)
                    {
                        throw new InvalidOperationException("Attempting to get CurrentLanguage when it has not been set.");
                    }

                    // Only the first row is used; any further rows returned by the procedure are
                    // ignored.
                    myCurrentLanguage  = new LanguageType(mySelectTable.Rows[0]);
                }

                return myCurrentLanguage;
            }
        }

        /// <summary>
        /// Reading this forces the lazy load above, so it can throw the same
        /// InvalidOperationException when no language is set.
        /// </summary>
        public EnumSupportedLanguage CurrentLanguageId
        {
            get { return CurrentLanguage.LanguageId; }
        }

        public string CurrentLanguageCultureCode
        {
            get { return CurrentLanguage.CultureCode; }
        }

        #endregion

        #region properties <Country>

        /// <summary>
        /// This gets the currently selected country
        /// </summary>
        public ICountryType CurrentCountry
        {
            get
            {
                // Same load-once pattern as CurrentLanguage: query on first read, cache the first
                // row, retry on later reads while nothing has been stored.
                if (null == myCurrentCountry)
                {
                    DataTable mySelectTable = GetData("usp_CurrentCountry_Select", null);

                    if (mySelectTable.Rows.Count < 1)
                    {
                        // The field is left null, so a later read queries again.
                        throw new InvalidOperationException("Attempting to get CurrentCountry when it has not been set.");
                    }

                    myCurrentCountry = new CountryType(mySelectTable.Rows[0]);
                }

                return myCurrentCountry;
            }
        }
        
        
        /// <summary>
        /// Triggers the CurrentCountry load and shares its exception when no country is set.
        /// </summary>
        public EnumSupportedCountry CurrentCountryId
        {
            get { return CurrentCountry.CountryId; }
        }

        #endregion

        #region properties <Tachograph>

        /// <summary>
        /// This gets the currently selected tacho
        /// </summary>
        public ITachoType CurrentTacograph
        {
            get
            {
                // No caching: each read returns whatever the tacho provider gives at that moment.
                return myTachoDataProvider.GetTachoTypeFromDB();
            }
        }

       
        /// <summary>
        /// Each of these properties calls GetTachoTypeFromDB separately, so reading five of them in
        /// a row makes five calls.
        /// </summary>
        public string                            CurrentTacographTachoNameId { get { return myTachoDataProvider.GetTachoTypeFromDB().TachoNameId; } }
        public EnumSupportedTachographModel      CurrentTacographTachoId { get { return myTachoDataProvider.GetTachoTypeFromDB().TachoId; } }


        public bool CurrentTachographIsDigital { get { return myTachoDataProvider.GetTachoTypeFromDB().IsDigital; } }

        public bool CurrentTachographIsAnalogue { get { return myTachoDataProvider.GetTachoTypeFromDB().IsAnalogue; } }

        public bool CurrentTachographIsRadioStyle { get { return myTachoDataProvider.GetTachoTypeFromDB().IsRadioStyle; } }

        public bool CurrentTachographHasDilSwitches { get { return myTachoDataProvider.GetTachoTypeFromDB().HasDilSwitches; } }

        #endregion

        #region properties <RollingRoadDetails>

        /// <summary>
        /// This gets the currently selected rolling road
        /// </summary>
        public IRollingRoadDetails CurrentRollingRoadDetails
        {
            get
            {
                // Loaded once on first read, then shared by all the CurrentRollingRoad properties
                // below.
                if (null == myCurrentRollingRoadDetails)
                {
                    DataTable mySelectTable = GetData("usp_CurrentRollingRoadDetails_Select", null);

                    if (mySelectTable.Rows.Count < 1)
                    {
                        // The field stays null, so the next read retries the query.
                        throw new InvalidOperationException("Attempting to get CurrentRollingRoadDetails when it has not been set.");
                    }

                    myCurrentRollingRoadDetails = new RollingRoadDetails(mySelectTable.Rows[0]);
                }

                return myCurrentRollingRoadDetails;
            }
        }


        public EnumRollingRoadType CurrentRollingRoadTypeId
        { 
            get { return CurrentRollingRoadDetails.RollingRoadTypeId; }
        }

        /// <summary>
        /// These pass straight through to the cached details; the first one read triggers the query
        /// and can throw when no rolling road is set.
        /// </summary>
        public short  CurrentRollingRoadTestSpeed           { get { return CurrentRollingRoadDetails.CurrentRollingRoadTestSpeed; } }

        public int CurrentRollingRoadKFactor                { get { return CurrentRollingRoadDetails.CurrentRollingRoadKFactor; } }
        public int CurrentRollingRoadMultiplicationFactor   { get { return CurrentRollingRoadDetails.CurrentRollingRoadMultiplicationFactor; } }
        public int CurrentRollingRoadMaxLError              { get { return CurrentRollingRoadDetails.CurrentRollingRoadMaxLError; } }
        public int CurrentRollingRoadNumLMeasures           { get { return CurrentRollingRoadDetails.CurrentRollingRoadNumLMeasures; } }
        public int CurrentRollingRoadMaxDiscardPercentage   { get { return CurrentRollingRoadDetails.CurrentRollingRoadMaxDiscardPercentage; } }

        #endregion


        #region properties <WorkShopSettings>

        public IWorkshopCalibrationSettings WorkshopCalibrationSettings
        {
            get
            {
                // Same load-once pattern as the other settings; the FixedDistance and test-type
                // properties below all read through this cached object.
                if (null == myWorkshopCalibrationSettings)
                {
                    DataTable mySelectTable = GetData("usp_WorkshopCalibrationSettings_Select", null);

                    if (mySelectTable.Rows.Count < 1)
                    {
                        throw new InvalidOperationException("Attempting to get WorkshopCalibrationSettings when it has not been set.");
                    }

                    myWorkshopCalibrationSettings = new WorkshopCalibrationSettings(mySelectTable.Rows[0]);
                }

                return myWorkshopCalibrationSettings;
            }
        }

        public IWorkshopSettings WorkshopSettings
        {
            get
            {
                if (null == myWorkshopSettings)
                {
                    // Unlike the other settings, there is no row-count check here.
                    DataTable mySelectTable = GetData("usp_WorkshopSettings_Select", null);

                    // The whole table is handed to WorkshopSettingsStub rather than just its first
                    // row, so an empty result is passed on instead of raising here.
                    myWorkshopSettings = new Stubs.DA.DataModels.WorkshopSettingsStub(mySelectTable);
                }

                return myWorkshopSettings;
            }
        }


        /// <summary>
        /// The first read of any of these loads WorkshopCalibrationSettings and throws if no row
        /// exists.
        /// </summary>
        public int FixedDistanceTrackLength         { get { return WorkshopCalibrationSettings.FixedDistanceTrackLength; } }
        public int FixedDistance1NumberOfRuns           { get { return WorkshopCalibrationSettings.FixedDistance1NumberOfRuns; } }
        public int FixedDistance2TrackLength         { get { return WorkshopCalibrationSettings.FixedDistanceTrackLength; } }
        public int FixedDistance2NumberOfRuns           { get { return WorkshopCalibrationSettings.FixedDistance2NumberOfRuns; } }
        public double FixedDistanceRunTolerance          { get { return WorkshopCalibrationSettings.FixedDistanceRunTolerance; } }
        public int DigitalBenchTestType             { get { return WorkshopCalibrationSettings.DigitalBenchTestType; } }
        public int RpmSensorTestRpm                 { get { return WorkshopCalibrationSettings.RpmSensorTestRpm; } }

        #endregion


        /// <summary>
        /// This gets all the supported countries from the database
        /// </summary>
        /// <returns></returns>
        public List<ICountryType> GetAllSupportedCountry()
        {
            // An empty result still produces an empty list that is cached, so unlike the single
            // settings above it is not queried again.
            if (null == myAllSupportedCountry)
            {
                myAllSupportedCountry = new List<ICountryType>();

                DataTable selectTable = GetData("usp_SupportedCountryAll_Select", null);

                // One CountryType per returned row, kept in the order the procedure returns them.
                foreach (DataRow row in selectTable.Rows)
                {
                    myAllSupportedCountry.Add((ICountryType)new CountryType(row));   
                }
            }

            return myAllSupportedCountry;
        }


        /// <summary>
        /// This gets all the supported languages from the database
        /// </summary>
        /// <returns></returns>
        public List<ILanguageType> GetAllSupportedLanguage()
        {
            // Same one-time fill as GetAllSupportedCountry; an empty table is cached as an empty
            // list.
            if (null == myAllSupportedLanguage)
            {
                myAllSupportedLanguage = new List<ILanguageType>();

                DataTable selectTable = GetData("usp_SupportedLanguageAll_Select", null);

                foreach (DataRow row in selectTable.Rows)
                {
                    myAllSupportedLanguage.Add((ILanguageType)new LanguageType(row));
                }
            }

            return myAllSupportedLanguage;
        }


        /// <summary>
        /// This gets specified country
        /// </summary>
        /// <param name="countryId"></param>
        /// <returns></returns>
        public ICountryType GetSupportedCountryByCountryId(EnumSupportedCountry countryId)
        {
            // Not cached: each call runs the query, sending the enum's integer value as the
            // @CountryId parameter.
            DataTable SelectTable = GetData("usp_CountryByCountryId_Select",
                                   new List<SyleliaSqlParameter>()
                                        {
                                            new fCmn::SyleliaSqlParameter("@CountryId", 
                                                                         SqlDbType.NVarChar, 
                                                                         (int)countryId, 
                                                                         ParameterDirection.Input)
                                         });

            //- if we found the country return it

            if (SelectTable.Rows.Count > 0)
            {
                return new CountryType(SelectTable.Rows[0]);
            }
            // Null means the id matched no row, so callers must check before use.
            return null;

        }



        /// <summary>
        /// This gets the specified language
        /// </summary>
        /// <param name="languageId"></param>
        /// <returns></returns>
        public ILanguageType GetSupportedLanguageByLanguageId(EnumSupportedLanguage languageId)
        {
            // Not cached: each call runs the query, sending the enum's integer value as
            // @LanguageId.
            DataTable SelectTable = GetData("usp_LanguageByLanguageId_Select",
                                  new List<SyleliaSqlParameter>()
                                                    {
                                                    new fCmn::SyleliaSqlParameter("@LanguageId", 
                                                                                 SqlDbType.NVarChar, 
                                                                                 (int)languageId, 
                                                                                 ParameterDirection.Input)
                                                     });

            //- if we found the language return it
            if (SelectTable.Rows.Count > 0)
            {
                return new LanguageType(SelectTable.Rows[0]);
            }
            // Null when no language row matches the id.
            return null;
        }


        /// <summary>
        /// This gets the currently selected sensor pulses per rev from the database
        /// </summary>
        /// <returns></returns>
        public EnumSupportedSensorPulsesPerRevType CurrentSensorPulsesPerRev()
        {
            // Every failure path below ends as E_PulsesPerRevNotSet, because the catch rethrows
            // that same code for anything thrown inside.
            try
            {
                DataTable selectTable = GetData("usp_CurrentPulsar_Select", null);
                
                // At least one row must exist; only the first row's PulsarValue is read.
                if (selectTable.Rows.Count >= 1 && selectTable.Rows[0]["PulsarValue"] != null) 
                {

                    // The value is turned into text and parsed as an Int32, so a stored 8 maps to
                    // eight pulses, while non-numeric text throws a FormatException that the catch
                    // turns into E_PulsesPerRevNotSet.
                    switch (Int32.Parse(selectTable.Rows[0]["PulsarValue"].ToString()))
                    {
                        // Only 2 and 8 are recognised; any other number, for example 4, falls to
                        // the default and is reported as not set.
                        case 2:
                            return EnumSupportedSensorPulsesPerRevType.E_double_Pulses_Per_Revolution;
                        
                        case 8:
                            return EnumSupportedSensorPulsesPerRevType.E_eight_Pulses_Per_Revolution;
                        
                        default :
                            throw new SyleliaException(EnumErrorCode.E_PulsesPerRevNotSet);

                    }
                }
                    
                // Reached only when the query returned no row, or when the first row's value fails
                // the check above.
                throw new SyleliaException(EnumErrorCode.E_PulsesPerRevNotSet);
                
            }
            catch
            {
                // The catch also catches the SyleliaExceptions thrown above, so every failure,
                // including a database error, reaches the caller as E_PulsesPerRevNotSet and the
                // original exception is lost.
                throw new SyleliaException(EnumErrorCode.E_PulsesPerRevNotSet);
            }
        }


    }
}
