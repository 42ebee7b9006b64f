using System;
using System.Collections.ObjectModel;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// DTC Information Model Interface
    /// </summary>
    public interface IDTCInformationModel : IDisposable
    {
        /// <summary>
        /// Observable collection of DTCs that have been read from tachograph.
        /// </summary>
        ObservableCollection<IDTCInformation> DTCList { get; }

        /// <summary>
        /// Clears the dtc information.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        void ClearAllDTCs(CancellationTokenSource cancellationToken);

        /// <summary>
        /// Builds the DTC list.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A list of DTC objects.</returns>
        ObservableCollection<IDTCInformation> BuildDTCList(CancellationTokenSource cancellationToken);

        /// <summary>
        /// Closes the DTC comms.
        /// </summary>
        void CloseDTCComms();
        
        /// <summary>
        /// Gets the current country id.
        /// </summary>
        EnumSupportedCountry CurrentCountryId { get; }

        /// <summary>
        /// Gets the ID of the tachograph to be used in the data capture process. This ID determines the ViewModel used.
        /// </summary>
        /// <value>
        /// The UUT ID.
        /// </value>
        string TachoNameId { get; }

        /// <summary>
        /// Gets the vehicle identification number.
        /// </summary>
        /// <value>
        /// The vehicle identification number.
        /// </value>
        string VehicleIdentificationNumber { get; }
    }
}
