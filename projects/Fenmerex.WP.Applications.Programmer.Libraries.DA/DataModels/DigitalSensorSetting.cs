using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
    /// <summary>
    /// Holds the settings for a digital sensor; the small setting value, the wide one and the
    /// second motion source are set separately.
    /// </summary>
    public class DigitalSensorSetting : IDigitalSensorSetting
    {
        #region IDigitalSensorSetting Members

        public byte SettingValue { get; set; }

        public ushort BigSettingValue { get; set; }

        public EnumSecondSourceOfMotionUpdate EnumSecondSourceOfMotionUpdate { get; set; }
        #endregion

        #region public methods
        /// <summary>
        /// Use to reset the setting values back to its defaults.
        /// </summary>
        public void ClearSetting()
        {
            // BigSettingValue is reset here as well, so it does not keep its last value after ClearSetting.
            this.SettingValue = 0;
            this.BigSettingValue = 0;
            this.EnumSecondSourceOfMotionUpdate = EnumSecondSourceOfMotionUpdate.None;
        }
        #endregion


    }
}
