#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Lists
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Lists
#endif
{
    /// <summary>
    /// A selectable item with an id.
    /// </summary>
    public interface ISelectableId : ISelectable, IIdentifiable
    {
    }
}
