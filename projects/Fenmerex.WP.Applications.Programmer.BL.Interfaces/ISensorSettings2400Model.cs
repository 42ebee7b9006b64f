using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using System;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Model to read and change selections of the 2400 sensor settings
    /// </summary>
    public interface ISensorSettings2400Model : ISensorSettingsModel, IDisposable
    {
        /// <summary>
        /// Updates sensor settings data model in the database.
        /// </summary>
        /// <returns>Returns a bool result.</returns>
        bool SensorSettingUpdate(ISensorSetting sensorSetting);

        /// <summary>
        /// Returns the current sensor pair model
        /// </summary>
        ISensorPair2400Model SensorPairModel
        {
            // Exposes the pairing model so the settings wizard can pair through the same comms
            // session.
            get;
        }
    }
}
