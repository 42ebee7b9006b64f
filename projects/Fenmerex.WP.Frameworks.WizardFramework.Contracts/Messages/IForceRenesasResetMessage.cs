namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages
{
    /// <summary>
    /// Asks the shell to reset the interface board; names the caller.
    /// </summary>
    public interface IForceRenesasResetMessage
    {
        string Caller { get; }
    }
}
