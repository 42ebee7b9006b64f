#if NET
namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.BL.Models
#else
namespace Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.BL.Models
#endif
{
    /// <summary>
    /// Finds the help document for the current country and language.
    /// </summary>
    public interface IHelpModel
    {
        /// <summary>
        /// Full path of the help document.
        /// </summary>
        string HelpFileForCurrentLanguage { get; }
    }
}
