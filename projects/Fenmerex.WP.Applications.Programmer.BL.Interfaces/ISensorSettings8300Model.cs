using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Model to read and change selections of the 8300 sensor settings
    /// </summary>
    public interface ISensorSettings8300Model
    {
        /// <summary>
        /// Ask the tachograph for the current pulsar option
        /// </summary>
        /// <returns>the current pulsar value</returns>
        short GetPulsarValue();

        /// <summary>
        /// update existing tachograph pulsar value on an 8300
        /// </summary>
        /// <param name="pulsarValue">new value for pulsar</param>
        bool UpdatePulsarValue(short pulsarValue);
    }
}
