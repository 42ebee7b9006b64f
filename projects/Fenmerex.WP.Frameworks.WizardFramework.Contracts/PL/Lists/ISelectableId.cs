namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Lists
{
    /// <summary>
    /// A selectable item with an id.
    /// </summary>
    public interface ISelectableId : ISelectable, IIdentifiable
    {
    }
}
