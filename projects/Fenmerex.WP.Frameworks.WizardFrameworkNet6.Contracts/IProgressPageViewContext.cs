/*
 * Progress page contract: WPF Visibility values for showing download, save, search and arrows, a
 * settable Arrows flag, and settable texts for the first three.
 */
using System.Windows;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts
{
    public interface IProgressPageViewContext : IPageViewContext
    {
        public Visibility ShowDownload { get; }
        public Visibility ShowSave { get; }
        public Visibility ShowSearch { get; }
        public Visibility ShowArrows { get; }
        public bool Arrows { get; set; }

        public string DownloadText { get; set; }
        public string SaveText { get; set; }
        public string SearchText { get; set; }
    }
}
