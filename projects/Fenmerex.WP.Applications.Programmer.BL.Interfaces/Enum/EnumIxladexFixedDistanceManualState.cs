namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum
{
    /// <summary>
    /// Different states that the ixladex roller can be in
    /// </summary>
    public enum EnumIxladexFixedDistanceManualState
    {
        /// <summary>
        /// Manual mode ends when the operator presses stop, not on a pulse.
        /// </summary>
        WaitForStart = 0,
        WaitForStop,
        StopPressed,
        EndTest,
        Finished = 4,
        Processing = 5,
        Ready = 6,
        Running = 7,
    }
}
