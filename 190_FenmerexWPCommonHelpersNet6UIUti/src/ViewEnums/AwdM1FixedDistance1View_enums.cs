namespace Fenmerex.WP.Common.HelpersNet6.UI_Utils.ViewEnums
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
        DisplayFinalResultStep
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
        DisplayFinalResultStep
    }
    public enum EnumKFactorStep
    {
        TestNotRunningStep,
        TestRunningStep,
        DisplayFinalResultStep
    }

    public enum EnumRollingRoadHartridgeStep
    {
        IncreaseSpeedStep,
        PulsesReceivedStep,
        TestRunningStep,
        DisplayFinalResultStep
    }

    public enum EnumRpmSensorStep
    {
        IncreaseRpmStep,
        TestRunningStep,
        DisplayFinalResultStep
    }
}
