using System.Drawing;

namespace Fenmerex.WP.Applications.WorkshopSettingsTrayApp.Properties
{
    /// <summary>
    /// The tray icon resource MainWindow uses (the original resource file and its icon are not in the source):
    /// a blank placeholder icon embedded beside this file.
    /// </summary>
    internal static class Resources
    {
        internal static Icon settings
        {
            get
            {
                using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("Fenmerex.WP.Applications.WorkshopSettingsTrayApp.Properties.settings.ico"))
                {
                    return new Icon(stream);
                }
            }
        }
    }
}
