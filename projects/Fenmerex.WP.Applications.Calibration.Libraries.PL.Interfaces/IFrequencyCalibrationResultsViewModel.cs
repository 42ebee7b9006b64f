namespace Fenmerex.WP.Applications.Calibration.Libraries.PL.Interfaces
{
    /// <summary>
    /// The FrequencyCalibrationResults page (implemented by FrequencyCalibrationResultsViewModel).
    /// </summary>
    public interface IFrequencyCalibrationResultsViewModel
    {
    }
}
