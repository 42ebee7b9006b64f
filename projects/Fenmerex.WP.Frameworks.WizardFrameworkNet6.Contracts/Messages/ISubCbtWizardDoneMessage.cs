namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages
{
    /// <summary>
    /// Sent when a custom bench test sub-wizard has finished.
    /// </summary>
    public interface ISubCbtWizardDoneMessage
    {
    }
}
