namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages
{
    /// <summary>
    /// Carries a new description text for the shell.
    /// </summary>
    public interface IDescriptionChangedMessage
    {
        string NewDescription { get; set; }
    }
}
