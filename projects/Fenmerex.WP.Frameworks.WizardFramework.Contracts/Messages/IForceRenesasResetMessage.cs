#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages
#endif
{
    /// <summary>
    /// Asks the shell to reset the interface board; names the caller.
    /// </summary>
    public interface IForceRenesasResetMessage
    {
        string Caller { get; }
    }
}
