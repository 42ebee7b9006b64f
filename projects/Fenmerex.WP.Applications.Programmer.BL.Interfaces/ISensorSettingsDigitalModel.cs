using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using System;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Model to read and change selections of the digital sensor settings
    /// </summary>
    public interface ISensorSettingsDigitalModel :
        ISensorSettingsModel, IDisposable
    {
        /// <summary>
        /// Updates sensor settings data model in the database.
        /// </summary>
        /// <returns>Returns a bool result.</returns>
        bool SensorSettingUpdate(
            IDigitalSensorSetting digitalSensorSetting);

        /// <summary>
        /// Returns whether the current tachograph model supports
        /// a second source of motion input
        /// </summary>
        bool ConnectedTachographSupportsSecondSourceOfMotion(); 

        /// <summary>
        /// Returns the current sensor pair model
        /// </summary>
        ISensorPairDigitalModel SensorPairModel
        {
            // Exposes the pairing model so the settings wizard can pair through the same comms
            // session.
            get;
        }

        /// <summary>
        /// Returns the tachograph
        /// </summary>
        ITachoType ConnectedTachograph
        {
            // The tachograph read at connection, used to decide which settings apply.
            get;
        }
    }
}
