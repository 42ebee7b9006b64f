using System.Threading;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    /// <summary>
    /// Tacho connect data provider interface
    /// </summary>
    public interface ITachoConnectDataProvider
    {
        /// <summary>
        /// Determines tacho type
        /// </summary>
        /// <param name="interfaceComms">The interface comms</param>
        /// <param name="token">Cancellation token</param>
        /// <returns>Tacho type</returns>
        string DetermineConnectedTachoType(IInterfaceComms interfaceComms, CancellationTokenSource token);

        /// <summary>
        /// Determines tacho type
        /// </summary>
        /// <param name="interfaceComms">The interface comms</param>
        /// <param name="isRtcFitted">The rtc is fitted.</param>
        /// <param name="version">The version</param>
        /// <param name="customerType"></param>
        /// <param name="softwareBuildVersion"></param>
        /// <param name="token">Cancellation token</param>
        /// <returns>Tacho type</returns>
        string DetermineConnectedTachoType(IInterfaceComms interfaceComms, CancellationTokenSource token, ref bool isRtcFitted, ref string version, ref byte customerType, ref byte softwareBuildVersion);

        /// <summary>
        /// Is tacho connected
        /// </summary>
        /// <returns>Flag indicating whether tacho is connected by K-line</returns>
        bool IsTachoConnected();

        /// <summary>
        /// Starts comms with tacho
        /// </summary>
        /// <param name="interfaceComms">The interface comms</param>
        /// <param name="sessionType">Session type</param>
        /// <param name="readOnly">ReadOnly</param>
        /// <param name="fingerPrint"></param>
        /// <param name="isDigital"></param>
        /// <param name="startCommsTimeout">Timeout for starting comms i.e. tacho connection with K-line</param>
        /// <returns>True if comms were started</returns>
        bool StartComms(IInterfaceComms interfaceComms, KlineMessage.KlineMessageTypes sessionType, bool readOnly, bool fingerPrint, bool isDigital, int startCommsTimeout = 10000);

        /// <summary>
        /// Closes communications with tachograph
        /// </summary>
        /// <param name="interfaceComms">The interface comms</param>
        /// <returns>True if comms were closed</returns>
        bool CloseComms(IInterfaceComms interfaceComms);
    }
}
