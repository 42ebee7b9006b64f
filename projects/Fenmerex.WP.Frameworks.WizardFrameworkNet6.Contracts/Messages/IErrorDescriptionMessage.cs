namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages
{
    /// <summary>
    /// A description change carrying an error.
    /// </summary>
    public interface IErrorDescriptionMessage : IDescriptionChangedMessage
    {
    }
}
