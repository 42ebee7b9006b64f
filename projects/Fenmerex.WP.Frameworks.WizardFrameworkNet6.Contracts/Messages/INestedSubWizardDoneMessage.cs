namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages
{
    /// <summary>
    /// Sent when a nested sub-wizard has finished.
    /// </summary>
    public interface INestedSubWizardDoneMessage
    {
    }
}
