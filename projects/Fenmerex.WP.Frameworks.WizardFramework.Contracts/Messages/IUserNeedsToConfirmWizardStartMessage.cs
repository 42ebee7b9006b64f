namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages
{
    /// <summary>
    /// Asks the user to confirm before a wizard starts.
    /// </summary>
    public interface IUserNeedsToConfirmWizardStartMessage
    {
        string Message { get; }
    }
}
