namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions
{
    /// <summary>
    /// The wizard an application starts with; the "startupwizard" shell is built over it.
    /// </summary>
    public interface IDefaultWizardDefinition : IWizardDefinition
    {
    }
}
