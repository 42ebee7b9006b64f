namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages
{
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

    /// <summary>
    /// When this message is received the AppShell is notified that the culture has been changed by the user, and will cause the AppShell to
    /// update the Flag Icons to show what the current culture is.  This message is queued, so it will alert the AppShell if switching languages.
    /// </summary>
    public sealed class CultureChangedMessage { }

    /// <summary>
    /// Inherits NewDescription, so receivers handling DescriptionChangedMessage also receive this
    /// type.
    /// </summary>
    public sealed class DaysToExpirationMessage : DescriptionChangedMessage, IDaysToExpirationMessage { }

    public class DescriptionChangedMessage : IDescriptionChangedMessage
    {
        /// <summary>
        /// Publicly settable, so a sender can fill it in after construction and any receiver can
        /// change it.
        /// </summary>
        public string NewDescription { get; set; }
    }
}
