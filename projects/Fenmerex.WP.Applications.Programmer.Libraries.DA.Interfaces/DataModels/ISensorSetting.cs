/*
 * A named sensor setting whose value fits in one byte, from 0 to 255.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    public interface ISensorSetting
    {
        string SettingName { get; set; }
        byte SettingValue { get; set; }
    }
}
