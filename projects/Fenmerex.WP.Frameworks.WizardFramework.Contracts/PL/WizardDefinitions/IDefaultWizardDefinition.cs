#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions
#endif
{
    /// <summary>
    /// The wizard an application starts with; the "startupwizard" shell is built over it.
    /// </summary>
    public interface IDefaultWizardDefinition : IWizardDefinition
    {
    }
}
