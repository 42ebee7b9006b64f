using System.Threading;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Describes the Data Context for the models that relate to serial data requests, such as 
    /// TachoProReadAllModel, ReadCurrentLFactorModel, etc.
    /// </summary>
    public interface ISerialDataTestModel
    {
        /// <summary>
        /// Gets the title for the wizard page
        /// </summary>
        string Title { get; }

        /// <summary>
        /// The Tacho data to verify against
        /// </summary>
        ITachoType TachoType { get; }

        /// <summary>
        /// Build the context from TachoType and column titles using provided CancellationTokenSource
        /// </summary>
        /// <param name="cancellationToken">The Cancellation Token allows the calling thread
        /// to cancel the calls on demand</param>
        /// <returns>TachoAgnosticSerialData from GetTachoAgnosticSerialData() or null</returns>
        TachoAgnosticSerialData GenerateContext(CancellationTokenSource cancellationToken);

        /// <summary>
        /// Request compare data from GenerateContext using the CanellationTokenSource
        /// </summary>
        /// <param name="cancellationToken">The Cancellation Token allows the calling thread
        /// to cancel the calls on demand</param>
        void RequestSerialData(CancellationTokenSource cancellationToken);
    }
}
