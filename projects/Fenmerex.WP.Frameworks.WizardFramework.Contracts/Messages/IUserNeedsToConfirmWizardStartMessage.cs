#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages
#endif
{
    /// <summary>
    /// Asks the user to confirm before a wizard starts.
    /// </summary>
    public interface IUserNeedsToConfirmWizardStartMessage
    {
        string Message { get; }
    }
}
