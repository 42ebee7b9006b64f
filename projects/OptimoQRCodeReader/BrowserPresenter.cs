/*
 * Hosts a WPF WebBrowser as the presenter's HwndHost and disposes that host once the application's
 * dispatcher starts shutting down.
 */
using System;
using HwndExtensions.Host;
using System.Windows.Interop;
using System.Windows;

namespace OptimoQRCodeReader
{
    public class BrowserPresenter : HwndHostPresenter
    {
        public BrowserPresenter()
        {
            var browserCtrl = new System.Windows.Controls.WebBrowser();
            browserCtrl.Source = new Uri("");
            HwndHost = browserCtrl; //uiElement becomes an HwndHost

            RegisterToAppShutdown();
        }

        /// <summary>
        /// Application.Current must exist when the constructor runs, or this subscription throws.
        /// </summary>
        void RegisterToAppShutdown()
        {
            Application.Current.Dispatcher.ShutdownStarted += OnShutdownStarted;
        }

        void OnShutdownStarted(Object sender, EventArgs e)
        {
            Dispose();
        }

        /// <summary>
        /// Only a managed dispose releases the hosted window; the finalizer path leaves it alone.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                HwndHost?.Dispose();
        }
    }
}
