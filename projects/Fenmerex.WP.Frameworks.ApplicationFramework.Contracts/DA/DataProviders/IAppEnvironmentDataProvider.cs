#if NET
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.DA.DataModels;
#else
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataModels;
#endif

#if NET
namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.DA.DataProviders
#else
namespace Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders
#endif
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
#if NET

        /// <summary>
        /// The station's fingerprint, read once at start and passed with every error report (178, 103, 168, 196).
        /// </summary>
        string GetAppFingerprint();
#endif
    }
}
