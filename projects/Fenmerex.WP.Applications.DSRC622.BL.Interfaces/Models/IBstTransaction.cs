/*
 * Declares the BST signal-strength test. A caller starts it with StartBstTransaction and passes it
 * device messages through OnMessageReceived. It reports back on two events:
 * DsrcSignalStrengthHandler carries strength readings and DsrcCompleteHandler carries completion
 * with retry details.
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

    /// <summary>The BST (signal strength) test (implemented by BstTransaction).</summary>
    public interface IBstTransaction
    {
        event EventHandler<DsrcStrengthEventArgs> DsrcSignalStrengthHandler;
        event EventHandler<RetryDsrcTestEventArgs> DsrcCompleteHandler;
        /// <summary>
        /// Both callers and the implementation can set this, so a caller can flag the test from
        /// outside.
        /// </summary>
        bool StopBstTest { get; set; }
        void StartBstTransaction();
        void OnMessageReceived(object sender, QMessageEventArgs e);
    }
}
