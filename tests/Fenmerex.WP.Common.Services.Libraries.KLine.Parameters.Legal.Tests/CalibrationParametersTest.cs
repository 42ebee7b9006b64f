using System;
using System.Linq;
using System.Threading;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal.Tests
{
    [TestFixture]
    public class CalibrationParametersTest
    {
        /// <summary>Stand-in link: records the K-line request and answers with the reply frame set by the test.</summary>
        private class TachoLink : IInterfaceComms
        {
            public byte[] Sent, Reply;
            public byte[] ReceivedData => Reply;
            public void SendMessage(MessageTypes type, int length, byte parameter, byte[] txData, bool messageFormat) => Sent = txData;
            public EnumWaitForResponseResult WaitForResponse(MessageTypes t, int timeOut, CancellationToken c, string d = null, bool r = false) => EnumWaitForResponseResult.Success;
            public bool WaitForResponse(MessageTypes t, int timeOut, string d = null, bool r = false) => true;
            public bool ReneasasRunningInHighSpeedMode => false;
            public bool SerialPortIsNull => false;
            public bool TimeoutState { get; set; }
            public bool FastCAN { get; set; }
            public EnumWaitForResponseResult WaitForResponseResult { get; set; }
            public long TimeSinceLastKlineMessage => 0;
            public ResponseMessageType ResponseMessage => default(ResponseMessageType);
            public MessageTypes ReceivedMessageType { get; set; }
            public bool SetRenesasHighSpeedMode(bool highSpeed) => false;
            public void SendMessage(MessageTypes type, int length, PulseCaptureSetup.PulseCaptureMessage txData) { }
            public void SendMessage(MessageTypes type, int length, byte[] txData) { }
            public void SendMessage(MessageTypes type, int length, byte parameter, byte[] txData, bool messageFormat, Action<int, int> callback) => Sent = txData;
            public void SendMessage(MessageTypes type, int length, byte parameter) { }
            public void SendMessage(MessageTypes type, int length, bool flag) { }
            public void Wait(int timeout) { }
            public void OnNext(Packet value) { }
            public void OnError(Exception error) { }
            public void OnCompleted() { }
            public IPulseCaptureData GetPulseCaptureData() => null;
            public void Dispose() { }
        }

        /// <summary>Tachograph reply frame (tester address F0, tacho EE) with its checksum byte.</summary>
        private static byte[] Frame(params byte[] body)
        {
            var frame = new byte[] { 0x80, 0xF0, 0xEE, (byte)body.Length }.Concat(body).ToArray();
            return frame.Concat(new[] { (byte)frame.Sum(b => b) }).ToArray();
        }

        [Test]
        public void KFactor_SentBigEndian_AndReadBackForDisplay()
        {
            var link = new TachoLink { Reply = Frame(0x6E, 0xF9, 0x18) };

            Assert.IsTrue(new FormatSendCalibrationParameters().FormatKfactor(link, 8000, "SE5000", 0x6E));
            // Write-by-identifier request: service 2E, two identifier bytes, then 8000 = 0x1F40 high byte first.
            Assert.AreEqual(0x2E, link.Sent[0]);
            Assert.AreEqual(new byte[] { 0x1F, 0x40 }, link.Sent.Skip(3).ToArray());

            link.Reply = Frame(0x62, 0xF9, 0x18, 0x1F, 0x40);
            Assert.AreEqual(8000, new FormatDisplayCalibrationParameters().FormatKfactor(link, "SE5000"));

            // A reply whose checksum is wrong is not taken as a confirmation.
            link.Reply = Frame(0x6E, 0xF9, 0x18);
            link.Reply[link.Reply.Length - 1]++;
            Assert.Throws<SyleliaCommunicationException>(() => new FormatSendCalibrationParameters().FormatKfactor(link, 8000, "SE5000", 0x6E));
        }
    }
}
