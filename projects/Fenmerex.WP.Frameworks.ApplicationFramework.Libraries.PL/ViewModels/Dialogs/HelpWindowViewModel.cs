/*
 * Caliburn.Micro screen for the help window. It shows the help PDF for the current language at a
 * bookmark, with a description taken from the documentation data provider, and lets the user page
 * through it or close it. Next and Previous publish the PDF viewer's page messages through EA
 * instead of touching the view directly.
 */
using Caliburn.Micro;
using Fenmerex.WP.Common.Controls.PDFViewerControl.Messages;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.BL.Models;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.PL.ViewModels;
using Fenmerex.WP.Themes;
using static Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.BL;

namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.PL.ViewModels.Dialogs
{
    public sealed class HelpWindowViewModel : Screen, IHelpWindowViewModel
    {
        /// <summary>
        /// The starting size is scaled by ScreenSize from a base of 800 by 440. The setters below
        /// raise change notifications for bound views.
        /// </summary>
        private double _iHeight = ScreenSize.ScaleHeight(440);
        private double _iWidth = ScreenSize.ScaleWidth(800);

        private readonly IHelpModel model;

        public HelpWindowViewModel(IHelpModel model, IHelpDocumentationDataProvider helpDocumentationDataProvider)
        {
            this.model = model;
            // The bookmark, description and document are read from the provider once, at
            // construction.
            PDFBookmark = helpDocumentationDataProvider.PDFBookmark;
            Description = helpDocumentationDataProvider.Description;
            HelpDocument = helpDocumentationDataProvider.HelpDocument;
        }

        private string HelpDocument { get; set; }

        /// <summary>
        /// Read from the model on every access, not cached.
        /// </summary>
        public string PDFPath { get { return model.HelpFileForCurrentLanguage; } }

        public string PDFBookmark { get; private set; }

        public string Description { get; set; }


        public double VMHeight
        {
            get
            {
                return _iHeight;
            }
            set
            {
                _iHeight = value;
                NotifyOfPropertyChange(() => VMHeight);
            }
        }

        public double VMWidth
        {
            get
            {
                return _iWidth;
            }
            set
            {
                _iWidth = value;
                NotifyOfPropertyChange(() => VMWidth);
            }
        }

        public void Next()
        {
            EA.Publish(new NextPageMessage());
        }

        public void Previous()
        {
            EA.Publish(new PreviousPageMessage());
        }

        public void Cancel()
        {
            // Closes the screen with a dialog result of true. The returned task is not awaited.
            TryCloseAsync(true);
        }
    }
}
