using Fenmerex.WP.Common.Services.Libraries.Tests;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.RS232.Tests
{
    public class Rs232MessageRoutinesTest
    {
        /// <summary>The tachograph rejects the upload request (7F 35 31): request out of range.</summary>
        [Test]
        public void NegativeResponseIsDecodedIntoItsErrorCode()
        {
            var box = InterfaceBoxStandIn.Answering(new byte[] { 0x80, 0xF0, 0xEE, 0x03, 0x7F, 0x35, 0x31, 0x00 });

            var ex = Assert.Throws<SyleliaException>(() =>
                new Rs232MessageRoutines().SendRs232CommsMessage(box, EnumRs232DownloadMessageType.RequestUpload));

            Assert.AreEqual(EnumErrorCode.RequestOutOfRange, ex.ErrorCode);
        }
    }
}
