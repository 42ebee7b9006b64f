namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages
{
    using Contracts.Messages; 

    /// <summary>
    /// Message indicating that the user has to relaunch Log Browser to start the wizard.
    /// </summary>
    public sealed class UserNeedsToConfirmWizardStartMessage : IUserNeedsToConfirmWizardStartMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserNeedsToConfirmWizardStartMessage"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public UserNeedsToConfirmWizardStartMessage(string message)
        {
            // The text is stored as given and cannot be changed afterwards, so a null or empty
            // message reaches every receiver unchanged. No check is made here.
            this.Message = message;
        }

        /// <summary>
        /// Gets the message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        public string Message { get; private set; }
    }
}
