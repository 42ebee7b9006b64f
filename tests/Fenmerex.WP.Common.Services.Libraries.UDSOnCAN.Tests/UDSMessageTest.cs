/*
 * Builds a read-by-identifier request and checks how UDSMessage.CheckResponse treats a negative
 * reply and a positive reply.
 */
using Fenmerex.WP.Common.Services.Libraries.UDS;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.UDSOnCAN.Tests
{
    public class UDSMessageTest
    {
        /// <summary>A read request is answered 7F 22 31: CheckResponse gives the negative response and its code.</summary>
        [Test]
        public void NegativeResponseIsReportedWithItsCode()
        {
            var request = UDSMessage.BuildReadByIdentifierMessage(0xF18C);

            // CheckResponse returns the error rather than throwing it; a negative reply comes back
            // as a NegativeResponseException.
            var error = UDSMessage.CheckResponse(request.SID, new UDSMessage(new byte[] { 0x7F, 0x22, 0x31 }));

            Assert.AreEqual(new byte[] { 0x22, 0xF1, 0x8C }, request.RawMessage);
            Assert.AreEqual(0x31, ((NegativeResponseException)error).ErrorCode);
            // The positive reply also ends in 0x31, so a null here shows the data byte is not
            // taken for an error code.
            Assert.IsNull(UDSMessage.CheckResponse(request.SID, new UDSMessage(new byte[] { 0x62, 0xF1, 0x8C, 0x31 })));
        }
    }
}
