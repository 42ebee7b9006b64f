namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum
{
    /// <summary>
    /// Different states that the 2nd Style fixed distance rolling road test can be in
    /// </summary>
    public enum EnumFixedDistance2State
    {
        /// <summary>
        /// Fewer states than the first style because each point waits for a single sensor pulse.
        /// </summary>
        GetExistingWFactor = 0,
        Point1DriveForSensorPulseState,
        Point2DriveForSensorPulseState,
        Point2SensorPulseReceivedState,
        DisplayFinalResult
    }
}
