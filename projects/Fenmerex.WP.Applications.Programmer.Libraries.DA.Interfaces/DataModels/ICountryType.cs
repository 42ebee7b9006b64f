/*
 * Read-only country entry that pairs an enum id with a tag, a description and a supported flag.
 */
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    public interface ICountryType
    {
        EnumSupportedCountry CountryId { get; }

        string AlphaRefTag { get; }

        string Description { get; }

        bool IsSupported { get; }
    }
}
