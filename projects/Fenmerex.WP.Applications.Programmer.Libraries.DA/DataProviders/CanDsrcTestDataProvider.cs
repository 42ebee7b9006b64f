/*
 * Runs a CAN diagnostic exchange over the interface-board link obtained at construction. One of
 * two setup methods programs the board's CAN mode, bit-rate flag and six receive filters.
 * TxCanDsrcDiagRequest then sends one of eleven prepared 13-byte request frames, and
 * GetCanDsrcData reads what the link captured. The calls depend on this order, because
 * GetCanDsrcData only inspects the TimeoutState and ReceivedData that the previous send left on
 * the shared interfaceComms. Each exchange uses the same handshake: clear ReceivedMessageType,
 * send, wait for a PositiveResponse, and only then wait for an UnconfirmedReply.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.Canbus;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    /// <summary>
    /// CAN DSRC test data provider
    /// </summary>
    public class CanDsrcTestDataProvider : CommsDisposableObject, ICanDsrcTestDataProvider
    {        
        /// <summary>
        /// Private variables
        /// </summary>
        private IInterfaceComms interfaceComms;
		/// <summary>
		/// Backing field for TimeoutState; GetCanDsrcData refreshes it from the link, and apart
		/// from that only the property setter writes it.
		/// </summary>
		private bool timeOutState;
        /// <summary>
        /// One result object reused by every call: the setup methods set its speed and message
        /// type, and GetCanDsrcData replaces its ReceivedData, so a caller holding an earlier
        /// return value sees later changes.
        /// </summary>
        private readonly TachoCanBusData _data = new TachoCanBusData();
        /// <summary>
        /// Holds the last encoded outgoing frame; every setup and request replaces the initial
        /// one-byte array before anything is sent.
        /// </summary>
        private byte[] _txData = new byte[1];
        private byte _messageNumber;
        /// <summary>
        /// SetUpCanDsrcFilters500 clears this; TxCanDsrcDiagRequest takes its own dcCanMessages
        /// argument and does not read it.
        /// </summary>
        private bool _dcCanMessage;

        // set up correct message for GET CAN DSRC REQ - 500 K
        private byte[] diagReq0 = new byte[13] { 199, 74, 126, 238, 3, 16, 255, 0, 0, 0, 0, 0, 0 };
        /// <summary>
        /// Each request has a dc variant that differs only at index 2, the byte that
        /// TxCanDsrcDiagRequest copies into txbneid8.
        /// </summary>
        private byte[] dcdiagReq0 = new byte[13] { 199, 74, 93, 238, 3, 16, 255, 0, 0, 0, 0, 0, 0 };
        private byte[] diagReq1 = new byte[13] { 198, 202, 126, 23, 8, 3, 34, 241, 157, 255, 255, 255, 255 };
        private byte[] dcdiagReq1 = new byte[13] { 198, 202, 93, 23, 8, 3, 34, 241, 157, 255, 255, 255, 255 };
        private byte[] diagReq2 = new byte[13] { 198, 202, 126, 23, 8, 3, 34, 241, 240, 255, 255, 255, 255 };
        private byte[] dcdiagReq2 = new byte[13] { 198, 202, 93, 23, 8, 3, 34, 241, 240, 255, 255, 255, 255 };
        private byte[] diagReq3 = new byte[13] { 198, 202, 126, 23, 8, 3, 34, 241, 241, 255, 255, 255, 255 };
        private byte[] dcdiagReq3 = new byte[13] { 198, 202, 93, 23, 8, 3, 34, 241, 241, 255, 255, 255, 255 };
        private byte[] diagReq4 = new byte[13] { 198, 202, 126, 23, 8, 3, 34, 241, 242, 255, 255, 255, 255 };
        private byte[] dcdiagReq4 = new byte[13] { 198, 202, 93, 23, 8, 3, 34, 241, 242, 255, 255, 255, 255 };
        private byte[] diagReq5 = new byte[13] { 198, 202, 126, 23, 8, 3, 34, 241, 146, 255, 255, 255, 255 };
        private byte[] dcdiagReq5 = new byte[13] { 198, 202, 93, 23, 8, 3, 34, 241, 146, 255, 255, 255, 255 };
        private byte[] diagReq6 = new byte[13] { 198, 202, 126, 23, 8, 3, 34, 241, 147, 255, 255, 255, 255 };
        private byte[] dcdiagReq6 = new byte[13] { 198, 202, 93, 23, 8, 3, 34, 241, 147, 255, 255, 255, 255 };
        private byte[] diagReq7 = new byte[13] { 198, 202, 126, 23, 8, 3, 34, 241, 150, 255, 255, 255, 255 };
        private byte[] dcdiagReq7 = new byte[13] { 198, 202, 93, 23, 8, 3, 34, 241, 150, 255, 255, 255, 255 };
        private byte[] diagReq8 = new byte[13] { 198, 202, 126, 23, 8, 3, 34, 241, 135, 255, 255, 255, 255 };
        private byte[] dcdiagReq8 = new byte[13] { 198, 202, 93, 23, 8, 3, 34, 241, 135, 255, 255, 255, 255 };
        private byte[] diagReq9 = new byte[13] { 198, 202, 126, 23, 8, 3, 34, 241, 145, 255, 255, 255, 255 };
        private byte[] dcdiagReq9 = new byte[13] { 198, 202, 93, 23, 8, 3, 34, 241, 145, 255, 255, 255, 255 };
        /// <summary>
        /// Requests 1 to 9 share every byte except index 8; request 10 has a different data pattern
        /// from index 5 onward.
        /// </summary>
        private byte[] diagReq10 = new byte[13] { 198, 202, 126, 23, 8, 48, 0, 10, 255, 255, 255, 255, 255 };
        private byte[] dcdiagReq10 = new byte[13] { 198, 202, 93, 23, 8, 48, 0, 10, 255, 255, 255, 255, 255 };

        #region Constructor & AutoGenerated Public method

        /// <summary>
        /// Gets the link by passing this object to CommsAllocationManager.RequestComPort; every
        /// other member uses that link, and only the power methods and disposal check it for null.
        /// </summary>
        public CanDsrcTestDataProvider()
        {
            interfaceComms = CommsAllocationManager.RequestComPort((ICommsDisposableObject)this);
        }

        /// <summary>
        /// Reflects the link's timeout flag only as of the last GetCanDsrcData call.
        /// </summary>
        public bool TimeoutState
        {
            get { return timeOutState; }
            set { timeOutState = value; }
        }
        public byte MessageNumber
        {
            get { return _messageNumber; }
            set { _messageNumber = value; }
        }
        public bool DcCanMessage
        {
            get { return _dcCanMessage; }
            set { _dcCanMessage = value; }
        }

        /// <summary>
        /// Returns 2 if cancellation was requested before or after the exchange, 0 if the link
        /// reports no timeout after the handshake, and 1 if it reports a timeout. For example, an
        /// uncancelled call after which the link's TimeoutState is true yields 1. It also clears
        /// DcCanMessage and marks _data as the CanBusSpeed true, extended-identifier configuration.
        /// </summary>
        public byte SetUpCanDsrcFilters500(CancellationTokenSource cancellationToken)
        {
            byte returnedValue = 0;

            // Checked before anything is built or sent, so a call that is already cancelled leaves
            // the board configuration and _data untouched.
            if (cancellationToken.IsCancellationRequested)
            {
                returnedValue = 2;
                return returnedValue;
            }

            CANBusSetup setupMessage = new CANBusSetup();
            CANBusSetup.CanbusSettingsMessage settingsMessage = new CANBusSetup.CanbusSettingsMessage();

            this.DcCanMessage = false;
            _data.CanBusSpeed = true;
            _data.CanBusMessageType = EnumCanBusMessageType.Extended;

            // These values pass unchanged to CANBusSetup; the 250 variant differs only in baudRate
            // 0 instead of 1, and its six filters are identical.
            settingsMessage.mode = 2;
            settingsMessage.messageIdLength = 1;
            settingsMessage.baudRate = 1;

            // set up filter for incoming fast status response
            settingsMessage.filter0.rxfnsidh = 199;
            settingsMessage.filter0.rxfnsidl = 234;
            settingsMessage.filter0.rxfneid8 = 202;
            settingsMessage.filter0.rxfneid0 = 126;
            // set up filter for incoming fast diag response
            settingsMessage.filter1.rxfnsidh = 230;
            settingsMessage.filter1.rxfnsidl = 202;
            settingsMessage.filter1.rxfneid8 = 23;
            settingsMessage.filter1.rxfneid0 = 126;
            // set up filter for incoming write response
            settingsMessage.filter2.rxfnsidh = 199;
            settingsMessage.filter2.rxfnsidl = 235;
            settingsMessage.filter2.rxfneid8 = 16;
            settingsMessage.filter2.rxfneid0 = 126;
            // set up filter for incoming status response
            settingsMessage.filter3.rxfnsidh = 199;
            settingsMessage.filter3.rxfnsidl = 235;
            settingsMessage.filter3.rxfneid8 = 1;
            settingsMessage.filter3.rxfneid0 = 93;
            // set up filter for incoming diag response
            settingsMessage.filter4.rxfnsidh = 198;
            settingsMessage.filter4.rxfnsidl = 202;
            settingsMessage.filter4.rxfneid8 = 23;
            settingsMessage.filter4.rxfneid0 = 93;
            // set up filter for incoming write response
            settingsMessage.filter5.rxfnsidh = 199;
            settingsMessage.filter5.rxfnsidl = 235;
            settingsMessage.filter5.rxfneid8 = 16;
            settingsMessage.filter5.rxfneid0 = 93;

            // ConvertFromCanData packs the settings into the buffer, which is then sent with a
            // declared length of 27.
            _txData = setupMessage.ConvertFromCanData(settingsMessage);

            Trace.WriteLine("CANBus Datatest::Set to Fast Extended mode to rx tco1, timedate and hi res distance messages");

            // ReceivedMessageType is cleared before the send and again before each wait, so the
            // later comparison sees only what arrived during that wait and not a leftover reply.
            this.interfaceComms.ReceivedMessageType = MessageTypes.NoMessage;
            this.interfaceComms.Wait(50);
            this.interfaceComms.SendMessage(MessageTypes.ConfirmedTraffic, 27, _txData);
            this.interfaceComms.ReceivedMessageType = MessageTypes.NoMessage;
            // The UnconfirmedReply wait runs only if the PositiveResponse arrived within 2500;
            // otherwise the method goes straight to the checks below.
            this.interfaceComms.WaitForResponse(MessageTypes.PositiveResponse, 2500, null, false);
            if (this.interfaceComms.ReceivedMessageType == MessageTypes.PositiveResponse)
            {
                this.interfaceComms.ReceivedMessageType = MessageTypes.NoMessage;
                this.interfaceComms.WaitForResponse(MessageTypes.UnconfirmedReply, 3500, null, false);
            }

            // Cancellation is checked again after the waits, so a request raised during the
            // exchange still yields 2 even though the settings were already sent.
            if (cancellationToken.IsCancellationRequested)
            {
                returnedValue = 2;
                return returnedValue;
            }

            // Only the link's TimeoutState decides between 0 and 1; the received message type is
            // not checked at this point.
            if (!this.interfaceComms.TimeoutState)
            {
                return returnedValue;
            }

            returnedValue = 1;
            return returnedValue;
        }

        /// <summary>
        /// Runs the same sequence as SetUpCanDsrcFilters500 but with baudRate 0 and CanBusSpeed
        /// false, and leaves DcCanMessage unchanged. Return values are the same: 2 for cancelled, 0
        /// for no timeout, 1 for timeout.
        /// </summary>
        public byte SetUpCanDsrcFilters250(CancellationTokenSource cancellationToken)
        {
            byte returnedValue = 0;

            if (cancellationToken.IsCancellationRequested)
            {
                returnedValue = 2;
                return returnedValue;
            }

            CANBusSetup setupMessage = new CANBusSetup();
            CANBusSetup.CanbusSettingsMessage settingsMessage = new CANBusSetup.CanbusSettingsMessage();

            _data.CanBusSpeed = false;
            _data.CanBusMessageType = EnumCanBusMessageType.Extended;

            settingsMessage.mode = 2;
            settingsMessage.messageIdLength = 1;
            settingsMessage.baudRate = 0;

            // set up filter for incoming fast status response
            settingsMessage.filter0.rxfnsidh = 199;
            settingsMessage.filter0.rxfnsidl = 234;
            settingsMessage.filter0.rxfneid8 = 202;
            settingsMessage.filter0.rxfneid0 = 126;
            // set up filter for incoming fast diag response
            settingsMessage.filter1.rxfnsidh = 230;
            settingsMessage.filter1.rxfnsidl = 202;
            settingsMessage.filter1.rxfneid8 = 23;
            settingsMessage.filter1.rxfneid0 = 126;
            // set up filter for incoming write response
            settingsMessage.filter2.rxfnsidh = 199;
            settingsMessage.filter2.rxfnsidl = 235;
            settingsMessage.filter2.rxfneid8 = 16;
            settingsMessage.filter2.rxfneid0 = 126;
            // set up filter for incoming status response
            settingsMessage.filter3.rxfnsidh = 199;
            settingsMessage.filter3.rxfnsidl = 235;
            settingsMessage.filter3.rxfneid8 = 1;
            settingsMessage.filter3.rxfneid0 = 93;
            // set up filter for incoming diag response
            settingsMessage.filter4.rxfnsidh = 198;
            settingsMessage.filter4.rxfnsidl = 202;
            settingsMessage.filter4.rxfneid8 = 23;
            settingsMessage.filter4.rxfneid0 = 93;
            // set up filter for incoming write response
            settingsMessage.filter5.rxfnsidh = 199;
            settingsMessage.filter5.rxfnsidl = 235;
            settingsMessage.filter5.rxfneid8 = 16;
            settingsMessage.filter5.rxfneid0 = 93;

            _txData = setupMessage.ConvertFromCanData(settingsMessage);

            Trace.WriteLine("CANBus Datatest::Set to Standard Extended mode to rx tco1, timedate and hi res distance messages");

            this.interfaceComms.ReceivedMessageType = MessageTypes.NoMessage;
            this.interfaceComms.Wait(50);
            this.interfaceComms.SendMessage(MessageTypes.ConfirmedTraffic, 27, _txData);
            this.interfaceComms.ReceivedMessageType = MessageTypes.NoMessage;
            this.interfaceComms.WaitForResponse(MessageTypes.PositiveResponse, 2500, null, false);
            if (this.interfaceComms.ReceivedMessageType == MessageTypes.PositiveResponse)
            {
                this.interfaceComms.ReceivedMessageType = MessageTypes.NoMessage;
                this.interfaceComms.WaitForResponse(MessageTypes.UnconfirmedReply, 3500, null, false);
            }

            if (cancellationToken.IsCancellationRequested)
            {
                returnedValue = 2;
                return returnedValue;
            }

            if (!this.interfaceComms.TimeoutState)
            {
                return returnedValue;
            }

            returnedValue = 1;
            return returnedValue;
        }

        /// <summary>
        /// Picks a request frame by messageNumber, using the dc variant when dcCanMessages is true.
        /// It encodes the frame with CANBusMessage.SendTxData, sends it with a declared length of
        /// 13, and runs the same PositiveResponse-then-UnconfirmedReply handshake as the setup
        /// methods. Nothing is returned; the outcome stays on the link for GetCanDsrcData to read.
        /// If the token is already cancelled on entry, nothing is sent.
        /// </summary>
        public void TxCanDsrcDiagRequest(byte messageNumber, bool dcCanMessages, CancellationTokenSource cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // This pause comes before the frame is built, in addition to the shorter pause just
            // before the send.
            this.interfaceComms.Wait(150);

            CANBusMessage cbm = new CANBusMessage();
            CANBusMessage.CanbusTxDataMessage canData = new CANBusMessage.CanbusTxDataMessage();

            // A messageNumber above 10 matches no case, so this zero-filled buffer is the one
            // encoded and sent.
            byte[] txData = new byte[13];

            switch (messageNumber)
            {
                // Each case assigns the shared field array itself rather than a copy, so txData is
                // only read from here on. For example, messageNumber 3 with dcCanMessages true
                // selects dcdiagReq3.
                case 0:
                    // message 199 - comms address identifier
                    txData = diagReq0; 
                    if (dcCanMessages)
                    {
                        // message 93 - DC comms address identifier
                        txData = dcdiagReq0;
                    }
                    break;
                case 1:
                    // data 34 - read request 241 - read data by identifier 157 - BOITACOSerialNumber (see mru2 - 0xf19d)
                    // message 23 - comms address identifier
                    txData = diagReq1;
                    if (dcCanMessages)
                    {
                        // message 93 - DC comms address identifier
                        txData = dcdiagReq1;
                    }
                    break;
                case 2:
                    // data 34 - read request 241 - read data by identifier 240 - BOITACOAssemblyNumber (see mru2 - 0xf1f0)
                    // message 23 - comms address identifier
                    txData = diagReq2;
                    if (dcCanMessages)
                    {
                        // message 93 - DC comms address identifier
                        txData = dcdiagReq2;
                    }
                    break;
                case 3:
                    // data 34 - read request 241 - read data by identifier 241 - BOITACOAssemblyNumber (see mru2 - 0xf1f1)
                    // message 23 - comms address identifier
                    txData = diagReq3;
                    if (dcCanMessages)
                    {
                        // message 93 - DC comms address identifier
                        txData = dcdiagReq3;
                    }
                    break;
                case 4:
                    // data 34 - read request 241 - read data by identifier 242 - BOITACOASWVersionNumber (see mru2 - 0xf1f2)
                    // message 23 - comms address identifier
                    txData = diagReq4;
                    if (dcCanMessages)
                    {
                        // message 93 - DC comms address identifier
                        txData = dcdiagReq4;
                    }
                    break;
                case 5:
                    // data 34 - read request 241 - read data by identifier 146 - BOITACOCUS1VersionNumber (see mru2 - 0xf192)
                    // message 23 - comms address identifier
                    txData = diagReq5;
                    if (dcCanMessages)
                    {
                        // message 93 - DC comms address identifier
                        txData = dcdiagReq5;
                    }
                    break;
                case 6:
                    // data 34 - read request 241 - read data by identifier 147 - BOITACOCUS2VersionNumber (see mru2 - 0xf193)
                    // message 23 - comms address identifier
                    txData = diagReq6;
                    if (dcCanMessages)
                    {
                        // message 93 - DC comms address identifier
                        txData = dcdiagReq6;
                    }
                    break;
                case 7:
                    // data 34 - read request 241 - read data by identifier 150 - BOITACOManufacturingDate (see mru2 - 0xf196)
                    // message 23 - comms address identifier
                    txData = diagReq7;
                    if (dcCanMessages)
                    {
                        // message 93 - DC comms address identifier
                        txData = dcdiagReq7;
                    }
                    break;
                case 8:
                    // data 34 - read request 241 - read data by identifier 135 - BOITACOBSWVersion (see mru2 - 0xf187)
                    // message 23 - comms address identifier
                    txData = diagReq8;
                    if (dcCanMessages)
                    {
                        // message 93 - DC comms address identifier
                        txData = dcdiagReq8;
                    }
                    break;
                case 9:
                    // data 34 - read request 241 - read data by identifier 145 - BOITACOVehicleIdentificationNumber (see mru2 - 0xf191)
                    // message 23 - comms address identifier
                    txData = diagReq9;
                    if (dcCanMessages)
                    {
                        // message 93 - DC comms address identifier
                        txData = dcdiagReq9;
                    }
                    break;
                case 10:
                    // message 23 - comms address identifier
                    txData = diagReq10;
                    if (dcCanMessages)
                    {
                        // message 93 - DC comms address identifier
                        txData = dcdiagReq10;
                    }
                    break;
            }

            // convert byte buffer into required message format
            canData.identifier.txbnsidh = txData[0];
            canData.identifier.txbnsidl = txData[1];
            canData.identifier.txbneid8 = txData[2];
            canData.identifier.txbneid0 = txData[3];
            canData.LengthCode = txData[4];
            canData.messageData0 = txData[5];
            canData.messageData1 = txData[6];
            canData.messageData2 = txData[7];
            canData.messageData3 = txData[8];
            canData.messageData4 = txData[9];
            canData.messageData5 = txData[10];
            canData.messageData6 = txData[11];
            canData.messageData7 = txData[12];

            _txData = cbm.SendTxData(canData);

            Trace.WriteLine("CANBus Dsrctest::Send the request message");

            this.interfaceComms.ReceivedMessageType = MessageTypes.NoMessage;
            this.interfaceComms.Wait(70);
            // The request is sent as an UnconfirmedReply message type, whereas the setup frames
            // use ConfirmedTraffic.
            this.interfaceComms.SendMessage(MessageTypes.UnconfirmedReply, 13, _txData);
            this.interfaceComms.ReceivedMessageType = MessageTypes.NoMessage;
            this.interfaceComms.WaitForResponse(MessageTypes.PositiveResponse, 2500, null, false);
            if (this.interfaceComms.ReceivedMessageType == MessageTypes.PositiveResponse)
            {
                this.interfaceComms.ReceivedMessageType = MessageTypes.NoMessage;
                this.interfaceComms.WaitForResponse(MessageTypes.UnconfirmedReply, 3500, null, false);
            }
            // Logged whether or not either response arrived.
            Trace.WriteLine("CANBus Dsrctest::Ack transmitted");

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }
        }

        /// <summary>
        /// Reads the link state left by the previous send. With no timeout, it returns _data
        /// holding a one-element list containing the link's ReceivedData. On a timeout it returns
        /// null when pollMessage is true and otherwise throws SyleliaCommunicationException with
        /// CanCommsTimeout. Cancellation also returns null, so a null result means either a
        /// cancelled call or a missed poll reply.
        /// </summary>
        public ITachoCanBusData GetCanDsrcData(bool pollMessage, CancellationTokenSource cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return null;
            }

            // A new list is built on every call, so _data keeps only the most recent received
            // frame.
            List<byte[]> listOfArrays = new List<byte[]>();

            // Copied before the branch, so TimeoutState is updated even when the method then
            // returns null or throws.
            this.TimeoutState = this.interfaceComms.TimeoutState;

            if (this.interfaceComms.TimeoutState == false)
            {
                byte[] rxData = this.interfaceComms.ReceivedData;
                listOfArrays.Add(rxData);
                _data.ReceivedData = listOfArrays;
                return _data;
            }

            // Reached only after a timeout, so cancellation here turns the timeout into null
            // instead of an exception.
            if (cancellationToken.IsCancellationRequested)
            {
                return null;
            }

            // ignore if response if this is part of a message poll
            if (this.interfaceComms.TimeoutState == true && pollMessage == true)
            {
                return null;
            }

            throw new SyleliaCommunicationException("CAN Comms Timeout", EnumErrorCode.CanCommsTimeout, new SyleliaAppExtendedExceptionInfo());
        }

        /// <summary>
        /// Sends CanControl with byte 0 and waits up to 2500 for a PositiveResponse without
        /// checking whether it arrived; with no link it only writes the trace.
        /// </summary>
        public void CanBusPowerEnable()
        {
            Trace.WriteLine("CanDsrcTestDataProvider - CanBusPowerEnable()");
            if (this.interfaceComms != null)
            {
                byte[] buffer = new byte[1];
                buffer[0] = 0;

                this.interfaceComms.SendMessage(MessageTypes.CanControl, 1, buffer);
                this.interfaceComms.WaitForResponse(MessageTypes.PositiveResponse, 2500, null, false);
            }
        }

        /// <summary>
        /// Same as CanBusPowerEnable but with byte 1; disposal sends this same message again.
        /// </summary>
        public void CanBusPowerDisable()
        {
            Trace.WriteLine("CanDsrcTestDataProvider - CanBusPowerDisable()");
            if (this.interfaceComms != null)
            {
                byte[] buffer = new byte[1];
                buffer[0] = 1;

                this.interfaceComms.SendMessage(MessageTypes.CanControl, 1, buffer);
                this.interfaceComms.WaitForResponse(MessageTypes.PositiveResponse, 2500, null, false);
            }
        }
        #endregion

        #region AutoGenerated ResourceDisposal code
        /// <summary>
        /// This method performs the actual closing and releasing of all managed objects
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            // Powers the CAN bus off with the same byte-1 CanControl message as CanBusPowerDisable
            // before the base class releases its resources.
            if (this.interfaceComms != null)
            {
                byte[] buffer = new byte[1];
                buffer[0] = 1;
                Trace.WriteLine("CanBusTestDataProvider - DisposeOfManagedObjects - CanBusPowerDisable()");
                this.interfaceComms.SendMessage(MessageTypes.CanControl, 1, buffer);
                this.interfaceComms.WaitForResponse(MessageTypes.PositiveResponse, 2500, null, false);
            }

            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// This method performs the actual closing and releasing of all unmanaged objects
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }
        #endregion
    }
}
