using System;
using System.Diagnostics;
using Fenmerex.WP.Applications.DSRC651.BL.Interfaces.Models;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Enums;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Messages;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.DSRC651.Libraries.BL.Models
{
    /// <summary>
    /// Dsrc651 Model Class
    /// </summary>
    public class DsrcRSE651Model : IDsrcRSE651Model
    {
        #region Classs Variables

        /// <summary>
        /// The DSRC RSE651 data provider
        /// </summary>
        private readonly IDsrcRSE651DataProvider dsrcRSE651DataProvider;

        /// <summary>
        /// The DSRC RSE651 settings
        /// </summary>
        private IDsrcRSE651Settings dsrcRSE651Settings;

        /// <summary>
        /// The dsrc RSE651 web service provider
        /// </summary>
        private IDsrcRSE651WebServiceProvider dsrcRSE651WebServiceProvider;

        /// <summary>
        /// The dsrc test start up
        /// </summary>
        private readonly IDsrcTestStartUp dsrcTestStartUp;

        /// <summary>
        /// The dsrc echo test
        /// </summary>
        private readonly IDsrcEchoTest dsrcEchoTest;

        /// <summary>
        /// The validate RTM data
        /// </summary>
        private readonly IValidateRtmData validateRtmData;

        #endregion

        #region Event Handlers

        /// <summary>
        /// Event Handler for start up test response
        /// </summary>
        public event EventHandler<HeartbeatModelEventArgs> HeartbeatResponseHandler;

        /// <summary>
        /// Event Handler for Echo Test response
        /// </summary>
        public event EventHandler<EchoModelEventArgs> EchoTestResponseHandler;

        /// <summary>
        /// Event Handler for Rtm Transaction Event response
        /// </summary>
        public event EventHandler<TransactionStatusEventArgs> RtmTransactionResponseHandler;

        /// <summary>
        /// Event Handler for Rtm Extended transaction 
        /// </summary>
        public event EventHandler<TransactionStatusEventArgs> RtmExtendedTransactionResponseHandler;
		
        /// <summary>
        /// The dsrc RTM transaction
        /// </summary>
        private IDsrcRtmTransaction dsrcRtmTransaction;		

        /// <summary>
        /// The RSE651 card data provider
        /// </summary>
        private IRSE651CardDataProvider rSE651CardDataProvider;
		
		#endregion

		#region Class Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DsrcRSE651Model" /> class.
        /// </summary>
        /// <param name="dsrcRSE651DataProvider">The DSRC RSE651 data provider.</param>
        /// <param name="dsrcRSE651WebServiceProvider">The dsrc RSE651 web service provider.</param>
        /// <param name="dsrcTestStartUp">The dsrc test start up.</param>
        /// <param name="dsrcEchoTest">The dsrc echo test.</param>
        /// <param name="dsrcRtmTransaction">The dsrc RTM transaction.</param>
        /// <param name="rSE651CardDataProvider">The RSE651 card data provider.</param>
        /// <param name="validateRtmData">The validate RTM data.</param>
        public DsrcRSE651Model(IDsrcRSE651DataProvider dsrcRSE651DataProvider, IDsrcRSE651WebServiceProvider dsrcRSE651WebServiceProvider, IDsrcTestStartUp dsrcTestStartUp, IDsrcEchoTest dsrcEchoTest, IDsrcRtmTransaction dsrcRtmTransaction, IRSE651CardDataProvider rSE651CardDataProvider, IValidateRtmData validateRtmData)
        {
            this.dsrcRSE651DataProvider = dsrcRSE651DataProvider;
            this.dsrcRSE651WebServiceProvider = dsrcRSE651WebServiceProvider;
            this.dsrcEchoTest = dsrcEchoTest;
            this.dsrcRtmTransaction = dsrcRtmTransaction;
            this.dsrcTestStartUp = dsrcTestStartUp;
            this.rSE651CardDataProvider = rSE651CardDataProvider;
            this.validateRtmData = validateRtmData;
        }
        #endregion

        #region Interface IDsrcRSE651Model

        /// <summary>
        /// Gets the DSRC651 settings.
        /// </summary>
        public void GetDsrc651Settings()
        {
            try
            {
                this.dsrcRSE651Settings = this.dsrcRSE651DataProvider.GetDsrcSettings();
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// The connection status.
        /// </summary>
        private bool connectionStatus;

        public bool ConnectionStatus
        {
            get { return connectionStatus; }
            set { connectionStatus = value; }
        }

        /// <summary>
        /// The transaction selected.
        /// </summary>
        private DsrcEnumerations.TransactionType transactionSelected;

        /// <summary>
        /// Gets or sets the transaction selected.
        /// </summary>
        /// <value>
        /// The transaction selected.
        /// </value>
        public DsrcEnumerations.TransactionType TransactionSelected
        {
            get { return transactionSelected; }
            set { transactionSelected = value; }
        }

        /// <summary>
        /// Dsrc Test initials the start up.
        /// </summary>
        public void DsrcTestInitialStartUp()
        {
            // The handler is attached before the connection check, so a failed check still leaves
            // it subscribed; a repeated call adds it again and each heartbeat is then raised more
            // than once.
            this.dsrcTestStartUp.HeartbeatResponseHandler += this.OnHeartbeatModelResponse;

            // Requires GetDsrc651Settings to have run first; otherwise the settings passed here
            // are null.
            if (this.dsrcTestStartUp.CanConnectToServer(this.dsrcRSE651Settings))
            {
                this.ConnectionStatus = true;

                try
                {
                    // Activate Node Web Server & confirm webservice works
                    this.dsrcTestStartUp
                    .StartNodeWebServer()
                    .CanConnectToWebService()
                    .UpdateBeaconId()
                    .ClearWebStorage()
                    .StartHeartbeatTest();
                }
                catch(SyleliaNetworkException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    throw;
                }
            }
            else
            {
                // When the unit is not found on the network this raises a network error with its
                // own error code, and ConnectionStatus stays unchanged.
                throw new SyleliaNetworkException("RSE651 device not detected on network", "Optimo cannot detect RSE651 device on network.", "Please speak to IT administator to enable network connectivity and firewall access.", EnumErrorCode.DSRC_DEVICE_NOT_DETECTED_ON_NETWORK, new SyleliaAppExtendedExceptionInfo());
            }
        }

        /// <summary>
        /// Stops the heartbeat test.
        /// </summary>
        public void StopHeartbeatTest()
        {
            // Unsubscribing first stops heartbeat events from reaching this model's listeners
            // while the test is still shutting down.
            this.dsrcTestStartUp.HeartbeatResponseHandler -= this.OnHeartbeatModelResponse;
            this.dsrcTestStartUp.StopHeartbeatTest();
        }

        /// <summary>
        /// Starts the RTM transaction.
        /// </summary>
        private void StartRtmTransaction()
        {
            Trace.WriteLine("MODEL Class Public - Starting Rtm Transaction");

            try
            {
                // Subscribes on every start, and StopRtmTransaction removes only one subscription,
                // so starting twice without stopping forwards each response twice.
                this.dsrcRtmTransaction.RtmTransactionResponseHandler += this.OnRtmTransactionResponse;
                // The application model is set before the beacon id is incremented and storage
                // cleared, so the transaction starts against a fresh configuration.
                this.dsrcRtmTransaction
                    .UpdateApplicationModel()
                    .IncrementBeaconId()
                    .ClearWebStorage()
                    .StartRtmTransaction();
            }
            catch (Fenmerex.WP.Common.XCut.SyleliaExceptions.SyleliaWebServiceException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw;
            }
        }
		
        /// <summary>
        /// Starts the RTM extended transaction.
        /// </summary>
        /// <exception cref="System.Exception"></exception>
        private void StartRtmExtendedTransaction()
        {
            Trace.WriteLine("MODEL Class Public - Starting Rtm Extended Transaction");

            try
            {
                // The extended path uses its own event and application model; StopRtmTransaction
                // detaches both kinds of handler, so either path can be stopped the same way.
                this.dsrcRtmTransaction.RtmTransactionExtendedResponseHandler += this.OnRtmExtendedTransactionResponse;
                this.dsrcRtmTransaction
                    .UpdateExtendedApplicationModel()
                    .IncrementBeaconId()
                    .ClearWebStorage()
                    .StartRtmExtendedTransaction();
            }
            catch (Fenmerex.WP.Common.XCut.SyleliaExceptions.SyleliaWebServiceException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// Stops the RTM transaction.
        /// </summary>
        public void StopRtmTransaction()
        {
            // The transaction is stopped before the handlers are removed, so a response that
            // arrives during shutdown can still be forwarded.
            this.dsrcRtmTransaction.StopRtmTransaction();
            this.dsrcRtmTransaction.RtmTransactionResponseHandler -= this.OnRtmTransactionResponse;
            this.dsrcRtmTransaction.RtmTransactionExtendedResponseHandler -= this.OnRtmExtendedTransactionResponse;
        }

        /// <summary>
        /// Starts the echo test.
        /// </summary>
        /// <exception cref="System.Exception"></exception>
        public void StartEchoTest(bool withConfiguration)
        {
            try
            {
                // StartEchoTest on the echo object loops until stopped, so this call blocks the
                // calling thread until StopEchoTest is called from elsewhere.
                this.dsrcEchoTest.EchoTestResponseHandler += this.OnEchoTestResponse;

                // Without configuration the application model is not rewritten, which keeps
                // whatever setup the unit already has and only resets the beacon id and storage.
                if (withConfiguration)
                {
                    this.dsrcEchoTest
                        .UpdateApplicationModel()
                        .IncrementBeaconId()
                        .ClearWebStorage()
                        .StartEchoTest();
                }
                else
                {
                    // This path is used for None, Cpm and Airborne transaction types.
                    this.dsrcEchoTest
                        .IncrementBeaconId()
                        .ClearWebStorage()
                        .StartEchoTest();
                }
            }
            catch (Fenmerex.WP.Common.XCut.SyleliaExceptions.SyleliaWebServiceException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        ///  Stop Echo Test
        /// </summary>
        public void StopEchoTest()
        {
            this.dsrcEchoTest.EchoTestResponseHandler -= this.OnEchoTestResponse;
            this.dsrcEchoTest.StopEchoTest();
        }

        /// <summary>
        /// Starts the dsrc transaction.
        /// </summary>
        /// <exception cref="System.Exception"></exception>
        public void StartDsrcTransaction()
        {
            try
            {
                // A transaction type outside these cases starts nothing and returns without error.
                switch (this.TransactionSelected)
                {
                    case DsrcEnumerations.TransactionType.None:
                    case DsrcEnumerations.TransactionType.Cpm:
                    case DsrcEnumerations.TransactionType.Airborne:
                        this.StartEchoTest(false);
                        break;
                    case DsrcEnumerations.TransactionType.Rtm:
                        this.StartRtmTransaction();
                        break;
                    case DsrcEnumerations.TransactionType.RtmExtended:
                        this.StartRtmExtendedTransaction();
                        break;
                }
            }
            catch (Fenmerex.WP.Common.XCut.SyleliaExceptions.SyleliaWebServiceException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// Resets the device.
        /// </summary>
        public  void ResetDevice()
        {
             // A reset here consists only of moving the beacon id forward on the unit.
             this.dsrcRSE651WebServiceProvider.IncrementBeaconId();
        }

        #endregion

        #region Is Card Inserted

        /// <summary>
        /// Determines whether [is card inserted].
        /// </summary>
        /// <returns></returns>
        public bool IsCardInserted()
        {
            bool isCardIn = false;
            Trace.WriteLine("MODEL- START IsCardInserted - CHECK IF CARD INSERTED");
            try
            {
                isCardIn = this.rSE651CardDataProvider.IsCardInserted();
                return isCardIn;
            }
            catch (Fenmerex.WP.Common.XCut.SyleliaExceptions.SyleliaNoCardException e)
            {
                throw;
            }
            catch (Exception e)
            {
                // On any other error, communications are reset once as a best effort and any
                // failure of that reset is ignored, so the original exception is what the caller
                // receives.
                if (this.rSE651CardDataProvider != null)
                {
                    Trace.WriteLine("MODEL- NON SYLELIA ERROR CALL PROCEDURE TO RESET COMMS START");
                    try
                    {
                        rSE651CardDataProvider.ResetComms(); Trace.WriteLine("MODEL- NON SYLELIA ERROR CALL PROCEDURE TO RESET COMMS END");
                    }
                    catch
                    {
                    }
                   }
                throw;
            }
        }
        #endregion

        #region Events

        #region Heartbeat Event Handlers

        /// <summary>
        /// Ons the heartbeat model response.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="heartbeatModelEventArgs">The Heartbeat model event arguments.</param>
        public void OnHeartbeatModelResponse(object sender, HeartbeatModelEventArgs heartbeatModelEventArgs)
        {
            this.OnHeartbeatModelResponse(heartbeatModelEventArgs);
        }

        /// <summary>
        /// Ons the heartbeat model response.
        /// </summary>
        /// <param name="heartbeatModelEventArgs">The heartbeat model event arguments.</param>
        protected virtual void OnHeartbeatModelResponse(HeartbeatModelEventArgs heartbeatModelEventArgs)
        {
            var handler = this.HeartbeatResponseHandler;
            if (handler != null)
            {
                handler(this, heartbeatModelEventArgs);
            }
        }

        #endregion

        #region Echo Test Event Handlers

        /// <summary>
        /// Ons the echo test response.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="echoModelEventArgs">The Echo model event arguments.</param>
        public void OnEchoTestResponse(object sender, EchoModelEventArgs echoModelEventArgs)
        {
            this.OnEchoTestModelResponse(echoModelEventArgs);
        }

        /// <summary>
        /// Ons the echo test model response.
        /// </summary>
        /// <param name="echoModelEventArgs">The echo model event arguments.</param>
        protected virtual void OnEchoTestModelResponse(EchoModelEventArgs echoModelEventArgs)
        {
            var handler = this.EchoTestResponseHandler;
            if (handler != null)
            {
                handler(this, echoModelEventArgs);
            }
        }

        #endregion

        #region RTM Transaction  Event Handlers

        /// <summary>
        /// Ons the Rtm transaction response.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="rtmModelEventArgs">The Rtm model event arguments.</param>
        public void OnRtmTransactionResponse(object sender, RtmModelEventArgs rtmModelEventArgs)
        {
            // Only the timestamp check decides TransactionOk; the status text is always empty and
            // the processed data is passed on for display.
            var decryptedRtm = this.validateRtmData.ProcessRtmTransaction(rtmModelEventArgs.RtmModel);

            var transactionStatusEventArgs = new TransactionStatusEventArgs
                                                 {
                                                     TransactionStatus = string.Empty,
                                                     TransactionOk = decryptedRtm.TimestampOk,
                                                     DecryptedData = decryptedRtm
                                                 };

            this.OnRtmTransactionModelResponse(transactionStatusEventArgs);
        }

        /// <summary>
        /// Ons the dsrc Rtm transaction model response.
        /// </summary>
        /// <param name="transactionStatusEventArgs">The transaction status event arguments.</param>
        protected virtual void OnRtmTransactionModelResponse(TransactionStatusEventArgs transactionStatusEventArgs)
        {
            var handler = this.RtmTransactionResponseHandler;
            if (handler != null)
            {
                handler(this, transactionStatusEventArgs);
            }
        }
        #endregion

        #region RTM Extended Transaction  Event Handlers

        /// <summary>
        /// Ons the Rtm extended transaction action
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="rtmExtendedModelEventArgs">The Rtm extended model event arguments.</param>
        public void OnRtmExtendedTransactionResponse(object sender, RtmExtendedModelEventArgs rtmExtendedModelEventArgs)
        {
            // Handled the same way as the standard transaction, except that the extended
            // validation is used and the extended event is raised.
            var decryptedRtm = this.validateRtmData.ProcessRtmExtendedTransaction(rtmExtendedModelEventArgs.RtmExtendedModel);

            var transactionStatusEventArgs = new TransactionStatusEventArgs
            {
                TransactionStatus = string.Empty,
                TransactionOk = decryptedRtm.TimestampOk,
                DecryptedData = decryptedRtm
            };

            this.OnRtmExtendedTransactionModelResponse(transactionStatusEventArgs);
        }

        /// <summary>
        /// Ons the dsrc Rtm extended transaction model response.
        /// </summary>
        /// <param name="transactionStatusEventArgs">The transaction status event arguments.</param>
        protected virtual void OnRtmExtendedTransactionModelResponse(TransactionStatusEventArgs transactionStatusEventArgs)
        {
            var handler = this.RtmExtendedTransactionResponseHandler;
            if (handler != null)
            {
                handler(this, transactionStatusEventArgs);
            }
        }
        #endregion

        #endregion
    }
}
