using System;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    /// <summary>
    /// Defines a class for providing serial data
    /// </summary>
    public interface ISerialTestDataProvider : IDisposable
    {
        /// <summary>
        /// Gets or sets a value indicating whether timeout state for the serial test data provider
        /// </summary>
        bool TimeoutState { get; set; }

        /// <summary>
        /// Gets the serial data of the tacho.
        /// </summary>
        /// <param name="cancellationToken">Parameter containing the cancellationToken details</param>
        /// <returns></returns>
        ITachoSerialData GetSerialData(CancellationTokenSource cancellationToken);
        
        /// <summary>
        /// Requests the serial data of the tacho. (This is a non blocking call.)
        /// </summary>
        /// <param name="cancellationToken">Parameter containing the cancellationToken details</param>
        void RequestSerialData(CancellationTokenSource cancellationToken);
    }
}
