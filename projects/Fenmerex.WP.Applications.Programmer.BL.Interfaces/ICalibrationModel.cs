using System;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Calibration Model Interface
    /// </summary>
    public interface ICalibrationModel : IDisposable
    {
        /// <summary>
        /// Initialises the renesas.
        /// </summary>
        void InitialiseRenesas();

        /// <summary>
        /// Initialises the renesas.
        /// </summary>
        /// <param name="suppressReset">if set to <c>true</c> [suppress reset].</param>
        void InitialiseRenesas(bool suppressReset);
    }
}
