/*
 * Runs sender pairing for a 2400 tachograph through a KLine link, using the helpers of
 * SensorCommonCommsStub. StartComms opens pair comms once, and _commsState records that they are
 * open so that CloseComms closes only what was opened. PairSender opens a session, writes the
 * pair-sender setting and starts the pairing routine. It then polls for a result until a terminal
 * code arrives, the poll limit runs out or the token is cancelled. Every exchange shares one comms
 * object and one message-routine object, which are passed by ref so the base helpers can replace
 * them.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    public class SensorPair2400DataProviderStub : SensorCommonCommsStub , ISensorPair2400DataProvider
    {
        private IInterfaceComms _interfaceComms;
        private readonly IKLineFingerprint _fingerprint;
        /// <summary>
        /// The KLine message routines facilitate all read and write requests.
        /// </summary>
        private IKLineMessageRoutines kLineMessageRoutines = new KLineMessageRoutines();
        /// <summary>
        /// sets state of comms i.e. open or closed.
        /// </summary>
        private bool _commsState;

        public SensorPair2400DataProviderStub(IKLineFingerprint fingerprint, IInterfaceComms interfaceComms)
        {
            // Only the fingerprint is checked here. A null interfaceComms is stored as it is and
            // fails only when first used.
            if (fingerprint == null) throw new ArgumentNullException("fingerprint");
            _fingerprint = fingerprint;
            _interfaceComms = interfaceComms;
        }

        /// <summary>
        /// Initiates the comms and it should handle the busy port situation .
        /// </summary>
        /// <param name="tacho"> Tacho id as a string.</param>
        /// <returns></returns>
        public bool StartComms(string tacho)
        {
            // The tacho argument is ignored: OpenComms always opens for "2400".
            _interfaceComms.Wait(300);
            return OpenComms();
        }

        public bool StartCommsSession(string tacho)
        {
            // The session result is not recorded in _commsState, so CloseComms does not close a
            // session that was opened only here.
            return OpenSession(tacho, ref _interfaceComms, ref kLineMessageRoutines, _fingerprint);
        }

        /// <summary>
        /// Closes the comms down.
        /// </summary>
        //  Returns true on pass and false on failure.
        /// <returns></returns>
        public bool CloseComms()
        {
            bool returnValue;
            try
            {
                Trace.WriteLine("2400 pair Data provider : going to close comms");
                // Comms are closed only after OpenComms succeeded; with nothing open the method
                // returns true. The finally block clears the flag even if closing throws.
                returnValue = (_commsState) ? CloseComms("2400",ref _interfaceComms, ref kLineMessageRoutines) : true;
            }
            finally
            {
                _commsState = false;
            }

            Trace.WriteLine("2400 pair Data provider : end of comms closed method");
            return returnValue;
        }

        /// <summary>
        /// open the produce for the first time only. 
        /// </summary>
        /// <returns></returns>
        private bool OpenComms()
        {
            bool returnValue = false;
            Trace.WriteLine("2400 pair Data provider : open comm procedure");
            // Once comms are open, later calls return true without touching the line. A failed
            // open leaves the flag false, so the next call tries again.
            if (!_commsState)
            {
                Trace.WriteLine("2400 pair Data provider : comms state false so opening comms");
                if (OpenPairComms("2400", ref _interfaceComms, ref kLineMessageRoutines, _fingerprint))
                {
                    _commsState = true;
                    returnValue = true;
                }
                else
                {
                    _commsState = false;
                }
            }
            else
            {
                Trace.WriteLine("2400 pair Data provider : comms state true so NOT opening comms");
                returnValue = true;
            }

            return returnValue;
        }
       
        /// <summary>
        /// Instruct the sender to enter pairing mode.
        /// </summary>
        /// <returns></returns>
        public bool PairSender(CancellationToken token)
        {
            // The session result is discarded, and pairing goes ahead whether or not the session
            // opened.
            StartCommsSession(tacho: "2400");

            return PairSender2400(token);
        }

        /// <summary>
        /// Pair the 2400 sender
        /// </summary>
        /// <returns></returns>
        private bool PairSender2400(CancellationToken token)
        {
            //Just work out how many cycles we need to run this pairing session for
            byte resultCode = 0;
            byte[] writeData = new byte[1];

            Trace.WriteLine("Data provider : pair sender 2400 kLine message routines . write data");
            writeData[0] = 0x02; // Pair sender

            KlineHeader.responseMesssage kResponse = kLineMessageRoutines.WriteData(
                _interfaceComms,
                "2400",
                KlineMessage.KlineRDITypes.SensorSettings,
                writeData,
                true);
            // Each step runs only if the previous response succeeded. A failed write skips the
            // routine start and the polling and falls through to return false.
            if (kResponse.status)
            {
                _interfaceComms.Wait(280);
                // Clears the message type left by the previous exchange before the next request is
                // sent.
                _interfaceComms.ReceivedMessageType = MessageTypes.None;
                _interfaceComms.Wait(20);
                Trace.WriteLine("Data provider : routine control pair the sender");
                kResponse = kLineMessageRoutines.RoutineControl(_interfaceComms, "2400", KlineMessage.KlineRoutineControlTypes.T1PairTheSender);
            }
            if (kResponse.status)
            {
                // Because i is checked before it is incremented, the body can run 101 times (i = 0
                // through 100) before the limit stops it. Cancellation is checked only after a
                // poll, so at least one poll is always made.
                byte i = 0;
                do
                {
                    _interfaceComms.Wait(300);
                    _interfaceComms.ReceivedMessageType = MessageTypes.None;
                    _interfaceComms.Wait(20);
                    Trace.WriteLine("Data provider : routine control request results");
                    kResponse = kLineMessageRoutines.RoutineControl(_interfaceComms, "2400", KlineMessage.KlineRoutineControlTypes.T1RequestControlComplete);
                    // Byte 6 is read only from a successful response that is long enough.
                    // Otherwise resultCode keeps its previous value (0 before any hit), and
                    // polling continues.
                    if (kResponse.status && _interfaceComms.ReceivedData.Length > 6)
                    {
                        resultCode = _interfaceComms.ReceivedData[6];
                    }

                    // Codes 0x61 and 0x62 end pairing with true, and 0x63 and 0x64 end it with
                    // false. Any other code keeps polling. The stop routine's own result does not
                    // change the value returned.
                    if (resultCode == 0x61 || resultCode == 0x62)
                    {
                        Stop2400PairRoutine("2400");
                        return true;
                    }
                    else if (resultCode == 0x63 || resultCode == 0x64)
                    {
                        Stop2400PairRoutine("2400");
                        return false;
                    }
                } while (i++ < 100 && !token.IsCancellationRequested);
            }

            // This line is reached after a failed write, a failed routine start, 101 polls with no
            // terminal code, or cancellation. The trace reads "Cancelled" in every one of these
            // cases.
            Trace.WriteLine("PairSender2400 - Cancelled");
            return false;
        }

        /// <summary>
        /// Stop the 2400 pair routine
        /// </summary>
        /// <param name="tacho">Tacho id as a string</param>
        /// <returns></returns>
        private bool Stop2400PairRoutine(string tacho)
        {
            _interfaceComms.Wait(300);
            _interfaceComms.ReceivedMessageType = MessageTypes.None;
            // A fresh session of type 0x03 is started before the stop. If it fails,
            // SyleliaCommunicationException is thrown instead of returning false.
            KlineHeader.responseMesssage response =
                kLineMessageRoutines.StartKlineSession(_interfaceComms, (byte)0x03, true);
            _interfaceComms.Wait(20);
            if(!response.status) throw new SyleliaCommunicationException(EnumErrorCode.ERR_CommsProtocolGeneric);

            // The stop request goes out on the session just started, after the same
            // pause-and-clear sequence used before the other requests.
            _interfaceComms.Wait(300);
            _interfaceComms.ReceivedMessageType = MessageTypes.None;
            response = kLineMessageRoutines.RoutineControl(_interfaceComms, tacho, KlineMessage.KlineRoutineControlTypes.T1StopRoutine);

            // The result reflects only the stop request; session failure has already been turned
            // into an exception above.
            return response.status;
        }
    }
}
