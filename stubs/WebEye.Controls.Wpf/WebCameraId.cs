// Stand-in for WebEye.Controls.Wpf's WebCameraId (not served): the name and device path of a capture device.
namespace WebEye.Controls.Wpf
{
    public sealed class WebCameraId
    {
        public WebCameraId(string name, string devicePath)
        {
            Name = name;
            DevicePath = devicePath;
        }

        public string Name { get; }

        public string DevicePath { get; }
    }
}
