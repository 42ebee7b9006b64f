using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders
{
    /// <summary>
    /// Defines interface for Service Library that provides access to a KLine Tachograph.
    /// </summary>
    public interface ITachoKLineProvider : IKLineCommsProviderBase
    {
        /// <summary>
        /// Provides methods for retreiving the various bits of informational data about the tacho
        /// </summary>
        ITachoInformationKLineProvider Information { get; }

        /// <summary>
        /// Populate the tacho information object with information that identifies the connected
        /// tachograph.
        /// </summary>
        /// <param name="tachoNameId">e.g Efficient2</param>
        /// <returns>ITachographInformation object populated with tacho information that can
        /// then be used for communications with that tachograph on the KLine interface.</returns>
        ITachographInformation GetConnectedTachoInformation(string tachoNameId);

        /// <summary>
        /// This method checks to see if the knownConnectedTachoName and the knownConnectedTachoEcuSerialNo
        /// match the currently connected tachograph ecu serial number and/or tacho model name id.
        /// </summary>
        /// <param name="knownConnectedTachoName">the known connected tacho name id</param>
        /// <param name="knownConnectedTachoEcuSerialNo">the known connected tacho ecu serial number</param>
        /// <returns>returns true if current tacho connected by kline matches whats stored in ib database and false otherwise</returns>
        bool IdentifyConnectedTacho(string knownConnectedTachoName, string knownConnectedTachoEcuSerialNo);

        /// <summary>
        /// Low-level K-Line message routines that sit below the Parameters provider.
        /// </summary>
        IKLineMessageRoutines Kline { get; }

        /// <summary>
        /// Typed parameter read and write against the connected tacho.
        /// </summary>
        ITachoParametersKLineProvider Parameters { get; }
    }
}
