using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    /// <summary>
    /// Sensor Settings data provider for the DT900 module in the tachograph
    /// </summary>
    public interface ISensorSettingsDataProvider
    {
        /// <summary>
        /// Starts the necessary comms for the DT900 in the tachograph to start reporting
        /// </summary>
        /// <param name="tacho"></param>
        /// <returns>true if DT900 Comms active else false</returns>
        bool StartComms(string tacho);

        /// <summary>
        /// Begin a comms session with the DT900 in the tachograph
        /// </summary>
        /// <param name="tacho">Tacho to process</param>
        /// <returns>true if session is success else false</returns>
        bool StartCommsSession(string tacho);

        /// <summary>
        /// Returns an ISensorSettings object containing the current DT900 settings from the tachograph
        /// </summary>
        /// <returns>ISensorSettings object with the settings</returns>
        ISensorSettings ReturnSensorSettings();

        /// <summary>
        /// Disconnect the necessary comms for the DT900 in the tachograph to start reporting
        /// </summary>
        /// <returns>true if close is success else false</returns>
        bool CloseComms();

    }
}
