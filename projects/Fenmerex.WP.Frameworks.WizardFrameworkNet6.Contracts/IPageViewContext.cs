/*
 * Root page contract, giving a read-only description that derived page contracts inherit.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts
{
    public interface IPageViewContext
    {
        public string Description { get; }
    }

}
