using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using System.Threading;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders
{
    /// <summary>
    /// Contains a method to support connecting to a tacho and determining what kind of tacho is attached through interrogation.
    /// </summary>
    public interface ITachoConnectKLineProvider
    {
        #region METHODS

        /// <summary>
        /// Determines the tacho type that is currently connected through interrogation.
        /// </summary>
        /// <param name="interfaceComms">IB interface comms</param>
        /// <param name="token">token source for cancelling connecting process</param>
        /// <returns>returns the tacho name id that was determined to be connected.</returns>
        string DetermineConnectedTachoType(
            IInterfaceComms interfaceComms,
            CancellationTokenSource token);

        /// <summary>
        /// Determines if a tacho is connected according to the current comms connection method, method should be called
        /// ideally after a comms connection attempt was made.
        /// </summary>
        bool IsTachoConnected();

        /// <summary>
        /// Starts tacho comms to the interface board device tacho assumed connected.
        /// </summary>
        /// <param name="interfaceComms"></param>
        /// <param name="sessionType"></param>
        /// <param name="readOnly">start tacho connection as read only</param>
        /// <param name="fingerPrint">to be used when starting comms for a digital full fingerprint read</param>
        /// <param name="isDigital">Set to true is this is a digital tacho, false otherwise </param>
        /// <param name="startCommsTimeout"></param>
        /// <returns>returns true/false based on whether the comms was started correctly or not</returns>
        bool StartComms(
            IInterfaceComms interfaceComms,
            KlineMessageTypes sessionType,
            bool readOnly,
            bool fingerPrint,
            bool isDigital,
            int startCommsTimeout = 10000);

        /// <summary>
        /// Attempts to close comms connection with the tacho and returns a bool value indicating success or failure.
        /// </summary>
        /// <param name="interfaceComms">The ib interface comms to close</param>
        /// <returns>True if comms successfully closed, false otherwise</returns>
        bool CloseComms(IInterfaceComms interfaceComms);
        #endregion
    }
}
