namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages
{
    /// <summary>
    /// Sent when a sub-wizard has finished, so that its parent wizard resumes.
    /// </summary>
    public interface ISubWizardDoneMessage
    {
    }
}
