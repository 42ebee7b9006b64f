/*
 * Read-only contract for a user name, domain name and password.
 */
namespace OptimoLogger.Interfaces
{
    public interface ICredentials
    {
        string UserName { get; }
        string DomainName { get; }
        string Password { get; }
    }
}
