// Declared nowhere in the first commit; written from its callers (XmlBuilder 032, WorkshopSettings 057/083/137) in the
// namespaces they use. Belongs to the WorkshopSettings DA.Interfaces assembly once that exists.
using System.Collections.Generic;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels
{
    /// <summary>
    /// A country the workshop can be set to: its description and its numeric reference in the database.
    /// </summary>
    public interface ICountry
    {
        string CountryDescription { get; set; }

        int CountryRef { get; set; }

        void Clear();
    }
}

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders
{
    using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;

    public interface ICountryDataProvider
    {
        bool UpdateCountry(ICountry country);

        IList<ICountry> ReturnSupportedCountries();

        ICountry ReturnSelectedCountry();
    }
}
