using System;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Canbus data model interface
    /// </summary>
    public interface ICanBusDataTestModel : IDisposable
    {
        /// <summary>
        /// Chosen test wizard title
        /// </summary>
        string Title { get; }

        /// <summary>
        /// gets the current tachograph ID 
        /// </summary>
        ITachoType TachoType { get; }

        /// <summary>
        /// Generates the canbus handler
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Canbus data context</returns>
        TachoAgnosticCanBusData GenerateContext(CancellationTokenSource cancellationToken);

        /// <summary>
        /// Request Canbus data task
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        void RequestCanBusData(CancellationTokenSource cancellationToken);

        /// <summary>
        /// Stops use of hardware resources
        /// </summary>
        void StopCommsResources();
    }
}
