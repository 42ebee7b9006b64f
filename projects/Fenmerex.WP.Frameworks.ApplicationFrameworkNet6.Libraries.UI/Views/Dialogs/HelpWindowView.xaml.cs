using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using Fenmerex.WP.Common.XCut.Messages;
using CaliburnMicroExtensions = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.UI.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for HelpWindowView.xaml
    /// </summary>
    public partial class HelpWindowView
    {
        #region Private Fields
        private WinFormsInteropHost wfiHost = null;
        #endregion

        #region Constructors
        public HelpWindowView()
        {
            InitializeComponent();
        }
        #endregion Constructors

        #region Event Handlers
        /// <summary>
        /// wfiHost is set only by host_Loaded, so DisposePdf would throw if the window closed
        /// before the host loaded.
        /// </summary>
        private void WindowClosing(object sender, CancelEventArgs e)
        {
            CaliburnMicroExtensions.EA.Unsubscribe(this);

            this.wfiHost.DisposePdf();
        }

        private void host_Loaded(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine("PDFViewer WinFormsHost interop container loaded.");

            // Keeps the host for OnContentRendered and WindowClosing.
            this.wfiHost = (WinFormsInteropHost) sender;
        }

        /// <summary>
        /// Once the window content has been rendered, the help pdf load method [wfiHost.LoadPdf()] is called,
        /// which opens the help document in an external PDF viewer.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);

            // Loads only when host_Loaded has already stored the host; otherwise no PDF is opened.
            if (this.wfiHost != null)
            {
                try
                {
                    this.wfiHost.LoadPdf();			// Open PDF Doc member 'DocPath'
                }
                catch (Exception exception)
                {
                    // A missing help file throws here; nothing above this render callback catches
                    // it, so it goes to the host's error display and the empty window closes.
                    CaliburnMicroExtensions.EA.Publish(new ThreadingExceptionMessage(this, exception));
                    base.Close();
                    return;
                }
                Trace.WriteLine("Help Window now rendered - now showing help PDFViewer ( PDF loading may still be in progress ).");

                // Closes the window once the viewer has been started, so this window is not left
                // open for the user.
                base.Close();
            }
        }
        #endregion Event Handlers

    }

}
