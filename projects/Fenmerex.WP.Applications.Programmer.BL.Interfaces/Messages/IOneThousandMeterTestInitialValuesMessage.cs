namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages
{
    /// <summary>
    /// Message for the one thousand meter test initial values
    /// </summary>
    public interface IOneThousandMeterTestInitialValuesMessage
    {
        /// <summary>
        /// the K factor
        /// </summary>
        ushort KFactor { get; }

        /// <summary>
        /// the odometer before the test
        /// </summary>
        decimal OdometerBeforeTest { get; }
    }
}
