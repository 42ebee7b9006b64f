/*
 * Defines the possible results of waiting for a response, and the contract for talking to the
 * interface board. The enum has three base outcomes and a comms error. Every other name is an
 * alias of one of those, so aliases compare equal to their base value. The interface combines send
 * overloads, waits for a given message type, properties for received data and state, and
 * observer-style packet callbacks.
 */
using System;
using System.Threading;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;

namespace Fenmerex.WP.Common.Services.Libraries.IFBoardComms
{
    /// <summary>
    /// The outcome of a wait for a response of a given message type.
    /// </summary>
    public enum EnumWaitForResponseResult
    {
        /// <summary>
        /// By position, TimedOut is 0, Cancelled is 1 and Success is 2. Reordering these three
        /// changes the value of every alias below.
        /// </summary>
        TimedOut,
        Cancelled,
        Success,
        Cancel = Cancelled,
        CancelRequested = Cancelled,
        CompletedSuccessfully = Success,
        DataReceived = Success,
        /// <summary>
        /// Fixed at 7, so it never collides with the three base values.
        /// </summary>
        E_CommsError = 7,
        InterfaceCommandSucceeded = Success,
        MessageMatched = Success,
        OperationAborted = Cancelled,
        ResponseOk = Success,
        ResponseReceived = Success,
        ResponseRequiredOutcomeOK = Success,
        Stopped = Cancelled,
        ThreadCancelled = Cancelled,
        Timeout = TimedOut,
    }

    public interface IInterfaceComms : IDisposable
	{
        bool ReneasasRunningInHighSpeedMode { get; }
        
        bool SerialPortIsNull { get; }
		bool TimeoutState { get; set; }
        bool FastCAN { get; set; }
		EnumWaitForResponseResult WaitForResponseResult { get; set; }
        long TimeSinceLastKlineMessage { get; }

	    ResponseMessageType ResponseMessage { get; }

	    MessageTypes ReceivedMessageType { get; set; }

	    byte[] ReceivedData { get; }

        bool SetRenesasHighSpeedMode(bool highSpeed);

        void SendMessage(MessageTypes type, int length, PulseCaptureSetup.PulseCaptureMessage txData);

        void SendMessage(MessageTypes type, int length, byte[] txData);

		void SendMessage(MessageTypes type, int length, byte parameter, byte[] txData, bool messageFormat);

		void SendMessage(MessageTypes type, int length, byte parameter, byte[] txData, bool messageFormat, Action<int, int> testerPresentTimerAdjustCallback);

        void SendMessage(MessageTypes type, int length, byte parameter);

        void SendMessage(MessageTypes type, int length, bool flag);

        bool WaitForResponse(MessageTypes messageType, int timeOut, string waitDesc = null, bool removeLock = false);

        /// <summary>
        /// Returns the enum outcome rather than a bool, so a caller can tell a timeout apart from a
        /// cancellation through the token.
        /// </summary>
        EnumWaitForResponseResult WaitForResponse(MessageTypes messageType, int timeOut, CancellationToken cancellationToken, string waitDesc = null, bool removeLock = false);

        void Wait(int timeout);

		/// <summary>
		/// Implementers receive packets and parse errors from RawDataToPacketQueue.
		/// </summary>
		void OnNext(Packet value);

		/// <summary>
		/// Together with OnNext and OnCompleted, this matches the IObserver&lt;Packet&gt; method
		/// shapes, although the interface does not inherit IObserver.
		/// </summary>
		void OnError(Exception error);

		void OnCompleted();

		IPulseCaptureData GetPulseCaptureData();
	}
}
