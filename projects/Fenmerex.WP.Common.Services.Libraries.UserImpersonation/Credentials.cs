// Declared in no part: written from the ProductUpgrade host (011), which builds it as (domain, user, password).
using Fenmerex.WP.Common.Services.Contracts.UserImpersonation;

namespace Fenmerex.WP.Common.Services.Libraries.UserImpersonation
{
    public class Credentials : ICredentials
    {
        public Credentials(string domainName, string userName, string password)
        {
            DomainName = domainName;
            UserName = userName;
            Password = password;
        }

        public string UserName { get; private set; }
        public string DomainName { get; private set; }
        public string Password { get; private set; }
    }
}
