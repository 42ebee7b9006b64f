using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataModels;

namespace Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders
{
    /// <summary>
    /// The application's environment as stored in its database: the language and country the
    /// workshop has chosen.
    /// </summary>
    public interface IAppEnvironmentDataProvider
    {
        /// <summary>
        /// The language the application runs in (hosts set the UI culture from its culture code).
        /// </summary>
        ILanguageInfo GetCurrentLanguage();

        /// <summary>
        /// The country and languages used to pick the help document.
        /// </summary>
        INationInfoExt GetCurrentNationDetails();
    }
}
