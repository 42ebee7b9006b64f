using System.Linq;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal.Tests
{
    [TestFixture]
    public class CalibrationParametersTest
    {
        [Test]
        public void KFactor_SentBigEndian_AndReadBackForDisplay()
        {
            var box = new TachoOnTheBox();

            Assert.IsTrue(new FormatSendCalibrationParameters().FormatKfactor(box, 8000, "SE5000", 0x6E));
            // Write-by-identifier request: service 2E, identifier F918, then 8000 = 0x1F40 high byte first.
            CollectionAssert.AreEqual(new byte[] { 0x2E, 0xF9, 0x18, 0x1F, 0x40 }, box.Sent.Last().Skip(4).Take(5));

            Assert.AreEqual(8000, new FormatDisplayCalibrationParameters().FormatKfactor(box, "SE5000"));

            // A reply whose checksum is wrong is not taken as a confirmation.
            box.Next = TachoOnTheBox.Frame(0x6E, 0xF9, 0x18);
            box.Next[box.Next.Length - 1]++;
            Assert.Throws<SyleliaCommunicationException>(() => new FormatSendCalibrationParameters().FormatKfactor(box, 8000, "SE5000", 0x6E));
        }

        [Test]
        public void DsrcSerialNumber_ForAModelWithNoSuchWrite_SendsNothingAndIsNotConfirmed()
        {
            var box = new TachoOnTheBox();
            var send = new FormatSendCalibrationParameters();
            Assert.IsTrue(send.FormatDsrcSerialNumber(box, "1234567890ABCDEF12", "SE5000_Connekt", 0x6E));
            var sent = box.Sent.Count;

            // "SE5000" has no DSRC serial number write: the earlier reply is not taken as its confirmation.
            Assert.IsFalse(send.FormatDsrcSerialNumber(box, "1234567890ABCDEF12", "SE5000", 0x6E));
            Assert.AreEqual(sent, box.Sent.Count);
        }
    }
}
