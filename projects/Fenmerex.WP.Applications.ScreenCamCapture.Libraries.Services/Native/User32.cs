using System;
using System.Runtime.InteropServices;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Native
{
    /// <summary>The user32 window-style calls the camera window makes (CameraScreenView, part 146).</summary>
    public static class User32
    {
        [DllImport("user32.dll")]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
    }
}
