using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// A sensor setting together with the action its button performs
    /// </summary>
    public interface ISensorSettingAction
    {
        /// <summary>
        /// the name of the sensor setting
        /// </summary>
        string SensorSettingName
        {
            // Display name of the setting shown beside its button.
            get;
            set;
        }

        /// <summary>
        /// the value of the sensor setting
        /// </summary>
        string SensorValue
        {
            // Kept as text so each setting can show its value in whatever form it uses.
            get;
            set;
        }

        /// <summary>
        /// the button action for the sensor setting
        /// </summary>
        ButtonAction SensorAction
        {
            // Decides which editor, if any, the button opens or whether it starts pairing.
            get;
            set;
        }
    }
}
