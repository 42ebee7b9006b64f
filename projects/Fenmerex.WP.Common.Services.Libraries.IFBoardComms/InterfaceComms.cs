/*
 * Drives a serial link to an interface board. A SendMessage overload stores the message type,
 * length and extras in shared fields under _lockObject, and MakePacket and MakeData build a Packet
 * from those fields. Send then spaces the write and waits for the port's clear-to-send line. Bytes
 * arriving on the port's DataReceived event are pushed raw into _packetQueue and reach OnNext as
 * Packet objects from the queue this instance subscribes to. OnNext records the latest message
 * type and data and signals _waitHandle, which WaitForResponse polls until the wanted type
 * arrives, time runs out, the token is cancelled or a Nack is turned into a thrown exception. With
 * the uidebug setting true, no port is opened and writes are skipped.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO.Ports;
using System.Threading;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.Services.Libraries.IFBoardComms
{
    public class InterfaceComms : IObserver<Packet>, IInterfaceComms, IDisposable
    {
        /// <summary>
        /// Milliseconds WaitForRenesasNotBusy waits for clear-to-send before it throws
        /// TimeoutException.
        /// </summary>
        private const int PORT_CONTROL_TIMEOUT = 10000;
        /// <summary>
        /// Auto-reset signal that OnNext sets for each received packet and a response wait
        /// consumes. It stays set until a wait takes it, so a reply landing between SendMessage and
        /// WaitForResponse is still seen.
        /// </summary>
        private readonly AutoResetEvent _waitHandle = new AutoResetEvent(false);
        /// <summary>
        /// Guards the send state from store to write. A locked wait holds it for its whole
        /// duration, so sends, GetPulseCaptureData and Dispose on other threads block until that
        /// wait ends.
        /// </summary>
        private readonly object _lockObject = new object();
        private readonly object _sendLockObject = new object();
        /// <summary>
        /// Serialises the receive throttle in OnNext and guards _lastReceiveTime.
        /// </summary>
        private readonly object _recLockObject = new object();
        /// <summary>
        /// Guards _responseMessage, which OnNext writes on the receiving thread while waits and
        /// callers read it.
        /// </summary>
        private readonly object _responseDataObject = new object();
	    /// <summary>
	    /// Time since the last Kline frame was written. Send restarts it after each Kline write,
	    /// and it reads 0 until the first one, which keeps keep-alive frames out of their send
	    /// window until then.
	    /// </summary>
	    private readonly Stopwatch sendMessageCountDown = new Stopwatch();
        private readonly RawDataToPacketQueue _packetQueue;
        private SerialPort _port;
        /// <summary>
        /// Pulse capture settings kept from the PulseCapture overload of SendMessage, for
        /// MakeData(int) to lay into the outgoing buffer.
        /// </summary>
        private PulseCaptureSetup.PulseCaptureMessage _pulseCaptureData = new PulseCaptureSetup.PulseCaptureMessage();
        private string _selectedComPort;
        /// <summary>
        /// Time of the last write, used by Send to space frames at least 50 ms apart, or 80 ms
        /// between two Kline frames.
        /// </summary>
        private DateTime _lastSendTime = DateTime.Now;

        private readonly byte[] TESTER_PRESENT_D = new byte[] { 0x3E, 0x02 };
        private readonly byte[] TESTER_PRESENT_A = new byte[] { 0x3E };
            
        private bool _useRts;
        private bool _timeoutState = false;

        /// <summary>
        /// Result of the most recent wait. Each wait resets it to Success before polling and sets
        /// TimedOut or Cancelled when that ends it.
        /// </summary>
        private EnumWaitForResponseResult _waitForResponseResult = EnumWaitForResponseResult.TimedOut;

        /// <summary>
        /// Time the last packet was handed to OnNext, used to space packet handling.
        /// </summary>
        private DateTime _lastReceiveTime = DateTime.Now;

        private MessageTypes _selectedMessageType;

        /// <summary>
        /// Type of the frame Send handled last, whether or not it was written. Two Kline frames in
        /// a row get the longer 80 ms spacing.
        /// </summary>
        private MessageTypes _previousMessageType;
        /// <summary>
        /// Buffer length requested by the caller, read when the packet payload is sized.
        /// </summary>
        private int _sentDataLength;

        /// <summary>
        /// Parameter byte for Kline frames, passed to KlineMessage when the payload is built.
        /// </summary>
        private byte _klineParameter;
        /// <summary>
        /// Start flag for SerialD8, written as payload byte 0 by MakeData(int).
        /// </summary>
        private bool _serialD8StartParameter;
        private ResponseMessageType _responseMessage;
        private IDisposable _subscriptionToken;
        /// <summary>
        /// Read from the uidebug app setting. When true, MakeComPort opens nothing and WriteToPort
        /// returns without writing.
        /// </summary>
        private bool _debug = false;
        /// <summary>
        /// Set only by SetRenesasHighSpeedMode, when the board acknowledges the change.
        /// </summary>
        private bool reneasasRunningInHighSpeedMode = false;
        /// <summary>
        /// Set by Dispose(bool) and cleared when MakeComPort opens a port, so a repeat Dispose does
        /// nothing until a port is opened again.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Builds an instance with no port and no packet queue. MakeComPort is not called, so
        /// nothing is opened or subscribed.
        /// </summary>
        internal InterfaceComms()
        {}

        public InterfaceComms(string comPort = "", bool useRTS = false)
        {
            // With no name given, the port falls back to the SerialPort app setting and then to
            // COM3.
            if (string.IsNullOrEmpty(comPort))
                comPort = !string.IsNullOrEmpty(ConfigurationManager.AppSettings["SerialPort"])
                    ? ConfigurationManager.AppSettings["SerialPort"]
                    : "COM3";

            // A missing or unparseable uidebug value leaves _debug false, since TryParse writes
            // false on failure.
            bool.TryParse(ConfigurationManager.AppSettings["uidebug"], out _debug);
            // The queue must exist before MakeComPort, which subscribes this instance to it.
            _packetQueue = new RawDataToPacketQueue();
            _selectedMessageType = MessageTypes.None;
            _selectedComPort = comPort;
            _useRts = useRTS;
            // Opens the port and subscribes to the queue. An open failure surfaces from the
            // constructor as SyleliaCommunicationException.
            MakeComPort(_selectedComPort, _useRts);

            
        }

        public bool ReneasasRunningInHighSpeedMode
        {
            get { return reneasasRunningInHighSpeedMode; } 
        }

        /// <summary>
        /// True in debug mode, after the port is released, and for the internal constructor, since
        /// no port is kept in those cases.
        /// </summary>
        public bool SerialPortIsNull
        {
            
            get { return _port == null;  }
        }

        /// <summary>
        /// Releases the port only when one exists. DisposeOfComPort also handles null, so the check
        /// only skips its trace line.
        /// </summary>
        protected virtual void OnDispose()
        {
            if (_port == null)
                return;
            else
            {
                DisposeOfComPort();
            }
        }

        /// <summary>
        /// Closes the port if open, detaches PortDataReceived so no more data events reach this
        /// instance, disposes the port and clears the field. The subscription to _packetQueue is
        /// left in place.
        /// </summary>
        private void DisposeOfComPort()
        {
            if (_port == null)
            {
                Trace.WriteLine(string.Format("[InterfaceComms][ThreadID = {0}][DisposeOfComPort()] Port is null and cannot be closed and disposed.", System.Threading.Thread.CurrentThread.ManagedThreadId));
                return;
            }
            if (_port.IsOpen)
            {
                _port.Close();
            }
            _port.DataReceived -= PortDataReceived;
            _port.Dispose();
            _port = null;
           
            // Blocks the caller for 500 ms after the port is released, which also delays Dispose
            // and any MakeComPort that replaces the port.
            Thread.Sleep(500);
            Trace.WriteLine(string.Format("\n***********************"));
            Trace.WriteLine(string.Format("[InterfaceComms][ThreadID = {0}][DisposeOfComPort()] Port Closed & Disposed.", System.Threading.Thread.CurrentThread.ManagedThreadId));
            Trace.WriteLine(string.Format("***********************\n"));
        }

        /// <summary>
        /// Set the Renesas transceiver to high speed mode for using responsive settings like Setpinion/Photocell/locationpanelmodes.
        /// </summary>
        /// <param name="highSpeed"> The current speed state of the Renesas you wish to change to.</param>
        public bool SetRenesasHighSpeedMode(bool highSpeed)
        {
            var result = false;

            // Convert.ToByte maps true to 1 and false to 0. Length 1 sizes the payload to exactly
            // that byte.
            SendMessage(MessageTypes.HighSpeedMode,1,new byte[] { Convert.ToByte(highSpeed) });

            // WaitForResponse returns true on timeout, so this branch runs only when the Ack
            // arrived within 1000 ms. On timeout the cached mode stays as it was and false is
            // returned, and a Nack throws out of this method.
            if (!WaitForResponse(MessageTypes.Ack, 1000))
            {
                reneasasRunningInHighSpeedMode = highSpeed;
                result = true;
            }

            return result;
        }

        public bool FastCAN { get; set; }

        /// <summary>
        /// Cleared at the start of each wait and set true when its time runs out. The getter takes
        /// _lockObject, which is reentrant for the thread already holding it in a locked wait.
        /// </summary>
        public bool TimeoutState
        {
            get
            {
                lock (_lockObject)
                {
                    return _timeoutState;
                }
            }
            set
            {
                _timeoutState = value;
            }
        }

        /// <summary>
        /// The getter takes _lockObject, the same lock a locked wait holds, so another thread
        /// reading it during such a wait blocks until the wait ends.
        /// </summary>
        public EnumWaitForResponseResult WaitForResponseResult
        {
            get
            {
                lock (_lockObject)
                {
                    return _waitForResponseResult;
                }
            }
            set
            {
                _waitForResponseResult = value;
            }
        }

        /// <summary>
        /// Stores the type, length and pulse capture settings, then builds and writes the frame
        /// while still holding _lockObject, so no other thread can change these fields between
        /// store and build. MakeData(int) uses the settings only when the type is PulseCapture.
        /// </summary>
        public void SendMessage(MessageTypes type, int length,
            PulseCaptureSetup.PulseCaptureMessage txData)
        {
            lock (_lockObject)
            {
                _selectedMessageType = type;
                _sentDataLength = length;
                _pulseCaptureData = txData;
                // SendPacket runs inside the lock, so the spacing sleep and the clear-to-send wait
                // in Send hold _lockObject as well.
                SendPacket();
            }
        }

        /// <summary>
        /// Payload overload. MakeData(int, byte[]) copies txData into a buffer of length bytes for
        /// most types, so length must be at least txData.Length.
        /// </summary>
        public void SendMessage(MessageTypes type, int length,
           byte[] txData)
        {
            lock (_lockObject)
            {
                _selectedMessageType = type;
                _sentDataLength = length;
                SendPacket(txData);

            }
        }

        /// <summary>
        /// Kline write overload. It stores the parameter byte, and
        /// KlineMessage.CreateKlineWriteMessage builds the payload. With messageFormat true, the
        /// buffer passed in is one byte shorter than length. Types other than Kline get a
        /// zero-filled buffer, and txData is dropped.
        /// </summary>
        public void SendMessage(MessageTypes type, int length,
           byte parameter, byte[] txData, bool messageFormat)
        {
            lock (_lockObject)
            {
                _selectedMessageType = type;
                _sentDataLength = length;
                _klineParameter = parameter;
                SendPacket(txData, messageFormat);
            }
        }

        /// <summary>
        /// The callback is not used; the call is forwarded to the overload above with the same
        /// arguments.
        /// </summary>
        public void SendMessage(MessageTypes type, int length,
           byte parameter, byte[] txData, bool messageFormat, Action<Int32, Int32> adjustRegularSendMessagePhaseAndIntervalCallback)
        {
            SendMessage(type, length, parameter, txData, messageFormat);
        }

        /// <summary>
        /// Parameter-only overload. For Kline, MakeData(int) builds the payload from
        /// _klineParameter alone.
        /// </summary>
        public void SendMessage(MessageTypes type, int length,
           byte parameter)
        {
            lock (_lockObject)
            {
                _selectedMessageType = type;
                _sentDataLength = length;
                _klineParameter = parameter;
                SendPacket();
            }

        }

        /// <summary>
        /// The flag is kept only for SerialD8, where MakeData(int) writes it as byte 0 (1 or 0).
        /// For any other type it is dropped.
        /// </summary>
        public void SendMessage(MessageTypes type, int length,
           bool flag)
        {
            lock (_lockObject)
            {

                _selectedMessageType = type;
                _sentDataLength = length;
                switch (type)
                {
                    case MessageTypes.SerialD8:
                        _serialD8StartParameter = flag;
                        break;
                }
                SendPacket();
            }
        }

        /// <summary>
        /// Each SendPacket variant calls the matching MakePacket, so the matching MakeData overload
        /// fills the payload, then writes the packet bytes through Send.
        /// </summary>
        private void SendPacket(byte[] txData, bool messageFormat)
        {
            Send(this.MakePacket(txData, messageFormat).AsBytes);
        }

        private void SendPacket(byte[] txData)
        {
            Send(this.MakePacket(txData).AsBytes);
        }

        private void SendPacket()
        {
            Send(this.MakePacket().AsBytes);
        }

        private Packet MakePacket(byte[] txData, bool messageFormat)
        {
            
            // Parsing the enum's own name back gives the same value, so messageType equals
            // _selectedMessageType.
            var messageType =
                (MessageTypes)Enum.Parse(typeof(MessageTypes), _selectedMessageType.ToString());
            
            var packet = new Packet(messageType,
                MakeData(_sentDataLength, txData, messageFormat));

            return packet;

        }

        private Packet MakePacket(byte[] txData)
        {
            var messageType =
                (MessageTypes)Enum.Parse(typeof(MessageTypes), _selectedMessageType.ToString());

            var packet = new Packet(messageType,
                MakeData(_sentDataLength, txData));

            return packet;

        }

        private Packet MakePacket()
        {
            var messageType =
                (MessageTypes)Enum.Parse(typeof(MessageTypes), _selectedMessageType.ToString());
            var packet = new Packet(messageType,
                MakeData(_sentDataLength));

            return packet;
        }


        private bool SendMessageCanExecute(object obj)
        {
            return _selectedComPort != null && _selectedMessageType != MessageTypes.None;
        }

        private void MakeComPort(string comPort, bool rts)
        {

            // In debug mode no port is opened and no subscription to the queue is made.
            if (_debug)
                return;

            // A port open on another name is released first. A port already on the requested name
            // is kept, and the method returns without reopening or subscribing again.
            if (_port != null && _port.PortName != comPort)
            {
                DisposeOfComPort();
            }

            if (_port != null) return;

            // The token is stored for OnError and OnCompleted to dispose. A failure here is only
            // traced, so the port still opens without a subscription.
            SubscribeToMessageStream();

            try
            {

                // 57600 baud, no parity, 8 data bits, one stop bit. With rts set, the driver uses
                // RTS/CTS hardware flow control.
                _port = new SerialPort(comPort, 57600, Parity.None, 8, StopBits.One)
                {
                    Handshake = rts ? Handshake.RequestToSend : Handshake.None
                };

                // The handler is attached before Open, so data arriving right after opening raises
                // an event this instance handles.
                _port.DataReceived += PortDataReceived;

                _port.Open();


            }
            catch (Exception ex)
            {
                // Any open failure, such as a missing or busy port, is wrapped with the
                // BoardCommsConnectionFailure code, and the log lines below are skipped.
                throw new SyleliaCommunicationException("InterfaceComms::MakeComPort : Error Opening Serial Port", ex,
                     EnumErrorCode.BoardCommsConnectionFailure, new SyleliaAppExtendedExceptionInfo());

            }

            // A newly opened port makes the instance disposable again.
            _disposed = false;
            Trace.WriteLine(string.Format("\n***********************"));
            Trace.WriteLine(string.Format("[InterfaceComms][ThreadID = {0}][MakeComPort()] Port Opened : {1}", System.Threading.Thread.CurrentThread.ManagedThreadId, comPort));
            Trace.WriteLine(string.Format("***********************\n"));
        }

        private byte[] MakeData(int dataLength, byte[] txData, bool messageFormat)
        {
            if (messageFormat)
            {
                // With messageFormat set, the buffer is one byte shorter than requested. For
                // example, length 8 gives a 7-byte buffer to CreateKlineWriteMessage.
                dataLength--;
            }

            var data = new byte[dataLength];

            // Only Kline builds a payload here. Every other type returns the zero-filled buffer
            // and does not use txData.
            switch (_selectedMessageType)
            {
                case MessageTypes.Kline:
                    var message = new KlineMessage();
                    // The returned array replaces the buffer, so the frame length is whatever
                    // CreateKlineWriteMessage returns.
                    data = message.CreateKlineWriteMessage(data, _klineParameter, txData, messageFormat);
                    break;

                default:
                    break;
            }

            return data;
        }

        private byte[] MakeData(int dataLength, byte[] txData)
        {
            // The buffer is sized by length, not by txData. txData longer than length makes
            // Array.Copy throw, and shorter data leaves trailing zero bytes.
            var data = new byte[dataLength];

            // None, PulseCapture and ResetKline ignore txData and send zeros, and every other type
            // except Kline copies txData to the front of the buffer. Example: length 4 with txData
            // {0x01, 0x02} sends 01 02 00 00.
            switch (_selectedMessageType)
            {
                case MessageTypes.None:
                case MessageTypes.PulseCapture:
                case MessageTypes.ResetKline:
                    break;

                case MessageTypes.PulseGeneration:
                case MessageTypes.Brake:
                case MessageTypes.HiResPulseGeneration:
                case MessageTypes.CuckooLiftStatus:
                case MessageTypes.WheelPulsesMode:
                case MessageTypes.GenFixedPulseCount:
                case MessageTypes.TerminatePulseCapture:
                case MessageTypes.PhotocellMode:
                    Array.Copy(txData, data, txData.Length);
                    break;

                case MessageTypes.Kline:
                    var message = new KlineMessage();
                    // Builds the Kline payload from the stored parameter byte and txData. Its
                    // return value becomes the buffer.
                    data = message.CreateKlineWriteMessage(data, _klineParameter, txData);
                    break;

                case MessageTypes.TesterPresent:
                    Array.Copy(txData, data, txData.Length);
                    break;

                // Renesas to M1N1
                case MessageTypes.M1N1:
                    Array.Copy(txData, data, txData.Length);
                    break;

                // Renesas to PAN_CHAN
                case MessageTypes.PanChan:
                    Array.Copy(txData, data, txData.Length);
                    break;

                // Renesas to C8051
                case MessageTypes.Rev8051:
                    Array.Copy(txData, data, txData.Length);
                    break;

                // Renesas to M5
                case MessageTypes.IxladexReadCalibration:
                    Array.Copy(txData, data, txData.Length);
                    break;
                case MessageTypes.IxladexWriteCalibration:
                    Array.Copy(txData, data, txData.Length);
                    break;
                case MessageTypes.IxladexReadMaintenance:
                    Array.Copy(txData, data, txData.Length);
                    break;
                case MessageTypes.IxladexWriteMaintenance:
                    Array.Copy(txData, data, txData.Length);
                    break;

                case MessageTypes.Sylelia8400Data:
                case MessageTypes.Quarirex1319Data:
                case MessageTypes.Egk100Data:
                    Array.Copy(txData, data, txData.Length);
                    break;

                case MessageTypes.Buzzer:
                    Array.Copy(txData, data, txData.Length);
                    break;

                // Renesas to M10
                case MessageTypes.CableTest:
                    Array.Copy(txData, data, txData.Length);
                    break;
                case MessageTypes.SensorTest:
                    Array.Copy(txData, data, txData.Length);
                    break;
                case MessageTypes.SensorInformation:
                    Array.Copy(txData, data, txData.Length);
                    break;
                case MessageTypes.Rs232:
                    Array.Copy(txData, data, txData.Length);
                    break;
                case MessageTypes.Rs232Setting:
                    Array.Copy(txData, data, txData.Length);
                    break;
                case MessageTypes.CardDownload:
                    Array.Copy(txData, data, txData.Length);
                    break;
                case MessageTypes.CardProcessDsrc:
                    Array.Copy(txData, data, txData.Length);
                    break;
                case MessageTypes.WirelessDongleStatus:
                    Array.Copy(txData, data, txData.Length);
                    break;

                case MessageTypes.TestMode_Settings:
                case MessageTypes.TestMode_Tests:
                case MessageTypes.TestMode_Light:
                case MessageTypes.TestMode_Fixed2:
                    Array.Copy(txData, data, txData.Length);
                    break;

                case MessageTypes.IBStatus:
                    Array.Copy(txData, data, txData.Length);
                    break;

                case MessageTypes.PowerManage:
                    Array.Copy(txData, data, txData.Length);
                    break;

                case MessageTypes.FreqCalib:
                    Array.Copy(txData, data, txData.Length);
                    break;

                case MessageTypes.WirelessEnable:
                    Array.Copy(txData, data, txData.Length);
                    break;

                case MessageTypes.C8051FirmwareUpdate:
                    Array.Copy(txData, data, txData.Length);
                    break;

                case MessageTypes.C8051Firmware:
                    Array.Copy(txData, data, txData.Length);
                    break;

                case MessageTypes.Ack:
                    Array.Copy(txData, data, txData.Length);
                    break;

                case MessageTypes.Nack:
                    Array.Copy(txData, data, txData.Length);
                    break;

                case MessageTypes.CANBus:

                    Array.Copy(txData, data, txData.Length);

                    break;

                case MessageTypes.CANBusSetting:

                    Array.Copy(txData, data, txData.Length);

                    break;

                case MessageTypes.CANBusTermination:

                    Array.Copy(txData, data, txData.Length);

                    break;

                case MessageTypes.CANBusPower:

                    Array.Copy(txData, data, txData.Length);

                    break;

                // Types without a case of their own (HighSpeedMode, Error, ...) carry their payload too.
                default:
                    Array.Copy(txData, data, txData.Length);
                    break;
            }
            return data;
        }

        /// <summary>
        /// Payload for overloads without data: a zero-filled buffer of dataLength bytes. Only
        /// Kline, ResetKline, PulseCapture and SerialD8 fill it in, and types not named in the
        /// switch also get zeros.
        /// </summary>
        private byte[] MakeData(int dataLength)
        {
            var data = new byte[dataLength];

            switch (_selectedMessageType)
            {

                case MessageTypes.None:
                case MessageTypes.PulseGeneration:
                case MessageTypes.HiResPulseGeneration:
                case MessageTypes.CuckooLiftStatus:
                case MessageTypes.TesterPresent:
                case MessageTypes.M1N1:
                case MessageTypes.Rev8051:
                case MessageTypes.LightSensor:
                    break;

                case MessageTypes.Kline:
                    var message = new KlineMessage();
                    // The return value is not kept, so the Kline payload is whatever
                    // CreateKlineMessage writes into data.
                    message.CreateKlineMessage(data, _klineParameter);
                    break;

                case MessageTypes.ResetKline:
                    // Writing byte 0 needs a length of at least 1. Length 0 throws
                    // IndexOutOfRangeException.
                    data[0] = 0x01;
                    break;

                case MessageTypes.PulseCapture:
                    var pulseCaptureMessage = new PulseCaptureSetup();
                    // Setup fills data from the settings stored by the pulse capture overload of
                    // SendMessage.
                    pulseCaptureMessage.Setup(data, _pulseCaptureData);
                    break;

                case MessageTypes.Brake:
                    break;

                case MessageTypes.PhotocellMode:
                    break;

                case MessageTypes.WheelPulsesMode:
                    break;

                case MessageTypes.Rs232:
                    break;

                case MessageTypes.Rs232Setting:
                    break;

                case MessageTypes.CardDownload:
                    break;

                case MessageTypes.SerialD8:
                    // Like ResetKline, this needs a length of at least 1 for byte 0.
                    if (_serialD8StartParameter)
                    {
                        data[0] = 0x01;
                    }
                    else
                    {
                        data[0] = 0x00;
                    }
                    break;

                case MessageTypes.GenFixedPulseCount:
                    break;

                case MessageTypes.MotionSensorSetting:
                    break;

                case MessageTypes.Buzzer:
                    break;

                case MessageTypes.TestMode_Settings:
                case MessageTypes.TestMode_Tests:
                case MessageTypes.TestMode_Light:
                case MessageTypes.TestMode_Fixed2:
                    break;

                case MessageTypes.CableTest:
                    break;

                case MessageTypes.SensorTest:
                    break;

                case MessageTypes.SensorInformation:
                    break;

                case MessageTypes.IBStatus:
                    break;

                case MessageTypes.PowerManage:
                    break;

                case MessageTypes.TerminatePulseCapture:
                    break;

                // Renesas to M5
                case MessageTypes.IxladexReadCalibration:
                    break;
                case MessageTypes.IxladexWriteCalibration:
                    break;
                case MessageTypes.IxladexReadMaintenance:
                    break;
                case MessageTypes.IxladexWriteMaintenance:
                    break;
            }

            return data;
        }
        /// <summary>
        /// Milliseconds since the last Kline write, or 0 before any Kline frame has been written.
        /// </summary>
        public long TimeSinceLastKlineMessage
        {
            get { return sendMessageCountDown.ElapsedMilliseconds; }
        }
        /// <summary>
        /// Common write path for every frame. It enforces spacing since the last write, filters
        /// Kline keep-alive frames by a time window, and passes everything else to WriteToPort.
        /// </summary>
        private void Send(byte[] bytes)
        {

            var elapsedTime =
                DateTime.Now.Subtract(_lastSendTime).TotalMilliseconds;
            var hexFormat = BitConverter.ToString(bytes).Replace(@"-", "");
            // Two fixed frames, matched on their hex text, are treated as keep-alives and handled
            // separately below.
            bool keepAliveMessage = hexFormat == @"F000071080EEF0013E9D41" || hexFormat == @"F000081080EEF0023E02A048";

            var messageType = (MessageTypes)Enum.Parse(typeof(MessageTypes), _selectedMessageType.ToString());

            // The minimum gap is 80 ms when both this frame and the previous one are Kline, and 50
            // ms otherwise.
            var delay = messageType == MessageTypes.Kline && _previousMessageType == MessageTypes.Kline ? 80 : 50;

            // The caller sleeps for the rest of the gap. Example: a Kline frame 30 ms after
            // another Kline frame sleeps 50 ms, and a Buzzer frame 20 ms after any frame sleeps 30
            // ms.
            if (elapsedTime < delay)
            {

                elapsedTime = delay - elapsedTime;

                Trace.WriteLine(string.Format("[InterfaceComms][Send()] : Last message less than {0}ms ago, Delay Transmisson for {1}", delay, elapsedTime));
                Thread.Sleep((int)elapsedTime);

            }

            // Read after the spacing sleep, so the window below is measured up to the moment of
            // sending.
            var elapsedMilliseconds = sendMessageCountDown.ElapsedMilliseconds;

            if (messageType == MessageTypes.Kline)
            {
                // Keep-alive frames are written only between 2400 and 6000 ms after the last Kline
                // write, while other Kline frames are always written. Example: at 3000 ms a
                // keep-alive is sent, at 1000 ms or 7000 ms it is dropped without any write. Past
                // 6000 ms, keep-alives stay dropped until another Kline frame restarts the
                // stopwatch.
                var insideOpenLoopWindow = elapsedMilliseconds > 2400 &&
                                                        elapsedMilliseconds < 6000;

                if ((insideOpenLoopWindow && keepAliveMessage) || !keepAliveMessage)
                {
                    WriteToPort(bytes);

                    // Restarted on every Kline write, keep-alives included, so each keep-alive
                    // sent opens the next window.
                    sendMessageCountDown.Restart();

                    // A keep-alive blocks the caller 100 ms more, and the first of the two frames
                    // another 100 ms. _lastSendTime is then reset, so the next spacing counts from
                    // after this pause.
                    if (keepAliveMessage)
                    {
                        Thread.Sleep(100);

                        if (hexFormat == @"F000071080EEF0013E9D41")
                        {
                            Thread.Sleep(100);
                        }

                        _lastSendTime = DateTime.Now;
                    }
                }
            }
            else
            {
                WriteToPort(bytes);
            }

            // Recorded even when a keep-alive was dropped, so the next Kline frame still gets the
            // 80 ms spacing.
            _previousMessageType = messageType;
        }


        /// <summary>
        /// Polls the clear-to-send line every 15 ms while it is low and throws TimeoutException
        /// once 10000 ms have passed. With no port, it only writes a trace line and returns.
        /// </summary>
        private void WaitForRenesasNotBusy()
        {
            if (this._port != null)
            {

                var stopwatch = new Stopwatch();

                stopwatch.Start();

                while (!this._port.CtsHolding)
                {

                    Trace.WriteLine(string.Format("[InterfaceComms][ThreadID = {0}][Send()] Renesas Busy, Delay Transmission", System.Threading.Thread.CurrentThread.ManagedThreadId));

                    Thread.Sleep(15);

                    //Sending WHILE Renesas is Busy, will lead to an incomplete message being sent.
                    if (stopwatch.ElapsedMilliseconds >= PORT_CONTROL_TIMEOUT)
                        throw new TimeoutException();
                };
            }
            else
            {
                Trace.WriteLine(GetType().Name + string.Format("[ThreadID = {0}][WaitForPortToBeReleased()] : Serial Com Port is null.", System.Threading.Thread.CurrentThread.ManagedThreadId));

            }


        }

        /// <summary>
        /// The only place bytes reach the port. In debug mode nothing is written. Otherwise it
        /// waits for clear-to-send, writes and flushes the whole array, and stamps _lastSendTime. A
        /// clear-to-send timeout reaches the sender with nothing written.
        /// </summary>
        private void WriteToPort(byte[] bytes)
        {
            if (_debug)
                return;
                
            Trace.WriteLine(string.Format("[InterfaceComms][ThreadID = {0}][Send()] Sending Message : {1}", System.Threading.Thread.CurrentThread.ManagedThreadId, PacketFactory.ByteArrayToHexFormat(bytes, "0x")));

            WaitForRenesasNotBusy();

            _port.Write(bytes, 0, bytes.Length);
            _port.BaseStream.Flush();
            _lastSendTime = DateTime.Now;
           

        }

        /// <summary>
        /// Returns true when the wait timed out and false when the wanted type arrived, so true
        /// means failure. A negative timeout throws here, unlike in the token overload. A Nack
        /// received during the wait throws the exception built by HandleNack. With removeLock set,
        /// the wait does not hold _lockObject, so sends from other threads can go ahead while it
        /// runs.
        /// </summary>
        public bool WaitForResponse(MessageTypes messageType, int timeOut, string waitDesc = null, bool removeLock = false)
        {
            if (timeOut < 0)
            {
                throw new ArgumentOutOfRangeException("timeOut");
            }


            if (removeLock)
            {
                return WaitForMessageTypeResponseNoLock(messageType, timeOut, CancellationToken.None, waitDesc) ==
                       EnumWaitForResponseResult.TimedOut;
            }
            else
            {
                return WaitForMessageTypeResponse(messageType, timeOut, CancellationToken.None, waitDesc) ==
                       EnumWaitForResponseResult.TimedOut;
            }
        }

        /// <summary>
        /// Returns the full result, including Cancelled. A negative timeout here removes the time
        /// limit, so the wait lasts until the type arrives, a Nack is thrown or the token is
        /// cancelled.
        /// </summary>
        public EnumWaitForResponseResult WaitForResponse(MessageTypes messageType, int timeOut, CancellationToken cancellationToken, string waitDesc = null, bool removeLock = false)
        {
            Trace.WriteLine(GetType().Name + ".WaitForResponse() : with cancellation token : entered.");


            if (removeLock)
            {
                return WaitForMessageTypeResponseNoLock(messageType, timeOut, cancellationToken, waitDesc);
            }
            else
            {
                return WaitForMessageTypeResponse(messageType, timeOut, cancellationToken, waitDesc);
            }

        }

        /// <summary>
        /// Builds, but does not throw, the exception for the last Nack. The Nack data must be
        /// exactly two bytes, the refused message id then the error code. Anything else, null
        /// included, yields a generic communication exception.
        /// </summary>
        private SyleliaException HandleNack()
        {
            if (this.ReceivedData != null && this.ReceivedData.Length == 2)
            {
                var exceptionMessage = CreateExceptionMessage(this.ReceivedData[0], this.ReceivedData[1]);

                // Only the error code byte decides the exception type. Firmware faults map to
                // SyleliaFirmwareException, and everything else, including unknown codes, maps to
                // SyleliaCommunicationException.
                switch (this.ReceivedData[1])
                {
                    case (byte)NackErrorCodes.InvalidPacketHeader:
                    case (byte)NackErrorCodes.InvalidPacketMessageType:
                    case (byte)NackErrorCodes.InvalidPacketParameter:
                        return new SyleliaCommunicationException(exceptionMessage, EnumErrorCode.BoardCommsCommunicationFailure, new SyleliaAppExtendedExceptionInfo());

                    case (byte)NackErrorCodes.InternalError:
                        return new SyleliaFirmwareException(exceptionMessage, EnumErrorCode.BoardCommsInternalError, new SyleliaAppExtendedExceptionInfo());

                    case (byte)NackErrorCodes.InvalidPacketChecksum:
                    case (byte)NackErrorCodes.CommunicationError:
                        return new SyleliaCommunicationException(exceptionMessage, EnumErrorCode.BoardCommsCommunicationFailure, new SyleliaAppExtendedExceptionInfo());

                    case (byte)NackErrorCodes.FirmwareInitialisationFault:
                        return new SyleliaFirmwareException(exceptionMessage, EnumErrorCode.BoardCommsFirmWareConfigurationError, new SyleliaAppExtendedExceptionInfo());

                    case (byte)NackErrorCodes.FirmwareWrongDeviceID:
                        return new SyleliaFirmwareException(exceptionMessage, EnumErrorCode.BoardCommsFirmWareDeviceIdMissMatch, new SyleliaAppExtendedExceptionInfo());

                    case (byte)NackErrorCodes.FirmwareNotBlank:
                        return new SyleliaFirmwareException(exceptionMessage, EnumErrorCode.BoardCommsFirmWareNotBlank, new SyleliaAppExtendedExceptionInfo());

                    case (byte)NackErrorCodes.FirmwareUpdateFailed:
                        return new SyleliaFirmwareException(exceptionMessage, EnumErrorCode.BoardCommsFirmWareUpdateFailed, new SyleliaAppExtendedExceptionInfo());

                    default:
                        return new SyleliaCommunicationException(exceptionMessage, EnumErrorCode.BoardCommsCommunicationFailure, new SyleliaAppExtendedExceptionInfo());
                }
            }

            return new SyleliaCommunicationException("Invalid or Null Nack Response Data", EnumErrorCode.BoardCommsCommunicationFailure, new SyleliaAppExtendedExceptionInfo());
        }

        /// <summary>
        /// Formats both bytes as two-digit hex, for example id 0x1F becomes "0x1F", and appends a
        /// name for the code. For the card timeout and card-not-present codes in debug mode, the
        /// switch breaks out and the message is empty.
        /// </summary>
        private string CreateExceptionMessage(byte msgID, byte nackErrorCode)
        {
            var msgIDHex = string.Format("0x{0}", BitConverter.ToString(new byte[] { msgID }));
            var nackErrorCodeHex = string.Format("0x{0}", BitConverter.ToString(new byte[] { nackErrorCode }));

            switch (nackErrorCode)
            {

                case (byte)NackErrorCodes.InvalidPacketHeader:
                    return string.Format("Nack for MessageType = {0}, Nack Error Code = {1} (Invalid Packet Header)", msgIDHex, nackErrorCodeHex);
                case (byte)NackErrorCodes.InvalidPacketMessageType:
                    return string.Format("Nack for MessageType = {0}, Nack Error Code = {1} (Invalid Packet MessageType ID)", msgIDHex, nackErrorCodeHex);
                case (byte)NackErrorCodes.InvalidPacketParameter:
                    return string.Format("Nack for MessageType = {0}, Nack Error Code = {1} (Invalid Packet Parameter)", msgIDHex, nackErrorCodeHex);
                case (byte)NackErrorCodes.InternalError:
                    return string.Format("Nack for MessageType = {0}, Nack Error Code = {1} (Internal Error)", msgIDHex, nackErrorCodeHex);
                case (byte)NackErrorCodes.InvalidPacketChecksum:
                    return string.Format("Nack for MessageType = {0}, Nack Error Code = {1} (Invalid Packet Checksum)", msgIDHex, nackErrorCodeHex);
                case (byte)NackErrorCodes.CommunicationError:
                    return string.Format("Nack for MessageType = {0}, Nack Error Code = {1} (Communication Error)", msgIDHex, nackErrorCodeHex);
                case (byte)NackErrorCodes.FirmwareInitialisationFault:
                    return string.Format("Nack for MessageType = {0}, Nack Error Code = {1} (C8051 Initialisation Failure)", msgIDHex, nackErrorCodeHex);
                case (byte)NackErrorCodes.FirmwareWrongDeviceID:
                    return string.Format("Nack for MessageType = {0}, Nack Error Code = {1} (C8051 Wrong Device ID)", msgIDHex, nackErrorCodeHex);
                case (byte)NackErrorCodes.FirmwareNotBlank:
                    return string.Format("Nack for MessageType = {0}, Nack Error Code = {1} (C8051 Not Blank)", msgIDHex, nackErrorCodeHex);
                case (byte)NackErrorCodes.FirmwareUpdateFailed:
                    return string.Format("Nack for MessageType = {0}, Nack Error Code = {1} (C8051 Flash Update Failed)", msgIDHex, nackErrorCodeHex);
                case (byte)NackErrorCodes.CardCommsTimeout:
                    if (!_debug)
                        return string.Format("Nack for MessageType = {0}, Nack Error Code = {1} (Card Comms Timeout)", msgIDHex, nackErrorCodeHex);
                    break;
                case (byte)NackErrorCodes.CardNotPresent:
                    if (!_debug)
                        return string.Format("Nack for MessageType = {0}, Nack Error Code = {1} (Card Not Present)", msgIDHex, nackErrorCodeHex);
                    break;
                default:
                    return string.Format("Nack for MessageType = {0}, Nack Error Code = {1} (Unknown Nack Error Code)", msgIDHex, nackErrorCodeHex);
            }

            return string.Empty;
        }

        /// <summary>
        /// Locked wait: _lockObject is held from reset to result, so other threads cannot send or
        /// dispose until it ends. Nack and None cannot be waited for, because a Nack always ends a
        /// wait by throwing.
        /// </summary>
        private EnumWaitForResponseResult WaitForMessageTypeResponse(MessageTypes messageType, int timeOut,
            CancellationToken cancellationToken, string waitDesc)
        {
            if (messageType == MessageTypes.Nack || messageType == MessageTypes.None)
            {
                throw new ArgumentOutOfRangeException("messageType");
            }

            lock (_lockObject)
            {
                TimeoutState = false;
                WaitForResponseResult = EnumWaitForResponseResult.Success;
                var stopwatch = new Stopwatch();

                // A negative timeout removes the time limit. The public bool overload rejects it,
                // so only the token overload can pass one.
                var ehInfinitePause = timeOut < 0;
                var responseReceived = false;
                var cancelled = false;

                // TimeoutState was just cleared, so the stopwatch starts whenever there is a time
                // limit.
                if (!ehInfinitePause && !TimeoutState)
                {
                    stopwatch.Start();
                }

                // Polls without blocking. Each pass checks cancellation first, then the time
                // limit, then takes the signal with WaitOne(0), and the loop spins until one of
                // them ends it.
                do
                {
                    if (cancellationToken.IsCancellationRequested == true)
                    {
                        WaitForResponseResult = EnumWaitForResponseResult.Cancelled;
                        cancelled = true;
                    }

                    else if (!ehInfinitePause && (stopwatch.ElapsedMilliseconds >= timeOut))
                    {
                        stopwatch.Stop();
                        TimeoutState = true;
                        WaitForResponseResult = EnumWaitForResponseResult.TimedOut;

                    }

                    else if (_waitHandle.WaitOne(0))
                    {
                        lock (_responseDataObject)
                        {
                            // Only the latest packet is checked. A packet of another type consumes
                            // the signal, and the loop keeps waiting for the next one.
                            if (this.ReceivedMessageType == messageType)
                            {
                                responseReceived = true;
                                WaitForResponseResult = EnumWaitForResponseResult.Success;

                            }
                            else if (this.ReceivedMessageType == MessageTypes.Nack)
                            {

                                // A Nack ends the wait by throwing, and the lock statements
                                // release both locks as the exception leaves.
                                var exception = HandleNack();

                                waitDesc = string.IsNullOrWhiteSpace(waitDesc) ? string.Empty : string.Format(", {0}", waitDesc.Trim());
                                var excLogMessage = string.Format("[InterfaceComms][ThreadID = {0}][WaitForResponse()] Packet NACK : *** EXCEPTION *** = {1}{2}", System.Threading.Thread.CurrentThread.ManagedThreadId, exception.ToString(), waitDesc);
                                
                                Trace.WriteLine(excLogMessage);

                                throw exception;
                            }
                        }

                    }


                } while (!TimeoutState && !responseReceived && !cancelled);

                // A timeout is traced with the caller's description appended when one was given.
                waitDesc = string.IsNullOrWhiteSpace(waitDesc) ? string.Empty : string.Format(", {0}", waitDesc.Trim());

                if (WaitForResponseResult == EnumWaitForResponseResult.TimedOut)
                {
                    Trace.WriteLine(string.Format("[InterfaceComms][ThreadID = {0}][WaitForResponse()] *** TIMEOUT 2 at {1}ms ***{2}", System.Threading.Thread.CurrentThread.ManagedThreadId, timeOut, waitDesc));
                }

            }

            return WaitForResponseResult;
        }

        /// <summary>
        /// Same loop as WaitForMessageTypeResponse, but without holding _lockObject for the wait.
        /// The loop condition still reads TimeoutState, whose getter takes _lockObject briefly, so
        /// this wait stalls while another thread holds that lock.
        /// </summary>
        private EnumWaitForResponseResult WaitForMessageTypeResponseNoLock(MessageTypes messageType, int timeOut,
            CancellationToken cancellationToken, string waitDesc)
        {
            if (messageType == MessageTypes.Nack || messageType == MessageTypes.None)
            {
                throw new ArgumentOutOfRangeException("messageType");
            }

            TimeoutState = false;
            WaitForResponseResult = EnumWaitForResponseResult.Success;
            var stopwatch = new Stopwatch();

            var ehInfinitePause = timeOut < 0;
            var responseReceived = false;
            var cancelled = false;

            if (!ehInfinitePause && !TimeoutState)
            {
                stopwatch.Start();
            }

            do
            {
                if (cancellationToken.IsCancellationRequested == true)
                {
                    WaitForResponseResult = EnumWaitForResponseResult.Cancelled;
                    cancelled = true;
                }

                else if (!ehInfinitePause && (stopwatch.ElapsedMilliseconds >= timeOut))
                {
                    stopwatch.Stop();
                    TimeoutState = true;
                    WaitForResponseResult = EnumWaitForResponseResult.TimedOut;

                }

                else if (_waitHandle.WaitOne(0))
                {
                    lock (_responseDataObject)
                    {
                        if (this.ReceivedMessageType == messageType)
                        {
                            responseReceived = true;
                            WaitForResponseResult = EnumWaitForResponseResult.Success;

                        }
                        else if (this.ReceivedMessageType == MessageTypes.Nack)
                        {

                            var exception = HandleNack();

                            waitDesc = string.IsNullOrWhiteSpace(waitDesc) ? string.Empty : string.Format(", {0}", waitDesc.Trim());
                            var excLogMessage = string.Format("[InterfaceComms][ThreadID = {0}][WaitForResponse()] Packet NACK : *** EXCEPTION *** = {1}{2}", System.Threading.Thread.CurrentThread.ManagedThreadId, exception.ToString(), waitDesc);
                           
                            throw exception;
                        }
                    }

                }


            } while (!TimeoutState && !responseReceived && !cancelled);

            waitDesc = string.IsNullOrWhiteSpace(waitDesc) ? string.Empty : string.Format(", {0}", waitDesc.Trim());

            if (WaitForResponseResult == EnumWaitForResponseResult.TimedOut)
            {
                Trace.WriteLine(string.Format("[InterfaceComms][ThreadID = {0}][WaitForResponse()] *** TIMEOUT 1 at {1}ms ***{2}", System.Threading.Thread.CurrentThread.ManagedThreadId, timeOut, waitDesc));
            }

            return WaitForResponseResult;
        }

        /// <summary>
        /// Blocks the calling thread for the given number of milliseconds.
        /// </summary>
        public void Wait(int timeout)
        {
            Thread.Sleep(timeout);
        }

        /// <summary>
        /// Last packet's type and data as stored by OnNext, read under _responseDataObject.
        /// </summary>
        public ResponseMessageType ResponseMessage
        {
            get
            {
                lock (_responseDataObject)
                {
                    return _responseMessage;
                }
            }
        }

        /// <summary>
        /// Type of the last packet received, which the waits compare with the wanted type. The
        /// setter lets callers overwrite it.
        /// </summary>
        public MessageTypes ReceivedMessageType
        {
            get
            {
                lock (_responseDataObject)
                {
                    return _responseMessage.ReceivedMessageType;
                }
            }
            set
            {
                lock (_responseDataObject)
                {
                    _responseMessage.ReceivedMessageType = value;
                }
            }
        }

        /// <summary>
        /// Payload of the last packet. For a Nack, HandleNack reads it as message id and error
        /// code.
        /// </summary>
        public byte[] ReceivedData
        {
            get
            {
                lock (_responseDataObject)
                {
                    return _responseMessage.ReceivedData;
                }
            }
            private set
            {
                lock (_responseDataObject)
                {
                    _responseMessage.ReceivedData = value;
                }
            }
        }

        /// <summary>Drops the data of the last reply, so a frame already taken is not read again.</summary>
        internal void ClearReceivedData()
        {
            ReceivedData = null;
        }

        private void SubscribeToMessageStream()
        {
            try
            {
                _subscriptionToken = _packetQueue.Subscribe(this);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Interface Comms : Error occurred while connecting to message stream   " +
                                    ex.Message);
            }
        }

        /// <summary>
        /// Runs on the serial port's event thread. It reads every waiting byte and passes the chunk
        /// on to _packetQueue as read, with no framing here. A count of zero only logs.
        /// </summary>
        private void PortDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            var port = (SerialPort)sender;
            var bytesToRead = port.BytesToRead;
            var rawResponseData = new byte[bytesToRead];

            var log = string.Format("[InterfaceComms][ThreadID = {0}][PortDataReceived()] No.of Bytes Received at Port = {1}", System.Threading.Thread.CurrentThread.ManagedThreadId, bytesToRead);
            Trace.WriteLine(log);
            if (bytesToRead <= 0)
                return;

            port.Read(rawResponseData, 0, bytesToRead);
            _packetQueue.Enqueue(rawResponseData);

        }

        /// <summary>
        /// If the previous packet was handled less than 20 ms ago, this one waits a fixed 20 ms,
        /// and _recLockObject makes concurrent deliveries take turns. Type and data are stored
        /// together under _responseDataObject, and the handle is set afterwards, so a woken wait
        /// reads the new values.
        /// </summary>
        public void OnNext(Packet value)
        {
            lock (_recLockObject)
            {
                if (DateTime.Now.Subtract(_lastReceiveTime).TotalMilliseconds < 20)
                {

                    Trace.WriteLine("[InterfaceComms][OnNext()] : Delay");

                    Thread.Sleep(20);
                }

                _lastReceiveTime = DateTime.Now;
            }
            Trace.WriteLine(string.Format("[InterfaceComms][ThreadID = {0}][OnNext()] Packet Received : {1}", System.Threading.Thread.CurrentThread.ManagedThreadId, PacketFactory.ByteArrayToHexFormat(value.AsBytes, "0x")));

            lock (_responseDataObject)
            {
                _responseMessage.ReceivedMessageType = value.MessageId;
                _responseMessage.ReceivedData = value.Data;
            }
            _waitHandle.Set();
        }

        /// <summary>
        /// Logs the error and ends the subscription to the queue, so no further packets reach
        /// OnNext.
        /// </summary>
        public void OnError(Exception error)
        {
            var errorType = error.GetType().Name;
            var log = string.Format("[InterfaceComms][ThreadID = {0}][OnError()] *** EXCEPTION *** : {1} : {2}", System.Threading.Thread.CurrentThread.ManagedThreadId, errorType, error.Message);
            Trace.WriteLine(log);
            _subscriptionToken.Dispose();
        }

        /// <summary>
        /// Ends the subscription to the queue when the stream reports completion.
        /// </summary>
        public void OnCompleted()
        {
            _subscriptionToken.Dispose();
        }

        /// <summary>
        /// Returns a new PulseCaptureData on each call and puts no received data into it. Taking
        /// _lockObject makes it wait for any locked wait to finish.
        /// </summary>
        public IPulseCaptureData GetPulseCaptureData()
        {
            lock (_lockObject)
            {
                return new PulseCaptureData();
            }
        }

        /// <summary>
        /// Takes _lockObject, so disposing waits for a locked wait or send in progress to finish.
        /// </summary>
        public void Dispose()
        {
            lock (_lockObject)
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Runs Dispose(false) when Dispose was not called, and the port is released on this path
        /// too.
        /// </summary>
        ~InterfaceComms()
        {
            Trace.WriteLine(GetType().Name + " Finaliser calling Dispose()");
            Dispose(false);
        }

        /// <summary>
        /// Releases the port once, and _disposed makes repeat calls return early. The disposing
        /// flag is not consulted.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            Trace.WriteLine(GetType().Name + ".Dispose() entered.");
            if (_disposed)
            {
                return;
            }

            if (_port != null)
            {
                DisposeOfComPort();
            }

            _port = null;

            _disposed = true;
        }
    }
}
