using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using static Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureSetup;
using System.Diagnostics;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.Services.Libraries.IFBoardComms
{
    /// <summary>
    /// Every send waits for a board response and then pauses 10 ms before returning, so calls on
    /// one IInterfaceComms must not overlap.
    /// </summary>
    public static class InterfaceCommsExtensions
    {
        /// <summary>
        /// Every capture message is sent with this fixed length regardless of which channels are
        /// set.
        /// </summary>
        private const int PulseCaptureMessageLength = 0x33; // 51 bytes

        /// <summary>
        /// Drops the data of the box's last reply (part 134's CanLoggingProvider takes each frame once).
        /// </summary>
        public static void ClearReceivedData(this IInterfaceComms ic)
        {
            (ic as InterfaceComms)?.ClearReceivedData();
        }

        /// <summary>
        /// Start measuring speed and distance using KF wheel pulses
        /// </summary>
        public static void StartWheelPulseCapture(this IInterfaceComms ic)
        {
            PulseCaptureMessage c = new PulseCaptureMessage()
            {
                lFactor1Start = PulseCaptureStartTypes.Immediately,
                lFactor1OnPulse = PulseCaptureOnPulseTypes.SstsVbatt,
            };

            SendPulseCaptureMessage(ic, c);
        }

        /// <summary>
        /// Stop Wheel Pulse Capture
        /// </summary>
        public static bool StopWheelPulseCapture(this IInterfaceComms ic)
        {
            const PulseCaptureStartTypes lFactor1Start = PulseCaptureStartTypes.Disabled;
            const int interval = 0;
            
            // Interval 0 makes the board acknowledge with InterfaceOk, which is the response
            // SendStopPulseCaptureMessage waits for.
            PulseCaptureMessage stopMessage = new PulseCaptureMessage()
            {
                interval         = interval,
                lFactor1Start    = lFactor1Start
            };

            return SendStopPulseCaptureMessage(ic, stopMessage);

        }
        /// <summary>
        /// Start measuring pulses from switch
        /// </summary>
        public static void StartFlexiSwitchPulseCapture(this IInterfaceComms ic, byte switchCount)
        {
            // A duration of 0 together with a pulse count makes the capture stop by switch count;
            // the 50 ms debounce filters contact bounce.
            PulseCaptureMessage c = new PulseCaptureMessage()
            {
                rollerFactor1Start = PulseCaptureStartTypes.Immediately,
                rollerOnPulse = PulseCaptureOnPulseTypes.SstsVbatt,
                rollerFactor1Number = switchCount,
                rollerFactor1Duration = 0,
                rollerDebounce = PulseCaptureDebounce.FiftyMilliseconds,
            };

            SendPulseCaptureMessage(ic, c);
        }

        /// <summary>
        /// Start measuring pulses from the tacho at the required rate
        /// </summary>
        public static void StartTachoPulseCapture(this IInterfaceComms ic, EnumSupportedTachographModel tachoType)
        {
            PulseCaptureMessage c = new PulseCaptureMessage()
            {
                interval = 500, // how often to send messages (ms)
                wFactorStart = PulseCaptureStartTypes.Immediately,
                wFactorOnPulse = (byte)PulseCaptureOnPulseTypes.Toggle,
                wSource = 0
            };
         
            // Timeout is the 500 ms send interval plus 500 ms of margin, so the first Capture
            // message can arrive late without failing the start.
            SendPulseCaptureMessage(ic, c, c.interval+500);
        }
        /// <summary>
        /// Stop Tacho Pulse Capture
        /// </summary>
        public static bool StopTachoPulseCapture(this IInterfaceComms ic)
        {
            const PulseCaptureStartTypes wFactorStart = PulseCaptureStartTypes.Disabled;
            const int interval = 0;

            // Only the wFactor channel is disabled here; the lFactor1 and roller channels are left
            // as the message defaults set them.
            PulseCaptureMessage stopMessage = new PulseCaptureMessage()
            {
                interval = interval,
                wFactorStart = wFactorStart
            };
            
            return SendStopPulseCaptureMessage(ic, stopMessage);
        }

        /// <summary>
        /// Send Stop Pulse Capture Message
        /// 
        /// The board get's in a mess sometimes due to the high frequency data handling
        /// so the message occasionally will genuinely time out due to it being lost in
        /// the system, hence we can make a few attempts at sending it to make sure it
        /// has actually gone through.
        /// 
        /// (This is a TIMING ISSUE (So, the 'few' attempts are in a strict 3-attempts loop)
        /// </summary>
        private static bool SendStopPulseCaptureMessage(IInterfaceComms ic, PulseCaptureMessage txData)
        {
            bool timedOut = false;

            int attempt = 0;

        
            do
            {
                ic.SendMessage(MessageTypes.SetInterface, PulseCaptureMessageLength, txData);

                // WaitForResponse returns true when it timed out, not when a response arrived; the
                // loop repeats while this is true.
                timedOut = ic.WaitForResponse(MessageTypes.InterfaceOk, 1000, "InterfaceCommsExtensions.StopTachoPulseCapture");

                if (timedOut)
                {
                    Debug.WriteLine("InterfaceCommsExtensions.SendStopPulseCaptureMessage: *** TIMED OUT (Attempt {0} of {1})***", attempt, 3);
                    attempt++;
                }

                // Runs after every attempt, including the successful one, so a late
                // acknowledgement is absorbed before the next send.
                ic.Wait(10); //minimum wait to prevent response acknowledge occurring late
            }
            while (timedOut && attempt < 3);

            // Reaching three timed-out attempts throws, so a normal return only happens after an
            // acknowledged send.
            if (attempt == 3)
            {
                throw new SyleliaCommunicationException(
                    string.Format("InterfaceCommsExtensions.StopSendingKFactorPulses: *** Multiple Timeouts! *** Tried {0} time(s) to stop sending KFactor Pulses", 3),
                    EnumErrorCode.InterfaceBoardCommsTimeout,
                    new SyleliaAppExtendedExceptionInfo());
            }

            Debug.WriteLine("InterfaceCommsExtensions.SendStopPulseCaptureMessage: Stop on attempt: {0}", attempt);

            return timedOut;
        }
        
        /// <summary>
        /// Sends the required speed and pulsing data after a capture request
        /// </summary>
        public static void StartSendingKFactorPulses(this IInterfaceComms ic, ushort kFactor, byte speed)
        {
            // kFactor is split big-endian, high byte first, e.g. 16903 = 0x4207 gives 0x42 then
            // 0x07.
            byte[] txData = new byte[]
            {
                0x01,                    //start sending independent speed & pulses
                (byte)(kFactor >> 8),    //kFactor high
                (byte)(kFactor & 0xff),  //kFactor low
                speed
            };

            SendPulseGenerationMessage(ic, txData);
        }

        public static void SendOneKmOfPulses(this IInterfaceComms ic, ushort kFactor, ushort speed)
        {

            // The kFactor pair is written twice and speed is a full 16-bit value, unlike
            // StartSendingKFactorPulses, which takes a one-byte speed.
            byte[] txData = new byte[]
            {
                0x00, //constant value (used to flag what kind of data to send (see inside the interface board code))
                0x00, //separator
                (byte)((kFactor & 0xFF00) >> 8), //KF value high byte (default KF = 16903 -> 0x4207) 
                (byte)(kFactor & 0x00FF),        //KF lo byte
                (byte)((kFactor & 0xFF00) >> 8), //KF value high byte (default KF = 16903 -> 0x4207) 
                (byte)(kFactor & 0x00FF),        //KF lo byte
                (byte)((speed & 0xff00) >> 8),   //speed high byte
                (byte)(speed & 0x00ff)           //speed low byte
            };

            ic.SendMessage(MessageTypes.KLineMessage, txData.Length, txData);

            // The timeout result is not checked here, so a missing acknowledgement does not stop
            // the caller.
            bool t = ic.WaitForResponse(MessageTypes.InterfaceOk, 1000, "InterfaceCommsExtensions.SendOneKmOfPulses");

            ic.Wait(10); //minimum wait to prevent response acknowledge occurring late
            
        }


        /// <summary>
        /// Stops sending KFactor Pulses
        /// 
        /// The board get's in a mess sometimes due to the high frequency data handling
        /// so the message occasionally will genuinely time out due to it being lost in
        /// the system, hence we can make a few attempts at sending it to make sure it
        /// has actually gone through.
        /// 
        /// (This is a TIMING ISSUE (So, the 'few' attempts are in a strict 3-attempts loop)
        /// </summary>
        public static void StopSendingKFactorPulses(this IInterfaceComms ic)
        {
            int attempt = 0;

            // The send is evaluated before the attempt check, so a message goes out on every pass;
            // the loop continues only while the board keeps timing out.
            while(SendPulseGenerationMessage(ic, new byte[4], timeout: 500) && attempt < 3)
            {
                Debug.WriteLine("InterfaceCommsExtensions.StopSendingKFactorPulses: *** TIMED OUT (Attempt {0} of {1})***", attempt, 3);
                attempt++;
            }

            // Three timeouts end in an exception rather than a return, so callers never see a
            // failed stop silently.
            if(attempt == 3)
            {
                throw new SyleliaCommunicationException(
                    string.Format("InterfaceCommsExtensions.StopSendingKFactorPulses: *** Multiple Timeouts! *** Tried {0} time(s) to stop sending KFactor Pulses", 3),
                    EnumErrorCode.InterfaceBoardCommsTimeout,
                    new SyleliaAppExtendedExceptionInfo());
            }

            Debug.WriteLine("InterfaceCommsExtensions.StopSendingKFactorPulses: Stop on attempt: {0}", attempt);

        }

        public static PulseCaptureData.CapturedPulseData GetCapturedPulses(this IInterfaceComms ic)
        {
            // Reads whatever the last received message left in ReceivedData, so this should be
            // called straight after a Capture response.
            byte[] pulseData = ic.ReceivedData;

            var pulseDecoder = ic.GetPulseCaptureData();

            PulseCaptureData.CapturedPulseData decodedPulse;

            // Only a 104-byte buffer is decoded; any other length returns an empty
            // CapturedPulseData rather than throwing, so callers must allow for a result with no
            // pulses.
            if (pulseData.Length == 104) //always 2 sets of pulse information are sent to start with
            {
                decodedPulse = pulseDecoder.GetPulseData(pulseData);
            }
            else
            {
                decodedPulse = new PulseCaptureData.CapturedPulseData();
            }

            return decodedPulse;
        }


        /// <summary>
        /// Returns true when the board did not acknowledge in time.
        /// </summary>
        private static bool SendPulseGenerationMessage(IInterfaceComms ic, byte[] txData, int timeout = 1000)
        {
            ic.SendMessage(MessageTypes.StartConnection, txData.Length, txData);

            bool timedOut = ic.WaitForResponse(MessageTypes.InterfaceOk, timeout, "InterfaceCommsExtensions.SendPulseGenerationMessage");

            ic.Wait(10); //minimum wait to prevent response acknowledge occurring late

            return timedOut;
        }
        /// <summary>
        /// Throws on timeout, unlike SendPulseGenerationMessage, which returns the timeout flag to
        /// its caller.
        /// </summary>
        private static void SendPulseCaptureMessage(IInterfaceComms ic, PulseCaptureMessage txData, int timeout = 1000)
        {
            bool timedOut = true;

            ic.SendMessage(MessageTypes.SetInterface, PulseCaptureMessageLength, txData);

            // A positive interval makes the board answer with periodic Capture data, not
            // InterfaceOk, so the awaited message type must follow the interval or the wait would
            // always time out.
            if (txData.interval > 0)
            {
                timedOut = ic.WaitForResponse(MessageTypes.Capture, timeout, "InterfaceCommsExtensions.SendPulseCaptureMessage");
            }
            else
            {
                timedOut = ic.WaitForResponse(MessageTypes.InterfaceOk, timeout, "InterfaceCommsExtensions.SendPulseCaptureMessage");
            }

            ic.Wait(10); //minimum wait to prevent response acknowledge occurring late

            if (timedOut)
            {
                throw new SyleliaCommunicationException(
                    "Timed out waiting for pulse capture data or acknowledgement",
                    EnumErrorCode.UnableToRetrieveFwData,
                    new SyleliaAppExtendedExceptionInfo());
            }

        }
    }
}
