namespace Fenmerex.WP.Applications.WirelessBrake.Libraries.PL.Interfaces.ViewModel
{
    /// <summary>The brake page (WirelessBrakeViewModel).</summary>
    public interface IWirelessBrakeViewModel
    {
    }
}
