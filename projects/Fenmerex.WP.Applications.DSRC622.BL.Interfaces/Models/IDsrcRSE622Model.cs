/*
 * Declares the RSE622 device facade that the wizard pages hold. It opens and closes the port and
 * runs the BST test, the keep-alive and DSRC transactions. Most commands return nothing, so
 * outcomes reach callers through its ten events. Because it is IDisposable, whoever owns an
 * instance is expected to call Dispose when finished with it.
 */
namespace Fenmerex.WP.Applications.DSRC622.BL.Interfaces.Models
{
    using System;
    using Fenmerex.WP.Applications.DSRC622.Libraries.DA.DataModel;
    using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Enums;
    using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Interfaces;
    using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Messages;
    using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;
    using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels;
    using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Models;

    /// <summary>The RSE622 device model the wizard pages drive (implemented by DsrcRSE622Model).</summary>
    public interface IDsrcRSE622Model : IDisposable
    {
        event EventHandler<DeviceConnectedEventArgs> DeviceConnectedHandler;
        event EventHandler<DsrcStrengthEventArgs> DsrcModelSignalStrengthHandler;
        event EventHandler<RetryDsrcTestEventArgs> DsrcTestCompletedHandler;
        event EventHandler<TransactionStatusEventArgs> EchoTestCompleteHandler;
        event EventHandler<TransactionStatusEventArgs> TransactionCompleteHandler;
        event EventHandler<TransactionStatusEventArgs> ExtendedTransactionCompleteHandler;
        event EventHandler<BluetoothConnectionEventArgs> BluetoothConnectionHandler;
        event EventHandler<TransactionStatusEventArgs> EchoTransactionTimeoutHandler;
        event EventHandler<TransactionStatusEventArgs> RtmTransactionTimeoutHandler;
        event EventHandler<RestartEventArgs> RestartHandler;
        bool IsBluetooth { get; set; }
        bool IsCardInserted { get; set; }
        /// <summary>
        /// StartDsrcTransaction takes no arguments, so on this interface this property is the input
        /// that can choose which transaction type runs.
        /// </summary>
        DsrcEnumerations.TransactionType TransactionType { get; set; }
        RSE622DeviceProperties DeviceProperties { get; set; }
        int DsrcSignalStrength { get; set; }
        /// <summary>
        /// This is read-only, so callers can test it, but only the implementation decides its
        /// value.
        /// </summary>
        bool CanStartTransaction { get; }
        string OptimoVersionNumber { get; }
        /// <summary>
        /// Only OpenPort reports success as a bool. ClosePort and the commands return nothing, and
        /// IsPortOperational can query the port's state later.
        /// </summary>
        bool OpenPort(IPortConfiguration portConfiguration);
        bool IsPortOperational();
        void ClosePort();
        /// <summary>
        /// Takes a status value, so whoever stops the transaction supplies the outcome it is
        /// recorded with.
        /// </summary>
        void StopTransaction(DsrcEnumerations.TransactionStatus transactionStatus);
        void ConnectDevice();
        void UpdateCardInserted();
        void CloseInterfaceComms();
        void DeactivateCard();
        void ResetCardComms();
        /// <summary>
        /// Paired with StopBstTest below. Strength readings arrive on
        /// DsrcModelSignalStrengthHandler.
        /// </summary>
        void StartBstTest();
        void StopBstTest();
        void RestartDevice();
        /// <summary>
        /// Paired with StopKeepAliveMessage below.
        /// </summary>
        void StartKeepAliveMessage();
        void StopKeepAliveMessage();
        void StartDsrcTransaction();
    }
}
