using Fenmerex.WP.Common.XCut.ThreadManager;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Calibration Model Helper Interface
    /// </summary>
    public interface ICalibrationModelCommsHelper : IModelCommsHelperBase
    {
        /// <summary>
        /// Initialises the renesas with a frequency adjustment.
        /// </summary>
        /// <param name="frequencyAdjustmentValue">The frequency adjustment value.</param>
        void InitialiseRenesasWithFrequenctAdjustment(byte frequencyAdjustmentValue);

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        void Dispose();
    }
}
