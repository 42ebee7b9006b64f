using System;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    /// <summary>
    /// Sensor Settings data provider for the 1324 tachograph series - used by the DT900 module 
    /// </summary>
    public interface ISensorSettings1324DataProvider : ISensorSettingsDataProvider, IDisposable
    {
        /// <summary>
        /// Gets the sensor pair data provider
        /// </summary>
        ISensorPair1324DataProvider SensorPairDataProvider
        {
            // Exposes the 1324 pairing provider, so callers need no separate lookup to pair after
            // reading settings.
            get;
        }
    }
}
