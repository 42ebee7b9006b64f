namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// One Thousand Meter Test Model Interface
    /// </summary>
    public interface IOneThousandMeterTestModel
    {
        /// <summary>
        /// gets the title
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Initialises the comms for pulse input.
        /// </summary>
        void InitialiseCommsForPulseInput();

        /// <summary>
        /// Stops the comms.
        /// </summary>
        void StopComms();

        /// <summary>
        /// Gathers the initial values asynchronously.
        /// </summary>
        void GatherInitalValuesAsync();

        /// <summary>
        /// Starts the test asynchronously.
        /// </summary>
        void StartTestAsync();

        /// <summary>
        /// Stops the test.
        /// </summary>
        void StopTest();

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        void Dispose();
    }
}
