/*
 * Settable second-source-of-motion configuration. Support, IMS and CAN choices are enums; IMS also
 * has an enable flag. There is a ushort adaption factor (0 to 65535), plus C3SpeedFactor,
 * SpeedDifference and AllowedOffset as ints.
 */
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    public interface ISecondSourceOfMotion
    {
        EnumSecondSourceOfMotionSupported SecondSourceOfMotionEnabled { get; set; }
        bool IMSEnable { get; set; }
        EnumSecondSourceOfMotionIMSOptions SecondSourceIMS { get; set; }
        ushort IMSAdaptionFactor { get; set; }
        int C3SpeedFactor { get; set; }
        EnumSecondSourceOfMotionCANMessage CANBusMessage { get; set; }
        int SpeedDifference { get; set; }
        int AllowedOffset { get; set; }
    }
}
