namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// One Thousand Meter Test France Italy Track Model Interface
    /// </summary>
    public interface IOneThousandMeterTestFranceItalyTrackModel
    {
        /// <summary>
        /// Stops the test.
        /// </summary>
        void StopTest();

        /// <summary>
        /// Starts the test asynchronously.
        /// </summary>
        void StartTestAsync();

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        void Dispose();
    }
}
