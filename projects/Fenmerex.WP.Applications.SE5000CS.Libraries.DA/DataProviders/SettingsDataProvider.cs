/*
 * Reads practice settings from the database through stored procedures and exposes them as
 * properties and lookup methods. Current language, country, rolling road details, workshop
 * calibration settings, workshop settings and the supported country and language lists are queried
 * on first use and then cached in fields for the life of the instance, so later database changes
 * are not seen by that instance. The tachograph properties are not cached; each one asks the tacho
 * data provider for the stored type again. The single-value properties read through the cached
 * objects, so whichever is touched first triggers the query. The sensor pulses-per-rev value is
 * read fresh on every call and mapped to an enum.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataProviders
{
    public class SettingsDataProvider : DataProviderBase, ISettingsDataProvider
    {
        #region private member

        /// <summary>
        /// These cache fields stay null until their property or method is first read, and nothing
        /// in this class clears them again.
        /// </summary>
        ILanguageType _myCurrentLanguage;
        ICountryType _myCurrentCountry;
        IRollingRoadDetails _myCurrentRollingRoadDetails;
        IWorkshopCalibrationSettings _myWorkshopCalibrationSettings;
        IWorkshopSettings _myWorkshopSettings;
        List<ICountryType> _myAllSupportedCountry;
        List<ILanguageType> _myAllSupportedLanguage;
        private readonly ITachoDataProvider _myTachoDataProvider;

        #endregion

        public SettingsDataProvider(string serverName, string databaseName, ITachoDataProvider tachoDataProvider)
            : base(serverName, databaseName)
        {
            // The tacho provider is checked here because every tachograph property calls it
            // without a further null check.
            if (tachoDataProvider == null)
            {
                throw new ArgumentNullException("tachoDataProvider");
            }
            this._myTachoDataProvider = tachoDataProvider;
        }

        #region ISettingsDataProvider Members

        #region Settings

        public ILanguageType CurrentLanguage
        {
            get
            {
                // The query runs only while the cache is empty. When it returns no row, the
                // exception leaves the field null, so the next access queries again.
                if (this._myCurrentLanguage == null)
                {
                    DataTable output = GetData("usp_CurrentLangage_Select", null);
                    if (output.Rows.Count < 1)
                    {
                        throw new InvalidOperationException("Attempting to get CurrentLanguage when it has not been set.");
                    }
                    this._myCurrentLanguage = new LanguageType(output.Rows[0]);
                }
                return this._myCurrentLanguage;
            }
        }

        public Common.XCut.Enum.EnumSupportedLanguage CurrentLanguageId
        {
            // Goes through CurrentLanguage, so this can trigger the query and throw
            // InvalidOperationException when no language row exists.
            get { return this.CurrentLanguage.LanguageId; }
        }

        public string CurrentLanguageCultureCode
        {
            get { return this.CurrentLanguage.CultureCode; }
        }

        public ICountryType CurrentCountry
        {
            get
            {
                if (this._myCurrentCountry == null)
                {
                    // Same lazy pattern as CurrentLanguage: no row throws, and the cache stays
                    // empty so a later access retries.
                    DataTable output = GetData("usp_CurrentCountry_Select", null);
                    if (output.Rows.Count < 1)
                    {
                        throw new InvalidOperationException("Attempting to get CurrentCountry when it has not been set.");
                    }
                    this._myCurrentCountry = new CountryType(output.Rows[0]);
                }
                return this._myCurrentCountry;
            }
        }

        public Common.XCut.Enum.EnumSupportedCountry CurrentCountryId
        {
            get { return this.CurrentCountry.CountryId; }
        }

        public ITachoType CurrentTacograph
        {
            // Not cached: each access asks the provider again, so the value follows any change to
            // the stored tachograph type.
            get { return this._myTachoDataProvider.GetTachoTypeFromDB(); }
        }

        public string CurrentTacographTachoNameId
        {
            // Each of these properties fetches the record separately, so reading several flags
            // queries the provider several times. If the provider returns null, the member access
            // throws NullReferenceException.
            get { return this._myTachoDataProvider.GetTachoTypeFromDB().TachoNameId; }
        }

        public EnumSupportedTachographModel CurrentTacographTachoId
        {
            get { return this._myTachoDataProvider.GetTachoTypeFromDB().TachoId; }
        }

        public Boolean CurrentTachographIsDigital
        {
            get { return this._myTachoDataProvider.GetTachoTypeFromDB().IsDigital; }
        }

        public Boolean CurrentTachographIsAnalogue
        {
            get { return this._myTachoDataProvider.GetTachoTypeFromDB().IsAnalogue; }
        }

        public Boolean CurrentTachographIsRadioStyle
        {
            get { return this._myTachoDataProvider.GetTachoTypeFromDB().IsRadioStyle; }
        }

        public Boolean CurrentTachographHasDilSwitches
        {
            get { return this._myTachoDataProvider.GetTachoTypeFromDB().HasDilSwitches; }
        }

        #endregion

        #region Rolling Road

        public IRollingRoadDetails CurrentRollingRoadDetails
        {
            get
            {
                // Same lazy pattern: no row throws InvalidOperationException and leaves the cache
                // empty for a retry.
                if (this._myCurrentRollingRoadDetails == null)
                {
                    DataTable output = GetData("usp_CurrentRollingRoadDetails_Select", null);
                    if (output.Rows.Count < 1)
                    {
                        throw new InvalidOperationException("Attempting to get CurrentRollingRoadDetails when it has not been set.");
                    }
                    this._myCurrentRollingRoadDetails = new RollingRoadDetails(output.Rows[0]);
                }
                return this._myCurrentRollingRoadDetails;
            }
        }

        public Common.XCut.Enum.EnumRollingRoadType CurrentRollingRoadTypeId
        {
            // All rolling road values come from the one cached details object, so they are
            // consistent with each other but are loaded only once.
            get { return this.CurrentRollingRoadDetails.RollingRoadTypeId; }
        }

        public short CurrentRollingRoadTestSpeed
        {
            get { return this.CurrentRollingRoadDetails.CurrentRollingRoadTestSpeed; }
        }

        public int CurrentRollingRoadKFactor
        {
            get { return this.CurrentRollingRoadDetails.CurrentRollingRoadKFactor; }
        }

        public int CurrentRollingRoadMultiplicationFactor
        {
            get { return this.CurrentRollingRoadDetails.CurrentRollingRoadMultiplicationFactor; }
        }

        public int CurrentRollingRoadMaxLError
        {
            get { return this.CurrentRollingRoadDetails.CurrentRollingRoadMaxLError; }
        }

        public int CurrentRollingRoadNumLMeasures
        {
            get { return this.CurrentRollingRoadDetails.CurrentRollingRoadNumLMeasures; }
        }

        public int CurrentRollingRoadMaxDiscardPercentage
        {
            get { return this.CurrentRollingRoadDetails.CurrentRollingRoadMaxDiscardPercentage; }
        }

        #endregion

        #region Workshop Settings

        public IWorkshopCalibrationSettings WorkshopCalibrationSettings
        {
            get
            {
                if (this._myWorkshopCalibrationSettings == null)
                {
                    // Same lazy pattern: no row throws, and the field stays null so the next
                    // access queries again.
                    DataTable output = GetData("usp_WorkshopCalibrationSettings_Select", null);
                    if (output.Rows.Count < 1)
                    {
                        throw new InvalidOperationException("Attempting to get WorkshopCalibrationSettings when it has not been set.");
                    }
                    this._myWorkshopCalibrationSettings = new WorkshopCalibrationSettings(output.Rows[0]);
                }
                return this._myWorkshopCalibrationSettings;
            }
        }

        public IWorkshopSettings WorkshopSettings
        {
            get
            {
                if (this._myWorkshopSettings == null)
                {
                    // Unlike the other cached settings, there is no row count check here; the
                    // whole table, even an empty one, is handed to the WorkshopSettings
                    // constructor, and that object is cached.
                    DataTable output = GetData("usp_WorkshopSettings_Select", null);

                    this._myWorkshopSettings = new WorkshopSettings(output);
                    
                }
                return this._myWorkshopSettings;
            }
        }

        public int FixedDistanceTrackLength
        {
            // These values read through WorkshopCalibrationSettings, so the first one touched
            // loads the settings and can throw when no row exists.
            get { return this.WorkshopCalibrationSettings.FixedDistanceTrackLength; }
        }

        public int FixedDistance1NumberOfRuns
        {
            get { return this.WorkshopCalibrationSettings.FixedDistance1NumberOfRuns; }
        }

        public int FixedDistance2TrackLength
        {
            get { return this.WorkshopCalibrationSettings.FixedDistanceTrackLength; }
        }

        public int FixedDistance2NumberOfRuns
        {
            get { return this.WorkshopCalibrationSettings.FixedDistance2NumberOfRuns; }
        }

        public int RpmSensorTestRpm
        {
            get { return this.WorkshopCalibrationSettings.RpmSensorTestRpm; }
        }

        #endregion
        /// <summary>
        /// Returns the same cached list instance on every call, so a caller that adds to or removes
        /// from it changes what later callers see.
        /// </summary>
        public List<ICountryType> GetAllSupportedCountry()
        {
            if (this._myAllSupportedCountry == null)
            {
                // The empty list is stored before the query runs. If GetData throws, the field
                // keeps that empty list, and later calls return it without querying again. A query
                // with no rows also caches an empty list.
                this._myAllSupportedCountry = new List<ICountryType>();
                DataTable output = GetData("usp_SupportedCountryAll_Select", null);
                foreach (DataRow myRow in output.Rows)
                {
                    this._myAllSupportedCountry.Add(new CountryType(myRow));
                }
            }
            return this._myAllSupportedCountry;
        }

        public List<ILanguageType> GetAllSupportedLanguage()
        {
            if (this._myAllSupportedLanguage == null)
            {
                // As with countries, the list is cached before it is filled, so a failed or empty
                // query leaves an empty list that is never reloaded.
                this._myAllSupportedLanguage = new List<ILanguageType>();
                DataTable output = GetData("usp_SupportedLanguageAll_Select", null);
                foreach (DataRow myRow in output.Rows)
                {
                    this._myAllSupportedLanguage.Add(new LanguageType(myRow));
                }
            }
            return this._myAllSupportedLanguage;
        }

        public ICountryType GetSupportedCountryByCountryId(Common.XCut.Enum.EnumSupportedCountry countryId)
        {
            // Not cached: each call queries by the enum's integer value and returns null when no
            // row matches.
            var result = GetData("usp_CountryByCountryId_Select", new List<SyleliaSqlParameter> { new SyleliaSqlParameter("@CountryId", SqlDbType.NVarChar, (int)countryId, ParameterDirection.Input) });
            if (result.Rows.Count > 0)
            {
                return new CountryType(result.Rows[0]);
            }
            return null;
        }

        public ILanguageType GetSupportedLanguageByLanguageId(Common.XCut.Enum.EnumSupportedLanguage languageId)
        {
            // Not cached, like the country lookup; it returns null when the language id has no
            // row.
            var result = GetData("usp_LanguageByLanguageId_Select", new List<SyleliaSqlParameter> { new SyleliaSqlParameter("@LanguageId", SqlDbType.NVarChar, (int)languageId, ParameterDirection.Input) });
            if (result.Rows.Count > 0)
            {
                return new LanguageType(result.Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// Maps the stored PulsarValue to an enum. For example, a stored 2 gives Pulse2PerRev and a
        /// stored 8 gives Pulse8PerRev; any other number throws.
        /// </summary>
        public EnumSupportedSensorPulsesPerRevType CurrentSensorPulsesPerRev()
        {
            try
            {
                DataTable resultTable = GetData("usp_CurrentPulsar_Select", null);
                if (resultTable.Rows.Count >= 1)
                {
                    // A database null arrives as DBNull, not null, so it passes this check; its
                    // ToString gives an empty string, and int.Parse then throws FormatException,
                    // which the catch below wraps.
                    if (resultTable.Rows[0]["PulsarValue"] != null)
                    {
                        // Parsing the text form lets the column hold any type whose string is a
                        // whole number.
                        int pulsePerRev = int.Parse(resultTable.Rows[0]["PulsarValue"].ToString());
                        switch (pulsePerRev)
                        {
                            case 2:
                                return EnumSupportedSensorPulsesPerRevType.Pulse2PerRev;
                            case 8:
                                return EnumSupportedSensorPulsesPerRevType.Pulse8PerRev;
                            default:
                                // This exception is thrown inside the try, so it is also caught
                                // and wrapped by the handler below.
                                throw new Common.XCut.SyleliaExceptions.SyleliaException(
                                    "Invalid pulse per rev",
                                    EnumErrorCode.PracticeSettingsError_CoundNotRetrievePracticeSettingsFromDB,
                                    new Common.XCut.SyleliaExceptions.SyleliaAppExtendedExceptionInfo { SupportingData = "pulsePerRev = " + pulsePerRev});
                        }
                    }
                }
                // Reached when the procedure returns no rows or the value is null; it too is
                // caught and wrapped below.
                throw new Common.XCut.SyleliaExceptions.SyleliaException(
                            "usp_CurrentPulsar_Select returned 0 rows of data",
                            EnumErrorCode.PracticeSettingsError_CoundNotRetrievePracticeSettingsFromDB,
                            new Common.XCut.SyleliaExceptions.SyleliaAppExtendedExceptionInfo());
            }
            catch (Exception generalException)
            {
                // Every failure above, including the two specific SyleliaExceptions, is rewrapped
                // with PracticeSettings_UnknownError. The original exception survives only as the
                // inner exception, so callers must look there for the specific error code.
                Common.XCut.SyleliaExceptions.SyleliaException syleliaException = new Common.XCut.SyleliaExceptions.SyleliaException(
                    "Unknown error retrieving pulsar value from database",
                    generalException,
                    EnumErrorCode.PracticeSettings_UnknownError,
                    new Common.XCut.SyleliaExceptions.SyleliaAppExtendedExceptionInfo());
                throw syleliaException;
            }
        }

        #endregion
    }
}
