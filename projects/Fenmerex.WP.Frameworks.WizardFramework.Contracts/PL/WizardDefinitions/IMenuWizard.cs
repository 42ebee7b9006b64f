#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions
#endif
{
    /// <summary>
    /// The menu wizard of a wizard group, shown by a shell that has no startup wizard.
    /// </summary>
    public interface IMenuWizard : IWizardDefinition
    {
    }
}
