namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    /// <summary>
    /// Declared in no part: the indices of the launch counts a FixedDistance2Model capture thread
    /// tracks, start of test first, then end of test.
    /// </summary>
    public enum EnumLaunchCountType
    {
        StartOfTest = 0,
        EndOfTest = 1,
    }
}
