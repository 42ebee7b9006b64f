namespace Fenmerex.WP.Applications.Calibration.Libraries.PL.Interfaces
{
    /// <summary>
    /// The Calibration page (implemented by CalibrationViewModel).
    /// </summary>
    public interface ICalibrationViewModel
    {
    }
}
