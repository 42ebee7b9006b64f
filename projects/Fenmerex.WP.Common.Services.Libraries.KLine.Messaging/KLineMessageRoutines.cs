/*
 * Runs a K-line diagnostic session with a tachograph through an interface box. Each public routine
 * picks a message type and, where needed, request bytes, then calls Transact. Transact sizes the
 * frame, sends it as a Kline packet and passes control to Receive. Receive waits, checks length
 * and checksum through Decode, and waits again on response-pending replies, so a missing or bad
 * reply comes back as a failed responseMesssage rather than an exception. CheckForException and
 * DetermineKlineResponseError turn a failed reply into an EnumErrorCode or a thrown
 * SyleliaCommunicationException. IsDigital reads the tacho name string to choose between two-byte
 * and one-byte identifiers and between the IO and routine message sets, while keep-alive traffic
 * is handed to the TesterPresentModel singleton that every instance shares.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Messaging
{
    /// <summary>
    /// K-line session routines over the interface box (IKLineMessageRoutines). No part holds this class; it is
    /// written from its callers and the frame code of part 155: every request is a K-line frame built by
    /// KlineMessage, sent in a MessageTypes.Kline packet through IInterfaceComms; the box answers with a Kline
    /// packet that holds the tachograph's reply frame, decoded by KlineHeader.HeaderDecode (receivedData is the
    /// whole reply frame: header, service id, identifier, data, checksum).
    /// The seed-to-key algorithms of the security routines lived in a library that is not in the first commit
    /// (TachoSecurity1381): those routines request the seed and succeed only when the unit reports it is already
    /// unlocked (zero seed); otherwise they report security access denied. No key, no bypass. With the workshop
    /// PIN given, the key sent after the seed is the PIN itself, which the tachograph checks.
    /// </summary>
    public class KLineMessageRoutines : IKLineMessageRoutines
    {
        /// <summary>
        /// Tester-present mode (TesterPresentModel sends frames for DigitalStart and AnalogStart only). The first three
        /// members are the ones part 070 declared (MessageTypes.cs); the others are the names callers use, after them:
        /// the digital/analogue pairs their callers choose between (Kline/FBUS, NoReadJobs/ReadJobs, Session1/Session2)
        /// and the SE5000/digital-only ones are aliases; the four whose callers serve every tacho alike keep a number.
        /// </summary>
        public enum Test : byte
        {
            /// <summary>
            /// Many names share one value, so the enum cannot tell Kline from TestKline or Session1
            /// from DigitalStart, and Enum.ToString on such a value may return any of its aliases
            /// wherever the mode is logged. The numbered values 5, 10, 12 and 16 reach the
            /// tester-present default branch, which only logs.
            /// </summary>
            Stop = 0x00,
            DigitalStart = 0x01,
            AnalogStart = 0x02,
            Digital = DigitalStart,
            IBTestingDigitalTacho = DigitalStart,
            Analogue = AnalogStart,
            Anolog = AnalogStart,
            Analog = AnalogStart,
            IBTestingNonDigitalTacho = AnalogStart,
            FBUS = AnalogStart,
            First = DigitalStart,
            IncludeResponse = 5,
            Kline = DigitalStart,
            NoReadJobs = DigitalStart,
            ON = DigitalStart,
            On = DigitalStart,
            Period_500ms_Voltage = 10,
            ReadJobs = AnalogStart,
            ReadTest = 12,
            SECURITY_ACCESS = DigitalStart,
            Session1 = DigitalStart,
            Session2 = AnalogStart,
            TachoBenchTest = 16,
            TestKline = DigitalStart,
            TestPresent = DigitalStart,
            TestStart = DigitalStart,
        }

        /// <summary>
        /// This is the wait in milliseconds for each reply in Receive, while StartKlineComms passes
        /// 6000 instead. Combined with MaxResponsePending, the worst case for one request is 11
        /// waits of 3000 ms, about 33 s.
        /// </summary>
        private const int DefaultResponseTimeout = 3000;
        /// <summary>
        /// Receive loops from 0 through this value inclusive, so it reads up to 11 replies. Only
        /// response-pending replies lead to another wait, and if all 11 are response pending the
        /// request ends with kline_B_RR.
        /// </summary>
        private const int MaxResponsePending = 10;

        public bool EmergencyStop { get; set; }

        /// <summary>
        /// This is true only after a start reply with status set. InitiateComms overwrites it with
        /// the status of its last step, so a failed session or IO control leaves it false even when
        /// start communication succeeded. StopKlineComms clears it whatever the unit answers.
        /// </summary>
        public bool IsInitialised { get; private set; }

        #region frame transport

        /// <summary>Length of the frame KlineMessage builds for this type (header, data, checksum).</summary>
        private static int FrameLength(KlineMessage.KlineMessageTypes type, byte[] txData)
        {
            // The frame is built into a throwaway 300-byte buffer only to read its size back. With
            // txData the write builder is used, so the data bytes are counted. The buffer has to
            // be large enough for any frame KlineMessage builds.
            var probe = txData == null
                ? new KlineMessage().CreateKlineMessage(new byte[300], (byte)type)
                : new KlineMessage().CreateKlineWriteMessage(new byte[300], (byte)type, txData, false);
            // A format byte above 0x80 carries the length itself (start communication); otherwise byte 3 does.
            var formatLength = probe[0] & 0x3F;
            // Example: format byte 0x82 gives 3 header bytes + 2 data + 1 checksum = 6. A format
            // byte with zero low bits and length byte 10 at index 3 gives 4 + 10 + 1 = 15. A probe
            // whose format and length bytes are both zero gives 4 + 0 + 1 = 5, which Transact
            // treats as no frame.
            return formatLength != 0 ? 3 + formatLength + 1 : 4 + probe[3] + 1;
        }

        /// <summary>Sends one K-line request through the box and waits for the reply frame.</summary>
        private KlineHeader.responseMesssage Transact(IInterfaceComms comms, KlineMessage.KlineMessageTypes type, byte[] txData,
            byte responseId, CancellationToken token = default(CancellationToken), int timeout = DefaultResponseTimeout)
        {
            // A null comms throws instead of returning a failed reply. The send and reply failures
            // below come back as replies, but callers see KLineNullInstance as an exception.
            if (comms == null)
            {
                throw new SyleliaCommunicationException("K-line request without interface comms", EnumErrorCode.KLineNullInstance, new SyleliaAppExtendedExceptionInfo());
            }

            var length = FrameLength(type, txData);
            // Five bytes is the size of an empty probe, so anything that short counts as unbuilt.
            // Start communication is exempt because its own frame can be that short (3 + 1 + 1
            // with one data byte).
            if (length <= 5 && type != KlineMessage.KlineMessageTypes.KLINE_START_MESSAGE)
            {
                // KlineMessage has no builder for this type: nothing is sent.
                Trace.WriteLine("[KLineMessageRoutines] no K-line frame for message type " + type);
                // The refusal is a nack with kline_SNS. DetermineKlineResponseError maps it to
                // FunctionNotSupported, and CheckForParameterSupported then treats it as
                // unsupported.
                return NotSent(responseId, KlineMessage.kline_SNS);
            }

            // The two SendMessage forms mirror the two probes in FrameLength, so the length passed
            // matches the frame built for the same type and data.
            if (txData == null)
            {
                comms.SendMessage(MessageTypes.Kline, length, (byte)type);
            }
            else
            {
                comms.SendMessage(MessageTypes.Kline, length, (byte)type, txData, false);
            }

            // The token and timeout are passed only to the wait for the reply, not to the send.
            return Receive(comms, responseId, token, timeout);
        }

        /// <summary>The refusal given for a request that is not sent.</summary>
        private static KlineHeader.responseMesssage NotSent(byte responseId, byte errorCode)
        {
            // A zero-length reply carries no frame. requestMessage is still set so that
            // CheckForException can name the refused service in its message.
            var reply = new KlineHeader.responseMesssage(0);
            reply.requestMessage = responseId;
            reply.nack = true;
            reply.errorCode = errorCode;
            return reply;
        }

        /// <summary>
        /// An identifier wider than its request holds (a record number of the project's own, README) is not sent: cut
        /// to the request's width it would name another record. The caller refuses it as out of range, as a unit
        /// refuses an identifier it does not hold.
        /// </summary>
        private static bool Fits(int rdi, int width)
        {
            // Width is the largest value the request can carry: 0xFF for one-byte local
            // identifiers, 0xFFFF for two-byte ones. Example: an enum value of 0x1F195 against
            // 0xFFFF is refused, where a cast to ushort would have sent 0xF195.
            if (rdi <= width)
            {
                return true;
            }
            Trace.WriteLine("[KLineMessageRoutines] record identifier " + rdi + " does not fit the request: not sent");
            return false;
        }

        /// <summary>
        /// Waits for the next Kline packet and decodes it against responseId. A reply that is too short for a
        /// K-line header or whose checksum does not match is returned as failed (status false, no nack).
        /// A "response pending" (0x78) rejection is waited through.
        /// </summary>
        private KlineHeader.responseMesssage Receive(IInterfaceComms comms, byte responseId, CancellationToken token, int timeout = DefaultResponseTimeout)
        {
            // The counter grows only while the unit keeps sending response-pending replies. A
            // failed wait or any other reply leaves the loop at once. Each pass waits the full
            // timeout again, so every pending reply extends the total wait.
            for (var pending = 0; pending <= MaxResponsePending; pending++)
            {
                var result = comms.WaitForResponse(MessageTypes.Kline, timeout, token);
                if (result != EnumWaitForResponseResult.Success)
                {
                    // Any wait result other than Success, whatever its cause, is reported as
                    // kline_TIMEOUT without nack, which DetermineKlineResponseError maps to
                    // CommsTimeout.
                    var noReply = new KlineHeader.responseMesssage(0);
                    noReply.requestMessage = responseId;
                    noReply.errorCode = KlineMessage.kline_TIMEOUT;
                    return noReply;
                }

                var decoded = Decode(comms.ReceivedData, responseId);
                // Only a nack carrying kline_RCR_RP is waited through. Every other nack, and every
                // invalid frame, goes back to the caller as it is.
                if (decoded.nack && decoded.errorCode == KlineMessage.kline_RCR_RP)
                {
                    Trace.WriteLine("[KLineMessageRoutines] response pending, waiting again");
                    continue;
                }

                return decoded;
            }

            // This is reached only when all 11 replies were response pending. The busy code is set
            // without nack, so DetermineKlineResponseError maps it to
            // KLineCommsErrorInvalidResponse rather than through its nack table.
            var busy = new KlineHeader.responseMesssage(0);
            busy.requestMessage = responseId;
            busy.errorCode = KlineMessage.kline_B_RR;
            return busy;
        }

        /// <summary>Checks the frame (length, checksum) and decodes its header.</summary>
        internal static KlineHeader.responseMesssage Decode(byte[] frame, byte responseId)
        {
            // Five bytes is the smallest frame with a three-byte header, a service id and a
            // checksum. The order of the tests means GoodChecksum never sees a null or too-short
            // array.
            if (frame == null || frame.Length < 5 || !GoodChecksum(frame))
            {
                Trace.WriteLine("[KLineMessageRoutines] invalid K-line reply frame: " + (frame == null ? "null" : BitConverter.ToString(frame)));
                // The invalid reply keeps the raw bytes in receivedData, sized to the frame, so
                // callers can still log them. For a null frame the reply is empty.
                var invalid = new KlineHeader.responseMesssage(frame?.Length ?? 0);
                invalid.requestMessage = responseId;
                if (frame != null)
                {
                    Array.Copy(frame, invalid.receivedData, frame.Length);
                }
                return invalid;
            }

            return new KlineHeader().HeaderDecode(frame, responseId);
        }

        /// <summary>The last byte of a K-line frame is the 8-bit sum of all the others (KlineMessage.CalculateKlineChecksum).</summary>
        private static bool GoodChecksum(byte[] frame)
        {
            // Adding to a byte wraps modulo 256 when overflow checking is off, which is what an
            // 8-bit sum needs. Example: bytes 0x80 and 0x90 sum to 0x110, kept as 0x10, so the
            // frame 80 90 10 passes.
            byte sum = 0;
            for (var i = 0; i < frame.Length - 1; i++)
            {
                sum += frame[i];
            }
            return sum == frame[frame.Length - 1];
        }

        /// <summary>
        /// A positive reply's service id is the request's id plus 0x40. Example: a request service
        /// 0x10 is answered by 0x50. The byte cast wraps any value past 0xFF.
        /// </summary>
        private static byte Positive(byte serviceId) => (byte)(serviceId + 0x40);

        /// <summary>
        /// Null or empty names count as digital, so the IO control in InitiateComms, which passes
        /// string.Empty, takes the digital branch. A name containing 2400, 1324 or 2200, the three
        /// analogue models in TachoNames, is analogue. SE5000 and 1381 are digital.
        /// </summary>
        private static bool IsDigital(string tacho) =>
            string.IsNullOrEmpty(tacho) || !(tacho.Contains("2400") || tacho.Contains("1324") || tacho.Contains("2200"));

        #endregion

        #region comms start / stop

        /// <summary>
        /// Runs start communication, then a session of type KLINE_ADJUST_MESSAGE, then the IO
        /// control. Each step runs only if the one before it succeeded, and the reply of the last
        /// step attempted is returned. The IO control is sent with an empty tacho name, so it
        /// always uses the digital message types.
        /// </summary>
        public KlineHeader.responseMesssage InitiateComms(IInterfaceComms theBoardComms, KlineMessage.KlineIoControlTypes ioControlType)
        {
            var response = StartKlineComms(theBoardComms);
            if (response.status)
            {
                response = StartKlineSession(theBoardComms, (byte)KlineMessage.KlineMessageTypes.KLINE_ADJUST_MESSAGE);
            }
            if (response.status && ioControlType != KlineMessage.KlineIoControlTypes.NONE)
            {
                response = IoControl(theBoardComms, string.Empty, ioControlType);
            }
            IsInitialised = response.status;
            return response;
        }

        public KlineHeader.responseMesssage StartKlineComms(IInterfaceComms theBoardComms, int timeout = 6000)
        {
            // Start communication waits longer than other requests, 6000 ms by default. The
            // expected reply id is the positive form of kline_SCR.
            var response = Transact(theBoardComms, KlineMessage.KlineMessageTypes.KLINE_START_MESSAGE, null, Positive(KlineMessage.kline_SCR), timeout: timeout);
            IsInitialised = response.status;
            return response;
        }

        public KlineHeader.responseMesssage FastStartKlineComms(IInterfaceComms boardComms, int timeout = 6000)
        {
            // Delegates unchanged to StartKlineComms, so it sets IsInitialised the same way.
            return StartKlineComms(boardComms, timeout);
        }

        public KlineHeader.responseMesssage StartKlineSession(IInterfaceComms theBoardComms, byte sessionType, bool isDigital = true)
        {
            // The session byte is cast straight to a message type, so it has to be a
            // KlineMessageTypes value that KlineMessage can build; otherwise Transact returns it
            // as not sent. The expected reply id is kline_STDSPR as given, not passed through
            // Positive.
            return Transact(theBoardComms, (KlineMessage.KlineMessageTypes)sessionType, null, KlineMessage.kline_STDSPR);
        }

        public KlineHeader.responseMesssage StopKlineComms(IInterfaceComms theBoardComms)
        {
            // The stop is sent even when no session is open. IsInitialised is cleared whether or
            // not the unit confirms the stop.
            var response = Transact(theBoardComms, KlineMessage.KlineMessageTypes.KLINE_STOP_MESSAGE, null, Positive(KlineMessage.kline_SPR));
            IsInitialised = false;
            return response;
        }

        public KlineHeader.responseMesssage FastStopKlineComms(IInterfaceComms boardComms)
        {
            return StopKlineComms(boardComms);
        }

        /// <summary>
        /// Tester present is stopped first, so its timer sends no keep-alive after the session is
        /// closed. The reply to the IO control disable is ignored, and the stop reply is returned.
        /// </summary>
        public KlineHeader.responseMesssage StopCommsResources(IInterfaceComms theBoardComms, string tacho)
        {
            StopTesterPresent();
            IoControl(theBoardComms, tacho, KlineMessage.KlineIoControlTypes.DISABLE);
            return StopKlineComms(theBoardComms);
        }

        public KlineHeader.responseMesssage StopCommsResourcesFromProgrammingState(IInterfaceComms theBoardComms, string tacho)
        {
            // The programming and write states end the same way as StopCommsResources, with the IO
            // control always disabled.
            return StopCommsResources(theBoardComms, tacho);
        }

        /// <summary>
        /// Unlike StopCommsResources, the IO control disable can be skipped here; tester present is
        /// still stopped before the stop request.
        /// </summary>
        public KlineHeader.responseMesssage StopCommsResourcesFromReadState(IInterfaceComms theBoardComms, string tacho, bool closeIoControl = true)
        {
            StopTesterPresent();
            if (closeIoControl)
            {
                IoControl(theBoardComms, tacho, KlineMessage.KlineIoControlTypes.DISABLE);
            }
            return StopKlineComms(theBoardComms);
        }

        public KlineHeader.responseMesssage StopCommsResourcesFromWriteState(IInterfaceComms theBoardComms, string tacho)
        {
            return StopCommsResources(theBoardComms, tacho);
        }

        #endregion

        #region security

        /// <summary>
        /// Opens its own link: start communication and the session are sent here, so no prior
        /// InitiateComms is needed. A failure of either step is returned as it came.
        /// </summary>
        public KlineHeader.responseMesssage SecurityProcess(IInterfaceComms theBoardComms, string tachoType, string pinCode = "")
        {
            var response = StartKlineComms(theBoardComms);
            if (!response.status)
            {
                return response;
            }
            response = StartKlineSession(theBoardComms, (byte)KlineMessage.KlineMessageTypes.KLINE_ADJUST_MESSAGE, IsDigital(tachoType));
            if (!response.status)
            {
                return response;
            }
            // Digital units pass the PIN on to TachoDigitalSecurityAccess. For analogue units
            // pinCode only picks the seed level ("ADVANCED" for the advanced one) and is not sent
            // as a key, so a non-zero seed ends in access denied.
            return IsDigital(tachoType)
                ? TachoDigitalSecurityAccess(theBoardComms, pinCode, tachoType)
                : SecurityAccess(theBoardComms, pinCode == "ADVANCED"
                    ? KlineMessage.KlineMessageTypes.SECURITY_ACCESS_ADV_REQUEST_SEED
                    : KlineMessage.KlineMessageTypes.SECURITY_ACCESS_STD_REQUEST_SEED);
        }

        public KlineHeader.responseMesssage TachoDigitalSecurityAccess(IInterfaceComms theBoardComms, string pincode, string tachoType)
        {
            return SecurityAccess(theBoardComms, KlineMessage.KlineMessageTypes.SECURITY_ACCESS_REQUEST_SEED, pincode);
        }

        public KlineHeader.responseMesssage TachoDigitalSE5000CSSecurityAccess(IInterfaceComms theBoardComms)
        {
            // No PIN is passed, so this access succeeds only when the seed is zero.
            return SecurityAccess(theBoardComms, KlineMessage.KlineMessageTypes.SECURITY_ACCESS_REQUEST_SEED_SRE);
        }

        public KlineHeader.responseMesssage TachoDigital1381SecurityAccess(IInterfaceComms theBoardComms)
        {
            // Uses the same seed service as the PIN-capable digital route, but without a key.
            return SecurityAccess(theBoardComms, KlineMessage.KlineMessageTypes.SECURITY_ACCESS_REQUEST_SEED);
        }

        public KlineHeader.responseMesssage Tacho2400SecurityAccess(IInterfaceComms theBoardComms, byte securitylevel)
        {
            // Only a level equal to analogue_RSD_ADVANCED asks for the advanced seed; every other
            // byte asks for the standard one.
            return SecurityAccess(theBoardComms, securitylevel == KlineMessage.analogue_RSD_ADVANCED
                ? KlineMessage.KlineMessageTypes.SECURITY_ACCESS_ADV_REQUEST_SEED
                : KlineMessage.KlineMessageTypes.SECURITY_ACCESS_STD_REQUEST_SEED);
        }

        /// <summary>
        /// Requests the seed. A zero seed means the unit is already unlocked. With a workshop PIN the key sent is the
        /// PIN's characters, and the unit's answer to it is returned; any other seed needs the key algorithm, which is
        /// not in the first commit, so access is reported denied (kline_SAD_SAR).
        /// </summary>
        private KlineHeader.responseMesssage SecurityAccess(IInterfaceComms comms, KlineMessage.KlineMessageTypes seedRequest, string pin = null)
        {
            // The seed reply is checked against kline_SAPR as given, not passed through Positive.
            var response = Transact(comms, seedRequest, null, KlineMessage.kline_SAPR);
            if (!response.status)
            {
                return response;
            }

            // receivedData[3] is the frame's length byte. It counts the service id and one more
            // byte ahead of the seed, hence the minus 2. The seed starts after the four header
            // bytes and those two. Example: a length byte of 4 gives a two-byte seed at indices 6
            // and 7.
            var seedLength = response.receivedData[3] - 2;
            var seed = response.receivedData.Skip(6).Take(Math.Max(0, seedLength)).ToArray();
            // An empty seed also passes All, so a reply with no seed bytes counts as unlocked, the
            // same as a seed of zeros.
            if (seed.All(b => b == 0))
            {
                // The seed reply itself is returned, so its status is what the caller sees as
                // success.
                return response;
            }

            if (!string.IsNullOrEmpty(pin))
            {
                // Encoding.ASCII turns any non-ASCII character of the PIN into '?'. The unit's
                // answer to the key is returned, not the seed reply.
                return Transact(comms, KlineMessage.KlineMessageTypes.SECURITY_ACCESS_SEND_KEY, Encoding.ASCII.GetBytes(pin), KlineMessage.kline_SAPR);
            }

            Trace.WriteLine("[KLineMessageRoutines] security seed received; the key algorithm is not available");
            // The seed reply is turned into a nack with kline_SAD_SAR, which
            // DetermineKlineResponseError maps to SecurityAccessDenied. Its received bytes are
            // kept.
            response.status = false;
            response.nack = true;
            response.errorCode = KlineMessage.kline_SAD_SAR;
            return response;
        }

        #endregion

        #region io / routine control

        public KlineHeader.responseMesssage IoControl(IInterfaceComms theBoardComms, string tacho, KlineMessage.KlineIoControlTypes ioControlType)
        {
            KlineMessage.KlineMessageTypes type;
            // Digital units use one message set for every tacho. The expected reply id differs as
            // well: the positive form of digital_IOCBI here, and of kline_IOCBLI for analogue
            // units.
            if (IsDigital(tacho))
            {
                switch (ioControlType)
                {
                    case KlineMessage.KlineIoControlTypes.OUTPUT: type = KlineMessage.KlineMessageTypes.REAL_TIME_SPEED_SIGNAL_OUTPUT_SENSOR; break;
                    case KlineMessage.KlineIoControlTypes.INPUT: type = KlineMessage.KlineMessageTypes.REAL_TIME_SPEED_SIGNAL_INPUT_SENSOR; break;
                    case KlineMessage.KlineIoControlTypes.RTC: type = KlineMessage.KlineMessageTypes.REAL_TIME_SIGNAL_OUTPUT_RTC; break;
                    // Any control type not listed, DISABLE and NONE included, turns the signal
                    // output off.
                    default: type = KlineMessage.KlineMessageTypes.SIGNAL_OUTPUT_DISABLE; break;
                }
                return Transact(theBoardComms, type, null, Positive(KlineMessage.digital_IOCBI));
            }

            // Reaching this point means IsDigital returned false, so tacho is neither null nor
            // empty and Contains cannot throw on it.
            if (tacho.Contains("1324"))
            {
                switch (ioControlType)
                {
                    case KlineMessage.KlineIoControlTypes.OUTPUT: type = KlineMessage.KlineMessageTypes.MTCO_RT_SIGNAL_OUTPUT_SENSOR; break;
                    case KlineMessage.KlineIoControlTypes.INPUT: type = KlineMessage.KlineMessageTypes.MTCO_RT_SIGNAL_INPUT_PULSE; break;
                    case KlineMessage.KlineIoControlTypes.RTC: type = KlineMessage.KlineMessageTypes.MTCO_RT_SIGNAL_OUTPUT_RTC; break;
                    default: type = KlineMessage.KlineMessageTypes.MTCO_SIGNAL_OUTPUT_DISABLE; break;
                }
            }
            else
            {
                switch (ioControlType)
                {
                    case KlineMessage.KlineIoControlTypes.OUTPUT: type = KlineMessage.KlineMessageTypes.RT_SIGNAL_OUTPUT_RTC; break;
                    case KlineMessage.KlineIoControlTypes.INPUT: type = KlineMessage.KlineMessageTypes.RT_SIGNAL_INPUT_PULSE; break;
                    default: type = KlineMessage.KlineMessageTypes.RT_SIGNAL_OUTPUT_SENSOR; break;
                }
            }
            return Transact(theBoardComms, type, null, Positive(KlineMessage.kline_IOCBLI));
        }

        public KlineHeader.responseMesssage RoutineControl(IInterfaceComms theBoardComms, string tacho, KlineMessage.KlineRoutineControlTypes routineControlType)
        {
            return RoutineControl(theBoardComms, tacho, routineControlType, CancellationToken.None);
        }

        public KlineHeader.responseMesssage RoutineControl(IInterfaceComms theBoardComms, string tacho, KlineMessage.KlineRoutineControlTypes routineControlType, CancellationToken token)
        {
            // Digital units go to PairSensorDigital with the token. Analogue ones, 1324 included,
            // go to RoutineControl2400, which takes no token.
            return IsDigital(tacho)
                ? PairSensorDigital(theBoardComms, routineControlType, token)
                : RoutineControl2400(theBoardComms, routineControlType);
        }

        public KlineHeader.responseMesssage RoutineControl(IInterfaceComms boardComms, KlineMessage.KlineRoutineControlTypes routineControlType, ushort routineIdentifier, byte[] optionRecord = null)
        {
            // The request bytes are the control type, the identifier high byte then low byte, then
            // any option record. Example: identifier 0x0201 with no option gives three bytes: the
            // type byte, 0x02, 0x01.
            var txData = new[] { (byte)routineControlType, (byte)(routineIdentifier >> 8), (byte)(routineIdentifier & 0xFF) }
                .Concat(optionRecord ?? new byte[0]).ToArray();
            return Transact(boardComms, KlineMessage.KlineMessageTypes.DIGITAL_ROUTINE_CONTROL, txData, KlineMessage.digital_RCPR);
        }

        public KlineHeader.responseMesssage PairSensorDigital(IInterfaceComms theBoardComms, KlineMessage.KlineRoutineControlTypes routineControlType, CancellationToken token)
        {
            KlineMessage.KlineMessageTypes type;
            switch (routineControlType)
            {
                case KlineMessage.KlineRoutineControlTypes.STOP: type = KlineMessage.KlineMessageTypes.DIGITAL_PAIR_SENSOR_STOP; break;
                case KlineMessage.KlineRoutineControlTypes.REQUEST_RESULTS: type = KlineMessage.KlineMessageTypes.DIGITAL_PAIR_SENSOR_RESULTS; break;
                // Every control type other than STOP and REQUEST_RESULTS starts pairing.
                default: type = KlineMessage.KlineMessageTypes.DIGITAL_PAIR_SENSOR_START; break;
            }
            return Transact(theBoardComms, type, null, KlineMessage.digital_RCPR, token);
        }

        public KlineHeader.responseMesssage RoutineControlMTCO(IInterfaceComms theBoardComms, KlineMessage.KlineRoutineControlTypes routineControlType, CancellationToken token)
        {
            KlineMessage.KlineMessageTypes type;
            switch (routineControlType)
            {
                case KlineMessage.KlineRoutineControlTypes.STOP: type = KlineMessage.KlineMessageTypes.MTCO_UNPAIR_SENDER; break;
                case KlineMessage.KlineRoutineControlTypes.REQUEST_RESULTS: type = KlineMessage.KlineMessageTypes.MTCO_READ_SENDER_STATUS; break;
                default: type = KlineMessage.KlineMessageTypes.MTCO_INIT_PAIR_SENDER; break;
            }
            // The frame is built only to read its service id at index 4, the byte after a header
            // that carries a length byte, and the expected positive reply id is derived from it.
            // Transact builds the frame again for the send.
            var frame = new KlineMessage().CreateKlineMessage(new byte[300], (byte)type);
            return Transact(theBoardComms, type, null, Positive(frame[4]), token);
        }

        public KlineHeader.responseMesssage RoutineControl2400(IInterfaceComms theBoardComms, KlineMessage.KlineRoutineControlTypes routineControlType)
        {
            KlineMessage.KlineMessageTypes type;
            switch (routineControlType)
            {
                case KlineMessage.KlineRoutineControlTypes.STOP: type = KlineMessage.KlineMessageTypes.STOP_SENDER_STATUS_2400_REV23; break;
                case KlineMessage.KlineRoutineControlTypes.REQUEST_RESULTS: type = KlineMessage.KlineMessageTypes.READ_SENDER_STATUS_2400_REV23; break;
                default: type = KlineMessage.KlineMessageTypes.WRITE_SENDER_STATUS_2400_REV23; break;
            }
            // The reply id is derived the same way as in RoutineControlMTCO; this path waits
            // without a cancellation token.
            var frame = new KlineMessage().CreateKlineMessage(new byte[300], (byte)type);
            return Transact(theBoardComms, type, null, Positive(frame[4]));
        }

        public KlineHeader.responseMesssage EcuReset(IInterfaceComms theBoardComms, KlineMessage.KlineMessageTypes resetType)
        {
            // resetType has to be a message type that KlineMessage builds without data. The reply
            // is checked against kline_ERPR.
            return Transact(theBoardComms, resetType, null, KlineMessage.kline_ERPR);
        }

        public KlineHeader.responseMesssage DtcControl(IInterfaceComms theBoardComms, string tacho, KlineMessage.KlineMessageTypes dtcType, byte[] txData)
        {
            // The frame is built with the same data as the send, so index 4 holds the service id
            // of this DTC request.
            var frame = new KlineMessage().CreateKlineWriteMessage(new byte[300], (byte)dtcType, txData, false);
            return Transact(theBoardComms, dtcType, txData, Positive(frame[4]));
        }

        #endregion

        #region read / write data

        public KlineHeader.responseMesssage ReadData(IInterfaceComms theBoardComms, ushort rdi)
        {
            // The identifier goes high byte first after the kline_RDBCI byte. Example: 0xF195 is
            // sent as 0xF1, 0x95.
            return Transact(theBoardComms, KlineMessage.KlineMessageTypes.READ_DATA_PARAMETER,
                new[] { KlineMessage.kline_RDBCI, (byte)(rdi >> 8), (byte)(rdi & 0xFF) }, Positive(KlineMessage.kline_RDBCI));
        }

        public KlineHeader.responseMesssage ReadData(IInterfaceComms theBoardComms, KlineMessage.KlineDigitalRDITypes rdiType)
        {
            // Refusals here carry kline_ROOR, so CheckForParameterSupported treats an identifier
            // too wide for two bytes like one the unit does not hold.
            return Fits((int)rdiType, 0xFFFF)
                ? ReadData(theBoardComms, (ushort)rdiType)
                : NotSent(Positive(KlineMessage.kline_RDBCI), KlineMessage.kline_ROOR);
        }

        public KlineHeader.responseMesssage ReadData(IInterfaceComms theBoardComms, string tacho, KlineMessage.KlineRDITypes rdiType, bool flag)
        {
            // Local identifiers are one byte, so an enum value above 0xFF is refused rather than
            // cut to its low byte.
            return Fits((int)rdiType, 0xFF)
                ? Transact(theBoardComms, KlineMessage.KlineMessageTypes.READ_DATA_PARAMETER,
                    new[] { KlineMessage.kline_RDBLI, (byte)rdiType }, Positive(KlineMessage.kline_RDBLI))
                : NotSent(Positive(KlineMessage.kline_RDBLI), KlineMessage.kline_ROOR);
        }

        public KlineHeader.responseMesssage ReadData1324(IInterfaceComms theBoardComms, string tacho, KlineMessage.KlineRDITypes rdiType, bool flag)
        {
            // 1324 units use the same one-byte read as the other analogue units.
            return ReadData(theBoardComms, tacho, rdiType, flag);
        }

        public KlineHeader.responseMesssage ReadScalingData(IInterfaceComms theBoardComms, KlineMessage.KlineDigitalRDITypes rdiType)
        {
            // The cast to ushort happens before Fits, but its value is used only after Fits has
            // passed, so a truncated identifier is never sent.
            var rdi = (ushort)rdiType;
            return Fits((int)rdiType, 0xFFFF)
                ? Transact(theBoardComms, KlineMessage.KlineMessageTypes.READ_PARAMETER_SCALING_DATA,
                    new[] { KlineMessage.kline_RSDBI, (byte)(rdi >> 8), (byte)(rdi & 0xFF) }, Positive(KlineMessage.kline_RSDBI))
                : NotSent(Positive(KlineMessage.kline_RSDBI), KlineMessage.kline_ROOR);
        }

        public KlineHeader.responseMesssage WriteData(IInterfaceComms theBoardComms, ushort rdiType, byte[] txdata)
        {
            // The data follows the two identifier bytes unchanged. Concat throws
            // ArgumentNullException on a null txdata before anything is sent.
            var request = new[] { KlineMessage.kline_WDBCI, (byte)(rdiType >> 8), (byte)(rdiType & 0xFF) }.Concat(txdata).ToArray();
            return Transact(theBoardComms, KlineMessage.KlineMessageTypes.WRITE_DATA_PARAMETER, request, Positive(KlineMessage.kline_WDBCI));
        }

        public KlineHeader.responseMesssage WriteData(IInterfaceComms theBoardComms, KlineMessage.KlineDigitalRDITypes rdiType, byte[] txdata)
        {
            // Uses the same width check as the digital read.
            return Fits((int)rdiType, 0xFFFF)
                ? WriteData(theBoardComms, (ushort)rdiType, txdata)
                : NotSent(Positive(KlineMessage.kline_WDBCI), KlineMessage.kline_ROOR);
        }

        public KlineHeader.responseMesssage WriteData(IInterfaceComms theBoardComms, string tacho, KlineMessage.KlineRDITypes rdiType, byte[] txdata, bool flag)
        {
            // The width check comes before the request is built, so an out-of-range identifier
            // with a null txdata is refused without throwing.
            if (!Fits((int)rdiType, 0xFF))
            {
                return NotSent(Positive(KlineMessage.kline_WDBLI), KlineMessage.kline_ROOR);
            }
            var request = new[] { KlineMessage.kline_WDBLI, (byte)rdiType }.Concat(txdata).ToArray();
            return Transact(theBoardComms, KlineMessage.KlineMessageTypes.WRITE_DATA_PARAMETER, request, Positive(KlineMessage.kline_WDBLI));
        }

        /// <summary>
        /// Writes the calibration fingerprint: repair shop code, programming date (ASCII YYMMDD, as 059 reads it back),
        /// calibration repair shop code and calibration equipment software number, each to its identification record
        /// (digital 0xF198/0xF199/0xF19A/0xF19C, analogue 0x98/0x99/0x9A/0x9C). IKLineFingerprint's calibration
        /// identification and software number hold the same values as the repair shop code and the equipment software
        /// number. Stops at the first record the unit refuses and returns that reply.
        /// </summary>
        public KlineHeader.responseMesssage WriteFingerPrint(IInterfaceComms theBoardComms, string tacho, IKLineFingerprint fingerprint)
        {
            // The date comes from the local clock at call time, not UTC. The invariant culture
            // fixes the Gregorian calendar whatever the thread culture is.
            var records = new[]
            {
                Tuple.Create(KlineMessage.KlineDigitalRDITypes.digital_RDI_RSCOTSN, KlineMessage.KlineRDITypes.analogue_RSCOTSN, fingerprint.RepairShopCode),
                Tuple.Create(KlineMessage.KlineDigitalRDITypes.digital_RDI_PD, KlineMessage.KlineRDITypes.analogue_PD, DateTime.Now.ToString("yyMMdd", CultureInfo.InvariantCulture)),
                Tuple.Create(KlineMessage.KlineDigitalRDITypes.digital_RDI_CRSCOCESN, KlineMessage.KlineRDITypes.analogue_CRSCOTSN, fingerprint.CalibrationRepairShopCode),
                Tuple.Create(KlineMessage.KlineDigitalRDITypes.digital_RDI_CESW, KlineMessage.KlineRDITypes.analogue_CDESN, fingerprint.CalibrationEquipmentSWNumber),
            };
            // This placeholder is always replaced by the first write, since the record list is
            // never empty.
            var response = new KlineHeader.responseMesssage(0);
            foreach (var record in records)
            {
                // A null value writes a record with no data bytes rather than failing;
                // Encoding.ASCII turns non-ASCII characters into '?'.
                var data = Encoding.ASCII.GetBytes(record.Item3 ?? string.Empty);
                // Each record pairs a two-byte and a one-byte identifier, and the tacho name picks
                // which of the two is written.
                response = IsDigital(tacho)
                    ? WriteData(theBoardComms, record.Item1, data)
                    : WriteData(theBoardComms, tacho, record.Item2, data, false);
                // Records written before the failing one stay written; nothing is undone.
                if (!response.status)
                {
                    break;
                }
            }
            return response;
        }

        /// <summary>
        /// Reads the software version (digital 0xF195, analogue 0x95), whether the unit's clock answers its time/date
        /// read (RTC fitted), and for the 2400/2200 the customer type (0xEA, its first data byte, as 023's
        /// FormatCustomerType reads it). The version comes back normalised as the callers compare it: "major.minor" for
        /// digital units ("7.6"), the two digits run together for analogue ones ("36" for 3.6.0); a trailing letter, or
        /// else the third number, is the build version.
        /// </summary>
        public Tuple<string, bool, byte, byte> ReadSwVersionRtcFittedAndCustomerType(IInterfaceComms boardComms, string tacho)
        {
            var digital = IsDigital(tacho);
            var response = digital
                ? ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.digital_SSECUSWVN)
                : ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.analogue_SSECUSWVN, false);
            // A failed version read throws here. The clock and customer reads below never throw
            // and report only through their values.
            CheckForException(response);
            // The text starts after the header, the service id and the identifier: index 7 for a
            // two-byte identifier, 6 for a one-byte one. ConvertToAscii also drops the checksum.
            var text = ConvertToAscii(response.receivedData, digital ? 7 : 6);
            var numbers = Regex.Matches(text, "[0-9]+").Cast<Match>().Select(m => int.Parse(m.Value, CultureInfo.InvariantCulture)).ToList();
            // Fewer than two numbers leave the raw text as the version. Example: digital text
            // "07.06.02" gives 7, 6, 2 and version "7.6"; analogue text "3.6.0" gives "36".
            var version = numbers.Count < 2 ? text : string.Format(CultureInfo.InvariantCulture, digital ? "{0}.{1}" : "{0}{1}", numbers[0], numbers[1]);
            // A trailing letter is stored as its character code, so "7.6a" gives build 0x61.
            // Otherwise the third number is cast to byte, so values above 255 wrap.
            var build = text.Length > 0 && char.IsLetter(text[text.Length - 1]) ? (byte)text[text.Length - 1] : numbers.Count > 2 ? (byte)numbers[2] : (byte)0;

            // Only the status is kept, so any failure of this read, a timeout included, reads as
            // no RTC.
            var clock = digital
                ? ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.digital_RDI_TD)
                : ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.analogue_RDI_TD, false);

            byte customerType = 0;
            // Names are matched exactly: only the short names "2400" and "2200" from TachoNames
            // read the customer type.
            if (tacho == "2400" || tacho == "2200")
            {
                var customer = ReadData(boardComms, tacho, KlineMessage.KlineRDITypes.CUSTOMER_TYPE, false);
                // More than seven bytes means the first data byte at index 6 plus the checksum are
                // present. A shorter or failed reply leaves the customer type at 0.
                if (customer.status && customer.receivedData.Length > 7)
                {
                    customerType = customer.receivedData[6];
                }
            }
            return Tuple.Create(version, clock.status, customerType, build);
        }

        /// <summary>
        /// Identifies the unit after start communication: a digital unit answers the ReadDataByIdentifier of its system
        /// name (0xF197), an analogue unit the local identifier 0x97. The model is the one whose name the system name
        /// holds; tacho is set to the name the callers compare against ("SE5000", "2400", ...), empty when the model is
        /// not one they know. The software version, RTC and customer type of an identified unit go into tachoDetails.
        /// </summary>
        public KlineHeader.responseMesssage DetermineTachoType(IInterfaceComms theBoardComms, ref string tacho, KlineHeader.responseMesssage startResponse)
        {
            // A failed start is returned untouched and no further request is sent.
            if (!startResponse.status)
            {
                return startResponse;
            }
            // The digital read is tried first, and the analogue read is sent only when it fails,
            // so an analogue unit costs one refused or timed-out request first.
            var digital = ReadData(theBoardComms, KlineMessage.KlineDigitalRDITypes.digital_SNOET);
            var named = digital.status ? digital : ReadData(theBoardComms, tacho, KlineMessage.KlineRDITypes.analogue_SNOET, false);
            // The name is uppercased and stripped to letters and digits, so "se-5000" and "SE
            // 5000" both contain 5000 for ModelOf.
            var systemName = named.status ? Regex.Replace(ConvertToAscii(named.receivedData, 6).ToUpperInvariant(), "[^0-9A-Z]", string.Empty) : string.Empty;
            // Whether the digital read succeeded, not the tacho argument, decides which branch of
            // ModelOf is used.
            var model = ModelOf(systemName, digital.status);

            startResponse.tachoDetails.Model = model;
            // Models with no entry in TachoNames, such as MTCO1391, INTELLIC_1C and NONE, leave
            // tacho empty and skip the detail reads; Model is still recorded.
            tacho = TachoNames.TryGetValue(model, out var name) ? name : string.Empty;
            if (tacho.Length > 0)
            {
                // This call can throw through CheckForException if the version read fails, after
                // tacho and Model have already been set.
                var details = ReadSwVersionRtcFittedAndCustomerType(theBoardComms, tacho);
                startResponse.tachoDetails.versionNumber = details.Item1;
                startResponse.tachoDetails.rtcFitted = details.Item2;
                startResponse.tachoDetails.customerType = details.Item3;
                startResponse.tachoDetails.softwareBuldVersion = details.Item4;
            }
            return startResponse;
        }

        /// <summary>
        /// These are the short names callers compare tacho against. They also drive IsDigital, so
        /// the three analogue entries have to keep their 2400, 2200 and 1324 digits.
        /// </summary>
        private static readonly Dictionary<KlineHeader.responseMesssage.EnumDetectedTachographModel, string> TachoNames =
            new Dictionary<KlineHeader.responseMesssage.EnumDetectedTachographModel, string>
            {
                { KlineHeader.responseMesssage.EnumDetectedTachographModel.SE5000, "SE5000" },
                { KlineHeader.responseMesssage.EnumDetectedTachographModel.SE5000_Connekt, "SE5000_Connekt" },
                { KlineHeader.responseMesssage.EnumDetectedTachographModel.MTCO1381, "1381" },
                { KlineHeader.responseMesssage.EnumDetectedTachographModel.MTCO1381_1C, "1381_1C" },
                { KlineHeader.responseMesssage.EnumDetectedTachographModel.SMARTACH, "Smartach" },
                { KlineHeader.responseMesssage.EnumDetectedTachographModel.EFKON, "Efkon" },
                { KlineHeader.responseMesssage.EnumDetectedTachographModel.SRE2400, "2400" },
                { KlineHeader.responseMesssage.EnumDetectedTachographModel.SRE2200, "2200" },
                { KlineHeader.responseMesssage.EnumDetectedTachographModel.MTCO1324, "1324" },
            };

        private static KlineHeader.responseMesssage.EnumDetectedTachographModel ModelOf(string systemName, bool digital)
        {
            if (digital)
            {
                // Checks run top to bottom and the first match wins. CONNEKT is tested before
                // 5000, and the 1C pattern before plain 1381, so a name holding both is not given
                // the broader model.
                if (systemName.Contains("CONNEKT")) return KlineHeader.responseMesssage.EnumDetectedTachographModel.SE5000_Connekt;
                if (systemName.Contains("5000")) return KlineHeader.responseMesssage.EnumDetectedTachographModel.SE5000;
                if (Regex.IsMatch(systemName, "1381.*1C")) return KlineHeader.responseMesssage.EnumDetectedTachographModel.MTCO1381_1C;
                if (systemName.Contains("1381")) return KlineHeader.responseMesssage.EnumDetectedTachographModel.MTCO1381;
                if (systemName.Contains("1391")) return KlineHeader.responseMesssage.EnumDetectedTachographModel.MTCO1391;
                if (systemName.Contains("SMARTACH")) return KlineHeader.responseMesssage.EnumDetectedTachographModel.SMARTACH;
                if (systemName.Contains("INTELLIC")) return KlineHeader.responseMesssage.EnumDetectedTachographModel.INTELLIC_1C;
                if (systemName.Contains("EFKON")) return KlineHeader.responseMesssage.EnumDetectedTachographModel.EFKON;
                return KlineHeader.responseMesssage.EnumDetectedTachographModel.NONE;
            }
            // Analogue names are matched only when the digital read failed.
            if (systemName.Contains("2400")) return KlineHeader.responseMesssage.EnumDetectedTachographModel.SRE2400;
            if (systemName.Contains("2200")) return KlineHeader.responseMesssage.EnumDetectedTachographModel.SRE2200;
            if (systemName.Contains("1324")) return KlineHeader.responseMesssage.EnumDetectedTachographModel.MTCO1324;
            return KlineHeader.responseMesssage.EnumDetectedTachographModel.NONE;
        }

        public KlineHeader.responseMesssage DecodeResponseMessage(IInterfaceComms theBoardComms, KlineHeader.responseMesssage responseMessage)
        {
            return DecodeResponseMessage(theBoardComms, responseMessage, CancellationToken.None);
        }

        public KlineHeader.responseMesssage DecodeResponseMessage(IInterfaceComms theBoardComms, KlineHeader.responseMesssage responseMessage, CancellationToken token)
        {
            // Sends nothing: it waits for the next Kline packet and decodes it against the earlier
            // request's reply id, for replies that arrive after the first one was read.
            return Receive(theBoardComms, responseMessage.requestMessage, token);
        }

        #endregion

        #region helpers

        public string ConvertToAscii(byte[] result, int startPosition)
        {
            // A null array, or a start at or past the end, gives an empty string.
            if (result == null || startPosition >= result.Length)
            {
                return string.Empty;
            }
            // The last byte of a reply frame is the checksum; padding (0x00, 0xFF, spaces) is trimmed.
            var text = result.Skip(startPosition).Take(result.Length - startPosition - 1)
                .Where(b => b >= 0x20 && b < 0x7F).Select(b => (char)b).ToArray();
            // Non-printable bytes are dropped even mid-text, so the characters around them run
            // together. Example: 'A', 0x00, 'B', then the checksum, gives "AB".
            return new string(text).Trim();
        }

        public void CheckForException(KlineHeader.responseMesssage responseMessage)
        {
            // A successful reply passes silently. A failure throws with the mapped error code, and
            // the message carries the request id and the raw error code in hex.
            if (!responseMessage.status)
            {
                var error = DetermineKlineResponseError(responseMessage);
                throw new SyleliaCommunicationException(
                    string.Format("K-line request 0x{0:X2} failed: {1} (code 0x{2:X2})", responseMessage.requestMessage, error, responseMessage.errorCode),
                    error, new SyleliaAppExtendedExceptionInfo());
            }
        }

        public EnumErrorCode DetermineKlineResponseError(KlineHeader.responseMesssage responseMessage, bool isDigital = true)
        {
            // Status takes precedence: a reply with status set is NoError whatever its errorCode
            // holds.
            if (responseMessage.status)
            {
                return EnumErrorCode.NoError;
            }
            // Failures without nack, such as Receive's timeout and busy replies and Decode's
            // invalid frames, map to two codes; only kline_TIMEOUT is told apart.
            if (!responseMessage.nack)
            {
                return responseMessage.errorCode == KlineMessage.kline_TIMEOUT
                    ? EnumErrorCode.CommsTimeout
                    : EnumErrorCode.KLineCommsErrorInvalidResponse;
            }
            // Rejection codes not in this table map to ServiceError.
            switch ((byte)responseMessage.errorCode)
            {
                case KlineMessage.kline_GR: return EnumErrorCode.GeneralReject;
                case KlineMessage.kline_SNS: return EnumErrorCode.FunctionNotSupported;
                case KlineMessage.kline_SFNS_IF: return EnumErrorCode.SubNotSupportedInvalidFormat;
                case KlineMessage.kline_IML: return EnumErrorCode.IncorrectMsgLenOrInvalidFormat;
                case KlineMessage.kline_ROOR: return EnumErrorCode.RequestOutOfRangeReturned;
                case KlineMessage.kline_SAD_SAR: return EnumErrorCode.SecurityAccessDenied;
                case KlineMessage.kline_IK: return EnumErrorCode.InvalidKey;
                case KlineMessage.kline_ENOA: return EnumErrorCode.NumberAttemptsExceeded;
                case KlineMessage.kline_RTDNE: return EnumErrorCode.RequiredTimeDelayNotExpired;
                case KlineMessage.kline_SNSIADS: return EnumErrorCode.SvcNotSupportedInactiveSession;
                default: return EnumErrorCode.ServiceError;
            }
        }

        /// <summary>
        /// False when the reply said the unit does not hold the parameter (request out of range, service or
        /// sub-function not supported), or when the formatter sent no request because the unit type has no such
        /// record (KLineSendCommandInvalidParameter); any other outcome counts as supported.
        /// </summary>
        public static bool CheckForParameterSupported(EnumErrorCode errorCode)
        {
            // A timeout maps to CommsTimeout, which is not in this list, so a read that got no
            // reply still counts as supported.
            return errorCode != EnumErrorCode.RequestOutOfRangeReturned
                && errorCode != EnumErrorCode.FunctionNotSupported
                && errorCode != EnumErrorCode.SubNotSupportedInvalidFormat
                && errorCode != EnumErrorCode.KLineSendCommandInvalidParameter;
        }

        #endregion

        #region TesterPresent

        public bool StartTesterPresent(IInterfaceComms interfaceComms, Test start)
        {
            // Every instance shares the TesterPresentModel singleton, so a start here replaces a
            // tester present started by any other instance.
            TesterPresentModel.Instance.StartTesterPresent(interfaceComms, start);
            // Returns the shared flag. With a null comms the start only logs, so this reports
            // whatever state was already running.
            return TesterPresentModel.TesterPresentRunning;
        }

        public void PauseTesterPresent() => TesterPresentModel.Instance.PauseTesterPresent();

        public void ResumeTesterPresent() => TesterPresentModel.Instance.ResumeTesterPresent();

        /// <summary>
        /// Every StopCommsResources routine calls this before sending the stop request.
        /// </summary>
        public void StopTesterPresent() => TesterPresentModel.Instance.StopTesterPresent();

        #endregion
    }
}
