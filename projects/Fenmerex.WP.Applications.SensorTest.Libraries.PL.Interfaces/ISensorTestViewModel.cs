namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.Interfaces
{
    /// <summary>
    /// The SensorTest page (implemented by SensorTestViewModel).
    /// </summary>
    public interface ISensorTestViewModel
    {
    }
}
