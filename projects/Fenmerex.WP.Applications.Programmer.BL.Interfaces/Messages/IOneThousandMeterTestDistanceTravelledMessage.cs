namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages
{
    /// <summary>
    /// Message for the one thousand meter test distance travelled
    /// </summary>
    public interface IOneThousandMeterTestDistanceTravelledMessage
    {
        /// <summary>
        /// the distance in meters
        /// </summary>
        decimal DistanceInMeters { get; }
    }
}
