using System;
using System.Runtime.InteropServices;

namespace OptimoQRCodeReader
{
    /// <summary>
    /// The primary screen's size in physical pixels, whatever the DPI scaling (no part holds it; written from
    /// QRTarget, which tells a 1200-pixel-high tablet screen apart).
    /// </summary>
    public class DevicePhysicalScreenSize
    {
        private const int DESKTOPVERTRES = 117, DESKTOPHORZRES = 118;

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

        [DllImport("user32.dll")]
        private static extern IntPtr GetDC(IntPtr hwnd);

        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);

        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int index);
    }
}
