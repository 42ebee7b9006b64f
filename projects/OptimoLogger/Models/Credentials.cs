/*
 * Immutable ICredentials implementation: the constructor stores the three values exactly as given,
 * with no checks, so null or empty strings pass through, and private setters keep them fixed
 * afterwards.
 */
using OptimoLogger.Interfaces;

namespace OptimoLogger.Models
{
    public class Credentials :ICredentials
    {
        public Credentials(string userName, string domainName, string password)
        {
            UserName = userName;
            DomainName = domainName;
            Password = password;
        }

        public string UserName { get; private set; }
        public string DomainName { get; private set; }
        public string Password { get; private set; }
    }
}
