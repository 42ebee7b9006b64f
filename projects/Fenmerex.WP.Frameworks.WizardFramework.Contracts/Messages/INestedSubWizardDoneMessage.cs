namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages
{
    /// <summary>
    /// Sent when a nested sub-wizard has finished.
    /// </summary>
    public interface INestedSubWizardDoneMessage
    {
    }
}
