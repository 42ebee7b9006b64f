namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum
{
    /// <summary>
    /// Different states that the Hartridge rolling road test can be in
    /// </summary>
    public enum EnumRollingRoadHartridgeState
    {
        /// <summary>
        /// The operator raises speed until pulses arrive, then the timed test runs.
        /// </summary>
        IncreaseSpeedState,
        PulsesReceivedState,
        TestRunning,
        DisplayFinalResult,
        IncreaseRollingRoadSpeed = 4,
        Initial = 5,
        NotRunningHartridgeTest = 6,
        PulsesAccumulating = 7,
        RunningHartridgeTest = 8,
        StateFourTestCompleted = 9,
        StateOneStart = 10,
        StateThreeCompleted = 11,
        StateTwoPulsesReceived = 12,
        StopReached = 13,
        TestComplete = 14,
    }
}
