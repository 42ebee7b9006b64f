/*
 * Current settings access for the selected language, country and tachograph, each given as an
 * object and again as flat id and flag properties. It also covers workshop and rolling road
 * settings and the supported country and language lists and lookups. The flat properties repeat
 * members of ITachoType, ILanguageType and ICountryType, and nothing here makes them agree with
 * the objects.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders
{
    public interface ISettingsDataProvider
    {
        EnumSupportedLanguage CurrentLanguageId { get; }
        string CurrentLanguageCultureCode { get; }
        ILanguageType CurrentLanguage { get; }
        EnumSupportedCountry CurrentCountryId { get; }
        ICountryType CurrentCountry { get; }
        ITachoType CurrentTacograph { get; }
        string CurrentTacographTachoNameId { get; }
        EnumSupportedTachographModel CurrentTacographTachoId { get; }
        bool CurrentTachographIsDigital { get; }
        bool CurrentTachographIsAnalogue { get; }
        bool CurrentTachographIsRadioStyle { get; }

        /// <summary>
        ///  Is the Tacho DIL Switch Supported?
        /// </summary>
        bool CurrentTachographHasDilSwitches { get; }
        /// <summary>
        /// WorkshopCalibrationSettings holds typed values and WorkshopSettings holds strings under
        /// similar names. The flat fixed-distance, bench test and RPM properties below repeat the
        /// typed ones, except FixedDistance2TrackLength, which has no counterpart in
        /// IWorkshopCalibrationSettings.
        /// </summary>
        IWorkshopCalibrationSettings WorkshopCalibrationSettings { get; }
        IWorkshopSettings WorkshopSettings { get; }                                                

        int FixedDistanceTrackLength { get; }
        double FixedDistanceRunTolerance { get; }
        int FixedDistance1NumberOfRuns { get; }
        int FixedDistance2TrackLength { get; }
        int FixedDistance2NumberOfRuns { get; }
        int DigitalBenchTestType { get; }                               
        int RpmSensorTestRpm { get; }

        /// <summary>
        /// The seven flat rolling road properties below match IRollingRoadDetails members by name
        /// and type. In this contract, the rest of that detail, such as the correction factors, is
        /// reachable only through CurrentRollingRoadDetails.
        /// </summary>
        IRollingRoadDetails CurrentRollingRoadDetails { get; }
        EnumRollingRoadType CurrentRollingRoadTypeId { get; }
        short CurrentRollingRoadTestSpeed { get; }
        int CurrentRollingRoadKFactor { get; }
        int CurrentRollingRoadMultiplicationFactor { get; }
        int CurrentRollingRoadMaxLError { get; }
        int CurrentRollingRoadNumLMeasures { get; }
        int CurrentRollingRoadMaxDiscardPercentage { get; }

        List<ICountryType> GetAllSupportedCountry();
        List<ILanguageType> GetAllSupportedLanguage();
        ICountryType GetSupportedCountryByCountryId(EnumSupportedCountry countryId);
        ILanguageType GetSupportedLanguageByLanguageId(EnumSupportedLanguage languageId);
        EnumSupportedSensorPulsesPerRevType CurrentSensorPulsesPerRev();
    }
}
