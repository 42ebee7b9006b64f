using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using System;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Model to read and change selections of the 1324 sensor settings
    /// </summary>
    public interface ISensorSettings1324Model : ISensorSettingsModel, IDisposable
    {
        /// <summary>
        /// Returns the current sensor pair model
        /// </summary>
        ISensorPair1324Model SensorPairModel
        {
            // Exposes the pairing model so the settings wizard can pair through the same comms
            // session.
            get;
        }
    }
}
