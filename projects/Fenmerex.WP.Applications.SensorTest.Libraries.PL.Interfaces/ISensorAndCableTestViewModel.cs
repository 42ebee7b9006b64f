namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.Interfaces
{
    /// <summary>
    /// The SensorAndCableTest page (implemented by SensorAndCableTestViewModel).
    /// </summary>
    public interface ISensorAndCableTestViewModel
    {
    }
}
