/*
 * Holds a sensor setting as a byte (0 to 255) and as a ushort (0 to 65535), next to a
 * motion-source enum, and declares ClearSetting.
 */
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    public interface IDigitalSensorSetting
    {
        byte SettingValue { get; set; }
        ushort BigSettingValue { get; set; }
        EnumSecondSourceOfMotionUpdate EnumSecondSourceOfMotionUpdate { get; set; }

        void ClearSetting();
    }
}
