using System;
using System.Reflection;
using System.Threading;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.IFBoardComms.LinkTests
{
    /// <summary>
    /// InterfaceComms over a stand-in link: the box's answer bytes go through the project's packet parser
    /// (RawDataToPacketQueue) into InterfaceComms, as the serial port's DataReceived handler does.
    /// </summary>
    [TestFixture]
    public class InterfaceCommsLinkTest
    {
        private static void BoxAnswers(InterfaceComms comms, Packet answer)
        {
            var link = new RawDataToPacketQueue();
            link.Subscribe(comms);
            link.Enqueue(answer.AsBytes);
        }

        [Test]
        public void KLineRequestIsAnsweredWithTheTachoReplyFrame()
        {
            using (var comms = new InterfaceComms(string.Empty, false))
            {
                var request = new byte[] { 0x22, 0xF1, 0x90 };
                comms.SendMessage(MessageTypes.Kline, 4 + request.Length + 1, (byte)KlineMessage.KlineMessageTypes.READ_DATA_PARAMETER, request, false);

                // Tacho reply 0x62 F1 90 'A' in a K-line frame (programmer <- tacho), checksum last.
                var reply = new byte[] { 0x80, 0xF0, 0xEE, 0x04, 0x62, 0xF1, 0x90, 0x41, 0x00 };
                for (var i = 0; i < reply.Length - 1; i++) reply[reply.Length - 1] += reply[i];
                BoxAnswers(comms, new Packet(MessageTypes.Kline, reply));

                Assert.IsFalse(comms.WaitForResponse(MessageTypes.Kline, 2000), "timed out");
                CollectionAssert.AreEqual(reply, comms.ReceivedData);
                Assert.IsTrue(new KlineHeader().HeaderDecode(comms.ReceivedData, 0x62).status);
            }
        }

        [Test]
        public void NackFromTheBoxIsRaisedAsCommunicationError()
        {
            using (var comms = new InterfaceComms(string.Empty, false))
            {
                comms.SendMessage(MessageTypes.IBStatus, 1, new byte[] { 0x00 });
                BoxAnswers(comms, new Packet(MessageTypes.Nack, new byte[] { (byte)MessageTypes.IBStatus, (byte)NackErrorCodes.InvalidPacketChecksum }));

                var ex = Assert.Throws<SyleliaCommunicationException>(() => comms.WaitForResponse(MessageTypes.IBStatus, 2000));
                StringAssert.Contains("Invalid Packet Checksum", ex.Message);
            }
        }

        [Test]
        public void SensorInformationAndIBStatusGoOutAsTheProtocolsFrames()
        {
            using (var comms = new InterfaceComms(string.Empty, false))
            {
                // As SensorInformationDataProvider (044) and FirmwareVerificationDataProvider (126) send them.
                CollectionAssert.AreEqual(new byte[] { 0xF0, 0x00, 0x02, 0x82, 0x01, 0x75 }, Wire(comms, MessageTypes.SensorInfo, 0x01));
                CollectionAssert.AreEqual(new byte[] { 0xF0, 0x00, 0x02, 0xA0, 0x01, 0x93 }, Wire(comms, MessageTypes.FirmwareVersion, (byte)EnumIBStatusMessageType.IBStatusTextMessageType));
                // A type with no protocol case of its own still carries its payload.
                CollectionAssert.AreEqual(new byte[] { 0xF0, 0x00, 0x02, 0x36, 0x01, 0x29 }, Wire(comms, MessageTypes.HighSpeedMode, 0x01));
            }
        }

        /// <summary>The bytes InterfaceComms writes to the port for this send (its debug mode writes nothing).</summary>
        private static byte[] Wire(InterfaceComms comms, MessageTypes type, params byte[] payload)
        {
            comms.SendMessage(type, payload.Length, payload);
            var make = typeof(InterfaceComms).GetMethod("MakePacket", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(byte[]) }, null);
            return ((Packet)make.Invoke(comms, new object[] { payload })).AsBytes;
        }
    }
}
