/*
 * Passes the 8300's pulsar value straight through to and from the injected data provider, without
 * changing it. Whether an update succeeded is the provider's boolean result, returned unchanged.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class SensorSettings8300Model : ISensorSettings8300Model
    {
        private readonly ISensorSettings8300DataProvider sensorSettingsDataProvider;

        public SensorSettings8300Model(ISensorSettings8300DataProvider sensorSettingsDataProvider)
        {
            this.sensorSettingsDataProvider = sensorSettingsDataProvider;
        }

        public short GetPulsarValue()
        {
            return sensorSettingsDataProvider.GetPulsarValue();
        }

        /// <summary>
        /// Returns the provider's result as is. No range check is made here.
        /// </summary>
        public bool UpdatePulsarValue(short pulsarValue)
        {
            return sensorSettingsDataProvider.UpdatePulsarValue(pulsarValue);
        }
    }
}
