#if NET
namespace Fenmerex.WP.Common.HelpersNet6.UI_Utils.ViewEnums
#else
namespace Fenmerex.WP.Common.Helpers.UI_Utils.ViewEnums
#endif
{
    public enum EnumFixedDistance1Step
    {
        /// <summary>
        /// Members are compared as ints by the converters, so reordering changes which step is
        /// highlighted.
        /// </summary>
        GetExistingWFactorStep,
        Point1DriveToStep,
		Point1DriveUntilPulseReceivedStep,
		Point1PulseReceivedStep,
        Point1EnterDistanceStep,
        Point2DriveToStep,
		Point2DriveUntilPulseReceivedStep,
		Point2PulseReceivedStep,
        Point2EnterDistanceStep,
        DisplayFinalResultStep,
        ConfirmLineUpA = 10,
        ConfirmPressKeyboardButton = 11,
        InitialRuns = 12,
        MethodComplete = 13,
        Run1 = 14,
        Run1Complete = 15,
        Run1DriveToB = 16,
        Run2 = 17,
        Run2Complete = 18,
        Run2DriveToA = 19,
        StartStop = 20,
        StopStep = 21,
        WaitDrive1Complete = 22,
        WaitDrive2Complete = 23,
        WaitDriveStop1 = 24,
        WaitDriveStop2 = 25,
        WaitResetMeasuementData = 26,
        WaitResetTacho = 27,
        WaitSpeedOver12 = 28,
        WaitStop1IdentificationPulseReceived = 29,
        WaitTimeLeg1 = 30,
    }

    /// <summary>
    /// Each step enum starts at zero; the converters compare by number, so keep values distinct
    /// within a screen.
    /// </summary>
    public enum EnumFixedDistance2Step
    {
        GetExistingWFactorStep,
        Point1DriveToPointStep,
        Point2DriveToPointStep,
        Point2SensorPulseReceivedStep,
        DisplayFinalResultStep,
        Delay = 5,
        DriveToPoint = 6,
        OptoLink = 7,
        RunComplete = 8,
        StartStop = 9,
        WaitDrive2Complete = 10,
        WaitDriveStop1 = 11,
        WaitForPulses = 12,
        WaitResetTacho = 13,
        WaitStop1IdentificationPulseReceived = 14,
    }
    public enum EnumKFactorStep
    {
        TestNotRunningStep,
        TestRunningStep,
        DisplayFinalResultStep,
        KFactorAvailable = 3,
        NotStarted = 4,
        WaitingForPulses = 5,
    }

    public enum EnumRollingRoadHartridgeStep
    {
        IncreaseSpeedStep,
        PulsesReceivedStep,
        TestRunningStep,
        DisplayFinalResultStep,
        Initial = 4,
        PulsesAccumulating = 5,
        StopReached = 6,
        TestComplete = 7,
    }

    public enum EnumRpmSensorStep
    {
        IncreaseRpmStep,
        TestRunningStep,
        DisplayFinalResultStep,
        NotStarted = 3,
        RotoiAvailable = 4,
        WaitingForPulses = 5,
    }
}
