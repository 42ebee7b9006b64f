namespace Fenmerex.WP.Applications.DSRC622.Libraries.BL.Models
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Threading;

    using Fenmerex.WP.Applications.DSRC622.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.DSRC622.Libraries.DA.DataModel;
    using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Enums;
    using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Interfaces;
    using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Messages;
    using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;
    using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels;
    using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Models;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;

    /// <summary>
    /// Model class for the RSE Library
    /// </summary>
    public class DsrcRSE622Model : IDsrcRSE622Model, IDisposable
    {
        #region Fields

        private readonly IRSE622DataProvider rSE622DataProvider;

        private int sid;

        private int dsrcSignalStrength;

        private DsrcEnumerations.TransactionStatus transactionStatus;

        private DispatcherTimer portTimer;

        private volatile bool isPortOperational;

        private volatile bool waitingForPortTransaction;

        private readonly IBstTransaction bstTransaction;

        private IEchoTransaction echoTransaction;

        private IRtmTransaction rtmTransaction;

        private readonly IInitializeDevice initializeDevice;

        private bool stopTransaction;

        private readonly IRSE622CardDataProvider rSE622CardDataProvider;

        private readonly IValidateRtmData validateRtmData;

        private IKeepAliveProcess keepAliveProcess;

        private readonly IDSRCTesterDatabaseProvider dsrcTesterDatabaseProvider;

        private string testResult = string.Empty;

        #endregion

        #region Events And Delegates

        /// <summary>
        /// Device Connected Event.
        /// </summary>
        public event EventHandler<DeviceConnectedEventArgs> DeviceConnectedHandler;

        /// <summary>
        /// Dsrc Signal Strength Event.
        /// </summary>
        public event EventHandler<DsrcStrengthEventArgs> DsrcModelSignalStrengthHandler;

        /// <summary>
        /// Dsrc Test Completed Event.
        /// </summary>
        public event EventHandler<RetryDsrcTestEventArgs> DsrcTestCompletedHandler;

        /// <summary>
        /// RSE622 Echo Test Completed Event.
        /// </summary>
        public event EventHandler<TransactionStatusEventArgs> EchoTestCompleteHandler;

        /// <summary>
        /// RSE622 RTM Transaction Completed Event.
        /// </summary>
        public event EventHandler<TransactionStatusEventArgs> TransactionCompleteHandler;

        /// <summary>
        /// RSE622 Extended RTM Transaction Completed Event.
        /// </summary>
        public event EventHandler<TransactionStatusEventArgs> ExtendedTransactionCompleteHandler;

        /// <summary>
        /// RSE622 Bluetooth Device Connected Event.
        /// </summary>
        public event EventHandler<BluetoothConnectionEventArgs> BluetoothConnectionHandler;

        /// <summary>
        /// RSE622 Echo Transaction Timeout Event.
        /// </summary>
        public event EventHandler<TransactionStatusEventArgs> EchoTransactionTimeoutHandler;

        /// <summary>
        /// RSE622 Rtm Transaction Timeout Event.
        /// </summary>
        public event EventHandler<TransactionStatusEventArgs> RtmTransactionTimeoutHandler;

        /// <summary>
        /// RSE622 Device Restart Event.
        /// </summary>
        public event EventHandler<RestartEventArgs> RestartHandler;

        #endregion

        #region Properties 

        /// <summary>
        /// The IsBluetooth property.
        /// </summary>
        public bool IsBluetooth { get; set; }

        /// <summary>
        /// The IsCardInserted property.
        /// </summary>
        public bool IsCardInserted { get; set; }

        /// <summary>
        /// The TransactionType property.
        /// </summary>
        public DsrcEnumerations.TransactionType TransactionType { get; set; }

        /// <summary>
        /// The DeviceProperties property.
        /// </summary>
        public RSE622DeviceProperties DeviceProperties { get; set; }

        /// <summary>
        /// The DsrcSignalStrength property.
        /// </summary>
        /// <value>
        /// The DsrcSignalStrength property gets/sets the value of the int field, dsrcSignalStrength.
        /// At this level the CanStartTransaction property is set.
        /// When DSRC Datastrength achieves reliability of 20 , CanStartTransaction is true.
        /// This prevents the Start Transaction button from being enabled when the DSRC Datastrength is less than 20.
        /// </value>
        public int DsrcSignalStrength
        {
            get
            {
                return dsrcSignalStrength;
            }

            set
            {
                dsrcSignalStrength = value;

                // Only a strength of exactly 20 enables CanStartTransaction. Any other value,
                // including values above 20, disables it.
                if (dsrcSignalStrength == 20)
                {
                    CanStartTransaction = true;
                }
                else
                {
                    CanStartTransaction = false;
                }
            }
        }
             
        #endregion

        #region Constructor 

        /// <summary>
        /// Initializes a new instance of the <see cref="DsrcRSE622Model"/> class.
        /// </summary>
        /// <param name="rSE622DataProvider">
        /// The rSE622DataProvider value.
        /// </param>
        /// <param name="initializeDevice">
        /// The initializeDevice value.
        /// </param>
        /// <param name="bstTransaction">
        /// The bstTransaction value.
        /// </param>
        /// <param name="echoTransaction">
        /// The echoTransaction value.
        /// </param>
        /// <param name="rtmTransaction">
        /// The rtmTransaction value.
        /// </param>
        /// <param name="rSE622CardDataProvider">
        /// The rSE622CardDataProvider value.
        /// </param>
        /// <param name="validateRtmData">
        /// The validateRtmData value.
        /// </param>
        /// <param name="keepAliveProcess">
        /// The keepAliveProcess value.
        /// </param>
        /// <param name="dsrcTesterDatabaseProvider">
        /// Logs the connected tester's serial number in the workshop database.
        /// </param>
        public DsrcRSE622Model(
            IRSE622DataProvider rSE622DataProvider,
            IInitializeDevice initializeDevice,
            IBstTransaction bstTransaction,
            IEchoTransaction echoTransaction,
            IRtmTransaction rtmTransaction,
            IRSE622CardDataProvider rSE622CardDataProvider,
            IValidateRtmData validateRtmData,
            IKeepAliveProcess keepAliveProcess,
            IDSRCTesterDatabaseProvider dsrcTesterDatabaseProvider)
        {
            this.rSE622DataProvider = rSE622DataProvider;
            this.initializeDevice = initializeDevice;
            this.bstTransaction = bstTransaction;
            this.echoTransaction = echoTransaction;
            this.rtmTransaction = rtmTransaction;
            this.rSE622CardDataProvider = rSE622CardDataProvider;
            this.validateRtmData = validateRtmData;
            this.keepAliveProcess = keepAliveProcess;
            this.dsrcTesterDatabaseProvider = dsrcTesterDatabaseProvider;

            // DeviceProperties starts as an empty object and is replaced when ConnectDevice runs.
            this.DeviceProperties = new RSE622DeviceProperties();

            // The handler is removed before it is added, so the provider never holds this handler
            // twice.
            this.rSE622DataProvider.MessageReceivedHandler -= this.OnMessageReceived;
            this.rSE622DataProvider.MessageReceivedHandler += this.OnMessageReceived;
            this.ConfigurePortTimer();
        }

        #endregion

        #region List used for COM Port detection.

        private List<string> comPortList = new List<string>();

        #endregion

        #region Private Methods Used by Methods ClosePort and StopTransaction

        /// <summary>
        /// The configure port timer.
        /// </summary>
        private void ConfigurePortTimer()
        {
            this.portTimer = new DispatcherTimer();
            this.portTimer.Tick += this.PortTimerTick;
            // This 3000 ms interval is the longest IsPortOperational waits for a ping reply.
            this.portTimer.Interval = TimeSpan.FromMilliseconds(3000);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The OpenPort method is called by the DsrcRSE622ViewModel.
        /// The port parameters are configured based on the radio button selection made by the user.
        /// Returns true if the port is open.
        /// </summary>
        /// <param name="portConfiguration">
        /// Configuration to use when Open the port is called.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool OpenPort(IPortConfiguration portConfiguration)
        {
            // Every failure while opening the port is caught and reported as false. The result is
            // true only if the provider says the port is open afterwards.
            var openPortStatus = false;
            try
            {
                this.rSE622DataProvider.OpenPort(portConfiguration);
                if (this.rSE622DataProvider.PortStatus)
                {
                    openPortStatus = true;
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (Exception)
            {
            }

            return openPortStatus;
        }

        public bool IsPortOperational()
        {
            Trace.WriteLine("MODEL : START OF ISPORTOPERATIONAL");

            // The result starts as false so that a timer expiry with no reply reports the port as
            // not operational; only a ping reply or a Bluetooth event code 51 sets it to true.
            this.isPortOperational = false;
            // The flag must be raised before the ping is sent, so a reply that comes back quickly
            // is counted by ProcessPingRsRoot as the answer to this check and not taken as a later
            // ping.
            this.waitingForPortTransaction = true;
            // The timer is started before the ping, so the 3000 ms limit covers the whole
            // exchange. Its tick clears the waiting flag and ends the loop below.
            this.portTimer.Start();

            this.rSE622DataProvider.PingCommand();

            // This loop ends in one of three ways: a ping reply, a Bluetooth connection event
            // (code 51), or the port timer tick. It checks the flag once a second, so the call can
            // take up to about a second longer than the reply itself.
            while (this.waitingForPortTransaction)
            {
                Trace.WriteLine("MODEL : ISPORTOPERATIONAL WAITING FOR PORT TRANSACTION");
                Thread.Sleep(1000);
            }

            // The timer is stopped here as well because a reply may end the loop before the timer
            // fires. Otherwise a late tick could clear the flag during a later check.
            this.portTimer.Stop();
            this.waitingForPortTransaction = false;

            return this.isPortOperational;
        }

        /// <summary>
        /// This is the timeout path for IsPortOperational. The timer is stopped first so it fires
        /// only once for each check.
        /// </summary>
        private void PortTimerTick(object sender, EventArgs e)
        {
            this.portTimer.Stop();

            this.isPortOperational = false;
            this.waitingForPortTransaction = false;
        }

        /// <summary>
        /// The method ClosePort is called by DsrcRSE622ViewModel ClosePort method.
        /// It ends on program termination.This sets device to select mode.
        /// </summary>
        public void ClosePort()
        {
            this.rSE622DataProvider.ClosePort();
        }

        /// <summary>
        /// The StopTransaction method is called by DsrcRSE622ViewModel StopTransaction Method.
        /// This calls the DsrcRSE622DataProvider StopTransaction method, frame 'STOP_TRANSACTION_RQ'.
        /// to stop tests in progress.
        /// These include RTM Standard and Extended, Echo Test and BST test.
        /// </summary>
        /// <param name="transactionStatus">
        /// The transactionStatus param.
        /// </param>
        public void StopTransaction(DsrcEnumerations.TransactionStatus transactionStatus)
        {
            // These flags are set for every status. The stop request is sent to the device and the
            // card is deactivated only while an RTM transaction is running.
            this.stopTransaction = true;
            this.rtmTransaction.IsCancelled = true;
            this.echoTransaction.IsCancelled = true;

            Trace.WriteLine("STOP TRANSACTION PROCEDURE IN MODEL - CALLED FROM VIEWMODEL");

            // For any other status, the running transaction sees only the cancel flags; nothing is
            // sent to the device.
            if (transactionStatus == DsrcEnumerations.TransactionStatus.rtmTransactionStarted)
            {
                this.rSE622DataProvider.StopTransaction();
                this.DeactivateCard();
            }
        }
        
        #endregion

        #region ConnectDevice Methods

        /// <summary>
        /// The ConnectDevice method is called by the DsrcRSE622ViewModel Open Method.
        /// The device is pinged, any transaction is stopped, the device time is set and read,
        /// and the device status and properties are read.
        /// 
        /// This is then used to send the On Device Connected Event.
        /// </summary>
        public void ConnectDevice()
        {
            Trace.WriteLine("CONNECT DEVICE - CALLED FROM VIEWMODEL");
            // The flag is cleared so that a ping reply received during setup reaches the
            // time-setting path instead of a port check.
            waitingForPortTransaction = false;
            // If Connected Set Device Connected Event       
            this.DeviceProperties = this.initializeDevice.Initialize().PingDevice().StopTransaction().SetDeviceTime().GetDeviceTime().GetDeviceStatus().GetDeviceProperties();
            this.dsrcTesterDatabaseProvider.LogDSRCTester(this.DeviceProperties.DeviceStatus.SerialNumber.ToString());

            if (this.IsBluetooth)
            {
                this.StartKeepAliveMessage();
            }

            // CleanUp runs only after the chain and the keep-alive start have finished. The
            // connected event is raised only if nothing in the chain threw an exception.
            this.initializeDevice.CleanUp();
            this.OnDeviceConnected(new DeviceConnectedEventArgs(true));
        }
        #endregion

        #region UpdateCardInserted Methods

        /// <summary>
        /// Checks whether a card is inserted and sets the IsCardInserted property.
        /// On failure the port is closed and the exception is rethrown.
        /// </summary>
        public void UpdateCardInserted()
        {
            Trace.WriteLine("MODEL- START IsCardInserted - CHECK IF CARD INSERTED");
            try
            {
                // The property is cleared first, so it stays false if the check throws an
                // exception.
                this.IsCardInserted = false;
                this.IsCardInserted = this.rSE622CardDataProvider.IsCardInserted();
            }
            catch (SyleliaNoCardException ex)
            {
                // issue with device - port needs to be closed
                try
                {
                    this.rSE622DataProvider.ClosePort();
                }
                catch
                {
                }

                throw ex;
            }
            catch (Exception ex)
            {
                // issue with device - port needs to be closed
                try
                {
                    this.rSE622DataProvider.ClosePort();
                }
                catch
                {
                }

                throw ex;
            }

            Trace.WriteLine("MODEL- START IsCardInserted - END OF CHECK IF CARD INSERTED");
        }

        /// <summary>
        /// The CloseInterfaceComms method.
        /// </summary>
        public void CloseInterfaceComms()
        {
            if (this.rSE622CardDataProvider != null)
            {
                this.rSE622CardDataProvider.Dispose();
            }
        }

        /// <summary>
        /// The DeactivateCard method.
        /// </summary>
        public void DeactivateCard()
        {
            // Deactivation is best effort. All exceptions are ignored so it can be called from
            // stop paths without throwing.
            try
            {
                if (this.rSE622CardDataProvider != null)
                {
                    this.rSE622CardDataProvider.DeactivateCard();
                }
            }
            catch
            {
            }
        }
                
        public void ResetCardComms()
        {
            this.rSE622CardDataProvider.ResetComms();
        }

        /// <summary>
        /// The OnDeviceConnected invokes the event DeviceConnectedHandler.
        /// </summary>
        /// <param name="deviceConnectedEventArgs">
        /// The deviceConnectedEventArgs.
        /// </param>
        protected virtual void OnDeviceConnected(DeviceConnectedEventArgs deviceConnectedEventArgs)
        {
            Trace.WriteLine("MODEL:  RAISING ON DEVICE CONNECTED EVENT");
            EventHandler<DeviceConnectedEventArgs> handler = this.DeviceConnectedHandler;
            if (handler != null)
            {
                handler(this, deviceConnectedEventArgs);
            }
        }

        #endregion

        #region Bst Test Methods
        
        /// <summary>
        /// The StartBstTest.
        /// </summary>
        public void StartBstTest()
        {

            if (this.IsBluetooth)
            {
                this.StartKeepAliveMessage();
            }

            // The handlers are added on every start and removed in StopBstTest. Calling start
            // twice without a stop in between would deliver each event twice.
            this.bstTransaction.DsrcCompleteHandler += this.DsrcTestComplete;
            this.bstTransaction.DsrcSignalStrengthHandler += this.DsrcBstSignalStrength;

            // The stop flag is cleared before the test starts, so a stop from an earlier run does
            // not end this run at once.
            this.bstTransaction.StopBstTest = false;

            this.bstTransaction.StartBstTransaction();
        }

        /// <summary>
        /// The StopBstTest.
        /// </summary>
        public void StopBstTest()
        {
            if (this.IsBluetooth)
            {
                this.StopKeepAliveMessage();
            }

            // The handlers are removed before the stop flag is set, so a completion that arrives
            // during shutdown is not passed on.
            this.bstTransaction.DsrcCompleteHandler -= this.DsrcTestComplete;
            this.bstTransaction.DsrcSignalStrengthHandler -= this.DsrcBstSignalStrength;

            this.bstTransaction.StopBstTest = true;
        }
               
        /// <summary>
        /// The DsrcTestComplete.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="retryDsrcTestEventArgs">The retryDsrcTestEventArgs.</param>
        public void DsrcTestComplete(object sender, RetryDsrcTestEventArgs retryDsrcTestEventArgs)
        {
            this.OnDsrcTestComplete(retryDsrcTestEventArgs);
        }

        protected virtual void OnDsrcTestComplete(RetryDsrcTestEventArgs retryDsrcTestEventArgs)
        {
            EventHandler<RetryDsrcTestEventArgs> handler = this.DsrcTestCompletedHandler;

            if (handler != null)
            {
                handler(this, retryDsrcTestEventArgs);
            }
        }

        /// <summary>
        /// The method registered as the BstTransaction DsrcSignalStrengthHandler.
        /// The event is raised to DsrcModelSignalStrengthHandler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="dsrcStrengthEventArgs"></param>
        private void DsrcBstSignalStrength(object sender, DsrcStrengthEventArgs dsrcStrengthEventArgs)
        {
            this.OnDsrcSignalStrength(dsrcStrengthEventArgs);
        }

        /// <summary>
        /// The method OnDsrcSignalStrength.
        /// </summary>
        /// <param name="e">Dsrc Strength Event Args</param>
        protected virtual void OnDsrcSignalStrength(DsrcStrengthEventArgs e)
        {
            EventHandler<DsrcStrengthEventArgs> handler = this.DsrcModelSignalStrengthHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        
        #endregion

        #region Device Restart Methods 

        /// <summary>
        /// The RestartDevice method is called by the DsrcRSE622ViewModel RestartDevice method.
        /// The RestartRsRoot response raises the RestartHandler event.
        /// </summary>
        public void RestartDevice()
        {
            this.rSE622DataProvider.RestartDevice();
        }

        #endregion

        #region KeepAlive Process

        public void StartKeepAliveMessage()
        {
            Trace.WriteLine("START THE KEEP ALIVE TASK PROCESS   -    " + DateTime.Now.ToString());    
           
            // Keep-alive runs on its own task so that StartKeepAlive does not block the caller.
            // StopKeepAliveMessage ends it through the same process object.
            var task = new Task(() => this.keepAliveProcess.StartKeepAlive());

            task.Start();
        }

        public void StopKeepAliveMessage()
        { 
            Trace.WriteLine("STOP THE KEEP ALIVE TASK PROCESS   -    " + DateTime.Now.ToString());
            
            this.keepAliveProcess.StopKeepAlive();
        }


        #endregion

        #region DSRC Transaction

        /// <summary>
        /// The StartDsrcTransaction method.
        /// </summary>
        public void StartDsrcTransaction()
        {
            // Keep-alive messages are stopped before any transaction starts. They are started
            // again, for Bluetooth only, once a standard or extended RTM transaction completes.
            this.StopKeepAliveMessage();

            // The stop flag and both cancel flags are reset at the start of every run, so a stop
            // from an earlier run does not stop this one.
            this.stopTransaction = false;
            this.rtmTransaction.IsCancelled = false;
            this.echoTransaction.IsCancelled = false;

            switch (this.TransactionType)
            {
                case DsrcEnumerations.TransactionType.RtmEchoTransaction:
                    this.StartEchoTransaction();
                    // The RTM part of a combined run is skipped if StopTransaction was called
                    // while the echo test was running.
                    if (this.stopTransaction == false)
                    {
                        this.StartRtmTransaction();
                    }

                    break;
                case DsrcEnumerations.TransactionType.RtmEchoTransaction1000:
                    this.StartEchoTransaction();
                    if (this.stopTransaction == false)
                    {
                        this.StartRtmTransactionExtended();
                    }

                    break;
                case DsrcEnumerations.TransactionType.EchoTransaction:
                    this.StartEchoTransaction();
                    break;
                // When the RTM step runs alone, a two-second pause is kept before it starts. The
                // combined cases go straight from the echo test to the RTM step.
                case DsrcEnumerations.TransactionType.RtmTransaction:
                    //Adding Pause of two seconds between the end of the previous Transaction
                    //And the Start of the RTM Standard Transaction.
                    Thread.Sleep(2000);
                    this.StartRtmTransaction();
                    break;
                case DsrcEnumerations.TransactionType.RtmTransaction1000:
                    //Adding Pause of two seconds between the end of the previous Transaction
                    //And the Start of the RTM Extended Transaction.
                    Thread.Sleep(2000);
                    this.StartRtmTransactionExtended();
                    break;
            }
        }

        private void StartEchoTransaction()
        {
            Trace.WriteLine("MODEL- START ECHO TRANSACTION");

            this.transactionStatus = DsrcEnumerations.TransactionStatus.echoTransaction;

            // A new echo transaction object is built for every run, so no state carries over from
            // an earlier test. StopTransaction cancels whichever instance is current at that
            // moment.
            this.echoTransaction = null;
            this.echoTransaction = new EchoTransaction(this.rSE622DataProvider);
            this.echoTransaction.IsCancelled = false;

            // The echo transaction is stopped both before and after the echo test, so that the
            // test starts on an idle device and leaves the device idle when it ends.
            QMessageEventArgs qMessageEventArgs = this.echoTransaction
               .InitializeTransaction()
               .StopEchoTransaction()
               .SetTransactionTimeout()
               .GetBeaconId()
               .UpdateBeaconId()
               .StartEchoTransaction()
               .StopEchoTransaction()
               .ClearTransactionBuffer()
               .ReturnTransaction();

            // An echo completion event is raised only when the reply is an ObuTransEcho message.
            // With a null reply or any other message type, no echo event is raised.
            if (qMessageEventArgs != null && qMessageEventArgs.QMessageParam != null)
            {
                if (qMessageEventArgs.QMessageParam.MessageName.Equals("ObuTransEcho"))
                {
                    var obuTransEchoRoot = (ObuTransEchoRoot)qMessageEventArgs.QMessageParam;

                    if (this.EchoTestOk(obuTransEchoRoot))
                    {
                        this.OnEchoTestComplete(new TransactionStatusEventArgs(string.Empty, true));
                    }
                    else
                    {
                        this.OnEchoTestComplete(new TransactionStatusEventArgs("Echo Test Frame Mismatch", false));
                    }
                }
            }
        }

        protected virtual void OnEchoTestComplete(TransactionStatusEventArgs transactionStatusEventArgs)
        {
            EventHandler<TransactionStatusEventArgs> handler = this.EchoTestCompleteHandler;
            if (handler != null)
            {
                handler(this, transactionStatusEventArgs);
            }
        }

        private void StartRtmTransaction()
        {
            Trace.WriteLine("MODEL- START RTM TRANSACTION");

            this.transactionStatus = DsrcEnumerations.TransactionStatus.rtmTransaction;

            Trace.WriteLine("MODEL- STARTING RTM TRANSACTION FLUENT INTERFACE");

            this.rtmTransaction = null;
            this.rtmTransaction = new RtmTransaction(this.rSE622DataProvider);
            this.rtmTransaction.IsCancelled = false;

            // The standard RTM run uses a transaction timeout of 5, compared with 35 for the
            // extended run.
            QMessageEventArgs qMessageEventArgs = this.rtmTransaction.InitializeTransaction()
                .GetBeaconId()
                .UpdateBeaconId()
                .SetTransactionTimeout(5)
                .StartRtmTransaction()
                .StopRtmTransaction()
                .ClearTransactionBuffer()
                .ReturnTransaction();
            
            Trace.WriteLine("MODEL- COMPLETED RTM TRANSACTION FLUENT INTERFACE");

            // A standard RTM run that gets no reply raises no completion event. Only the extended
            // run reports a failed completion when the reply is missing.
            if (qMessageEventArgs != null && qMessageEventArgs.QMessageParam != null)
            {
                if (qMessageEventArgs.QMessageParam.MessageName.Equals("ObuTrans"))
                {
                    var obuTransRoot = (ObuTransRoot)qMessageEventArgs.QMessageParam;

                    // The decrypted data is passed on with TransactionOk set to true. A matching
                    // ObuTrans reply alone is treated as success.
                    IDecryptedRtmData decryptedRtmData = this.validateRtmData.ProcessRtmTransaction(obuTransRoot);

                    var transactionStatusEventArgs = new TransactionStatusEventArgs
                                                         {
                                                             TransactionStatus = string.Empty,
                                                             TransactionOk = true,
                                                             DecryptedData =
                                                                 decryptedRtmData
                                                         };
                    this.OnTransactionComplete(transactionStatusEventArgs);
                }
            }
        }

        /// <summary>
        /// The StartRtmTransactionExtended method().
        /// This method performes many functions and calls many classes to implement these functions.
        /// </summary>
        private void StartRtmTransactionExtended()
        {
            Trace.WriteLine("MODEL- START RTM TRANSACTION EXTENDED");

            this.transactionStatus = DsrcEnumerations.TransactionStatus.rtmTransaction;

            Trace.WriteLine("MODEL- STARTING RTM TRANSACTION EXTENDED FLUENT INTERFACE");

            this.rtmTransaction = null;
            this.rtmTransaction = new RtmTransaction(this.rSE622DataProvider);
            this.rtmTransaction.IsCancelled = false;

            // The extended run uses a timeout of 35 and must receive an ObuTransLong reply. Any
            // other message type raises no event.
            QMessageEventArgs qMessageEventArgs = this.rtmTransaction.InitializeTransaction()
                .GetBeaconId()
                .UpdateBeaconId()
                .SetTransactionTimeout(35)
                .StartRtmTransactionExtended()
                .StopRtmTransaction()
                .ClearTransactionBuffer()
                .ReturnTransaction();

            Trace.WriteLine("MODEL- COMPLETED RTM TRANSACTION EXTENDED FLUENT INTERFACE");

            if (qMessageEventArgs != null && qMessageEventArgs.QMessageParam != null)
            {
                if (qMessageEventArgs.QMessageParam.MessageName.Equals("ObuTransLong"))
                {
                    var obuTransLongRoot = (ObuTransLongRoot)qMessageEventArgs.QMessageParam;

                    IDecryptedRtmData decryptedRtmData = this.validateRtmData.ProcessRtmExtendedTransaction(obuTransLongRoot);

                    var transactionStatusEventArgs = new TransactionStatusEventArgs
                                                         {
                                                             TransactionStatus = string.Empty,
                                                             TransactionOk = true,
                                                             DecryptedData =
                                                                 decryptedRtmData
                                                         };
                    this.OnExtendedTransactionComplete(transactionStatusEventArgs);
                }
            }
            else
            {
                // accomodate no response by rse622
                this.OnExtendedTransactionComplete(new TransactionStatusEventArgs(string.Empty, false));
            }
        }

        /// <summary>
        /// Subscribers are notified before keep-alive restarts, so the keep-alive traffic starts
        /// only after the result has been handed on.
        /// </summary>
        protected virtual void OnTransactionComplete(TransactionStatusEventArgs transactionStatusEventArgs)
        {
            EventHandler<TransactionStatusEventArgs> handler = this.TransactionCompleteHandler;
            if (handler != null)
            {
                handler(this, transactionStatusEventArgs);
            } 
            
            // On RTM 5  * transaction set autoKeepAlive 
            // On RTM XL Transaction (RTM 1000) or Echo Test Set autoKeepAlive  = False
            if (this.IsBluetooth)
            {
                this.StartKeepAliveMessage();
            }
        }

        protected virtual void OnExtendedTransactionComplete(TransactionStatusEventArgs transactionStatusEventArgs)
        {
            EventHandler<TransactionStatusEventArgs> handler = this.ExtendedTransactionCompleteHandler;
            if (handler != null)
            {
                handler(this, transactionStatusEventArgs);
            }

            // On RTM 5  * transaction set autoKeepAlive 
            // On RTM XL Transaction (RTM 1000) or Echo Test Set autoKeepAlive  = False
            if (this.IsBluetooth)
            {
                this.StartKeepAliveMessage();
            }
        }

        #endregion
        
        #region Device Port Status

        /// <summary>
        /// Gets or sets the PortStatus.
        /// </summary>
        public bool PortStatus { get; set; }

        /// <summary>
        /// Gets the CanStartTransaction.
        /// </summary>
        public bool CanStartTransaction { get; private set; }
        
        #endregion 

        #region Device Optimo Version Number

        /// <summary>
        /// Gets the OptimoVersionNumber.
        /// </summary>       
        public string OptimoVersionNumber { get; private set;  }
        #endregion
       
        #region MesageReceived Event Processes

        /// <summary>
        /// The method is the registered OnMessageReceived method called within IRSE622DataProvider.
        /// It is called To process messages sent by the device and received in DsrcRSE622DataProvider ReceivedMessage method.
        /// Ping, restart and event messages are handled here.
        /// </summary>
        /// <param name="sender">The sender of the message.</param>
        /// <param name="e">Message Event Arguments.</param>
        public void OnMessageReceived(object sender, QMessageEventArgs e)
        {
            // Only pings, restarts and device events are handled here. Every other reply type is
            // ignored and is left to the transaction objects that are waiting for it.
            string inheritedType = e.QMessageParam.InheritedType;
            if (inheritedType != null)
            {
                switch (inheritedType)
                {
                    case "PingRsRoot":
                        this.ProcessPingRsRoot(e);
                        return;
                    case "RestartRsRoot":
                        this.ProcessRestartRsRoot(e);
                        return;
                    case "EventRoot":
                        this.ProcessEventRoot(e);
                        return;
                    default:
                        return;
                }
            }
        }

        private void ProcessEventRoot(QMessageEventArgs qMessageEventArgs)
        {
            var eventRoot = (EventRoot)qMessageEventArgs.QMessageParam;

            switch (eventRoot.Event.EventDataElement.EventCode)
            {
                // Event code 51 marks a Bluetooth link. It also ends any port check that is
                // waiting, with a positive result, so a Bluetooth connection can count as a live
                // port even when no ping reply arrives.
                case 51:
                    this.IsBluetooth = true;

                    this.isPortOperational = true;
                    this.waitingForPortTransaction = false;

                    this.OnBluetoothConnection(new BluetoothConnectionEventArgs());
                    break;

                //Event Message Timeout = 202. No response from RSE622
                case 202:
                    if (this.transactionStatus == DsrcEnumerations.TransactionStatus.echoTransaction)
                    {
                        Trace.WriteLine("DEVICE TIMEOUT DURING ECHO TEST");

                        this.echoTransaction.CleanUp();
                        this.rtmTransaction.CleanUp();

                        // Raise On Echo Transaction Timeout Event
                        this.OnEchoTransactionTimeout(new TransactionStatusEventArgs("RSE622 Device Timeout during Echo Test", false));
                    }
                    else
                    {
                        Trace.WriteLine("DEVICE TIMEOUT DURING RTM TEST");
                        // Only the RTM transaction is marked as cancelled here. Both transaction
                        // objects are cleaned up in either branch, because a combined echo and RTM
                        // run may have built both.
                        this.rtmTransaction.IsCancelled = true;

                        this.echoTransaction.CleanUp();
                        this.rtmTransaction.CleanUp();

                        // Raise On Rtm Transaction Timeout Event
                        this.OnRtmTransactionTimeout(new TransactionStatusEventArgs("RSE622 Device Timeout during RTM Transaction", false));
                    }

                    break;
            }
        }

        /// <summary>
        /// Raises the EchoTransactionTimeoutHandler event.
        /// </summary>
        /// <param name="transactionStatusEventArgs">The transactionStatusEventArgs.</param>
        protected virtual void OnEchoTransactionTimeout(TransactionStatusEventArgs transactionStatusEventArgs)
        {
            EventHandler<TransactionStatusEventArgs> handler = this.EchoTransactionTimeoutHandler;
            if (handler != null)
            {
                handler(this, transactionStatusEventArgs);
            }
        }

        /// <summary>
        /// Raises the RtmTransactionTimeoutHandler event.
        /// </summary>
        /// <param name="transactionStatusEventArgs">The transactionStatusEventArgs.</param>
        protected virtual void OnRtmTransactionTimeout(TransactionStatusEventArgs transactionStatusEventArgs)
        {
            EventHandler<TransactionStatusEventArgs> handler = this.RtmTransactionTimeoutHandler;
            if (handler != null)
            {
                handler(this, transactionStatusEventArgs);
            }
        }

        /// <summary>
        /// Raises the BluetoothConnectionHandler event.
        /// </summary>
        /// <param name="bluetoothConnectionEventArgs">The bluetoothConnectionEventArgs.</param>
        protected virtual void OnBluetoothConnection(BluetoothConnectionEventArgs bluetoothConnectionEventArgs)
        {
            EventHandler<BluetoothConnectionEventArgs> handler = this.BluetoothConnectionHandler;
            if (handler != null)
            {
                handler(this, bluetoothConnectionEventArgs);
            }
        }

        private void ProcessPingRsRoot(QMessageEventArgs qMessageEventArgs)
        {
            // A ping reply counts as the port check answer only while IsPortOperational is
            // waiting. A ping reply at any other time is used to send the current local time to
            // the device, formatted as yyyyMMddHHmmss, for example 20240131154500.
            if (this.waitingForPortTransaction)
            {
                this.isPortOperational = true;
                this.waitingForPortTransaction = false;
            }
            else
            {
                this.rSE622DataProvider.SetTime(DateTime.Now.ToString("yyyyMMddHHmmss"));
            }
        }
        
        private void ProcessBstTestRsRoot(QMessageEventArgs qMessageEventArgs)
        {
            // The Sid from a BST test reply is kept in this model's sid field.
            var bstTestRsRoot = (BstTestRsRoot)qMessageEventArgs.QMessageParam;

            var bstTestRsDataElement = bstTestRsRoot.BstTest_Rs.BstTestRsDataElement;
                        this.sid = bstTestRsDataElement.Sid;
        }

        private void ProcessRestartRsRoot(QMessageEventArgs qMessageEventArgs)
        {
            this.OnRestart(new RestartEventArgs());
        }

        /// <summary>
        /// The OnRestart.
        /// </summary>
        /// <param name="restartEventArgs">The restartEventArgs.</param>
        protected virtual void OnRestart(RestartEventArgs restartEventArgs)
        {
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call does not cause a null reference.
            EventHandler<RestartEventArgs> handler = this.RestartHandler;
            if (handler != null)
            {
                handler(this, restartEventArgs);
            }
        }
        
        #endregion

        #region Transaction Validation methods

        private bool EchoTestOk(ObuTransEchoRoot obuTransEchoRoot)
        {
            if (obuTransEchoRoot.ObuTransEcho.ObuTransDataElement.ObuTransEchoReportElement.FramesReceived == obuTransEchoRoot.ObuTransEcho.ObuTransDataElement.ObuTransEchoReportElement.FramesSent)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private bool VerifySecurityCheck()
        {
            return true;
        }
        #endregion

        #region Class cleanup used by IDisposable interface

        /// <summary>
        /// The dispose.
        /// </summary>
        public void Dispose()
        {
            // Both providers are disposed here. The card provider can also be disposed earlier
            // through CloseInterfaceComms.
            if (this.rSE622DataProvider != null)
            {
                this.rSE622DataProvider.Dispose();
            }
            if (this.rSE622CardDataProvider != null)
            {
                this.rSE622CardDataProvider.Dispose();
            }
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
