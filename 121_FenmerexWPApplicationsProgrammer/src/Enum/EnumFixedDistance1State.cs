namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum
{
    /// <summary>
    /// Different states that the 1st Style fixed distance rolling road test can be in
    /// </summary>
    public enum EnumFixedDistance1State
    {
        /// <summary>
        /// States run in declared order: point 1 is measured fully before point 2.
        /// </summary>
        GetExistingWFactor = 0,
        Point1DriveToPointState,
        Point1DriveForOnePulseState,
        Point1ReceivedOnePulseState,
        Point1MeasureDistanceState,
        Point2DriveToPointState,
        Point2WaitForFinalPulseMessageOfDriveState,
        Point2ReceivedFinalPulseMessageOfDriveState,
        Point2DriveForOnePulseState,
        Point2ReceivedOnePulseState,
        Point2MeasureDistanceState,
        DisplayFinalResult
    }
}
