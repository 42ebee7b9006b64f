namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels
{
    using Fenmerex.WP.Common.XCut.Enum;

    /// <summary>
    /// Written from its implementer in part 110 (LanguageType) and its callers.
    /// </summary>
    public interface ILanguageType
    {
        EnumSupportedLanguage LanguageId { get; }
        string Description { get; }
        string CultureCode { get; }
        string ResourceId { get; }
        bool IsSupported { get; }
    }
}
