namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Base interface for the sensor pairing model wizards
    /// </summary>
    public interface ISensorPairModel
    {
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
    }
}
