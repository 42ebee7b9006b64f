using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows;
using WebEye.Controls.Wpf;

namespace OptimoQRCodeReader
{
    /// <summary>
    /// The reader's window (no part holds it; written from QRTarget's calls): the camera picture with the QR target
    /// over it. It starts the camera feed when loaded and hands the decoded code on when QRTarget finds one.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>True once the window has started to close; QRTarget then stops chaining scans.</summary>
        public bool IsClosing { get; private set; }

        /// <summary>The decoded QR code text, without the "QR code" prefix, once one was found.</summary>
        public string QrCode { get; private set; }

        private VideoWindow Camera => (VideoWindow)CameraPresenter.HwndHost;

        public IEnumerable<WebCameraId> GetVideoCaptureDevices() => Camera.GetVideoCaptureDevices();

        public void StartCapture(WebCameraId camera) => Camera.StartCapture(camera);

        public Bitmap GetCurrentImage() => Camera.GetCurrentImage();

        /// <summary>Keeps the code found (the text after the prefix of the given length) and writes it to standard output.</summary>
        public void ReturnQrCode(string result, int prefixLength)
        {
            QrCode = result.Substring(prefixLength);
            Console.Out.WriteLine(QrCode);
            Console.Out.Flush();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                QrTarget.StartCameraFeed(this);
            }
            catch (Exception ex)
            {
                // No usable camera (none attached, or the configured index is not there): scanning cannot start.
                Trace.WriteLine("OptimoQRCodeReader: camera not started: " + ex.Message);
                QrTarget.Status.Content = "No camera found.";
                QrTarget.Scan.IsEnabled = false;
            }
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            IsClosing = true;
            Camera.StopCapture();
        }
    }
}
