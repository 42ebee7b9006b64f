/*
 * Names the four Hartridge rolling road test steps, 0 to 3, with each further member an alias of
 * one of them.
 */
namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum
{
    /// <summary>
    /// Different states that the Hartridge rolling road test can be in
    /// </summary>
    public enum EnumRollingRoadHartridgeState
    {
        IncreaseSpeedState,
        PulsesReceivedState,
        TestRunning,
        DisplayFinalResult,
        /// <summary>
        /// IncreaseRollingRoadSpeed equals PulsesReceivedState (1), not IncreaseSpeedState (0);
        /// aliases compare equal, so a switch takes one name per value.
        /// </summary>
        IncreaseRollingRoadSpeed = PulsesReceivedState,
        Initial = IncreaseSpeedState,
        NotRunningHartridgeTest = IncreaseSpeedState,
        PulsesAccumulating = PulsesReceivedState,
        RunningHartridgeTest = TestRunning,
        StateFourTestCompleted = DisplayFinalResult,
        StateOneStart = IncreaseSpeedState,
        StateThreeCompleted = TestRunning,
        StateTwoPulsesReceived = PulsesReceivedState,
        StopReached = TestRunning,
        TestComplete = DisplayFinalResult,
    }
}
