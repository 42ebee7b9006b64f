/*
 * A public class with no members, state or behaviour.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class SensorCommsCommon
    {
    }
}
