using System;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    /// <summary>
    /// Sensor Settings data Provider for the Digital tachograph
    /// </summary>
    public interface ISensorSettingsDigitalDataProvider : ISensorSettingsDataProvider, IDisposable
    {
        /// <summary>
        /// Gets the sensor pair data provider
        /// </summary>
        ISensorPairDigitalDataProvider SensorPairDataProvider
        {
            // Typed as the digital pair provider so callers can reach PairSender with a model and
            // cancellation token.
            get;
        }

        /// <summary>
        /// Update the current DT900 settings in the tachograph
        /// </summary>
        /// <param name="digitalSensorSetting">Sensor settings to be update</param>
        /// <returns>true if update is success else false</returns>
        bool UpdateDigitalSensorSetting(IDigitalSensorSetting digitalSensorSetting);

        /// <summary>
        /// Determine the tacho part number 
        /// </summary>
        /// <param name="tachoId">Tachograph identifier</param>
        /// <returns>Tacho part number as a string</returns>
        string DetermineTachoPartNumber(EnumSupportedTachographModel tachoId);
    }
}
