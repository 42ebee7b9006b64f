namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// One Thousand Meter Test France Italy Portugal Rolling Road Model Interface
    /// </summary>
    public interface IOneThousandMeterTestFranceItalyPortugalRollingRoadModel : IManualLFactorEntryModel
    {
        /// <summary>
        /// gets the rolling road speed
        /// </summary>
        decimal RollingRoadSpeed { get; }

        /// <summary>
        /// gets the country
        /// </summary>
        string Country { get; }

        /// <summary>
        /// gets a value indicating whether [portugal analogue].
        /// </summary>
        bool PortugalAnalogue { get; }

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
