using System.Linq;
using Fenmerex.WP.Common.Services.Libraries.Canbus;
using Fenmerex.WP.Common.Services.Libraries.Tests;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.Canbus.Tests
{
    public class CanBusMessageTest
    {
        /// <summary>20 bytes go out as a first frame and two consecutive frames and come back whole.</summary>
        [Test]
        public void LongMessageIsSplitIntoFramesAndRebuilt()
        {
            byte[] payload = Enumerable.Range(1, 20).Select(i => (byte)i).ToArray();
            var can = new CANBusMessage();

            var frames = can.BuildCanMessages(0x18DAEEF1, payload);
            byte[] onTheWire = frames.SelectMany(f => can.SendTxData(f)).ToArray();

            // 0x10 opens a first frame, and 0x21 and 0x22 are consecutive frames numbered 1 and 2.
            Assert.AreEqual(new byte[] { 0x10, 0x21, 0x22 }, frames.Select(f => f.messageData0).ToArray());
            // The first frame carries the total payload length, 20.
            Assert.AreEqual(20, frames[0].messageData1);
            Assert.AreEqual(3, can.SplitMessages(onTheWire).Count);
            // A fresh CANBusMessage rebuilds the payload from the wire bytes, with a wait limit of
            // 100.
            Assert.AreEqual(payload, new CANBusMessage().WaitCanMessage(InterfaceBoxStandIn.Answering(onTheWire), 0x18DAEEF1, 100));
        }
    }
}
