namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.Interfaces
{
    /// <summary>
    /// The SensorConnect page (implemented by SensorConnectViewModel, part 174).
    /// </summary>
    public interface ISensorConnectViewModel
    {
    }
}
