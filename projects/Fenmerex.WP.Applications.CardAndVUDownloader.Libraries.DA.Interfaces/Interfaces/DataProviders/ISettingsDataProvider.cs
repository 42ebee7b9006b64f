/*
 * Contract for reading country settings: the country currently configured, all supported
 * countries, and a single country looked up by its identifier.
 */
using System.Collections.Generic;

using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.DA.DataModels;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.DA.Interfaces.DataProviders
{
    public interface ISettingsDataProvider
    {
        EnumSupportedCountry CurrentCountryId { get; }

        CountryType CurrentCountry { get; }

        List<CountryType> GetAllSupportedCountry();
        CountryType GetSupportedCountryByCountryId(EnumSupportedCountry countryId);
    }
}
