/*
 * A plain data holder that pairs a sensor setting's name and value with a ButtonAction. It has no
 * logic, and all three properties have public setters.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;

    public class SensorSettingAction : ISensorSettingAction
    {
        #region ISensorSettingAction

        public string SensorSettingName { get; set; }

        public string SensorValue { get; set; }

        public ButtonAction SensorAction { get; set; }

        #endregion
    }
}
