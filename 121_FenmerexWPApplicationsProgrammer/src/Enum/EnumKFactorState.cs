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
        KFactorAvailable = 3,
        NotSet = 4,
        NotStarted = 5,
        TestCompletedPass = 6,
        Testing = 7,
        WaitingForPulses = 8,
    }
}
