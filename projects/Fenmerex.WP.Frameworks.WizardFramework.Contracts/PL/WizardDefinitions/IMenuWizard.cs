namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions
{
    /// <summary>
    /// The menu wizard of a wizard group, shown by a shell that has no startup wizard.
    /// </summary>
    public interface IMenuWizard : IWizardDefinition
    {
    }
}
