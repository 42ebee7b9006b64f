using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace Fenmerex.WP.Common.Controls.PDFViewerControl
{
    /// <summary>
    /// Shows a PDF file: setting PDFPath hands an existing file to the system PDF viewer (as the help window of
    /// part 039 does); Dispose releases this side's handle to that viewer process. Written from its caller
    /// (part 152 PDFSheetViewModel, which finds it by the name "pdf" and disposes it when the page closes).
    /// </summary>
    public class PDFViewer : UserControl, IDisposable
    {
        public static readonly DependencyProperty PDFPathProperty =
            DependencyProperty.Register("PDFPath", typeof(string), typeof(PDFViewer), new PropertyMetadata(null, OnPDFPathChanged));

        private Process pdfProcess;

        public string PDFPath
        {
            get { return (string)GetValue(PDFPathProperty); }
            set { SetValue(PDFPathProperty, value); }
        }

        private static void OnPDFPathChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((PDFViewer)d).LoadPdf(e.NewValue as string);
        }

        private void LoadPdf(string path)
        {
            Dispose();
            if (string.IsNullOrEmpty(path))
                return;
            if (!File.Exists(path))
            {
                Trace.WriteLine("[PDFViewer] file not found: " + path);
                return;
            }
            pdfProcess = Process.Start(path);
        }

        public void Dispose()
        {
            if (pdfProcess != null)
            {
                pdfProcess.Dispose();
                pdfProcess = null;
            }
        }
    }
}
