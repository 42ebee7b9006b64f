/*
 * Builds an IBenchTestDataProvider for a given tachograph type and a language tag string.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    public interface IBenchTestFactory
    {
        IBenchTestDataProvider BuildDataProvider(ITachoType tachoType, string languageAlphaRefTag);
    }
}
