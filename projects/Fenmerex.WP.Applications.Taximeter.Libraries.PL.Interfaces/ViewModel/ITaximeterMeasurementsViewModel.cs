namespace Fenmerex.WP.Applications.Taximeter.Libraries.PL.Interfaces.ViewModel
{
    /// <summary>
    /// The TaximeterMeasurements page (implemented by TaximeterMeasurementsViewModel, part 020; registered by the host, part 015).
    /// </summary>
    public interface ITaximeterMeasurementsViewModel
    {
    }
}
