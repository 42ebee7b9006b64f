/*
 * View model for the help dialog, which shows a PDF help document and lets the user page through
 * it or close it. PDFPath is read from the help model on every access, while the bookmark,
 * description and document name are copied once from the data provider in the constructor. Next
 * and Previous only publish NextPageMessage and PreviousPageMessage through EA and keep no page
 * state here.
 */
using System.Diagnostics.CodeAnalysis;
using Caliburn.Micro;
using Fenmerex.WP.Common.Controls.PDFViewerControl.Messages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.BL.Models;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.PL.ViewModels;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.PL.ViewModels.Dialogs
{
    /// <summary>
    /// Help window, displays a list of help documentation and the document itself (PDF)
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Interfaces require a Prefix 'I'")]
    public sealed class HelpWindowViewModel : Screen, IHelpWindowViewModel
    {
        #region Properties

        private string HelpDocument { get; set; }
        public string PDFPath => _iModel.HelpFileForCurrentLanguage;
        public string PDFBookmark { get; private set; }
        public string Description { get; set; }

        #region Height/Width Properties

        private readonly IHelpModel _iModel;
        /// <summary>
        /// The default dialog size is 800 by 440 before scaling through ScreenSize. Setting
        /// VMHeight or VMWidth raises change notification, so a bound view resizes.
        /// </summary>
        private double _iHeight = ScreenSize.ScaleHeight(440.0);
        private double _iWidth = ScreenSize.ScaleWidth(800.0);

        public double VMHeight
        {
            get => _iHeight;
            set
            {
                _iHeight = value;
                NotifyOfPropertyChange(() => VMHeight);
            }
        }

        public double VMWidth
        {
            get => _iWidth;
            set
            {
                _iWidth = value;
                NotifyOfPropertyChange(() => VMWidth);
            }
        }

        #endregion

        #endregion

        #region Default Constructor
        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="model"></param>
        public HelpWindowViewModel(IHelpModel model, IHelpDocumentationDataProvider helpDocumentationDataProvider)
        {
            // The model itself is kept, because PDFPath reads the current help file from it each
            // time.
            _iModel = model;

            PDFBookmark = helpDocumentationDataProvider.PDFBookmark;
            Description = helpDocumentationDataProvider.Description;
            HelpDocument = helpDocumentationDataProvider.HelpDocument;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Go to next page
        /// </summary>
        public void Next()
        {
            EA.Publish(new NextPageMessage());
        }

        /// <summary>
        /// Go to previous page
        /// </summary>
        public void Previous()
        {
            EA.Publish(new PreviousPageMessage());
        }

        /// <summary>
        /// Close the window
        /// </summary>
        public void Cancel()
        {
            // Passes true as the dialog result. The returned task is not awaited, so Cancel
            // returns before closing completes.
            TryCloseAsync(true);
        }

        #endregion
    }
}
