/*
 * Declares the RTM transaction as chained steps, shaped like IEchoTransaction. It differs in two
 * ways: the timeout is passed as an argument, and the chain can start either a standard or an
 * extended transaction. ReturnTransaction closes the chain.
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

    /// <summary>The RTM transaction steps, standard or extended (implemented by RtmTransaction).</summary>
    public interface IRtmTransaction
    {
        bool IsCancelled { get; set; }
        IRtmTransaction InitializeTransaction();
        /// <summary>
        /// Unlike IEchoTransaction.SetTransactionTimeout, this takes the timeout from the caller.
        /// </summary>
        IRtmTransaction SetTransactionTimeout(int transactionTimeout);
        IRtmTransaction GetBeaconId();
        IRtmTransaction UpdateBeaconId();
        /// <summary>
        /// StartRtmTransaction and StartRtmTransactionExtended are alternatives, and the chain
        /// gives no way to tell which one ran. Callers must track that themselves.
        /// </summary>
        IRtmTransaction StartRtmTransaction();
        IRtmTransaction StartRtmTransactionExtended();
        IRtmTransaction StopRtmTransaction();
        IRtmTransaction ClearTransactionBuffer();
        QMessageEventArgs ReturnTransaction();
        void CleanUp();
        void OnMessageReceived(object sender, QMessageEventArgs e);
    }
}
