namespace Fenmerex.WP.Applications.Calibration.Libraries.PL.Interfaces
{
    /// <summary>
    /// The FrequencyCalibration page (implemented by FrequencyCalibrationViewModel).
    /// </summary>
    public interface IFrequencyCalibrationViewModel
    {
    }
}
