namespace Fenmerex.WP.Applications.DSRC651.BL.Interfaces.Helpers
{
    /// <summary>Pings a host (implemented by PingUtility).</summary>
    public interface IPingUtility
    {
        bool PingHost(string ipAddress);
    }
}
