#if NET
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
#else
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
#endif

#if NET
namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.DA.DataProviders
#else
namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.DataProviders
#endif
{
    /// <summary>
    /// The help details of one help request. The application framework plug-in shows the help
    /// window with the request passed as "pageDescription", and the container hands that request
    /// on to this constructor.
    /// </summary>
    public class HelpDocumentationDataProvider : IHelpDocumentationDataProvider
    {
        public HelpDocumentationDataProvider(HelpRequestMessage pageDescription)
        {
            if (pageDescription != null)
            {
                PDFBookmark = pageDescription.HelpBookmark;
                Description = pageDescription.PageDescription;
                HelpDocument = pageDescription.HelpDocument;
            }
        }

        public string PDFBookmark { get; private set; }

        public string Description { get; private set; }

        public string HelpDocument { get; private set; }

        /// <summary>
        /// The requested help document, or the empty string when the request named none.
        /// </summary>
        public string GetBaseFileName()
        {
            return HelpDocument ?? string.Empty;
        }
    }
}
