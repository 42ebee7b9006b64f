using System;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Calibration Warning Model Interface
    /// </summary>
    public interface ICalibrationWarningModel
    {
        /// <summary>
        /// gets the next calibration due date where the user has entered the calibration date
        /// </summary>
        DateTime? NextCalibrationDueDate { get; }

        /// <summary>
        /// gets the calibration warning period in days from the tachograph
        /// </summary>
        int? CalibrationWarningPeriod { get; }

        /// <summary>
        /// Determines whether [is within warning period].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is within warning period]; otherwise, <c>false</c>.
        /// </returns>
        bool IsWithinWarningPeriod();

        /// <summary>
        /// Determines whether the calibration has expired.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the calibration has expired; otherwise, <c>false</c>.
        /// </returns>
        bool CalibrationHasExpired();

        /// <summary>
        /// Method to validate if the unit has been calibrated, returns a boolean
        /// </summary>
        /// <returns>Returns a boolean to indicate if the unit has been calibrated since the last roller calibration</returns>
        bool TryValidateUnitHasBeenCalibrated();

        /// <summary>
        /// Validates that the unit has been calibrated.
        /// </summary>
        void ValidateUnitHasBeenCalibrated();

        /// <summary>
        /// A method to check if the test unit has been calibrated since the last roller calibration.
        /// </summary>
        /// <returns></returns>
        bool IxladexRollerDistanceSinceLastCalibration();
    }
}
