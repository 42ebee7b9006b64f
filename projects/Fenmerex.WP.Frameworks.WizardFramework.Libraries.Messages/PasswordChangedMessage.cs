namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages
{
    /// <summary>
    /// Informs the <see cref="InitializationView"/> that the password has changed.
    /// </summary>
    /// <remarks>
    /// The <see cref="Password"/> property can't be bound since we are using a 
    /// password box which can't bind to the property to view model.
    /// Please see http://support.microsoft.com/kb/929418
    /// </remarks>
    public sealed class PasswordChangedMessage
    {
        /// <summary>
        /// Gets or sets the password used
        /// to authenticate with the license
        /// server.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the password confirmation.
        /// </summary>
        /// <value>
        /// The password confirmation.
        /// </value>
        public string PasswordConfirm { get; set; }
    }
}
