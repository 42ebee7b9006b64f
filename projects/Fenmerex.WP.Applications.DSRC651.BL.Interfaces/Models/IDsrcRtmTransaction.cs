/*
 * Declares the RSE651 RTM transaction as chained set-up steps, each returning IDsrcRtmTransaction.
 * A standard or extended start follows, and the result arrives on the event matching that kind.
 */
namespace Fenmerex.WP.Applications.DSRC651.BL.Interfaces.Models
{
    using System;
    using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Enums;
    using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;
    using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Messages;

    /// <summary>The RTM transaction (standard or extended) against the RSE651 web service (implemented by DsrcRtmTransaction).</summary>
    public interface IDsrcRtmTransaction
    {
        event EventHandler<RtmModelEventArgs> RtmTransactionResponseHandler;
        event EventHandler<RtmExtendedModelEventArgs> RtmTransactionExtendedResponseHandler;
        IDsrcRtmTransaction UpdateApplicationId();
        IDsrcRtmTransaction UpdateApplicationModel();
        /// <summary>
        /// This is the extended counterpart of UpdateApplicationModel. It returns the interface, so
        /// it chains like the other steps.
        /// </summary>
        IDsrcRtmTransaction UpdateExtendedApplicationModel();
        IDsrcRtmTransaction IncrementBeaconId();
        IDsrcRtmTransaction ClearWebStorage();
        void StartRtmTransaction();
        /// <summary>
        /// Answers on RtmTransactionExtendedResponseHandler as RtmExtendedModelEventArgs.
        /// </summary>
        void StartRtmExtendedTransaction();
        void StopRtmTransaction();
    }
}
