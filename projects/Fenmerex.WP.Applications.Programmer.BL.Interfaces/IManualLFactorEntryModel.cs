namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Manual LFactor Entry Model Interface
    ///</summary>
    public interface IManualLFactorEntryModel : IOneThousandMeterTestLFactor, IOneThousandMeterTestVRN, ILFactorRangeModel
    {
        /// <summary>
        /// gets the left wheel circumference
        /// </summary>
        int LeftWheelCircumference { get; }

        /// <summary>
        /// gets the right wheel circumference
        /// </summary>
        int RightWheelCircumference { get; }

        /// <summary>
        /// Circumferenceses the within tolerance.
        /// </summary>
        /// <param name="leftWheel">The left wheel.</param>
        /// <param name="rightWheel">The right wheel.</param>
        /// <returns></returns>
        bool CircumferencesWithinTolerance(int leftWheel, int rightWheel);

        /// <summary>
        /// Updates the LFactor.
        /// </summary>
        bool UpdateLFactor(int leftWheel, int rightWheel);
    }
}
