namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.Interfaces
{
    /// <summary>
    /// The CableTest page (implemented by CableTestViewModel).
    /// </summary>
    public interface ICableTestViewModel
    {
    }
}
