namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
    
    /// <summary>
    /// One named sensor setting paired with a raw byte value, with no validation on either.
    /// </summary>
    public class SensorSetting : ISensorSetting
    {
        #region Implementation of ISensorSetting

        /// <summary>
        /// Gets or sets the setting name.
        /// </summary>
        /// <value>
        /// The setting name.
        /// </value>
        public string SettingName { get; set; }

        /// <summary>
        /// Gets or sets the setting value.
        /// </summary>
        /// <value>
        /// The setting value.
        /// </value>
        public byte SettingValue { get; set; }

        #endregion
    }
}
