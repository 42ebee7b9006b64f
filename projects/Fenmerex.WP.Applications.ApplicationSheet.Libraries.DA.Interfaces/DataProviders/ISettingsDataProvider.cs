namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataProviders
{
    using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Common.XCut.Enum;

    /// <summary>
    /// Written from its implementer in part 110 (SettingsDataProvider) and its callers.
    /// </summary>
    public interface ISettingsDataProvider
    {
        ILanguageType CurrentLanguage { get; }
        EnumSupportedLanguage CurrentLanguageId { get; }
        string CurrentLanguageCultureCode { get; }
        ICountryType CurrentCountry { get; }
        EnumSupportedCountry CurrentCountryId { get; }
    }
}
