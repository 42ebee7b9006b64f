/*
 * Joins description, column schema and nested grid context, adding a search-box flag.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts
{
    public interface IDataGridPageViewContext : IHasDataGridPageViewContext, IPageViewContext, IHasDataGridColumnSchema
    {
        bool HasSearchBox { get; }
    }
}
