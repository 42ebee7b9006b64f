using System.Collections.Generic;
using Castle.DynamicProxy;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.Tests;
using Fenmerex.WP.Common.Services.Libraries.UDS;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.UDSOnCAN.Tests
{
    public class UDSOnCANTest
    {
        /// <summary>
        /// The ECU answers ReadDataByIdentifier with a negative response (single CAN frame 03 7F 22 31,
        /// request out of range): the read raises NegativeResponseException carrying that code.
        /// </summary>
        [Test]
        public void NegativeResponseRaisesItsException()
        {
            byte[] canFrame = { 0x00, 0x00, 0x00, 0x00, 0x08, 0x03, 0x7F, 0x22, 0x31, 0xFF, 0xFF, 0xFF, 0xFF };
            using var uds = new UDSOnCAN(InterfaceBoxStandIn.Answering(canFrame));

            var ex = Assert.Throws<NegativeResponseException>(() => uds.ReadDataByIdentifier(0xF18C));

            Assert.AreEqual(0x31, ex.ErrorCode);
            Assert.AreEqual(0x22, ex.RequestSID);
        }

        /// <summary>
        /// A UDSOnCAN used as made, with no MessageId, address or Broadcast set, sends its requests on the default
        /// diagnostic identifier (tester 0xF1 to unit 0xEE), the same as one told that unit address 0xEE.
        /// </summary>
        [Test]
        public void RequestsGoOutOnTheDefaultIdentifier()
        {
            byte[] canFrame = { 0x00, 0x00, 0x00, 0x00, 0x08, 0x05, 0x62, 0xF1, 0x8C, 0x31, 0x32, 0xFF, 0xFF };
            var sent = new List<byte[]>();
            var box = new ProxyGenerator().CreateInterfaceProxyWithTarget(InterfaceBoxStandIn.Answering(canFrame), new SentFrames(sent));
            using var asMade = new UDSOnCAN(box);
            using var addressed = new UDSOnCAN(box) { DestinationAddress = 0xEE };

            asMade.ReadDataByIdentifier(0xF18C);
            addressed.ReadDataByIdentifier(0xF18C);

            Assert.AreEqual(2, sent.Count);
            Assert.AreEqual(sent[1][..4], sent[0][..4]);
        }

        /// <summary>
        /// Resuming an interrupted upload asks the unit to resume the file (mode 6), not to add it anew (mode 1), and
        /// hands back the file position the unit answers (78 06, block length 01 FF, format 00, position 0x1234).
        /// </summary>
        [Test]
        public void ResumeFileRequestResumesAndGivesThePositionToGoOnFrom()
        {
            byte[] answer = { 0x00, 0x00, 0x00, 0x00, 0x08, 0x10, 0x0D, 0x78, 0x06, 0x01, 0xFF, 0x00, 0x00,
                              0x00, 0x00, 0x00, 0x00, 0x08, 0x21, 0x00, 0x00, 0x00, 0x00, 0x00, 0x12, 0x34 };
            var sent = new List<byte[]>();
            var box = new ProxyGenerator().CreateInterfaceProxyWithTarget(InterfaceBoxStandIn.Answering(answer), new SentFrames(sent));
            using var uds = new UDSOnCAN(box);
            ulong fileLength = 0x5000;

            uds.ResumeFileRequest("a", ref fileLength);

            Assert.AreEqual(new byte[] { 0x10, 0x0F, 0x38, 0x06 }, sent[0][5..9]);
            Assert.AreEqual(0x1234UL, fileLength);
        }

        /// <summary>
        /// Keeps the CAN frames handed to the box for transmission; after a first frame the box gives the unit's
        /// flow control (continue, no further waits) before the answer.
        /// </summary>
        private sealed class SentFrames : IInterceptor
        {
            private readonly List<byte[]> sent;

            public SentFrames(List<byte[]> sent) => this.sent = sent;

            public void Intercept(IInvocation invocation)
            {
                if (invocation.Method.Name == "SendMessage" && invocation.Arguments[0] is MessageTypes.TransmitDataMessage && invocation.Arguments[^1] is byte[] frame)
                    sent.Add(frame);
                if (invocation.Method.Name == "get_ReceivedData" && sent.Count > 0 && (sent[^1][5] & 0xF0) == 0x10)
                    invocation.ReturnValue = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x03, 0x30, 0x00, 0x00 };
                else
                    invocation.Proceed();
            }
        }
    }
}
