namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Lists
{
    /// <summary>
    /// A selectable item with an id.
    /// </summary>
    public interface ISelectableId : ISelectable, IIdentifiable
    {
    }
}
