/*
 * Adds read-only flags for cancel, previous, next and finish to the page description.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts
{
    public interface IEmbeddedPageViewContext : IPageViewContext
    {
        bool CanCancel { get; }
        bool CanPrevious { get; }
        bool CanNext { get; }
        bool CanFinish { get; }
    }
}
