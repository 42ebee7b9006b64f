namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum
{
    /// <summary>
    /// Different states that the ixladex roller can be in
    /// </summary>
    public enum EnumIxladexFixedDistanceAutomaticState
    {
        /// <summary>
        /// Automatic mode ends when the stop pulse is captured, not on a button press.
        /// </summary>
        WaitForStart = 0,
        WaitForStop,
        StopPulseCaptured,
        EndTest
    }
}
