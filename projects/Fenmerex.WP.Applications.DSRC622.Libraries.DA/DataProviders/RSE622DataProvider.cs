using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using Fenmerex.WP.Applications.DSRC622.Libraries.DA.DataModel;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Comms;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Models;
using Console = System.Console;

namespace Fenmerex.WP.Applications.DSRC622.Libraries.DA.DataProviders
{
    /// <summary>
    /// General implementation class of the IRSE622DataProvider interface.
    /// Deals with the testing of the RSE622 hardware.
    /// </summary>

    public class RSE622DataProvider : Interfaces.IRSE622DataProvider
    {
        // Field variables
        private readonly IQMessageQueue qMessageQueue;
        /// <summary>
        /// Builds the request messages; each request gets a fresh id from idRepository.
        /// </summary>
        private readonly IQMessageBuilderUser qMessageBuilderUser;
        private readonly IIdRepository idRepository;
        private readonly IQMessageReceiver qMessageReceiver;
        /// <summary>
        /// Taken from the shared singleton, so every provider instance drives the same serial port.
        /// </summary>
        private readonly IQSerialComms qSerialComms;
        private List<string> comPortList = new List<string>();

        // CONSTRUCTOR
        public RSE622DataProvider(IQMessageQueue qMessageQueue, IIdRepository idRepository, IQMessageReceiver qMessageReceiver, IQMessageBuilderUser qMessageBuilderUser)
        {
            this.qMessageQueue = qMessageQueue;
            this.qMessageBuilderUser = qMessageBuilderUser;
            this.idRepository = idRepository;
            this.qMessageReceiver = qMessageReceiver;
            // Number of BST tests sent by StartBstTest.
            NumberBstTests = 5;
            qSerialComms = QSerialComms.Instance;

            // Completed messages from the receiver are forwarded to MessageReceivedHandler.
            qMessageReceiver.MessageCompleted += OnCompleteMessage;
        }

        public int NumberBstTests { get; private set; }

        //Port management
        /// <summary>
        /// OpenPort
        /// </summary>
        /// <param name="portConfiguration"></param>
        /// This function calls on the traditional comms software to open port using the setting from the form and start the comms queue manager
        public void OpenPort(IPortConfiguration portConfiguration)
        {


            // Every exception raised while opening is swallowed. The result is recorded only
            // through SetPortStatus below, so callers must check PortStatus.
            try
            {

                qSerialComms.SetPortConfiguration(portConfiguration)

                            .OpenPort();

                qMessageQueue.SetComPort(qSerialComms)

                           .StartMessageProcessor();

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

            SetPortStatus();

        }



        /// <summary>
        /// ClosePort
        /// </summary>
        /// This function closes the port and stops the comms message queue manager
        public void ClosePort()
        {

            // The queue processor is stopped before the port is closed, so nothing is written to a
            // closed port.
            qMessageQueue.StopMessageProcessor();

            qSerialComms.ClosePort();

            SetPortStatus();
        }



        /// <summary>
        /// Refreshed from the serial port after each open and close.
        /// </summary>
        public bool PortStatus { get; set; }



        //Card action requests
        /// <summary>
        /// PingCommand
        /// </summary>
        /// This function builds the messages and adds to the queue
        public void PingCommand()
        {


            IQMessage qMessage = qMessageBuilderUser.GetPingRequest(idRepository.GetNextId());

            qMessageQueue.Add(qMessage);

        }
        /// <summary>
        /// Restart the device
        /// </summary>
        /// This function builds the messages and adds to the queue
        public void RestartDevice()
        {


            IQMessage qMessage = qMessageBuilderUser.RestartRequest(idRepository.GetNextId());

            qMessageQueue.Add(qMessage);

        }
        /// <summary>
        /// StartBstTest
        /// </summary>
        /// This function builds the messages and adds to the queue
        public void StartBstTest()
        {
            // Sends NumberBstTests along with the fixed value 20.
            IQMessage qMessage = qMessageBuilderUser.BstTestRequest(idRepository.GetNextId(), NumberBstTests, 20);

            qMessageQueue.Add(qMessage);

        }
        /// <summary>
        /// StopBstTest
        /// </summary>
        /// This function builds the messages and adds to the queue
        public void StopBstTest(int sid)
        {
            IQMessage qMessage = qMessageBuilderUser.BstStopRequest(idRepository.GetNextId(), sid);

            qMessageQueue.Add(qMessage);

        }
        /// <summary>
        /// GetDeviceStatus
        /// </summary>
        /// This function builds the messages and adds to the queue
        public void GetDeviceStatus()
        {
            Console.WriteLine("DATA PROVIDER : GET DEVICE STATUS START");

            IQMessage qMessage = qMessageBuilderUser.GetStatusListRequest(idRepository.GetNextId());

            qMessageQueue.Add(qMessage);

            Console.WriteLine("DATA PROVIDER : GET DEVICE STATUS END");
        }
        /// <summary>
        /// GetDeviceParameters
        /// </summary>
        /// This function builds the messages and adds to the queue
        public void GetDeviceParameters()
        {
            Console.WriteLine("DATA PROVIDER : GET DEVICE PARAMETERS START");

            IQMessage qMessage = qMessageBuilderUser.GetParameterListRequest(idRepository.GetNextId());

            qMessageQueue.Add(qMessage);

            Console.WriteLine("DATA PROVIDER : GET DEVICE PARAMETERS END");
        }
        /// <summary>
        /// IncrementBeaconId
        /// </summary>
        /// This function builds the messages and adds to the queue
        public void IncrementBeaconId(int beaconId)
        {
            Console.WriteLine("DATA PROVIDER : INCREMENT BEACON ID START");

            // Sets the beaconId value as passed, with no adding done here.
            IQMessage qMessage = qMessageBuilderUser.SetParameterRequest(idRepository.GetNextId(), "dsrc.beacon_id", beaconId);

            qMessageQueue.Add(qMessage);

            Console.WriteLine("DATA PROVIDER : INCREMENT BEACON ID END");
        }
        /// <summary>
        /// Writes the value to the reader's "tm.trans_timeout" parameter.
        /// </summary>
        public void SetTransactionTimeout(int transactionTimeout)
        {
            Console.WriteLine("DATA PROVIDER : SET TRANSACTION TIMEOUT START");

            IQMessage qMessage = qMessageBuilderUser.SetParameterRequest(idRepository.GetNextId(), "tm.trans_timeout", transactionTimeout);

            qMessageQueue.Add(qMessage);

            Console.WriteLine("DATA PROVIDER : SET TRANSACTION TIMEOUT END");
        }


        /// <summary>
        /// StartEchoTransaction
        /// </summary>
        /// This function builds the messages and adds to the queue
        public void StartEchoTransaction()
        {
            Console.WriteLine("DATA PROVIDER : START ECHO TRANSACTION START");

            IQMessage qMessage = qMessageBuilderUser.TransactionEchoStartRequest(idRepository.GetNextId());

            qMessageQueue.Add(qMessage);

            Console.WriteLine("DATA PROVIDER : START ECHO TRANSACTION END");

        }
        /// <summary>
        /// StopTransaction
        /// </summary>
        /// This function builds the messages and adds to the queue
        public void StopTransaction()
        {
            Console.WriteLine("DATA PROVIDER : START STOP TRANSACTION START");

            IQMessage qMessage = qMessageBuilderUser.TransactionStopRequest(idRepository.GetNextId());

            qMessageQueue.Add(qMessage);

            Console.WriteLine("DATA PROVIDER : START STOP TRANSACTION END");

        }
        /// <summary>
        /// StartRTMTransaction
        /// </summary>
        /// This function builds the messages and adds to the queue
        public void StartRTMTransaction()
        {
            Console.WriteLine("DATA PROVIDER : START RTM TRANSACTION START");

            IQMessage qMessage = qMessageBuilderUser.TransactionStartRequest(idRepository.GetNextId());

            qMessageQueue.Add(qMessage);

            Console.WriteLine("DATA PROVIDER : START RTM TRANSACTION END");

        }

        public void StartRTMTransactionExtended()
        {
            Console.WriteLine("DATA PROVIDER : START RTM TRANSACTION EXTENDED START");

            IQMessage qMessage = qMessageBuilderUser.TransactionLongStartRequest(idRepository.GetNextId());

            qMessageQueue.Add(qMessage);

            Console.WriteLine("DATA PROVIDER : START RTM TRANSACTION EXTENDED END");

        }
        /// <summary>
        /// GetDateTime
        /// </summary>
        /// This function builds the messages and adds to the queue
        public void GetDateTime()
        {
            IQMessage qMessage = qMessageBuilderUser.GetTimeRequest(idRepository.GetNextId());

            qMessageQueue.Add(qMessage);

        }
        public void SetTime(string currentTime)
        {
            IQMessage qMessage = qMessageBuilderUser.SetTimeRequest(idRepository.GetNextId(), currentTime);

            qMessageQueue.Add(qMessage);
        }

        /// <summary>
        /// ClearBuffer
        /// </summary>
        /// This function builds the messages and adds to the queue
        public void ClearBuffer()
        {
            Console.WriteLine("DATA PROVIDER : CLEAR TRANS BUFFER START");

            IQMessage qMessage = qMessageBuilderUser.TransactionBufferClearRequest(idRepository.GetNextId());

            qMessageQueue.Add(qMessage);

            Console.WriteLine("DATA PROVIDER : CLEAR TRANS BUFFER END");

        }

        /// <summary>
        /// Unlike the other requests, this one takes no id from idRepository.
        /// </summary>
        public void KeepAlive()
        {
            Trace.WriteLine("DATA PROVIDER - KEEP ALIVE MESSAGE ADDED TO QUEUE   -    " + DateTime.Now.ToString());

            qMessageQueue.Add(qMessageBuilderUser.GetKeepAliveMessage());
        }

        // Private routines
        private void SetPortStatus()
        {
            if (qSerialComms.IsPortOpen)
            {
                PortStatus = true;
            }
            else
            {
                PortStatus = false;
            }
        }

        // FORWARD UP MESSAGE ACTIONS TO THE PRESENTER

        /// <summary>
        /// MessageReceivedHandler
        /// </summary>
        /// This function activates a call back from the presenter telling it a message has been received
        public event EventHandler<QMessageEventArgs> MessageReceivedHandler;

        public void OnCompleteMessage(object sender, QMessageEventArgs e)
        {
            OnQMessageReceived(e);
        }
        protected virtual void OnQMessageReceived(QMessageEventArgs e)
        {
            // The handler is null when no presenter has subscribed, and the message is then
            // dropped.
            if (MessageReceivedHandler != null)
                MessageReceivedHandler(this, e);
        }

        /// <summary>
        /// Disposes the shared serial singleton as well, which affects every other user of
        /// QSerialComms.Instance.
        /// </summary>
        public void Dispose()
        {
            qMessageQueue.Dispose();
            qSerialComms.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
