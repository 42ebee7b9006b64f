namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.Interfaces
{
    /// <summary>
    /// The SensorDivider page (implemented by SensorDividerViewModel).
    /// </summary>
    public interface ISensorDividerViewModel
    {
    }
}
