/*
 * Numbers the steps of the second style fixed distance rolling road test: five core steps take 0
 * to 4, some steps have fixed numbers of their own, and the rest are aliases that share a core
 * step's value.
 */
namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum
{
    /// <summary>
    /// Different states that the 2nd Style fixed distance rolling road test can be in
    /// </summary>
    public enum EnumFixedDistance2State
    {
        GetExistingWFactor = 0,
        Point1DriveForSensorPulseState,
        Point2DriveForSensorPulseState,
        Point2SensorPulseReceivedState,
        DisplayFinalResult,
        /// <summary>
        /// Aliases are equal to their target, so a switch cannot list both as cases and ToString
        /// may print either name.
        /// </summary>
        Completed = DisplayFinalResult,
        Default = GetExistingWFactor,
        Delay = 7,
        DriveToPoint = 8,
        OptoLink = 9,
        Point1DriveForSensorPulse = Point1DriveForSensorPulseState,
        Point1FirstWPulse = Point1DriveForSensorPulseState,
        Point2DriveForSensorPulse = Point2DriveForSensorPulseState,
        Point2WPulse3 = Point2DriveForSensorPulseState,
        RunComplete = 14,
        StartStop = 15,
        StarttheCapture = 16,
        StopTheCaptureAndReadValue = 17,
        WaitDrive2Complete = DisplayFinalResult,
        WaitDriveStop1 = 19,
        WaitForPulses = 20,
        WaitResetTacho = 21,
        WaitStop1IdentificationPulseReceived = 22,
        Testing = Point1DriveForSensorPulseState,
        StopStep = Point2SensorPulseReceivedState,
        ReadyToContinue = Point2DriveForSensorPulseState,
    }
}
