namespace Fenmerex.WP.Applications.Calibration.Libraries.BL.Interfaces.Models
{
    /// <summary>
    /// The operator credentials handed to the calibration model (implemented by Credentials).
    /// </summary>
    public interface ICredentials
    {
        string UserName { get; }

        string DomainName { get; }

        string Password { get; }
    }
}
