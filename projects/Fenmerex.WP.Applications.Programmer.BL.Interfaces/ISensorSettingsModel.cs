using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Model to read and change selections of the 1314, 2400i, and digital sensor settings
    /// </summary>
    public interface ISensorSettingsModel
    {
        /// <summary>
        /// Returns the current sensor settings. Called when the next arrow is pressed.
        /// </summary>
        /// <returns>Returns the current sensor settings interface as an interface</returns>
        ISensorSettings ReturnSensorSettings();

        /// <summary>
        /// Starts comms
        /// </summary>
        /// <returns>returns true if comms has started properly otherwise false</returns>
        bool StartComms();

        /// <summary>
        /// Closes comms
        /// </summary>
        /// <returns>returns true if comms has closed properly otherwise false</returns>
        bool CloseComms();

        /// <summary>
        /// Validates the tacho type to be compatible with the settings wizard
        /// </summary>
        /// <returns>returns true if the tacho type is correct</returns>
        bool ValidateTachoType();
    }
}
