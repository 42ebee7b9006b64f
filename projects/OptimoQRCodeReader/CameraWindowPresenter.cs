/*
 * Wraps a VideoWindow as the presenter's HwndHost, exposes its native window handle, and disposes
 * the host when the dispatcher begins shutdown.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using HwndExtensions.Host;
using WebEye.Controls.Wpf;

namespace OptimoQRCodeReader
{
    public class CameraWindowPresenter : HwndHostPresenter
    {
        VideoWindow _cameraWindow;

        public CameraWindowPresenter()
        {
            _cameraWindow = new VideoWindow();
            this.HwndHost = _cameraWindow;
            RegisterToAppShutdown();
        }

        /// <summary>
        /// Read from the stored VideoWindow field, so it keeps pointing at that window even if
        /// HwndHost is reassigned.
        /// </summary>
        public IntPtr Handle { get { return _cameraWindow.Handle; } }

        void RegisterToAppShutdown()
        {
            Application.Current.Dispatcher.ShutdownStarted += OnShutdownStarted;
        }

        void OnShutdownStarted(Object sender, EventArgs e)
        {
            Dispose();
        }

        /// <summary>
        /// Disposal only happens on the managed path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                HwndHost?.Dispose();
        }
    }
}
