#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.BL
#endif
{
    /// <summary>
    /// A page model that decides whether its options are shown.
    /// </summary>
    public interface IVisibilityChanger
    {
        bool WizardVisibility { get; }
    }
}
