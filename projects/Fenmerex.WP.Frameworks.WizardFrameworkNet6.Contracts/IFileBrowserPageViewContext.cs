/*
 * Page contract that adds a read-only title for a file browser page.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts
{
    public interface IFileBrowserPageViewContext : IPageViewContext
    {
        public string FileBrowserTitle { get; }
    }
}
