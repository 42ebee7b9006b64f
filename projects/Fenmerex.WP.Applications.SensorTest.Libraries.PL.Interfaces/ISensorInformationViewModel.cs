namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.Interfaces
{
    /// <summary>
    /// The SensorInformation page (implemented by SensorInformationViewModel).
    /// </summary>
    public interface ISensorInformationViewModel
    {
    }
}
