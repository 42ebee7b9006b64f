namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    /// <summary>
    /// The requester sends this out, and the responder fills it in through SetCredentials. Both
    /// values stay null until then.
    /// </summary>
    public sealed class RequestCredentialsMessage
    {       
        // Username and Password are Only changed Via the SetCredentials method
        public string Username { get; private set; }       
        public string Password { get; private set; }

        public void SetCredentials(string username, string password)
        {
            Username = username;
            Password = password;
        }
    }
}
