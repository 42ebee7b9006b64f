/*
 * Page contract that also hands out a data grid page view context.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts
{
    public interface IHasDataGridPageViewContext : IPageViewContext
    {
        public IDataGridPageViewContext PageViewContext { get; }
    }
}
