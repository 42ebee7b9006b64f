namespace Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.PL.Interfaces.ViewModel
{
    /// <summary>The photocell test page (WirelessPhotocellTestViewModel).</summary>
    public interface IWirelessPhotocellTestViewModel
    {
    }
}
