/*
 * Carries three strings for a shortcut: its description, a file path and a new file path.
 */
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    using Interfaces.DataModels;

    public class Shortcut : IShortcut
    {
        public string NewFilePath { get; set; }
        public string FilePath { get; set; }
        public string ShortcutDescription { get; set; }
    }
}
