/*
 * Runs one RTM exchange with the RSE622 device as blocking steps. Each step sends a request
 * through the data provider and polls a volatile flag until OnMessageReceived sees the matching
 * reply type, or until IsCancelled becomes true. InitializeTransaction attaches the handler and
 * clears the previous result; ReturnTransaction and CleanUp detach it. GetBeaconId stores the
 * reported beacon id plus 10 for UpdateBeaconId. RTM replies, plain or extended, go into one
 * shared field that ReturnTransaction hands back. Waiting happens on the caller's thread, so
 * replies must arrive on another thread, and CleanUp clears every flag to release a waiting step.
 */
using System;
using System.Threading;
using System.Windows;
using Fenmerex.WP.Applications.DSRC622.BL.Interfaces.Models;
using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Models;

namespace Fenmerex.WP.Applications.DSRC622.Libraries.BL.Models
{
    public class RtmTransaction : IRtmTransaction
    {
        #region Private Members
        /// <summary>
        /// RSE622DataProvider
        /// </summary>
        private IRSE622DataProvider rSE622DataProvider;

        /// <summary>
        /// waitForTransactionStart
        /// </summary>
        private volatile bool waitForTransactionStart;


        /// <summary>
        /// waitForTransactionExtendedStart
        /// </summary>
        private volatile bool waitForTransactionExtendedStart;

        /// <summary>
        /// waitForTransactionStop
        /// </summary>
        private volatile bool waitForTransactionStop;

        /// <summary>
        /// waitForBufferClear
        /// </summary>
        private volatile bool waitForBufferClear;

        /// <summary>
        /// waitForParamGet
        /// </summary>
        private volatile bool waitForParamGet;

        /// <summary>
        /// waitForParamSet
        /// </summary>
        private volatile bool waitForParamSet;

        /// <summary>
        /// waitForTransactionTimeout
        /// </summary>
        private volatile bool waitForTransactionTimeout;

        /// <summary>
        /// Get Beacon Id
        /// </summary>
        private int beaconId;

        /// <summary>
        /// QMessageEventArgs
        /// </summary>
        private QMessageEventArgs qMessageEventArgs;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="RtmTransaction"/> class.
        /// </summary>
        /// <param name="rSE622DataProvider">The R se622 data provider.</param>
        public RtmTransaction(IRSE622DataProvider rSE622DataProvider)
        {
            // Only stores the provider. Nothing is attached until InitializeTransaction runs.
            this.rSE622DataProvider = rSE622DataProvider;
        }
        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether the transaction is cancelled.
        /// </summary>
        public bool IsCancelled { get; set; }

        #region IRTMTransaction Members
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <returns></returns>
        public IRtmTransaction InitializeTransaction()
        {
            Console.WriteLine("RTM - TRANSMODEL:  INITIALIZE START");
            // Clears the previous result even when cancelled, so ReturnTransaction yields null
            // unless a storing message arrives afterwards.
            this.qMessageEventArgs = null;
            // When cancelled, the handler is not attached and the flags keep their current values.
            if (!IsCancelled)
            {
                // Removing before adding keeps a single subscription when the same instance is
                // reused.
                rSE622DataProvider.MessageReceivedHandler -= this.OnMessageReceived;
                rSE622DataProvider.MessageReceivedHandler += this.OnMessageReceived;
                // Resets the wait flags so that a reply for a new step cannot be routed by a flag
                // left from an earlier run.
                this.waitForTransactionTimeout = false;
                this.waitForTransactionStart = false;
                this.waitForTransactionStop = false;
                this.waitForBufferClear = false;
                this.waitForParamGet = false;
                this.waitForParamSet = false;
            }
            Console.WriteLine("RTM - TRANSMODEL:  INITIALIZE END");
            return this;
        }

        /// <summary>
        /// Sets timeout period for a transaction
        /// </summary>
        /// <param name="transactionTimeout">The transaction timeout.</param>
        /// <returns></returns>
        public IRtmTransaction SetTransactionTimeout(int transactionTimeout)
        {
            Console.WriteLine("RTM - TRANSMODEL:  SET TRANSACTION TIMEOUT START");
            // Every step skips its request when IsCancelled is already set and still returns this,
            // so a chained sequence of calls runs to its end without contacting the device.
            if (!IsCancelled)
            {
                // The reply is ParamSetRsRoot, the same type as the beacon update reply. The
                // handler routes it to whichever wait is pending, timeout first.
                // The flag is raised before sending, so an early reply still clears it.
                this.waitForTransactionTimeout = true;
                rSE622DataProvider.SetTransactionTimeout(transactionTimeout);
                // Setting IsCancelled from another thread ends this and every other wait in this
                // class within about one poll interval, even if the reply never arrives.
                while (this.waitForTransactionTimeout && !IsCancelled)
                {
                    Console.WriteLine("RTM - TRANSMODEL:  WAITING FOR SET TRANSACTIO TIMEOUT " + this.waitForParamGet);
                    Thread.Sleep(200);
                }
            }
            Console.WriteLine("RTM - TRANSMODEL:  SET TRANSACTION TIMEOUT END");
            return this;
        }

        /// <summary>
        /// Gets device parameters containing Beacon ID
        /// </summary>
        /// <returns></returns>
        public IRtmTransaction GetBeaconId()
        {
            Console.WriteLine("RTM - TRANSMODEL:  GET BEACON ID START");
            if (!IsCancelled)
            {
                this.waitForParamGet = true;
                // The ParamListRsRoot reply sets beaconId to the reported id plus 10 before it
                // clears waitForParamGet.
                this.rSE622DataProvider.GetDeviceParameters();
                while (this.waitForParamGet && !IsCancelled)
                {
                    Console.WriteLine("RTM - TRANSMODEL:  WAITING FOR UPDATING BEACON ID " + this.waitForParamGet);
                    Thread.Sleep(200);
                }
            }
            Console.WriteLine("RTM - TRANSMODEL:  GET BEACON ID END");
            return this;
        }

        /// <summary>
        /// Updates Beacon ID
        /// </summary>
        /// <returns></returns>
        public IRtmTransaction UpdateBeaconId()
        {
            Console.WriteLine("RTM - TRANSMODEL:  UPDATE BEACON ID START");
            if (!IsCancelled)
            {
                this.waitForParamSet = true;
                // Sends the beaconId left by the last ParamListRsRoot reply, so GetBeaconId must
                // run first. For a reported id of 7, this sends 17. Without that step, the field
                // holds 0 or a value from an earlier run.
                rSE622DataProvider.IncrementBeaconId(this.beaconId);
                while (this.waitForParamSet && !IsCancelled)
                {
                    Console.WriteLine("RTM - TRANSMODEL: WAITING FOR UPDATING BEACON ID " + this.waitForParamSet);
                    Thread.Sleep(200);
                }
            }
            Console.WriteLine("RTM - TRANSMODEL:  UPDATE BEACON ID END");
            return this;
        }

        /// <summary>
        /// Start RTM transaction
        /// </summary>
        public IRtmTransaction StartRtmTransaction()
        {
            Console.WriteLine("RTM - TRANSMODEL:  START RTM TRANSACTION START");
            if (!IsCancelled)
            {
                this.waitForTransactionStart = true;
                // Only ObuTransRoot ends this wait. A TransStartRqRoot message stores its
                // arguments but leaves the wait running.
                rSE622DataProvider.StartRTMTransaction();
                while (this.waitForTransactionStart && !IsCancelled)
                {
                    Console.WriteLine("RTM - TRANSMODEL:  WAITING FOR TRANSACTION START " + this.waitForTransactionStart);
                    Thread.Sleep(200);
                }
            }
            Console.WriteLine("RTM - TRANSMODEL:  START RTM TRANSACTION END");
            return this;
        }

        /// <summary>
        /// Start RTM transaction extended
        /// </summary>
        public IRtmTransaction StartRtmTransactionExtended()
        {
            Console.WriteLine("RTM - TRANSMODEL:  START RTM TRANSACTION EXTENDED START");
            if (!IsCancelled)
            {
                this.waitForTransactionExtendedStart = true;
                // Polls every 2000 ms instead of 200 ms, so after the ObuTransLongRoot reply or a
                // cancel this step can take up to about two seconds to return.
                rSE622DataProvider.StartRTMTransactionExtended();
                while (this.waitForTransactionExtendedStart && !IsCancelled)
                {
                    Console.WriteLine("RTM - TRANSMODEL:  WAITING FOR TRANSACTION EXTENDED START " + this.waitForTransactionExtendedStart);
                    Thread.Sleep(2000);
                }
            }
            Console.WriteLine("RTM - TRANSMODEL:  START RTM TRANSACTION EXTENDED END");
            return this;
        }

        /// <summary>
        /// Stop RTM transaction
        /// </summary>
        public IRtmTransaction StopRtmTransaction()
        {
            Console.WriteLine("RTM - TRANSMODEL:  STOP RTM TRANSACTION START");
            if (!IsCancelled)
            {
                this.waitForTransactionStop = true;
                // The wait ends when the handler receives TransStopRsRoot.
                rSE622DataProvider.StopTransaction();
                while (this.waitForTransactionStop && !IsCancelled)
                {
                    Console.WriteLine("RTM - TRANSMODEL:  WAITING FOR TRANSACTION STOP " + this.waitForTransactionStop);
                    Thread.Sleep(200);
                }
            }
            Console.WriteLine("RTM - TRANSMODEL:  STOP RTM TRANSACTION END");
            return this;
        }

        /// <summary>
        /// Clears transaction buffer
        /// </summary>
        public IRtmTransaction ClearTransactionBuffer()
        {
            Console.WriteLine("RTM - TRANSMODEL:  CLEAR TRANSACTION START");
            if (!IsCancelled)
            {
                this.waitForBufferClear = true;
                // The wait ends when the handler receives TransBufClearRsRoot.
                rSE622DataProvider.ClearBuffer();
                while (this.waitForBufferClear && !IsCancelled)
                {
                    Thread.Sleep(200);
                }
            }
            Console.WriteLine("RTM - TRANSMODEL:  WAITING FOR CLEAR TRANSACTION END  " + this.waitForBufferClear);
            return this;
        }

        /// <summary>
        /// Returns result
        /// </summary>
        public QMessageEventArgs ReturnTransaction()
        {
            Console.WriteLine("RTM - TRANSMODEL:  RETURN TRANSACTION START");
            // Detaching stops later messages from changing the result through this instance. The
            // return value is null, or the arguments of the last TransStartRqRoot, ObuTransRoot or
            // ObuTransLongRoot received since InitializeTransaction.
            rSE622DataProvider.MessageReceivedHandler -= this.OnMessageReceived;
            Console.WriteLine("RTM - TRANSMODEL:  RETURN TRANSACTION END");
            return qMessageEventArgs;
        }

        /// <summary>
        /// Cleans up.
        /// </summary>
        public void CleanUp()
        {
            // Clears all seven flags, including the extended-start flag, so that a step still
            // polling on another thread leaves its loop at its next check.
            this.waitForTransactionTimeout = false;
            this.waitForTransactionStart = false;
            this.waitForTransactionExtendedStart = false;
            this.waitForTransactionStop = false;
            this.waitForBufferClear = false;
            this.waitForParamGet = false;
            this.waitForParamSet = false;
            rSE622DataProvider.MessageReceivedHandler -= this.OnMessageReceived;
        }
        #endregion

        /// <summary>
        /// Logic to the on complete message fired transaction
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="QMessageEventArgs"/> instance containing the event data.</param>
        public void OnMessageReceived(object sender, QMessageEventArgs e)
        {
            Console.WriteLine("RTM - TRANSMODEL: ON MESSAGE RECEIVED EVENT HANDLER ON COMPLETE MESSAGE FIRED TRANSACTION :  " + e.QMessageParam.JSONMessage);
            // Dispatches on the reply's type name. Each cast relies on InheritedType matching the
            // message's real type, and types not listed are ignored.
            switch (e.QMessageParam.InheritedType)
            {
                case "ParamListRsRoot":
                    ParamListRsRoot pLRoot = (ParamListRsRoot)e.QMessageParam;
                    this.beaconId = pLRoot.ParamList_Rs.ParamListRsDataElement.DSRCBeaconId;
                    // The stored id is the reported id plus 10. For example, 7 becomes 17.
                    this.beaconId = this.beaconId + 10;
                    this.waitForParamGet = false;
                    break;
                case "ParamSetRsRoot":
                    // When neither the timeout wait nor the beacon update wait is pending, this
                    // reply changes nothing.
                    if (this.waitForTransactionTimeout)
                    {
                        this.waitForTransactionTimeout = false;
                    }
                    else if (this.waitForParamSet)
                    {
                        this.waitForParamSet = false;
                    }
                    break;
                // Stores the arguments without ending any wait. A later ObuTransRoot or
                // ObuTransLongRoot replaces them.
                case "TransStartRqRoot":
                    this.qMessageEventArgs = e;
                    break;
                case "ObuTransRoot":
                    this.qMessageEventArgs = e;
                    this.waitForTransactionStart = false;
                    break;
                // ObuTransRoot and ObuTransLongRoot write the same field, so a reply of either
                // kind replaces a result stored by the other.
                case "ObuTransLongRoot":
                    this.qMessageEventArgs = e;
                    this.waitForTransactionExtendedStart = false;
                    break;
                case "TransStopRsRoot":
                    this.waitForTransactionStop = false;
                    break;
                case "TransBufClearRsRoot":
                    this.waitForBufferClear = false;
                    break;
            }
        }
    }
}
