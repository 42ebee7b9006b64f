/*
 * Implements IInterfaceComms for K-line tests: the two K-line SendMessage overloads build a
 * request with KlineMessage and pass it to Answer, which records it in Sent and sets ReceivedData,
 * and WaitForResponse then reports from ReceivedData. Records maps identifiers to values that
 * reads return and writes update, Refused lists identifiers whose writes are rejected, and Next
 * replaces exactly one answer. A test sends first and waits after, as each send overwrites the one
 * held reply. The remaining members do nothing or return defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;

namespace Fenmerex.WP.Tests.Shared
{
    /// <summary>
    /// Test stand-in for the interface box with a tachograph on its K-line: each K-line request is built into the
    /// frame InterfaceComms sends (KlineMessage) and answered as a unit holding Records would answer it (start and
    /// stop communication, sessions, security access as an unlocked unit (zero seed), reads and writes by
    /// identifier, record bytes as Latin-1 characters; an unknown identifier is out of range).
    /// Next, when set, is the answer to the next request instead (empty: no answer).
    /// </summary>
    public sealed class TachoOnTheBox : IInterfaceComms
    {
        /// <summary>
        /// Keyed by identifier; accepted writes replace the value here, so later reads see it.
        /// </summary>
        public readonly Dictionary<int, string> Records = new Dictionary<int, string>();
        /// <summary>
        /// Every request built by a send, in order, including ones answered from Next.
        /// </summary>
        public readonly List<byte[]> Sent = new List<byte[]>();
        /// <summary>
        /// Identifiers whose writes get a negative answer and leave Records unchanged.
        /// </summary>
        public readonly List<int> Refused = new List<int>();
        /// <summary>
        /// One-shot: it is consumed by the next send, and an empty array leaves no reply at all.
        /// </summary>
        public byte[] Next;
        public byte[] ReceivedData { get; private set; }

        /// <summary>
        /// A four-byte header with the body length as its last byte, the body, and a final byte
        /// holding the sum of all bytes before it.
        /// </summary>
        public static byte[] Frame(params byte[] body)
        {
            var frame = new byte[] { 0x80, 0xF0, 0xEE, (byte)body.Length }.Concat(body).Concat(new byte[] { 0 }).ToArray();
            // Byte addition wraps, so the last byte is the sum modulo 256; for example Frame(0xC2)
            // gives 80 F0 EE 01 C2 21, since 0x80 + 0xF0 + 0xEE + 0x01 + 0xC2 = 0x321.
            for (var i = 0; i < frame.Length - 1; i++) frame[frame.Length - 1] += frame[i];
            return frame;
        }

        public void SendMessage(MessageTypes type, int length, byte parameter, byte[] txData, bool messageFormat)
        {
            // The message type is not used; the request is whatever KlineMessage builds from a
            // zeroed buffer of the given length, the parameter and the data.
            Answer(new KlineMessage().CreateKlineWriteMessage(new byte[length], parameter, txData, messageFormat));
        }

        public void SendMessage(MessageTypes type, int length, byte parameter)
        {
            Answer(new KlineMessage().CreateKlineMessage(new byte[length], parameter));
        }

        private void Answer(byte[] request)
        {
            Sent.Add(request);
            if (Next != null)
            {
                // An empty Next gives a null reply, which WaitForResponse reports as TimedOut.
                ReceivedData = Next.Length == 0 ? null : Next;
                Next = null;
                return;
            }
            // A request starting with 0x81 gets a fixed reply whose last byte is the sum of the
            // six bytes before it.
            if (request[0] == 0x81)
            {
                ReceivedData = new byte[] { 0x83, 0xF0, 0xEE, 0xC1, 0xEA, 0x8F, 0 };
                ReceivedData[6] = (byte)ReceivedData.Take(6).Sum(b => b);
                return;
            }
            // Requests are read at the positions Frame uses: byte 3 is the body length and byte 4
            // the first body byte, taken as the service.
            var service = request[4];
            var digital = service == 0x22 || service == 0x2E;
            // For 0x22 and 0x2E the identifier is two big-endian bytes, otherwise one; the reply
            // header echoes the service and identifier bytes with 0x40 added to the service, so
            // body 22 F1 90 gives identifier 0xF190 and header 62 F1 90.
            var id = digital ? request[5] << 8 | request[6] : request[5];
            var header = request.Skip(4).Take(digital ? 3 : 2).ToArray();
            header[0] += 0x40;
            switch (service)
            {
                case 0x10:
                    ReceivedData = Frame(header);
                    break;
                case 0x82:
                    ReceivedData = Frame(0xC2);
                    break;
                case 0x27:
                    // The 0x27 branch echoes the byte after the service and adds two zero bytes.
                    ReceivedData = Frame(0x67, request[5], 0, 0);
                    break;
                case 0x22:
                case 0x21:
                    // A known identifier answers the header followed by the value's bytes under
                    // code page 28591; an unknown one gets the 0x31 negative answer.
                    ReceivedData = Records.TryGetValue(id, out var value)
                        ? Frame(header.Concat(Encoding.GetEncoding(28591).GetBytes(value)).ToArray())
                        : Frame(0x7F, service, 0x31);
                    break;
                case 0x2E:
                case 0x3B:
                    ReceivedData = Refused.Contains(id) ? Frame(0x7F, service, 0x22) : Frame(header);
                    // The written value is the body after the header: body 2E F1 90 41 42 has
                    // length 5, so 5 - 3 = 2 bytes are taken and stored under 0xF190.
                    if (!Refused.Contains(id)) Records[id] = Encoding.GetEncoding(28591).GetString(request.Skip(4 + header.Length).Take(request[3] - header.Length).ToArray());
                    break;
                default:
                    // Any other service gets the 0x11 negative answer.
                    ReceivedData = Frame(0x7F, service, 0x11);
                    break;
            }
        }

        public EnumWaitForResponseResult WaitForResponse(MessageTypes messageType, int timeOut, CancellationToken cancellationToken, string waitDesc = null, bool removeLock = false)
        {
            // Success whenever a reply is held; waiting does not clear ReceivedData, so a second
            // wait sees the same reply.
            return ReceivedData == null ? EnumWaitForResponseResult.TimedOut : EnumWaitForResponseResult.Success;
        }

        /// <summary>
        /// This overload returns true exactly when no reply is held.
        /// </summary>
        public bool WaitForResponse(MessageTypes messageType, int timeOut, string waitDesc = null, bool removeLock = false) => ReceivedData == null;
        public bool ReneasasRunningInHighSpeedMode => false;
        public bool SerialPortIsNull => false;
        public bool TimeoutState { get; set; }
        public bool FastCAN { get; set; }
        public EnumWaitForResponseResult WaitForResponseResult { get; set; }
        public long TimeSinceLastKlineMessage => 0;
        public ResponseMessageType ResponseMessage => default(ResponseMessageType);
        public MessageTypes ReceivedMessageType { get; set; }
        /// <summary>
        /// From here on the members are inert: they do nothing or answer false, zero, null or a
        /// default.
        /// </summary>
        public bool SetRenesasHighSpeedMode(bool highSpeed) => false;
        public void SendMessage(MessageTypes type, int length, PulseCaptureSetup.PulseCaptureMessage txData) { }
        public void SendMessage(MessageTypes type, int length, byte[] txData) { }
        public void SendMessage(MessageTypes type, int length, byte parameter, byte[] txData, bool messageFormat, Action<int, int> callback) { }
        public void SendMessage(MessageTypes type, int length, bool flag) { }
        public void Wait(int timeout) { }
        public void OnNext(Packet value) { }
        public void OnError(Exception error) { }
        public void OnCompleted() { }
        public IPulseCaptureData GetPulseCaptureData() => null;
        public void Dispose() { }
    }
}
