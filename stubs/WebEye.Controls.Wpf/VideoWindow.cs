// Stand-in for WebEye.Controls.Wpf's VideoWindow (not served): the native window a camera renders into. No
// capture driver is used here, so no camera is ever found: the device list is empty and capture cannot start.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace WebEye.Controls.Wpf
{
    public class VideoWindow : HwndHost
    {
        private const int WS_CHILD = 0x40000000, WS_VISIBLE = 0x10000000;
        private WebCameraId _capturing;

        /// <summary>The capture devices attached: none.</summary>
        public IEnumerable<WebCameraId> GetVideoCaptureDevices() => new WebCameraId[0];

        public bool IsCapturing => _capturing != null;

        /// <summary>Starts capture from the camera; there is no camera here.</summary>
        public void StartCapture(WebCameraId camera)
        {
            if (camera == null) throw new ArgumentNullException(nameof(camera));
            throw new InvalidOperationException("No camera found: " + camera.Name);
        }

        public void StopCapture() => _capturing = null;

        /// <summary>The current video frame; without a capturing camera there is none.</summary>
        public Bitmap GetCurrentImage()
        {
            if (!IsCapturing) throw new InvalidOperationException("No camera is capturing.");
            return null;
        }

        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            IntPtr hwnd = CreateWindowEx(0, "static", string.Empty, WS_CHILD | WS_VISIBLE, 0, 0, 1, 1,
                hwndParent.Handle, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            return new HandleRef(this, hwnd);
        }

        protected override void DestroyWindowCore(HandleRef hwnd) => DestroyWindow(hwnd.Handle);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr CreateWindowEx(int exStyle, string className, string windowName, int style,
            int x, int y, int width, int height, IntPtr parent, IntPtr menu, IntPtr instance, IntPtr param);

        [DllImport("user32.dll")]
        private static extern bool DestroyWindow(IntPtr hwnd);
    }
}
