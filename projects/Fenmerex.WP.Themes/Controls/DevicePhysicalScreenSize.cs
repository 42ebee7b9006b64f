using System;
using System.Runtime.InteropServices;
using System.Windows;

#if THEMES_NET6
namespace Fenmerex.WP.ThemesNet6
#else
namespace Fenmerex.WP.Themes
#endif
{
    /// <summary>
    /// The primary screen's size in physical pixels, whatever the DPI scaling (no part holds it; written from its
    /// callers: OptimoQRCodeReader's QRTarget, which tells a 1200-pixel-high tablet screen apart, and the GNSS map
    /// page, whose sizes are given for that 1200-pixel-high screen).
    /// </summary>
    public class DevicePhysicalScreenSize
    {
        private const int DESKTOPVERTRES = 117, DESKTOPHORZRES = 118;
        private const double ReferenceHeight = 1200;

        public DevicePhysicalScreenSize()
        {
            IntPtr screenDc = GetDC(IntPtr.Zero);
            try
            {
                ScreenWidth = GetDeviceCaps(screenDc, DESKTOPHORZRES);
                ScreenHeight = GetDeviceCaps(screenDc, DESKTOPVERTRES);
            }
            finally
            {
                ReleaseDC(IntPtr.Zero, screenDc);
            }
        }

        public double ScreenWidth { get; }

        public double ScreenHeight { get; }

        /// <summary>Physical pixels per WPF (device-independent) pixel of the primary screen.</summary>
        public double DpiScaling => ScreenHeight / SystemParameters.PrimaryScreenHeight;

        /// <summary>A height given for the 1200-pixel-high reference screen, in physical pixels of this screen.</summary>
        public double ScaleHeight(double height)
        {
            return height * ScreenHeight / ReferenceHeight;
        }

        public Size GetDeviceScreenDimensions()
        {
            return new Size(ScreenWidth, ScreenHeight);
        }

        [DllImport("user32.dll")]
        private static extern IntPtr GetDC(IntPtr hwnd);

        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);

        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int index);
    }
}
