namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages
{
    /// <summary>
    /// Message for the one thousand meter test rolling road results
    /// </summary>
    public interface IOneThousandMeterTestRollingRoadResultsMessage : IOneThousandMeterTestResultsMessage
    {
        /// <summary>
        /// the Distance measured
        /// </summary>
        decimal DistanceMeasured { get; }

        /// <summary>
        /// the VIN
        /// </summary>
        string VIN { get; }
    }
}
