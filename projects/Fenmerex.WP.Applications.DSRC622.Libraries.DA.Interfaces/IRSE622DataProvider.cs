/*
 * Declares one method for each RSE622 serial protocol request. Every request returns nothing, so
 * replies can reach callers on this interface only through MessageReceivedHandler. PortStatus can
 * be set from outside as well as inside.
 */
namespace Fenmerex.WP.Applications.DSRC622.Libraries.DA.Interfaces
{
    using System;
    using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;
    using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Models;

    /// <summary>The RSE622 JSON serial protocol requests (implemented by RSE622DataProvider).</summary>
    public interface IRSE622DataProvider : IDisposable
    {
        /// <summary>
        /// QMessageEventArgs matches the OnMessageReceived(object, QMessageEventArgs) methods on
        /// IBstTransaction, IEchoTransaction, IInitializeDevice and IRtmTransaction, so those
        /// methods can be subscribed directly.
        /// </summary>
        event EventHandler<QMessageEventArgs> MessageReceivedHandler;
        int NumberBstTests { get; }
        bool PortStatus { get; set; }
        void OpenPort(IPortConfiguration portConfiguration);
        void ClosePort();
        void PingCommand();
        void RestartDevice();
        void StartBstTest();
        /// <summary>
        /// StartBstTest takes no id, but stopping one needs a sid, so the caller must obtain it
        /// before calling this.
        /// </summary>
        void StopBstTest(int sid);
        void GetDeviceStatus();
        void GetDeviceParameters();
        /// <summary>
        /// Takes the beacon id from the caller. The RSE651 web service's IncrementBeaconId takes
        /// none.
        /// </summary>
        void IncrementBeaconId(int beaconId);
        void SetTransactionTimeout(int transactionTimeout);
        void StartEchoTransaction();
        void StopTransaction();
        void StartRTMTransaction();
        void StartRTMTransactionExtended();
        void GetDateTime();
        void SetTime(string currentTime);
        void ClearBuffer();
        void KeepAlive();
    }
}
