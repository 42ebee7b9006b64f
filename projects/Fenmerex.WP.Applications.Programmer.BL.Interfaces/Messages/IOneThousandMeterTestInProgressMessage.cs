namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages
{
    /// <summary>
    /// Message for the one thousand meter test in progress
    /// </summary>
    public interface IOneThousandMeterTestInProgressMessage
    {
        /// <summary>
        /// the seconds remaining before the test is complete
        /// </summary>
        int SecondsRemaining { get; }
    }
}
