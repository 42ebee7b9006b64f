using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    /// <summary>
    /// Language, country, rolling-road and workshop settings are loaded once and then cached for
    /// the life of this instance, so later database changes are not seen. Tachograph values are not
    /// cached here; each access asks the tacho data provider again.
    /// </summary>
    public class SettingsDataProvider : DataProviderBase, Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders.ISettingsDataProvider
    {
        private ILanguageType myCurrentLanguage = null;
        private ICountryType myCurrentCountry = null;
        private IRollingRoadDetails myCurrentRollingRoadDetails = null;
        private IWorkshopCalibrationSettings myWorkshopCalibrationSettings = null;
        private IWorkshopSettings myWorkshopSettings = null;

        private List<ICountryType> myAllSupportedCountry = null;
        private List<ILanguageType> myAllSupportedLanguage = null;


        private ITachoDataProvider myTachoDataProvider = null;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsDataProvider" /> class
        /// </summary>
        /// <param name="serverName">The database server name</param>
        /// <param name="databaseName">The database name</param>
        /// <param name="tachoDataProvider">The tacho data provider</param>
        public SettingsDataProvider(string serverName, string databaseName, ITachoDataProvider tachoDataProvider)
            : base(serverName, databaseName)
        {
            if (tachoDataProvider == null)
            {
                throw new System.ArgumentNullException("tachoDataProvider");
            }
            else
            {
                myTachoDataProvider = tachoDataProvider;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns an ILanguageType containing the Current Language in SettingsDataProvider table
        /// </summary>
        /// 
        public ILanguageType CurrentLanguage
        {
            get
            {
                // The cache stays null until a row is found, so a failed lookup is retried on the
                // next access.
                if (myCurrentLanguage == null)
                {
                    DataTable retDataTable = GetData("usp_CurrentLangage_Select");
                    // An empty result throws instead of caching anything. Every property derived
                    // from CurrentLanguage throws in the same case.
                    if (retDataTable.Rows.Count < 1)
                    {
                        throw new InvalidOperationException("Attempting to get CurrentLanguage when it has not been set.");
                    }

                    // Only the first row is used; any further rows are ignored.
                    myCurrentLanguage = new DataModels.LanguageType(retDataTable.Rows[0]);
                }

                return myCurrentLanguage;
            }
        }

        /// <summary>
        /// Returns an EnumSupportedLanguage value containing the Current Language in SettingsDataProvider table
        /// </summary>
        /// 
        public EnumSupportedLanguage CurrentLanguageId
        {
            get
            {
                return CurrentLanguage.LanguageId;
            }
        }

        /// <summary>
        /// Returns an string containing the Culture Code of the Current Language in SettingsDataProvider table
        /// </summary>
        /// 
        public string CurrentLanguageCultureCode
        {
            get
            {
                return CurrentLanguage.CultureCode;
            }
        }

        /// <summary>
        /// Returns an ICountryType Container containing the Current Country in SettingsDataProvider table
        /// </summary>
        /// 
        public ICountryType CurrentCountry
        {
            get
            {
                if (myCurrentCountry == null)
                {
                    DataTable retDataTable = GetData("usp_CurrentCountry_Select");
                    if (retDataTable.Rows.Count < 1)
                    {
                        throw new InvalidOperationException("Attempting to get CurrentCountry when it has not been set.");
                    }

                    myCurrentCountry = new DataModels.CountryType(retDataTable.Rows[0]);
                }

                return myCurrentCountry;
            }
        }

        /// <summary>
        /// Returns a EnumSupportedCountry value containing the Current Country in SettingsDataProvider table
        /// </summary>
        /// 
        public EnumSupportedCountry CurrentCountryId
        {
            get
            {
                return CurrentCountry.CountryId;
            }
        }

        /// <summary>
        /// Returns ITachoType Container containing the Current Tacograph in SettingsDataProvider table
        /// </summary>
        /// 
        public ITachoType CurrentTacograph
        {
            get
            {
                // Each of the tachograph properties below makes a separate GetTachoTypeFromDB
                // call. Reading several of them in a row can query the database several times.
                return myTachoDataProvider.GetTachoTypeFromDB();
            }
        }

        /// <summary>
        /// Returns a string containing the current tacho name id in SettingsDataProvider table
        /// </summary>
        /// 
        public string CurrentTacographTachoNameId
        {
            get
            {
                return myTachoDataProvider.GetTachoTypeFromDB().TachoNameId;
            }
        }

        /// <summary>
        /// Returns a EnumSupportedTachographModel value containing the Current Tacograph in SettingsDataProvider table
        /// </summary>
        /// 
        public EnumSupportedTachographModel CurrentTacographTachoId
        {
            get
            {
                return myTachoDataProvider.GetTachoTypeFromDB().TachoId;
            }
        }

        /// <summary>
        ///  Returns a bool value containing the IsDigital value of the Current Tacograph in SettingsDataProvider table
        /// </summary>
        /// 
        public bool CurrentTachographIsDigital
        {
            get
            {
                return myTachoDataProvider.GetTachoTypeFromDB().IsDigital;
            }
        }

        /// <summary>
        /// Returns a bool value containing the IsAnalogue value of the Current Tacograph in SettingsDataProvider table
        /// </summary>
        /// 
        public bool CurrentTachographIsAnalogue
        {
            get
            {
                return myTachoDataProvider.GetTachoTypeFromDB().IsAnalogue;
            }
        }

        /// <summary>
        /// Returns a bool value containing the IsRadioStyle value of the Current Tacograph in SettingsDataProvider table
        /// </summary>
        /// 
        public bool CurrentTachographIsRadioStyle
        {
            get
            {
                return myTachoDataProvider.GetTachoTypeFromDB().IsRadioStyle;
            }
        }

        /// <summary>
        /// Returns a bool value containing the HasDilSwitches value of the Current Tacograph in SettingsDataProvider table
        /// </summary>
        /// 
        public bool CurrentTachographHasDilSwitches
        {
            get
            {
                return myTachoDataProvider.GetTachoTypeFromDB().HasDilSwitches;
            }
        }

        /// <summary>
        /// Returns IRollingRoadDetails container containing the Current Rolling Road Details in SettingsDataProvider table
        /// </summary>
        /// 
        public IRollingRoadDetails CurrentRollingRoadDetails
        {
            get
            {
                // All six rolling-road properties below share this single cached row.
                if (myCurrentRollingRoadDetails == null)
                {
                    DataTable retDataTable = GetData("usp_CurrentRollingRoadDetails_Select");
                    if (retDataTable.Rows.Count < 1)
                    {
                        // Throws when no row is found, which makes every rolling-road property
                        // throw until the data exists.
                        throw new InvalidOperationException("Attempting to get CurrentRollingRoadDetails when it has not been set.");
                    }

                    myCurrentRollingRoadDetails = new DataModels.RollingRoadDetails(retDataTable.Rows[0]);
                }

                return myCurrentRollingRoadDetails;
            }
        }

        /// <summary>
        /// Returns a EnumRollingRoadType value containing the Current Rolling Road Type in SettingsDataProvider table
        /// </summary>
        /// 
        public EnumRollingRoadType CurrentRollingRoadTypeId
        {
            get
            {
                return CurrentRollingRoadDetails.RollingRoadTypeId;
            }
        }

        /// <summary>
        /// Returns a short containing the current Test Speed value from DB
        /// </summary>
        public short CurrentRollingRoadTestSpeed
        {
            get
            {
                return CurrentRollingRoadDetails.CurrentRollingRoadTestSpeed;
            }
        }

        /// <summary>
        /// Returns an int containing the Current Rolling Road K factor
        /// </summary>
        public int CurrentRollingRoadKFactor
        {
            get
            {
                return CurrentRollingRoadDetails.CurrentRollingRoadKFactor;
            }
        }
        /// <summary>
        /// Returns an int containing the Current Rolling Road Multiplication Factor
        /// </summary>
        public int CurrentRollingRoadMultiplicationFactor
        {
            get
            {
                return CurrentRollingRoadDetails.CurrentRollingRoadMultiplicationFactor;
            }
        }

        /// <summary>
        /// Returns an int containing the Current Rolling Road Maximum L Error value
        /// </summary>
        public int CurrentRollingRoadMaxLError
        {
            get
            {
                return CurrentRollingRoadDetails.CurrentRollingRoadMaxLError;
            }
        }

        /// <summary>
        /// Returns an int containing the Current Rolling Road number of L measures
        /// </summary>
        public int CurrentRollingRoadNumLMeasures
        {
            get
            {
                return CurrentRollingRoadDetails.CurrentRollingRoadNumLMeasures;
            }
        }

        /// <summary>
        /// Returns an int containing the Current Rolling Road maximum discard percentage value
        /// </summary>
        public int CurrentRollingRoadMaxDiscardPercentage
        {
            get
            {
                return CurrentRollingRoadDetails.CurrentRollingRoadMaxDiscardPercentage;
            }
        }


        /// <summary>
        /// Returns an IWorkshopCalibrationSettings container containing the Workshop Calabration Settings in SettingsDataProvider table
        /// </summary>
        /// 
        public IWorkshopCalibrationSettings WorkshopCalibrationSettings
        {
            get
            {
                if (myWorkshopCalibrationSettings == null)
                {
                    DataTable retDataTable = GetData("usp_WorkshopCalibrationSettings_Select");
                    if (retDataTable.Rows.Count < 1)
                    {
                        throw new InvalidOperationException("Attempting to get WorkshopCalibrationSettings when it has not been set.");
                    }

                    myWorkshopCalibrationSettings = new Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels.WorkshopCalibrationSettings(retDataTable.Rows[0]);
                }

                return myWorkshopCalibrationSettings;
            }
        }

        /// <summary>
        /// Returns IWorkshopSettings container containing the Workshop Workshop Settings in SettingsDataProvider table
        /// </summary>
        /// 
        public IWorkshopSettings WorkshopSettings
        {
            get
            {
                if (myWorkshopSettings == null)
                {
                    // Unlike the other settings there is no row check here. The whole table, even
                    // an empty one, goes to WorkshopSettings and is cached.
                    DataTable retDataTable = GetData("usp_WorkshopSettings_Select");
                    myWorkshopSettings = new DataModels.WorkshopSettings(retDataTable);
                }

                return myWorkshopSettings;
            }
        }

        /// <summary>
        /// Returns a int containing the value of the FixedDistanceTrackLength property of the WorkshopCalibrartionSettings in the SettingsDataProvider Table
        /// </summary>
        /// 
        public int FixedDistanceTrackLength
        {
            get
            {
                // All the fixed-distance and bench-test values below come from one cached
                // WorkshopCalibrationSettings row. The first access throws if that row is missing.
                return WorkshopCalibrationSettings.FixedDistanceTrackLength;
            }
        }

        /// <summary>
        /// Returns an int containing the value of the FixedDistance1NumberOfRuns property of the WorkshopCalibrationSettings in the SettingsDataProvider Table
        /// </summary>
        /// 
        public int FixedDistance1NumberOfRuns
        {
            get
            {
                return WorkshopCalibrationSettings.FixedDistance1NumberOfRuns;
            }
        }

        /// <summary>
        /// Returns an int containing the value of the FixedDistanceTrackLength property of the WorkshopCalibrationSettings in the SettingsDataProvider Table
        /// </summary>
        /// 
        public int FixedDistance2TrackLength
        {
            get
            {
                return WorkshopCalibrationSettings.FixedDistanceTrackLength;
            }
        }

        /// <summary>
        /// Returns an int containing the value of the FixedDistance2NumberOfRuns property of the WorkshopCalibrationSettings in the SettingsDataProvider Table
        /// </summary>
        /// 
        public int FixedDistance2NumberOfRuns
        {
            get
            {
                return WorkshopCalibrationSettings.FixedDistance2NumberOfRuns;
            }
        }

        /// <summary>
        /// Returns a Double containing the value of the FixedDistanceRunTolerance property of the WorkshopCalibrationSettings in the SettingsDataProvider Table
        /// </summary>
        /// 
        public double FixedDistanceRunTolerance
        {
            get
            {
                return WorkshopCalibrationSettings.FixedDistanceRunTolerance;
            }
        }

        /// <summary>
        /// Returns a int containing the TachoId of the Digital Bench Test Type from the SettingsDataProvider DA
        /// </summary>
        /// 
        public int DigitalBenchTestType
        {
            get
            {
                return WorkshopCalibrationSettings.DigitalBenchTestType;
            }
        }

        /// <summary>
        /// Returns a int containing the test speed to use when testing the RPM Sensor as stored in the DB Setting Provider
        /// </summary>
        /// 
        public int RpmSensorTestRpm
        {
            get
            {
                return WorkshopCalibrationSettings.RpmSensorTestRpm;
            }
        }

        /// <summary>
        /// Returns a List of all Countries supported by the system from the SettingsDataProvider DA
        /// </summary>
        /// 
        public List<ICountryType> GetAllSupportedCountry()
        {
            // The list is built once and the same instance is returned every time. Changes a
            // caller makes to it show up for all later callers. An empty result is cached as an
            // empty list and is never queried again.
            if (myAllSupportedCountry == null)
            {
                myAllSupportedCountry = new System.Collections.Generic.List<ICountryType>();

                DataTable retDataTable = GetData("usp_SupportedCountryAll_Select");

                foreach (DataRow currRow in retDataTable.Rows)
                {
                    myAllSupportedCountry.Add(new DataModels.CountryType(currRow));
                }
            }

            return myAllSupportedCountry;
        }

        /// <summary>
        /// Returns a List of all Languages supported by the system from the SettingsDataProvider DA
        /// </summary>
        /// 
        public List<ILanguageType> GetAllSupportedLanguage()
        {
            if (myAllSupportedLanguage == null)
            {
                myAllSupportedLanguage = new System.Collections.Generic.List<ILanguageType>();

                DataTable retDataTable = GetData("usp_SupportedLanguageAll_Select");

                foreach (DataRow currRow in retDataTable.Rows)
                {
                    myAllSupportedLanguage.Add(new DataModels.LanguageType(currRow));
                }
            }

            return myAllSupportedLanguage;
        }

        /// <summary>
        /// Returns an ICountryType container from the SettingsDataProvider DA
        /// </summary>
        /// <param name="countryId"></param>
        /// <returns>ICountryType</returns>
        public ICountryType GetSupportedCountryByCountryId(EnumSupportedCountry countryId)
        {
            // The enum is sent as its integer value, with the parameter declared as NVarChar. The
            // result is not cached, and null is returned when no row matches.
            DataTable retDataTable = GetData("usp_CountryByCountryId_Select",
                                             new List<SyleliaSqlParameter> { new SyleliaSqlParameter("@CountryId",
                                                                                             SqlDbType.NVarChar,
                                                                                             (int)countryId,
                                                                                             ParameterDirection.Input)
                                                                        });
            if (retDataTable.Rows.Count > 0)
            {
                return new DataModels.CountryType(retDataTable.Rows[0]);
            }
            else
                return null;
        }

        /// <summary>
        /// Returns an ILanguageType container from the SettingsDataProvider DA
        /// </summary>
        /// <param name="languageId"></param>
        /// <returns>ILanguageType</returns>
        public ILanguageType GetSupportedLanguageByLanguageId(EnumSupportedLanguage languageId)
        {
            // Works the same way as the country lookup: the integer value goes under an NVarChar
            // parameter, and null is returned when nothing matches.
            DataTable retDataTable = GetData("usp_LanguageByLanguageId_Select",
                                             new List<SyleliaSqlParameter> { new SyleliaSqlParameter("@LanguageId",
                                                                                             SqlDbType.NVarChar,
                                                                                             (int)languageId,
                                                                                             ParameterDirection.Input)
                                                                        });
            if (retDataTable.Rows.Count > 0)
            {
                return new DataModels.LanguageType(retDataTable.Rows[0]);
            }
            else
                return null;
        }


        /// <summary>
        /// returns an EnumSensorPulsesPerRev value containing the Current pulsar value
        /// </summary>
        /// <returns></returns>
        public EnumSupportedSensorPulsesPerRevType CurrentSensorPulsesPerRev()
        {
            // Only stored values 2 and 8 are accepted. Every exception raised inside the try,
            // including the two thrown here on purpose, is caught below and rethrown wrapped as an
            // unknown error. Callers therefore always see the outer SyleliaException, with the
            // specific cause in its inner exception.
            try
            {
                DataTable retDT = GetData("usp_CurrentPulsar_Select");
                if (retDT.Rows.Count >= 1)
                {

                    // A database NULL comes back as DBNull, not null, so it passes this test. It
                    // then fails in int.Parse and ends up as the wrapped error.
                    if (retDT.Rows[0]["PulsarValue"] != null)
                    {
                        int pulsePerRev = int.Parse(retDT.Rows[0]["PulsarValue"].ToString());

                        switch (pulsePerRev)
                        {
                            case 2:
                                return EnumSupportedSensorPulsesPerRevType.PULSE1_2;
                            case 8:
                                return EnumSupportedSensorPulsesPerRevType.PULSE1_8;
                            default:
                                throw new SyleliaException("usp_CurrentPulsar_Select did not return valid value", EnumErrorCode.SystemSettingsDataProvider_CurrentSensorPulsesPerRev_UnhandledException, new SyleliaAppExtendedExceptionInfo
                                {
                                    SupportingData = "pulsePerRev = " + pulsePerRev
                                });
                        }
                    }

                }
                // This is reached when the table has no rows, or when the first cell is a C# null.
                throw new SyleliaException("usp_CurrentPulsar_Select did not return any data", EnumErrorCode.SystemSettings_DataNotFound, new SyleliaAppExtendedExceptionInfo());

            }
            catch (Exception ex)
            {
                throw new SyleliaException("An unknown error occurred", ex, EnumErrorCode.SystemSettingsDataProvider_CurrentSensorPulsesPerRev_UnhandledException, new SyleliaAppExtendedExceptionInfo());
            }
        }

        #endregion
    }
}
