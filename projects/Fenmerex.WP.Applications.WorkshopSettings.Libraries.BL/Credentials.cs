using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    /// <summary>
    /// Immutable once built: the setters are private.
    /// </summary>
    public class Credentials : ICredentials
    {
        public Credentials(string userName, string domainName, string password)
        {
            UserName = userName;
            DomainName = domainName;
            Password = password;
        }

        /// <summary>
        /// Gets the name of the user between credentials.
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// Gets the domain name of the user between credentials.
        /// </summary>
        public string DomainName { get; private set; }

        /// <summary>
        /// Gets the password of the user between credentials.
        /// </summary>
        public string Password { get; private set; }
    }
}
