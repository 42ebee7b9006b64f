namespace Fenmerex.WP.Applications.Calibration.Libraries.PL.Interfaces
{
    /// <summary>
    /// The FrequencyCalibrationConfirmation page (implemented by FrequencyCalibrationConfirmationViewModel).
    /// </summary>
    public interface IFrequencyCalibrationConfirmationViewModel
    {
    }
}
