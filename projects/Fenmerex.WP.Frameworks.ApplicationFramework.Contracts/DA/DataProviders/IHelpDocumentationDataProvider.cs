#if NET
namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.DA.DataProviders
#else
namespace Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders
#endif
{
    /// <summary>
    /// What the help window shows: the document, the bookmark to open it at and the page description.
    /// </summary>
    public interface IHelpDocumentationDataProvider
    {
        string PDFBookmark { get; }

        string Description { get; }

        string HelpDocument { get; }

        /// <summary>
        /// The base name of the help document; country and language codes are appended to it.
        /// </summary>
        string GetBaseFileName();
    }
}
