namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions
{
    /// <summary>
    /// The wizard an application starts with; the "startupwizard" shell is built over it.
    /// </summary>
    public interface IDefaultWizardDefinition : IWizardDefinition
    {
    }
}
