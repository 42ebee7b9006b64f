using Fenmerex.WP.Common.XCut.ThreadManager;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Calibration Warning Model Helper Interface
    /// </summary>
    public interface ICalibrationWarningModelCommsHelper
    {
        /// <summary>
        /// gets the distance travelled since last calibration.
        /// </summary>
        /// <returns></returns>
        bool GetIxladexDistanceSinceLastRollerCalibration();

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        void Dispose();
    }
}
