#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages
#endif
{
    /// <summary>
    /// Sent when a nested sub-wizard has finished.
    /// </summary>
    public interface INestedSubWizardDoneMessage
    {
    }
}
