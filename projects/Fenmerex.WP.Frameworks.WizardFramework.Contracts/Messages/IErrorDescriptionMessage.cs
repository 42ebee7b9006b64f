namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages
{
    /// <summary>
    /// A description change carrying an error.
    /// </summary>
    public interface IErrorDescriptionMessage : IDescriptionChangedMessage
    {
    }
}
