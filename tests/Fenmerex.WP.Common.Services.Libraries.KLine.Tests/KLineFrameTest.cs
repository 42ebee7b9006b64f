using System;
using System.Linq;
using System.Threading;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using Fenmerex.WP.Common.XCut.Enum;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Tests
{
    [TestFixture]
    public class KLineFrameTest
    {
        private static byte[] Frame(params byte[] bytes)
        {
            var frame = bytes.Concat(new byte[] { 0 }).ToArray();
            for (var i = 0; i < frame.Length - 1; i++) frame[frame.Length - 1] += frame[i];
            return frame;
        }

        [Test]
        public void ReadFrameIsBuiltAndReplyHeaderDecoded()
        {
            var frame = new KlineMessage().CreateKlineWriteMessage(new byte[8], (byte)KlineMessage.KlineMessageTypes.READ_DATA_PARAMETER, new byte[] { 0x22, 0xF1, 0x90 }, false);
            CollectionAssert.AreEqual(Frame(0x80, 0xEE, 0xF0, 0x03, 0x22, 0xF1, 0x90), frame);

            var reply = new KlineHeader().HeaderDecode(Frame(0x80, 0xF0, 0xEE, 0x03, 0x7F, 0x22, 0x31), 0x62);
            Assert.IsFalse(reply.status);
            Assert.IsTrue(reply.nack);
            Assert.AreEqual(0x31, reply.errorCode);
        }

        [Test]
        public void RoutinesReadThroughTheBoxAndRejectBadFrames()
        {
            var box = new StandInBox();
            var kline = new KLineMessageRoutines();

            box.Reply = Frame(0x80, 0xF0, 0xEE, 0x05, 0x62, 0xF1, 0x90, 0x41, 0x42);
            var ok = kline.ReadData(box, 0xF190);
            Assert.IsTrue(ok.status);
            CollectionAssert.AreEqual(Frame(0x80, 0xEE, 0xF0, 0x03, 0x22, 0xF1, 0x90), box.Sent);
            Assert.AreEqual("AB", kline.ConvertToAscii(ok.receivedData, 7));

            box.Reply = Frame(0x80, 0xF0, 0xEE, 0x03, 0x7F, 0x22, 0x31);
            Assert.AreEqual(EnumErrorCode.RequestOutOfRangeReturned, kline.DetermineKlineResponseError(kline.ReadData(box, 0xF190)));

            var badChecksum = Frame(0x80, 0xF0, 0xEE, 0x05, 0x62, 0xF1, 0x90, 0x41, 0x42);
            badChecksum[badChecksum.Length - 1]++;
            box.Reply = badChecksum;
            Assert.AreEqual(EnumErrorCode.KLineCommsErrorInvalidResponse, kline.DetermineKlineResponseError(kline.ReadData(box, 0xF190)));

            box.Reply = new byte[] { 0x80, 0xF0 };
            Assert.IsFalse(kline.ReadData(box, 0xF190).status);

            box.Reply = null;
            Assert.AreEqual(EnumErrorCode.CommsTimeout, kline.DetermineKlineResponseError(kline.ReadData(box, 0xF190)));
        }

        /// <summary>Stands in for the interface box: builds the K-line frame as InterfaceComms does and answers with Reply.</summary>
        private sealed class StandInBox : IInterfaceComms
        {
            public byte[] Reply;
            public byte[] Sent;

            public void SendMessage(MessageTypes type, int length, byte parameter, byte[] txData, bool messageFormat)
            {
                Sent = new KlineMessage().CreateKlineWriteMessage(new byte[length], parameter, txData, messageFormat);
            }

            public EnumWaitForResponseResult WaitForResponse(MessageTypes messageType, int timeOut, CancellationToken cancellationToken, string waitDesc = null, bool removeLock = false)
            {
                return Reply == null ? EnumWaitForResponseResult.TimedOut : EnumWaitForResponseResult.Success;
            }

            public byte[] ReceivedData => Reply;

            public bool ReneasasRunningInHighSpeedMode => false;
            public bool SerialPortIsNull => true;
            public bool TimeoutState { get; set; }
            public bool FastCAN { get; set; }
            public EnumWaitForResponseResult WaitForResponseResult { get; set; }
            public long TimeSinceLastKlineMessage => 0;
            public ResponseMessageType ResponseMessage => default(ResponseMessageType);
            public MessageTypes ReceivedMessageType { get; set; }
            public bool SetRenesasHighSpeedMode(bool highSpeed) => false;
            public void SendMessage(MessageTypes type, int length, PulseCaptureSetup.PulseCaptureMessage txData) { }
            public void SendMessage(MessageTypes type, int length, byte[] txData) { }
            public void SendMessage(MessageTypes type, int length, byte parameter, byte[] txData, bool messageFormat, Action<int, int> callback) { }
            public void SendMessage(MessageTypes type, int length, byte parameter) { }
            public void SendMessage(MessageTypes type, int length, bool flag) { }
            public bool WaitForResponse(MessageTypes messageType, int timeOut, string waitDesc = null, bool removeLock = false) => Reply == null;
            public void Wait(int timeout) { }
            public void OnNext(Packet value) { }
            public void OnError(Exception error) { }
            public void OnCompleted() { }
            public IPulseCaptureData GetPulseCaptureData() => null;
            public void Dispose() { }
        }
    }
}
