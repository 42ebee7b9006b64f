namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages
{
    /// <summary>
    /// Message for the one thousand meter test results
    /// </summary>
    public interface IOneThousandMeterTestResultsMessage
    {
        /// <summary>
        /// the odometer after the test
        /// </summary>
        decimal OdometerAfterTest { get; }

        /// <summary>
        /// the distance travelled to display
        /// </summary>
        decimal DistanceTravelled { get; }

        /// <summary>
        /// the test accuracy
        /// </summary>
        decimal Accuracy { get; }

        /// <summary>
        /// for fenmerex if the tests has passed or not
        /// </summary>
        bool PassedTest { get; }
    }
}
