namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum
{
    /// <summary>
    /// Different states that the K Factor test can be in
    /// </summary>
    public enum EnumKFactorState
    {
        /// <summary>
        /// Runs forward only from not running through running to results.
        /// </summary>
        TestNotRunning,
        TestRunning,
        DisplayFinalResult,
        // The model's names (NotSet, Testing, TestCompletedPass) and the page's (NotStarted, WaitingForPulses,
        // KFactorAvailable) for the three states above.
        KFactorAvailable = DisplayFinalResult,
        NotSet = TestNotRunning,
        NotStarted = TestNotRunning,
        TestCompletedPass = DisplayFinalResult,
        Testing = TestRunning,
        WaitingForPulses = TestRunning,
    }
}
