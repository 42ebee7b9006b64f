namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages
{
    /// <summary>
    /// Asks the user to confirm before a wizard starts.
    /// </summary>
    public interface IUserNeedsToConfirmWizardStartMessage
    {
        string Message { get; }
    }
}
