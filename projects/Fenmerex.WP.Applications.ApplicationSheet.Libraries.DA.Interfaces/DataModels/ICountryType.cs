namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels
{
    using Fenmerex.WP.Common.XCut.Enum;

    /// <summary>
    /// Written from its implementer in part 110 (CountryType) and its callers.
    /// </summary>
    public interface ICountryType
    {
        EnumSupportedCountry CountryId { get; }
        string AlphaRefTag { get; }
        string Description { get; }
        bool IsSupported { get; }
    }
}
