using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    /// <summary>
    /// Declared in no part: the states a FixedDistance2Model capture thread steps through, start of
    /// test first (the point 1 drive), then end of test (the point 2 drive), as the comms helper's
    /// capture loop switches on them.
    /// </summary>
    public enum EnumLaunchCountType
    {
        StartOfTest = (int)EnumFixedDistance2State.Point1FirstWPulse,
        EndOfTest = (int)EnumFixedDistance2State.Point2WPulse3,
    }
}
