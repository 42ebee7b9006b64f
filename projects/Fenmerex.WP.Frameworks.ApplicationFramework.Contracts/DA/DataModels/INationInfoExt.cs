#if NET
namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.DA.DataModels
#else
namespace Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataModels
#endif
{
    /// <summary>
    /// The country and languages the help document is chosen by.
    /// </summary>
    public interface INationInfoExt
    {
        /// <summary>
        /// Two-letter code of the current country.
        /// </summary>
        string AlphaValue { get; }

        /// <summary>
        /// Two-letter code of the current language.
        /// </summary>
        string LanguageCode { get; }

        /// <summary>
        /// Two-letter code of the country's own language, tried when no document exists in the
        /// current language.
        /// </summary>
        string FallbackLanguage { get; }
    }
}
