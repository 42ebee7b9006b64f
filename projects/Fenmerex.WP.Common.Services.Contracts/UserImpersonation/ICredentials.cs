// Declared in no part: the account that ImpersonationModel logs on, written from its implementers (Credentials in
// the UserImpersonation library and in WorkshopSettings, part 057) and the ProductUpgrade host (011), which names
// this namespace.
namespace Fenmerex.WP.Common.Services.Contracts.UserImpersonation
{
    public interface ICredentials
    {
        string UserName { get; }
        string DomainName { get; }
        string Password { get; }
    }
}
