namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages
{
    /// <summary>
    /// Asks the shell to reset the interface board; names the caller.
    /// </summary>
    public interface IForceRenesasResetMessage
    {
        string Caller { get; }
    }
}
