#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages
#endif
{
    /// <summary>
    /// Sent when a sub-wizard has finished, so that its parent wizard resumes.
    /// </summary>
    public interface ISubWizardDoneMessage
    {
    }
}
