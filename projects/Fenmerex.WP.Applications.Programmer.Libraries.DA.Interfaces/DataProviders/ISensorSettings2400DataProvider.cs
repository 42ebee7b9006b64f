using System;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    /// <summary>
    /// Sensor Settings data provider for the 2400 tachograph series - used by the DT900-2400 module 
    /// </summary>
    public interface ISensorSettings2400DataProvider : ISensorSettingsDataProvider, IDisposable
    {
        /// <summary>
        /// Update the current sensor setting in the tachograph
        /// </summary>
        /// <param name="sensorSetting">Sensor settings to be update</param>
        /// <returns>true if update is success else false</returns>
        bool UpdateSenderType(ISensorSetting sensorSetting);

        /// <summary>
        /// Gets the sensor pair data provider
        /// </summary>
        ISensorPair2400DataProvider SensorPairDataProvider
        {
            // Narrows the pair provider to the 2400 type; other series expose their own pair
            // provider type.
            get;
        }

    }
}
