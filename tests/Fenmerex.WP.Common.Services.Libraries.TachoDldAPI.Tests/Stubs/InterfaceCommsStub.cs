/*
 * Stands in for the interface-board connection so that Download can run with no hardware. It
 * stores nothing but the FastCAN auto-property and answers a few members with fixed values:
 * disposal and one send overload do nothing, the high-speed switch is accepted, the high-speed
 * query reports false, and one wait sleeps while another fails at once. Everything else throws
 * NotImplementedException. DownloadTest installs a new one before each test, while the packet
 * traffic itself comes from the RS232 stub.
 */
using System;
using System.Threading;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using PulseCaptureSetup = Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureSetup;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.Services.Libraries.TachoDldAPI.Test.Stubs
{
    class InterfaceCommsStub : IInterfaceComms
    {
        #region IDisposable Members

        public void Dispose()
        { }

        #endregion

        public IPulseCaptureData GetPulseCaptureData()
        {
            // Members like this one throw NotImplementedException, so if the download path starts
            // calling one, the test gets that exception instead of an invented value.
            throw new NotImplementedException();
        }

        public void OnCompleted()
        {
            throw new NotImplementedException();
        }

        public void OnError(Exception error)
        {
            throw new NotImplementedException();
        }

        public void OnNext(Packet value)
        {
            throw new NotImplementedException();
        }

        public byte[] ReceivedData
        {
            get { throw new NotImplementedException(); }
        }

        public MessageTypes ReceivedMessageType
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public bool ReneasasRunningInHighSpeedMode
        {
            // Always false, even after the high-speed setter below has returned true, because the
            // stub records nothing.
            get { return false; }
        }

        public ResponseMessageType ResponseMessage
        {
            get { throw new NotImplementedException(); }
        }

        public void SendMessage(MessageTypes type, int length, bool flag)
        {
            throw new NotImplementedException();
        }

        public void SendMessage(MessageTypes type, int length, byte parameter)
        {
            throw new NotImplementedException();
        }

        public void SendMessage(MessageTypes type, int length, byte parameter, byte[] txData, bool messageFormat, Action<int, int> testerPresentTimerAdjustCallback)
        {
            throw new NotImplementedException();
        }

        public void SendMessage(MessageTypes type, int length, byte parameter, byte[] txData, bool messageFormat)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The only send overload that accepts its arguments and discards them, while every other
        /// overload throws.
        /// </summary>
        public void SendMessage(MessageTypes type, int length, byte[] txData)
        {
        }

        public void SendMessage(MessageTypes type, int length, PulseCaptureSetup.PulseCaptureMessage txData)
        {
            throw new NotImplementedException();
        }

        public bool SerialPortIsNull
        {
            get { throw new NotImplementedException(); }
        }

        public bool SetRenesasHighSpeedMode(bool highSpeed)
        {
            return true; // the download now switches the board to high speed for 250000 baud: accept it
        }

        public long TimeSinceLastKlineMessage
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// An auto-property, and the only member that keeps a value between calls.
        /// </summary>
        public bool FastCAN { get; set; }

        public bool TimeoutState
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public void Wait(int timeout)
        {
            // Blocks the calling thread for the real number of milliseconds, so every wait the
            // download asks for adds to test run time. Thread.Sleep throws on negative values
            // other than -1, which sleeps forever.
            Thread.Sleep(timeout);
        }

        public EnumWaitForResponseResult WaitForResponse(MessageTypes messageType, int timeOut, CancellationToken cancellationToken,
            string waitDesc = null, bool removeLock = false)
        {
            // The cancellable overload that returns EnumWaitForResponseResult throws, unlike the
            // bool overload below.
            throw new NotImplementedException();
        }

        public bool WaitForResponse(MessageTypes messageType, int timeOut, string waitDesc = null, bool removeLock = false)
        {
            // Returns false at once, ignoring the type, timeout, description and lock flag, so a
            // caller waiting for a reply gets a negative answer without any delay.
            return false;
        }

        public EnumWaitForResponseResult WaitForResponseResult
        {
            get
            {
                throw new NotImplementedException();
            }
            
            set
            {
                throw new NotImplementedException();
            }
        }
    }
}
