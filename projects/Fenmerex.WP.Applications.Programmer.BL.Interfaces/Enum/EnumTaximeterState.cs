/*
 * Numbers the three capture points of the taximeter test, 0 to 2.
 */
namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum
{
    public enum EnumTaximeterState
    {
        CapturePoint1 = 0,
        CapturePoint2,
        CapturePoint3
    }
}
