/*
 * Declares the RSE651 device facade that the pages drive: settings, start-up, echo test and RTM
 * transactions. Results come back through four events. Unlike the RSE622 model, it is not
 * IDisposable.
 */
namespace Fenmerex.WP.Applications.DSRC651.BL.Interfaces.Models
{
    using System;
    using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Enums;
    using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;
    using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Messages;

    /// <summary>The RSE651 device model the wizard pages drive (implemented by DsrcRSE651Model).</summary>
    public interface IDsrcRSE651Model
    {
        event EventHandler<HeartbeatModelEventArgs> HeartbeatResponseHandler;
        event EventHandler<EchoModelEventArgs> EchoTestResponseHandler;
        event EventHandler<TransactionStatusEventArgs> RtmTransactionResponseHandler;
        /// <summary>
        /// Extended results come on this event and standard results on
        /// RtmTransactionResponseHandler. StartDsrcTransaction takes no argument, so
        /// TransactionSelected is the input here that can choose between them.
        /// </summary>
        event EventHandler<TransactionStatusEventArgs> RtmExtendedTransactionResponseHandler;
        bool ConnectionStatus { get; set; }
        DsrcEnumerations.TransactionType TransactionSelected { get; set; }
        void GetDsrc651Settings();
        void DsrcTestInitialStartUp();
        void StopHeartbeatTest();
        void StopRtmTransaction();
        void StartEchoTest(bool withConfiguration);
        void StopEchoTest();
        void StartDsrcTransaction();
        void ResetDevice();
        /// <summary>
        /// This is a method here, whereas the RSE622 model exposes card presence as a settable
        /// property.
        /// </summary>
        bool IsCardInserted();
    }
}
