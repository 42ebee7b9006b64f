/*
 * Holds a document path and bookmark as bindable dependency properties and opens that path as a
 * separate process through the shell's default handler. LoadPdf checks the path, throws if the
 * file does not exist, then starts the process and keeps it in PdfProcess. DisposePdf later
 * releases that stored Process object, and does nothing if no process was ever started.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Forms.Integration;
using CaliburnMicroExtensions = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.UI.Views.Dialogs
{
	/// <summary>
	/// PDF Viewer class which uses interop to lauch PDF viewer. 
	/// This launches an external process where the viewer will
	/// then execute the default PDF viewer independently.
	/// </summary>
	public class WinFormsInteropHost : WindowsFormsHost
	{
		#region DependencyProperties
		public static DependencyProperty DocPathProperty = DependencyProperty.Register("DocPath", typeof(string), typeof(WinFormsInteropHost));
		public static DependencyProperty DocBookmarkProperty = DependencyProperty.Register("DocBookmark", typeof(string), typeof(WinFormsInteropHost));
		#endregion

		private Process PdfProcess { get; set; }

		#region Properties
		public string DocPath { get => (string)GetValue(DocPathProperty); set => SetValue(DocPathProperty, value); }
		public string DocBookmark { get => (string)GetValue(DocBookmarkProperty); set => SetValue(DocBookmarkProperty, value); }
		#endregion

		#region Constructors
		public WinFormsInteropHost()
		{
			Trace.WriteLine("WinFormsInteropHost constructor entered.");
			WindowsFormsHost.EnableWindowsFormsInterop(); 
		}
		#endregion

		#region Method(s)
		public void LoadPdf()
		{
			Trace.WriteLine("[WinFormsInteropHost]-Creating new PDFViewer for PDFPath=" + DocPath + " / PDFBookmark=" + DocBookmark);

			// A null or empty path skips the launch without error and leaves PdfProcess unchanged.
			if (!string.IsNullOrEmpty(DocPath))
			{
                if (!File.Exists(DocPath))
                    throw new Exception("Could not find the help file.");

                // With UseShellExecute set to true, the OS opens the file with the application
                // registered for its extension instead of running the path as an executable.
                PdfProcess = new Process()
                {
                    StartInfo = new ProcessStartInfo(DocPath) { UseShellExecute = true }
                };

                PdfProcess.Start();
            }
        }

        public void DisposePdf()
        {
            if(PdfProcess != null)
            {
                // Dispose frees only this Process object's resources; the viewer that was started
                // keeps running.
                PdfProcess.Dispose();
                CaliburnMicroExtensions.EA.Unsubscribe(this);
            }
        }
		#endregion Method(s)
	}
}
