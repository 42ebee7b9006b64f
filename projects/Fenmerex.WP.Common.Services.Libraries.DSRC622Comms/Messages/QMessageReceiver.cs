/*
 * Turns the raw character stream from the shared serial singleton into typed message events.
 * Incoming chunks build up in a buffer that persists across DataReceived calls until a carriage
 * return closes a frame. The builder port then checks and classifies the frame, the deserializer
 * parses it, and MessageCompleted raises it. Serial status notifications are forwarded unchanged
 * through StatusChanged. Subscriptions are made in the constructor and removed in Dispose.
 */
using System;
using System.Diagnostics;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Comms;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Models;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Messages
{
    public class QMessageReceiver : IQMessageReceiver
    {
        /// <summary>
        /// Every receiver attaches to the same QSerialComms.Instance, so each instance is handed
        /// every chunk the port raises.
        /// </summary>
        private readonly IQSerialComms qSerialComms = QSerialComms.Instance;
        /// <summary>
        /// Holds the partial frame between DataReceived events, so a frame split across two chunks
        /// is joined here.
        /// </summary>
        private string buildMessage = string.Empty;

        private readonly IQMessageBuilderPort qMessageBuilderPort;
        private IQMessageDeserialize qMessageDeserialize;

        public event EventHandler<QMessageEventArgs> MessageCompleted;
        public event EventHandler<QNotifyEventArgs> StatusChanged;

        public QMessageReceiver(IQMessageBuilderPort qMessageBuilderPort, IQMessageDeserialize qMessageDeserialize)
        {
            this.qMessageBuilderPort = qMessageBuilderPort;
            this.qMessageDeserialize = qMessageDeserialize;
            // The receiver handles data from construction onward, until Dispose detaches these
            // handlers.
            qSerialComms.DataReceived += OnDataReceived;
            qSerialComms.StatusChanged += OnStatusChanged;
        }

        public void OnDataReceived(object sender, QNotifyEventArgs e)
        {
            ParseReturnData(e.QNotifyMessage);
        }

        public void OnStatusChanged(object sender, QNotifyEventArgs e)
        {
            StatusChanged(sender, e);
        }

        //**************************************************************************
        //
        // Description:
        //
        // This method build command messages from inputData.
        // The message built will stop at the carriage return.
        // All characters received and are not control will be concentrated and built
        // until a carriage return is encountered.  The characters are then send to
        // message ready event that can be captured outside of this unit.
        //
        // Parameters:
        //
        //  string                 inputData - the received characters
        //
        //**************************************************************************
        private void ParseReturnData(string inputData)
        {
            foreach (var ch in inputData)
            {
                // Only '\r' completes a frame. '\n' and other control characters are skipped, so
                // "{...}\r\n" yields one frame.
                if (char.IsControl(ch))
                {
                    // Logs the whole chunk once for each control character, so a chunk ending in
                    // "\r\n" is logged twice.
                    Trace.WriteLine("STARTING TO PROCESS MESSAGE   -   " + inputData + "   -    " + DateTime.Now.ToString());
                    if (ch == '\r')
                    {
                        // The buffer is cleared before validation, so a frame that fails
                        // IsValidFormat is discarded rather than merged with the next one.
                        var jsonMessage = buildMessage;
                        buildMessage = string.Empty;

                        qMessageBuilderPort.JsonMessage = jsonMessage;
                        if (qMessageBuilderPort.IsValidFormat())
                        {
                            var messageName = qMessageBuilderPort.GetMessageName();
                            // Transaction responses are renamed so the deserializer picks the echo
                            // or extended type. A name left as "ObuTrans" becomes "ObuTransRoot"
                            // below.
                            if (messageName.Contains("ObuTrans"))
                            {
                                if (qMessageBuilderPort.IsEchoResponse())
                                {
                                    messageName = "ObuTransEcho";
                                }
                                else if (qMessageBuilderPort.IsExtendedRtmResponse())
                                {
                                    messageName = "ObuTransLong";
                                }
                            }
                            // Any name containing "TransStart" is checked the same way for the
                            // echo and extended request forms.
                            if (messageName.Contains("TransStart"))
                            {
                                if (qMessageBuilderPort.IsEchoRequest())
                                {
                                    messageName = "TransEchoStartRq";
                                }
                                else if (qMessageBuilderPort.IsExtendedRtmRequest())
                                {
                                    messageName = "TransLongStartRq";
                                }
                            }

                            var messageType = qMessageBuilderPort.GetMessageType();

                            var errorCode = 0;
                            // Keep-alive frames stop here: they pass validation but raise no
                            // event.
                            if (messageType != Enumerations.Enumerations.QMessageType.KeepAlive)
                            {
                                // Only error messages carry a code; every other type reports 0.
                                if (messageType == Enumerations.Enumerations.QMessageType.Error)
                                {
                                    errorCode = qMessageBuilderPort.GetErrorCode();
                                }
                                // Appending "Root" builds the deserializer's identifier, so
                                // "TransEchoStartRq" becomes "TransEchoStartRqRoot".
                                var iMessage = qMessageDeserialize.DeserializeJson(jsonMessage, messageName + "Root");
                                // The parsed object, including an UnknownMessage fallback, is
                                // stamped with the name, type, raw text and error code, so
                                // subscribers need not parse again.
                                iMessage.MessageName = messageName;
                                iMessage.MessageType = messageType;
                                iMessage.JSONMessage = jsonMessage;
                                iMessage.ErrorCode = errorCode;

                                // Announce the message receipt.
                                MessageCompleted(this, new QMessageEventArgs(iMessage));
                            }
                        }
                    }
                }
                else
                {
                    // Build the message until a carriage return is encountered.
                    buildMessage += ch.ToString();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unsubscribes from the shared serial instance, which stays open for every other user of
        /// QSerialComms.Instance.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (qSerialComms != null)
                {
                    qSerialComms.DataReceived -= OnDataReceived;
                    qSerialComms.StatusChanged -= OnStatusChanged;
                }
            }
        }
    }
}
