#if NET
namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.DA.DataModels
#else
namespace Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataModels
#endif
{
    /// <summary>
    /// The current language of the application.
    /// </summary>
    public interface ILanguageInfo
    {
        /// <summary>
        /// The .NET culture name of the language (e.g. "sv-SE").
        /// </summary>
        string CultureCode { get; }
    }
}
