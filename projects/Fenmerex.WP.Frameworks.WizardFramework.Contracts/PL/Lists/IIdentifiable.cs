#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Lists
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Lists
#endif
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
