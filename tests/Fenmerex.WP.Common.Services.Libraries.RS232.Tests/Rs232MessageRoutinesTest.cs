using System.Linq;
using Castle.DynamicProxy;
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

        /// <summary>An activities download from date 0x01020304: the date fills bytes 6 to 9, before the checksum.</summary>
        [Test]
        public void ActivitiesDownloadRequestCarriesItsStartDate()
        {
            var sent = new SentMessages();
            var box = new ProxyGenerator().CreateInterfaceProxyWithTarget(
                InterfaceBoxStandIn.Answering(new byte[] { 0x80, 0xF0, 0xEE, 0x02, 0x76, 0x02, 0x00 }), sent);

            new Rs232MessageRoutines().SendRs232DownloadMessage(box, EnumDownloadType.Activities, 0x01020304);

            Assert.AreEqual(new byte[] { 0x01, 0x02, 0x03, 0x04 }, sent.Last.Skip(6).Take(4).ToArray());
        }

        // Keeps the bytes of the last message sent to the interface box.
        private sealed class SentMessages : IInterceptor
        {
            public byte[] Last;

            public void Intercept(IInvocation invocation)
            {
                if (invocation.Method.Name == "SendMessage" && invocation.Arguments[2] is byte[] data)
                    Last = data;
                invocation.Proceed();
            }
        }
    }
}
