using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.DA.DataModels;

namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.DA.DataProviders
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

        /// <summary>
        /// The station's fingerprint, read once at start and passed with every error report (178, 103, 168, 196).
        /// </summary>
        string GetAppFingerprint();
    }
}
