namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum
{
    public enum EnumTaximeterState
    {
        /// <summary>
        /// Points are captured in order, starting from zero.
        /// </summary>
        CapturePoint1 = 0,
        CapturePoint2,
        CapturePoint3,
        Done = 3,
        Reference1 = 4,
        Reference2 = 5,
        Reference3 = 6,
        Reference4 = 7,
        Reference5 = 8,
        Reference6 = 9,
        Service = 10,
        Startup = 11,
        Unknown = 12,
    }
}
