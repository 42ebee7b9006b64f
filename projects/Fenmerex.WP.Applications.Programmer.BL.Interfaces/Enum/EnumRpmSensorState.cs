/*
 * Numbers the RPM sensor test states; members without a number of their own alias a core state
 * from 0 to 2.
 */
namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum
{
    /// <summary>
    /// describes the RPM sensor states
    /// </summary>
    public enum EnumRpmSensorState
    {
        IncreaseRpmState = 0,
        TestRunning,
        DisplayFinalResult,
        NotStarted = IncreaseRpmState,
        Ready = 5,
        RotoiAvailable = DisplayFinalResult,
        StepCompleted = TestRunning,
        /// <summary>
        /// TestComplete is 8, distinct from TestCompleted, which is 2.
        /// </summary>
        TestComplete = 8,
        TestCompleteWaitPulseCaptureData = 9,
        TestCompleted = DisplayFinalResult,
        WaitingForPulses = TestRunning,
    }
}
