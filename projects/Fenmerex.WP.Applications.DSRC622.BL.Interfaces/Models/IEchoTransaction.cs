/*
 * Declares the echo transaction as a chain of steps. Each step method returns IEchoTransaction, so
 * the calls can be written one after another. ReturnTransaction ends the chain with the message
 * arguments, and CleanUp follows it. OnMessageReceived is where device messages come in.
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

    /// <summary>The echo transaction steps (implemented by EchoTransaction).</summary>
    public interface IEchoTransaction
    {
        /// <summary>
        /// No method here takes a cancellation token, so this settable flag is the interface's only
        /// cancel input.
        /// </summary>
        bool IsCancelled { get; set; }
        IEchoTransaction InitializeTransaction();
        IEchoTransaction SetTransactionTimeout();
        IEchoTransaction GetBeaconId();
        IEchoTransaction UpdateBeaconId();
        IEchoTransaction StartEchoTransaction();
        IEchoTransaction StopEchoTransaction();
        IEchoTransaction ClearTransactionBuffer();
        QMessageEventArgs ReturnTransaction();
        void CleanUp();
        void OnMessageReceived(object sender, QMessageEventArgs e);
    }
}
