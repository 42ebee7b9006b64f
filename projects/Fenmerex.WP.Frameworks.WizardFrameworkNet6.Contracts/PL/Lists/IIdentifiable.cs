namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Lists
{
    /// <summary>
    /// An item of a selectable list, known by its id.
    /// </summary>
    public interface IIdentifiable
    {
        int Id { get; }

        bool Updated { get; }
    }
}
