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
    }
}
