/*
 * Runs one echo exchange with the RSE622 device as a chain of blocking steps. Each step sends one
 * request through the data provider, then polls a volatile flag every 200 ms until
 * OnMessageReceived sees the matching reply type and clears it. InitializeTransaction must come
 * first because it attaches the handler; ReturnTransaction and CleanUp detach it. GetBeaconId
 * stores a beacon id in a field that UpdateBeaconId later sends, and the echo reply is kept in
 * another field for ReturnTransaction. The calling thread sleeps while it waits, so replies have
 * to arrive on another thread, and CleanUp clears every flag to release any step still waiting.
 */
using System;
using System.Threading;
using Fenmerex.WP.Applications.DSRC622.BL.Interfaces.Models;
using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Models;

namespace Fenmerex.WP.Applications.DSRC622.Libraries.BL.Models
{
    public class EchoTransaction : IEchoTransaction
    {
        #region Private Members
        /// <summary>
        /// transactionTimeout
        /// </summary>
        private const int transactionTimeout = 5;

        /// <summary>
        /// RSE622DataProvider
        /// </summary>
        private IRSE622DataProvider rSE622DataProvider;

        /// <summary>
        /// waitForTransactionStart
        /// </summary>
        private volatile bool waitForTransactionStart;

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
        /// Initializes a new instance of the <see cref="EchoTransaction" /> class.
        /// </summary>
        /// <param name="rSE622DataProvider">The R se622 data provider.</param>
        public EchoTransaction(IRSE622DataProvider rSE622DataProvider)
        {
            // Only stores the provider. No handler is attached here, so no reply is seen until
            // InitializeTransaction runs.
            this.rSE622DataProvider = rSE622DataProvider;
        }
        #endregion

        #region IEchoTransaction Members
        /// <summary>
        /// Initializes the transaction.
        /// </summary>
        /// <returns></returns>
        public IEchoTransaction InitializeTransaction()
        {
            Console.WriteLine("ECHO - TRANSMODEL:  INITIALIZE ECHO TRANSACTION");
            // Removing before adding keeps exactly one subscription when this is called again on
            // the same instance, because removing a handler that is not attached does nothing.
            rSE622DataProvider.MessageReceivedHandler -= this.OnMessageReceived;
            rSE622DataProvider.MessageReceivedHandler += this.OnMessageReceived;
            // Every wait flag is reset so that a flag left set by an earlier run cannot take a
            // reply meant for a new step. qMessageEventArgs is not reset here, so it keeps an
            // earlier result until a new echo message replaces it.
            this.waitForTransactionTimeout = false;
            this.waitForTransactionStart = false;
            this.waitForTransactionStop = false;
            this.waitForBufferClear = false;
            this.waitForParamGet = false;
            this.waitForParamSet = false;
            return this;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the transaction is cancelled.
        /// </summary>
        public bool IsCancelled { get; set; }

        /// <summary>
        /// Sets timeout period for a transaction
        /// </summary>
        /// <returns></returns>
        public IEchoTransaction SetTransactionTimeout()
        {
            Console.WriteLine("ECHO - TRANSMODEL:  SET TRANSACTION TIMEOUT START");
            // When IsCancelled is already set, the request is not sent and the step returns at
            // once. The same guard opens every other step.
            if (!IsCancelled)
            {
                // The timeout passed is the constant 5. The reply comes back as ParamSetRsRoot,
                // the same type as the beacon update reply.
                // The flag is raised before sending, so an early reply still clears it.
                this.waitForTransactionTimeout = true;
                rSE622DataProvider.SetTransactionTimeout(EchoTransaction.transactionTimeout);
                // This wait also ends when IsCancelled becomes true. The other loops in this class
                // end only when their reply arrives or CleanUp clears their flag.
                while (this.waitForTransactionTimeout && !IsCancelled)
                {
                    Thread.Sleep(200);
                }
            }
            Console.WriteLine("ECHO - TRANSMODEL:  SET TRANSACTION TIMEOUT END");
            return this;
        }

        /// <summary>
        /// Gets device parameters containing Beacon ID
        /// </summary>
        /// <returns></returns>
        public IEchoTransaction GetBeaconId()
        {
            Console.WriteLine("ECHO - TRANSMODEL:  GET BEACON ID START");
            if (!IsCancelled)
            {
                this.waitForParamGet = true;
                // The ParamListRsRoot reply makes the handler store the reported beacon id plus 10
                // in beaconId before it clears waitForParamGet.
                this.rSE622DataProvider.GetDeviceParameters();
                while (this.waitForParamGet)
                {
                    Thread.Sleep(200);
                }
            }
            Console.WriteLine("ECHO - TRANSMODEL:  GET BEACON ID END");
            return this;
        }

        /// <summary>
        /// Updates Beacon ID
        /// </summary>
        /// <returns></returns>
        public IEchoTransaction UpdateBeaconId()
        {
            Console.WriteLine("ECHO - TRANSMODEL:  UPDATE BEACON ID START");
            if (!IsCancelled)
            {
                this.waitForParamSet = true;
                // Sends whatever beaconId the last ParamListRsRoot reply left, so GetBeaconId has
                // to run first. Otherwise the field holds 0 or a value from an earlier run.
                rSE622DataProvider.IncrementBeaconId(beaconId);
                while (this.waitForParamSet)
                {
                    Thread.Sleep(200);
                }
            }
            Console.WriteLine("ECHO - TRANSMODEL:  UPDATE BEACON ID END");
            return this;
        }

        /// <summary>
        /// Start echo transaction
        /// </summary>
        public IEchoTransaction StartEchoTransaction()
        {
            Console.WriteLine("ECHO - TRANSMODEL:  START ECHO TRANSACTION START");
            if (!IsCancelled)
            {
                this.waitForTransactionStart = true;
                // Only an ObuTransEchoRoot reply ends this wait and stores the result. A
                // TransEchoStartRqRoot message stores its arguments but leaves the wait running.
                rSE622DataProvider.StartEchoTransaction();
                while (this.waitForTransactionStart)
                {
                    Thread.Sleep(200);
                }
            }
            Console.WriteLine("ECHO - TRANSMODEL:  START ECHO TRANSACTION END");
            return this;
        }

        /// <summary>
        /// Stop echo transaction
        /// </summary>
        public IEchoTransaction StopEchoTransaction()
        {
            Console.WriteLine("ECHO - TRANSMODEL:  STOP ECHO TRANSACTION START");
            if (!IsCancelled)
            {
                this.waitForTransactionStop = true;
                // The wait ends when the handler receives TransStopRsRoot.
                rSE622DataProvider.StopTransaction();
                while (this.waitForTransactionStop)
                {
                    Thread.Sleep(200);
                }
            }
            Console.WriteLine("ECHO - TRANSMODEL:  STOP ECHO TRANSACTION END");
            return this;
        }

        /// <summary>
        /// Clears transaction buffer
        /// </summary>
        public IEchoTransaction ClearTransactionBuffer()
        {
            Console.WriteLine("ECHO - TRANSMODEL:  CLEAR TRANSACTION START");
            if (!IsCancelled)
            {
                this.waitForBufferClear = true;
                // The wait ends when the handler receives TransBufClearRsRoot.
                rSE622DataProvider.ClearBuffer();
                while (this.waitForBufferClear)
                {
                    Thread.Sleep(200);
                }
            }
            Console.WriteLine("ECHO - TRANSMODEL:  CLEAR TRANSACTION END");
            return this;
        }

        /// <summary>
        /// Returns result
        /// </summary>
        public QMessageEventArgs ReturnTransaction()
        {
            Console.WriteLine("ECHO - TRANSMODEL:  RETURN TRANSACTION");
            // Detaching first stops later messages from changing the stored result through this
            // instance. The returned value is the last ObuTransEchoRoot or TransEchoStartRqRoot
            // arguments received, or null if neither ever arrived.
            rSE622DataProvider.MessageReceivedHandler -= this.OnMessageReceived;
            return qMessageEventArgs;
        }

        /// <summary>
        /// Cleans up.
        /// </summary>
        public void CleanUp()
        {
            // Clearing the flags lets a step still polling on another thread leave its loop on its
            // next check, within about 200 ms.
            this.waitForTransactionTimeout = false;
            this.waitForTransactionStart = false;
            this.waitForTransactionStop = false;
            this.waitForBufferClear = false;
            this.waitForParamGet = false;
            this.waitForParamSet = false;
            rSE622DataProvider.MessageReceivedHandler -= this.OnMessageReceived;
        }
        #endregion

        /// <summary>
        /// Logic to the on complete message fired transactions
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="QMessageEventArgs" /> instance containing the event data.</param>
        public void OnMessageReceived(object sender, QMessageEventArgs e)
        {
            Console.WriteLine("ECHO TRANSACTION ON COMPLETE MESSAGE FIRED TRANSACTION :  " + e.QMessageParam.JSONMessage);
            // Dispatches on the reply's type name. Each cast relies on InheritedType matching the
            // message's real type, and any type not listed is ignored.
            switch (e.QMessageParam.InheritedType)
            {
                case "ParamListRsRoot":
                    ParamListRsRoot pLRoot = (ParamListRsRoot)e.QMessageParam;
                    beaconId = pLRoot.ParamList_Rs.ParamListRsDataElement.DSRCBeaconId;
                    // The stored id is the reported id plus 10. For example, a reported 7 becomes
                    // 17, and UpdateBeaconId then sends 17.
                    beaconId = beaconId + 10;
                    waitForParamGet = false;
                    break;
                case "ParamSetRsRoot":
                    // A pending timeout wait takes this reply first. Otherwise the reply clears
                    // waitForParamSet, even when no beacon update is pending.
                    if (waitForTransactionTimeout)
                    {
                        waitForTransactionTimeout = false;
                    }
                    else
                    {
                        waitForParamSet = false;
                    }
                    break;
                case "ObuTransEchoRoot":
                    qMessageEventArgs = e;
                    waitForTransactionStart = false;
                    break;
                // Stores the arguments without ending the start wait, so a later ObuTransEchoRoot
                // replaces them.
                case "TransEchoStartRqRoot":
                    qMessageEventArgs = e;
                    break;
                case "TransStopRsRoot":
                    waitForTransactionStop = false;
                    break;
                case "TransBufClearRsRoot":
                    waitForBufferClear = false;
                    break;
            }
        }
    }
}
