namespace Fenmerex.WP.Applications.Calibration.Libraries.PL.Interfaces
{
    /// <summary>
    /// The FirmwareVerification page (implemented by FirmwareVerificationViewModel).
    /// </summary>
    public interface IFirmwareVerificationViewModel
    {
    }
}
