using System.Threading;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// CanLogging Model Interface
    /// </summary>
    public interface ICanLoggingModel
    {
        /// <summary>
        /// Generates the canbus handler
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Canbus data context</returns>
        long GenerateContext(CancellationTokenSource cancellationToken);

        /// <summary>
        /// Request Canbus data task
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        void RequestCanLoggingData(CancellationTokenSource cancellationToken);

        /// <summary>
        /// Saves the log file.
        /// </summary>
        /// <param name="metadata">The metadata.</param>
        /// <returns>The result</returns>
        string SaveLogFile(string[] metadata);

        /// <summary>
        /// Stops use of hardware resources
        /// </summary>
        void StopCommsResources();
    }
}
