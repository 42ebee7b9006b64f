namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.Interfaces
{
    /// <summary>
    /// The SensorTestResults page (implemented by SensorTestResultsViewModel).
    /// </summary>
    public interface ISensorTestResultsViewModel
    {
    }
}
