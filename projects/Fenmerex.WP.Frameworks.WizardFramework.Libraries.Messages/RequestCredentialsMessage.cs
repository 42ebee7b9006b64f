namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages
{
    /// <summary>
    /// Indicates that credentials are required to authenticate with Log Browser.
    /// </summary>
    public sealed class RequestCredentialsMessage
    {
        /// <summary>
        /// Gets the username.
        /// </summary>
        /// <value>
        /// The username.
        /// </value>
        public string Username { get; private set; }

        /// <summary>
        /// Gets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password { get; private set; }

        /// <summary>
        /// Sets the credentials.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        public void SetCredentials(string username, string password)
        {
            // Username and password are set together and only through this method, so a handler
            // can fill in both values on the message it receives. Neither is checked, so null or
            // empty strings are stored as given.
            this.Username = username;
            this.Password = password;
        }
    }
}
