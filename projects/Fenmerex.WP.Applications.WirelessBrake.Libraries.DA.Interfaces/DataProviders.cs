/*
 * Declares the database and settings contracts from which the wireless brake code reads the
 * rolling road and the country, along with the data models they return.
 */
using Fenmerex.WP.Applications.WirelessBrake.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.WirelessBrake.Libraries.DA.Interfaces
{
    /// <summary>The rolling road chosen in the calibration settings (DatabaseProvider).</summary>
    public interface IWirelessBrakeDatabaseProvider
    {
        /// <summary>
        /// Returns the rolling road type as a string, unlike RollingRoadTypeId, which is an enum.
        /// </summary>
        string GetRbtType();
    }
}

namespace Fenmerex.WP.Applications.WirelessBrake.Libraries.DA.Interfaces.DataProviders
{
    /// <summary>The workshop settings the brake needs (SettingsDataProvider).</summary>
    public interface ISettingsDataProvider
    {
        IRollingRoadDetails CurrentRollingRoadDetails { get; }

        EnumSupportedCountry CurrentCountryId { get; }
    }
}

namespace Fenmerex.WP.Applications.WirelessBrake.Libraries.DA.Interfaces.DataModels
{
    /// <summary>
    /// Unlike the Taximeter interface of the same name, this one has no auto-correction threshold
    /// or factor.
    /// </summary>
    public interface IRollingRoadDetails
    {
        EnumRollingRoadType RollingRoadTypeId { get; }
        string RollingRoadName { get; }
        short CurrentRollingRoadTestSpeed { get; }
        int CurrentRollingRoadKFactor { get; }
        int CurrentRollingRoadMultiplicationFactor { get; }
        int CurrentRollingRoadMaxLError { get; }
        int CurrentRollingRoadNumLMeasures { get; }
        int CurrentRollingRoadMaxDiscardPercentage { get; }
    }

    public interface ICountryType
    {
        EnumSupportedCountry CountryId { get; }
    }

    /// <summary>
    /// Pairs a language id with a culture code string.
    /// </summary>
    public interface ILanguageType
    {
        EnumSupportedLanguage LanguageId { get; }
        string CultureCode { get; }
    }
}
