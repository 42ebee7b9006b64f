/*
 * Shows a help PDF by handing a file path to an external program through a WinForms interop host
 * that carries the path and a bookmark. HelpWindowView captures the host when it raises Loaded,
 * then in OnContentRendered calls LoadPdf and closes itself at once, and WindowClosing then calls
 * DisposePdf. This order relies on Loaded firing before content is rendered: if the host was never
 * captured, nothing is loaded and the window stays open. DocBookmark is only written to the trace.
 */
namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.UI.Views.Dialogs
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Windows;
    using System.Windows.Forms.Integration;

    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
    using Fenmerex.WP.Themes;

    #region HelpWindowView Classes

    public class WinFormsInteropHost : WindowsFormsHost
    {
        #region  Static
        /// <summary>
        /// Registered without metadata, so the default is null, which LoadPdf treats as nothing to
        /// show.
        /// </summary>
        public static DependencyProperty DocPathProperty = DependencyProperty.Register("DocPath", typeof(string), typeof(WinFormsInteropHost));

        public static DependencyProperty DocBookmarkProperty = DependencyProperty.Register("DocBookmark", typeof(string), typeof(WinFormsInteropHost));

        #endregion

        #region  Constructors and Destructors
        public WinFormsInteropHost()
        {
            Trace.WriteLine("WinFormsInteropHost constructor entered.");
            EnableWindowsFormsInterop();
        }

        #endregion

        #region  Properties

        /// <summary>
        /// Stays null when DocPath is empty or Process.Start returns null, and DisposePdf then does
        /// nothing.
        /// </summary>
        private Process PdfProcess { get; set; }

        public string DocPath
        {
            get => (string)GetValue(DocPathProperty);
            set => SetValue(DocPathProperty, value);
        }

        public string DocBookmark
        {
            get => (string)GetValue(DocBookmarkProperty);
            set => SetValue(DocBookmarkProperty, value);
        }

        #endregion

        #region  Methods
        /// <summary>
        /// Create a new PDF view
        /// </summary>
        public void LoadPdf()
        {
            Trace.WriteLine("[WinFormsInteropHost]-Creating new PDFViewer for PDFPath=" + this.DocPath + " / PDFBookmark="
                                 + this.DocBookmark);

            // A null or empty path makes LoadPdf a silent no-op rather than an error.
            if (!string.IsNullOrEmpty(this.DocPath))
            {
                var bFileExists = File.Exists(this.DocPath);

                if (!bFileExists)
                {
                    // Thrown before any process starts; OnContentRendered does not catch it, so
                    // its Close call is never reached.
                    throw new Exception("Could not find the help file.");
                }

                PdfProcess = Process.Start(this.DocPath);
            }
        }

        public void DisposePdf()
        {
            if (this.PdfProcess != null)
            {
                // Releases only the Process object's resources; disposing a Process does not end
                // the program that was started.
                this.PdfProcess.Dispose();

                EA.Unsubscribe(this);
            }
        }

        #endregion
    }

    #endregion

    /// <summary>
    /// Interaction logic for HelpWindowView.xaml
    /// </summary>
    public partial class HelpWindowView
    {
        #region  Constructors and Destructors
        public HelpWindowView()
        {
            this.InitializeComponent();
        }

        #endregion

        #region  Methods
        private void WindowClosing(object sender, CancelEventArgs e)
        {
            EA.Unsubscribe(this);

            // Null when host_Loaded never ran, for example if the window closes before its content
            // loads.
            if (wfiHost != null)
            {
                wfiHost.DisposePdf();
            }
        }

        private void host_Loaded(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine("PDFViewer WinFormsHost interop container loaded.");

            // The cast throws InvalidCastException if this handler is wired to any element other
            // than a WinFormsInteropHost.
            wfiHost = (WinFormsInteropHost)sender;
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);

            // Without a captured host, both loading and the automatic close are skipped.
            if (wfiHost != null)
            {
                wfiHost.LoadPdf();
                Trace.WriteLine("Help Window now rendered - now showing help PDFViewer ( PDF loading may still be in progress ).");

                // The help window closes once the viewer has been started, so WindowClosing runs
                // DisposePdf after the PDF was handed to it.
                this.Close();
            }
        }
        #endregion

        WinFormsInteropHost wfiHost;
    }
}
