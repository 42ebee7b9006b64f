namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages
{
    /// <summary>
    /// A description change telling the days left before expiry.
    /// </summary>
    public interface IDaysToExpirationMessage : IDescriptionChangedMessage
    {
    }
}
